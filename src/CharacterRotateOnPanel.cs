/*
 * Turns a character's local rotation by interpolating Euler angles over time, either between two
 * angle sets or through the rotations of a chain of transforms. It mirrors the positional mover: a
 * start method stores angles and duration, Update advances a 0–1 progress while character
 * animation is enabled, and on completion the next segment loads or a message is sent.
 */
using UnityEngine;

public class CharacterRotateOnPanel : MonoBehaviour {
	
	private const int ANIMATIONTYPE_STARTEND = 0;
	private const int ANIMATIONTYPE_MULTIPLE = 1;
	
	private GameObject character;
	/// <summary>
	/// Seconds for the current segment; chain mode overwrites it with the per-segment share.
	/// </summary>
	private float time;
	private float cumulativeTime;
	private bool animationEnded;
	private GameObject endMethodObject;
	private string endMethod;
	
	private int animationType;
	
	//start & end angles
	private Vector3 startAngles;
	private Vector3 endAngles;
	
	//multiple positions
	private Transform[] posList;
	private float deltaTime;
	private int crntPos;
	
	public void startRotateFromTo(GameObject character, Transform startPos, Transform endPos, 
			float time, GameObject endMethodObject, string endMethod) {
		
		this.character 		 = character;
		this.startAngles 	 = startPos.localRotation.eulerAngles;
		this.endAngles 		 = endPos.localRotation.eulerAngles;
		this.time 		     = time;
		this.cumulativeTime	 = 0;
		this.endMethodObject = endMethodObject;
		this.endMethod 		 = endMethod;
		animationEnded 		 = false;
		animationType 		 = ANIMATIONTYPE_STARTEND;
	}
	public void startRotateFromTo(GameObject character, Vector3 startAngles, Vector3 endAngles, 
			float time, GameObject endMethodObject, string endMethod) {
		
		this.character 		 = character;
		this.startAngles 	 = startAngles;
		this.endAngles 		 = endAngles;
		this.time 		     = time;
		this.cumulativeTime	 = 0;
		this.endMethodObject = endMethodObject;
		this.endMethod 		 = endMethod;
		animationEnded 		 = false;
		animationType 		 = ANIMATIONTYPE_STARTEND;
	}
	private void updateRotateFromTo() {
		if(this.character != null) {
			// With time 0.5, progress rises by 2 per second; Lerp clamps it at 1, so the end
			// angles are reached exactly.
			float fSpeed = 1.0f / time;			
			if( this.cumulativeTime < 1.0f ) {
				this.cumulativeTime += Time.deltaTime * fSpeed;
				// Angles are lerped component by component, not along the shortest arc, so 270 to
				// 360 turns 90 degrees while 270 to 0 would turn 270 degrees the other way.
				Vector3 euler = Vector3.Lerp( startAngles, endAngles, cumulativeTime );
				character.transform.localRotation = Quaternion.Euler(euler);
			} else {
				this.updateRotateFromToEnd();
			}
		}
	}
	
	public void startRotateMultipleLoc(GameObject character, Transform[] posList, 
			float time, GameObject endMethodObject, string endMethod) {
		
		this.character 		 = character;
		this.time 		     = time;
		this.cumulativeTime  = 0;
		this.animationEnded  = false;
		
		this.posList 		 = posList;
		this.endMethodObject = endMethodObject;
		this.endMethod 		 = endMethod;
		
		//the total time is split evenly over the segments between the points
		deltaTime = time / (posList.Length - 1);
		animationType = ANIMATIONTYPE_MULTIPLE;
		
		crntPos = 1;
		
		// posList must hold at least two transforms; each segment lasts time divided by the
		// segment count.
		updateRotateFromTo( character, posList[0].localRotation.eulerAngles, posList[crntPos].localRotation.eulerAngles, deltaTime, animationType );
	}
	private void updateRotateFromTo(GameObject character, Vector3 startAngles, Vector3 endAngles, 
			float time, int animationType) {
		
		this.character 		 	= character;
		this.startAngles 	 	= startAngles;
		this.endAngles 		 	= endAngles;
		this.time 			 	= time;
		this.cumulativeTime	 	= 0;
		this.animationEnded  	= false;
		this.animationType		= animationType;
	}
	
	private void updateNextPos() {
		if(crntPos < posList.Length - 1) {
			crntPos++;
			updateRotateFromTo( character, posList[crntPos - 1].localRotation.eulerAngles, posList[crntPos].localRotation.eulerAngles, deltaTime, animationType );
			
		} else if(crntPos == posList.Length - 1 && endMethod != null && endMethod != "") {
			endMethodObject.SendMessage(endMethod);			
		}
	}

	private void updateRotateFromToEnd() {
		// Runs the end step once; a new chain segment clears the flag again.
		if( animationEnded == false ) {
			animationEnded = true;
			
			if(animationType == ANIMATIONTYPE_MULTIPLE) {
				updateNextPos();
				
			}else if(endMethod != null && endMethod != "") {
				// An empty or null endMethod sends no message, which is how
				// setCharacterInitialRotation starts turns with no callback.
				endMethodObject.SendMessage(endMethod);
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (GameData.currentCharacterWrapper != null && EL_Singleton<PauseEventController>.GetInstance().enableCharacterAnimation()) {
			updateRotateFromTo();
		}
	}
	
	/// <summary>
	/// In chain mode the per-segment share is stored in time itself, because the per-frame update
	/// reads time rather than deltaTime.
	/// </summary>
	public void updateTime(float time) {
		this.time = time;
		if(animationType == ANIMATIONTYPE_MULTIPLE) {
			//the total time is split evenly over the segments between the points
			deltaTime = time / (posList.Length - 1);
			this.time = deltaTime;
		}
	}
}
