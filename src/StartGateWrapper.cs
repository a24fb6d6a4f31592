/*
 * Plays the start gate's open, instant-open and close clips on its model through
 * AnimationController. Open and close name end callbacks that do nothing; instant open passes
 * none. BackgroundController plays the close clip at load so the gate starts shut.
 */
using UnityEngine;

public class StartGateWrapper : MonoBehaviour
{
	// アニメーションの種類
	public const string ANIMATIONTYPE_OPENSTARTGATE = "startgate_open";
	public const string ANIMATIONTYPE_OPENSTARTGATEIMMEDIATELY = "startgate_open_immed";
	public const string ANIMATIONTYPE_CLOSESTARTGATE = "startgate_close";
	
	public GameObject model;
	
	public void openGate(){
		model.GetComponent<AnimationController>().animate(ANIMATIONTYPE_OPENSTARTGATE, "OnOpenAnimationEnd");
	}
	
	public void openGateImmediately(){
		model.GetComponent<AnimationController>().animate(ANIMATIONTYPE_OPENSTARTGATEIMMEDIATELY, null);
	}
	
	public void closeGate(){
		model.GetComponent<AnimationController>().animate(ANIMATIONTYPE_CLOSESTARTGATE, "OnCloseAnimationEnd");
	}
	
	public void OnOpenAnimationEnd()
	{
	}
	
	public void OnCloseAnimationEnd()
	{
	}
} // end class
