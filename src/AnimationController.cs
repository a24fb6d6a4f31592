/*
 * Plays named clips on a target object's Animation component with a 0.2 second cross-fade. For
 * one-shot clips, it reports the end of the clip by sending a caller-named message to another
 * object. The two-argument animate arms an end check that Update polls each frame, and the
 * one-argument animate loops without arming it.
 */
using UnityEngine;

public class AnimationController : MonoBehaviour
{
	public GameObject animationObject;
	public GameObject animationEndedMethodObject;
	private string animationEndedMethod;
	
	private bool isAnimationStarted;
	
	private string currentPlayingAnimation  = string.Empty; 
	
	void Awake ()
	{
		currentPlayingAnimation = string.Empty;
	}
	
	void Start ()
	{
	
	}
	
	void Update ()
	{
		// The end check reads the Animation on this controller's own GameObject. Clearing the flag
		// before sending means each one-shot clip reports its end once.
		if (isAnimationStarted && currentPlayingAnimation != string.Empty && !animation.IsPlaying (currentPlayingAnimation)) {
			isAnimationStarted = false;
			if (animationEndedMethod != null && animationEndedMethod != string.Empty) {
				animationEndedMethodObject.SendMessage(animationEndedMethod);
			}
		}
	}
	
	public void animate (string animationId, string animationEndedMethod)
	{
		this.animationEndedMethod = animationEndedMethod;
		currentPlayingAnimation = animationId;
		// WrapMode.Once lets the clip stop by itself, so IsPlaying turns false and Update can fire
		// the end message.
		animationObject.animation.wrapMode = WrapMode.Once;
		animationObject.animation.CrossFade (animationId, 0.2f);
		isAnimationStarted = true;
	}
	
	public void animate (string animationId)
	{
		// Looping clips do not stop on their own, so no end message comes while this clip plays.
		currentPlayingAnimation = animationId;
		animationObject.animation.wrapMode = WrapMode.Loop;
		animationObject.animation.CrossFade (animationId, 0.2f);
	}
}
