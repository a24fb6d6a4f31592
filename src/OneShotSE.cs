/*
 * Plays an audio clip once on start and, when the elapsed time reaches the clip's length, replays
 * it if the AudioSource loops or destroys the object otherwise.
 */
using UnityEngine;

public class OneShotSE : MonoBehaviour {
    public AudioClip SE;

    float mLength;
    float mSeconds;

    // Use this for initialization
    void Start() {
        mLength = SE.length;
        mSeconds = 0;

        audio.PlayOneShot(SE);
    }

    // Update is called once per frame
    void Update() {
        // ファイルの長さをこえたらループ
        if (mLength <= mSeconds) {
            if (audio.loop) {
                // ループ再生の場合は初期化
                LoopRestart();
            } else {
                // 消滅OBJECTの場合は消す
                Destroy(this.gameObject);
            }
        }
        mSeconds += Time.deltaTime;
    }

    void LoopRestart() {
        mSeconds = 0;
        audio.PlayOneShot(SE);
    }
}
