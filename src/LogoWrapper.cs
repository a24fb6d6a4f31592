/*
 * Waits for this object's Animation to stop, then sends endMethodName to endMethodObject at most
 * once (sendMsgNum guards this) and, if autoDestroy is set, destroys the object. Without an
 * Animation component nothing fires.
 */
using UnityEngine;

public class LogoWrapper : MonoBehaviour {
	private bool isAnimating;

	public bool autoDestroy = true;
	public GameObject endMethodObject;
	public string endMethodName;
	private int sendMsgNum =0;

	public void Start () {
        isAnimating = true;
	}

	public void Update () {
		if (GetComponent<Animation>() != null) {
			// isAnimating is never cleared, so without autoDestroy this runs every frame after the
			// end; only the counter stops repeat messages.
			if (!GetComponent<Animation>().isPlaying && isAnimating) {
				OnAnimationEnd();
	        }
		}
	}

	public void OnAnimationEnd () {
		if (endMethodObject != null && sendMsgNum == 0) {
			sendMsgNum++;
			endMethodObject.SendMessage (endMethodName);
		}

		if (autoDestroy) {
			Destroy(gameObject);
		}
	}
}
