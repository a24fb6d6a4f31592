/*
 * Spins this object about its z axis without end. Rotate resets the angle and starts a named
 * iTween value tween from 0 to 360 degrees over 1.1 s after a 0.6 s delay. OnValueChanged applies
 * each value, and OnComplete starts the next turn.
 */
using System;
using UnityEngine;

public class MoreGameRing : MonoBehaviour {
    private void Start() {
        Rotate();
    }

    public void RestartRotate() {
        try {
            // Stopping the tween by its name keeps a restart from leaving two turns running; any
            // exception is logged only when Property.release is false.
            iTween.StopByName("MoreGameRotate");
        } catch (Exception e) {
            if (!Property.release) {
                Debug.Log(e.Message);
            }
        }
        Rotate();
    }

    public void Rotate() {
        this.gameObject.transform.localRotation = Quaternion.Euler(Vector3.zero);

        iTween.ValueTo(this.gameObject,
                       iTween.Hash("name", "MoreGameRotate",
                                   "from", 0,
                                   "to", 360.0f,
                                   "time", 1.1f,
                                   "delay", 0.6f,
                                   "easetype", iTween.EaseType.easeInOutExpo,
                                   "onupdate", "OnValueChanged",
                                   "onupdatetarget", this.gameObject,
                                   "oncomplete", "OnComplete",
                                   "oncompletetarget", this.gameObject));
    }

    public void OnValueChanged(float val) {
        this.gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, val));
    }

    public void OnComplete() {
        Rotate();
    }
}
