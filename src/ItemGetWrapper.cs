/*
 * On start, spins the get label three full turns about z while growing it from zero scale over 1
 * s, and spins the item four turns with an in-out ease in the same second.
 */
using UnityEngine;

public class ItemGetWrapper : MonoBehaviour {
	public GameObject itemObject;
	public GameObject itemContainerObject;
	public GameObject getLabel;

	public void Start () {
		iTween.RotateAdd(getLabel, iTween.Hash("amount", new Vector3(0f, 0f, 360f*3), "time", 1f, "easetype", iTween.EaseType.linear));
		iTween.ScaleFrom(getLabel, iTween.Hash("scale", new Vector3(0f, 0f, 0f), "time", 1f, "easetype", iTween.EaseType.linear));

		iTween.RotateAdd(itemObject, iTween.Hash("amount", new Vector3(0f, 0f, 360f*4), "time", 1f, "easetype", iTween.EaseType.easeInOutCirc));	

	}
}
