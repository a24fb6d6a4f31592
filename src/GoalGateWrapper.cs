/*
 * Plays the gate's opening clip on its model through AnimationController, naming an end callback
 * that does nothing.
 */
using UnityEngine;

public class GoalGateWrapper : MonoBehaviour
{
	// アニメーションの種類
	public const string ANIMATIONTYPE_OPENGOALGATE = "goaldoor_open";

	public GameObject model;
	
	public void openGate(){
		model.GetComponent<AnimationController>().animate(ANIMATIONTYPE_OPENGOALGATE, "OnOpenAnimationEnd");
	}
	
	public void OnOpenAnimationEnd()
	{
	}
} // end class
