/*
 * Keeps one of three saku sizes by destroying the other two; BackgroundController chooses which
 * from the maze width.
 */
using UnityEngine;

public class SakuWrapper : MonoBehaviour
{
	public GameObject sakuSmall;
	public GameObject sakuMiddle;
	public GameObject sakuBig;

	public void displaySakuSmall(){
		Destroy(sakuMiddle);
		Destroy(sakuBig);
	}

	public void displaySakuMiddle(){
		Destroy(sakuSmall);
		Destroy(sakuBig);
	}

	public void displaySakuBig(){
		Destroy(sakuSmall);
		Destroy(sakuMiddle);
	}
} // end class
