using UnityEngine;

/// <summary>
/// Turns this object to face the main camera every frame.
/// </summary>
public class LookAtCamera : MonoBehaviour {
	// Update is called once per frame
	void Update () {
		transform.LookAt (Camera.mainCamera.transform);
	}
}
