/*
 * Moves this object by a per-scene offset from the Inspector: "STAGE" adds stageSelectOffset,
 * "GAME" adds gameUIOffset, and any other name leaves it unchanged.
 */
using UnityEngine;

public class IconPositionAdjuster : MonoBehaviour {

	public Vector2 stageSelectOffset = Vector2.zero;
	public Vector2 gameUIOffset = Vector2.zero;

	void Start () {
	}

	void Update () {
	}
	
	/// <summary>
	/// The offset is added to the current position, so each call moves the object again.
	/// </summary>
	public void AdjustPosition( string sceneName ){
		if( sceneName.Equals("STAGE") ){
			gameObject.transform.localPosition = gameObject.transform.localPosition + new Vector3( stageSelectOffset.x, stageSelectOffset.y, 0 ); 
		}else if( sceneName.Equals("GAME") ){
			gameObject.transform.localPosition = gameObject.transform.localPosition + new Vector3( gameUIOffset.x, gameUIOffset.y, 0 );
		}else{
		}
	}
}
