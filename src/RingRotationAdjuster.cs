using UnityEngine;

/// <summary>
/// Turns its own object by the negative of the parent's z so ring icons stay upright while the ring
/// turns.
/// </summary>
public class RingRotationAdjuster : MonoBehaviour
{
	public Transform	parentObject;
	
	// Use this for initialization
	void Start () {}
	
	// Update is called once per frame
	void Update () {
		// Applied in Update, so the correction can trail the ring rotation by one frame depending
		// on update order.
		Vector3 rot = this.parentObject.transform.localRotation.eulerAngles;
		
		rot.z = -rot.z;
		
		this.gameObject.transform.localRotation = Quaternion.Euler(rot);
	}
}
