/*
 * Moves a character's local position over time, either straight between two points or through a
 * chain of points, while the game allows character animation. A start method stores endpoints and
 * duration, Update drives a 0–1 progress value, and once it passes 1 the end handler loads the
 * next segment or sends the named message. All moves share these fields, so a new start replaces
 * the move in progress.
 */
using UnityEngine;

public class CharacterMoveOnPanel : MonoBehaviour {
	
	private const int ANIMATIONTYPE_STARTEND = 0;
	private const int ANIMATIONTYPE_MULTIPLE = 1;
	
	private GameObject character;
	private float time;
	private float cumulativeTime;
	private bool animationEnded;
	private GameObject endMethodObject;
	private string endMethod;
	
	private int animationType;
	
	//start & end position
	private Vector3 startPos;
	private Vector3 endPos;
	
	//multiple positions
	private Transform[] posList;
	/// <summary>
	/// Seconds per segment: the whole duration for two points, or the duration divided by the
	/// segment count.
	/// </summary>
	private float deltaTime;
	private int crntPos;
	
	public void startMoveFromTo(GameObject character, Transform startPos, Transform endPos, 
			float time, GameObject endMethodObject, string endMethod) {
		
		this.character 		 = character;
		this.startPos 		 = startPos.localPosition;
		this.endPos 		 = endPos.localPosition;
		this.time 			 = time;
		deltaTime 			 = time;
		this.cumulativeTime	 = 0;
		this.endMethodObject = endMethodObject;
		this.endMethod 		 = endMethod;
		animationEnded 		 = false;
		animationType 		 = ANIMATIONTYPE_STARTEND;
	}
	public void startMoveFromTo(GameObject character, Vector3 startPos, Vector3 endPos, 
			float time, GameObject endMethodObject, string endMethod) {
		
		this.character 		 = character;
		this.startPos 		 = startPos;
		this.endPos 		 = endPos;
		this.time 			 = time;
		deltaTime 			 = time;
		this.cumulativeTime	 = 0;
		this.endMethodObject = endMethodObject;
		this.endMethod 		 = endMethod;
		animationEnded 		 = false;
		animationType 		 = ANIMATIONTYPE_STARTEND;
	}
	private void updateMoveFromTo() {
		if(this.character != null) {
			// Progress is a fraction, so speed is 1 / deltaTime. Vector3.Lerp clamps it to 1, so
			// an overshoot still lands on endPos, and the end handler runs on the next frame.
			float fSpeed = 1.0f / deltaTime;			
			if( this.cumulativeTime < 1.0f ) {
				this.cumulativeTime += Time.deltaTime * fSpeed;
				character.transform.localPosition = Vector3.Lerp( startPos, endPos, cumulativeTime );
				
			} else {
				this.updateMoveFromToEnd();
			}
		}
	}
	
	public void startMoveMultipleLoc(GameObject character, Transform[] posList, 
			float time, GameObject endMethodObject, string endMethod) {
		
		this.character 		 = character;
		this.time 			 = time;
		this.cumulativeTime	 = 0;
		this.animationEnded  = false;

		this.posList 		 = posList;
		this.endMethodObject = endMethodObject;
		this.endMethod 		 = endMethod;
		
		//the total time is split evenly over the segments between the points
		deltaTime = time / (posList.Length - 1);
		animationType = ANIMATIONTYPE_MULTIPLE;
		
		// Point 0 to point 1 is the first segment, so posList needs at least two entries; 3 points
		// over 2 seconds gives two 1-second segments.
		crntPos = 1;
		updateMoveFromTo( character, posList[0].localPosition, posList[crntPos].localPosition, deltaTime, animationType );
	}
	private void updateMoveFromTo(GameObject character, Vector3 startPos, Vector3 endPos, 
			float time, int animationType) {
		
		this.character 		 	= character;
		this.startPos 		 	= startPos;
		this.endPos 		 	= endPos;
		this.time 			 	= time;
		this.cumulativeTime	 	= 0;
		this.animationEnded  	= false;
		this.animationType		= animationType;
	}
	
	private void updateNextPos() {
		if(crntPos < posList.Length - 1) {
			crntPos++;
			updateMoveFromTo( character, posList[crntPos - 1].localPosition, posList[crntPos].localPosition, deltaTime, animationType );
			
		} else if(crntPos == posList.Length - 1 && endMethod != null && endMethod != "") {
			endMethodObject.SendMessage(endMethod);			
		}
	}

	private void updateMoveFromToEnd() {
		// Makes the end step run once, because after the last segment this is reached every frame.
		// Loading a chain segment clears the flag again.
		if( animationEnded == false ) {
			animationEnded = true;
			
			if(animationType == ANIMATIONTYPE_MULTIPLE) {
				updateNextPos();
				
			}else if(endMethod != null && endMethod != "") {
				endMethodObject.SendMessage(endMethod);
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		// A pause stops progress where it is, since only frames that pass this gate add to it.
		if (GameData.currentCharacterWrapper != null && EL_Singleton<PauseEventController>.GetInstance().enableCharacterAnimation()) {
			updateMoveFromTo();
		}
	}
	
	/// <summary>
	/// Progress is kept as a fraction, so at 0.5 with a new time of 1 the rest takes 0.5 seconds.
	/// </summary>
	public void updateTime(float time) {
		this.time = time;
		deltaTime = time;
		if(animationType == ANIMATIONTYPE_MULTIPLE) {
			//the total time is split evenly over the segments between the points
			deltaTime = time / (posList.Length - 1);
		}
	}
}
