/*
 * One path across a panel, given by the startEnd transforms. Starting a move places the character
 * at the first point and has the CharacterMoveOnPanel on this object run it through every point,
 * after which the mover's message reports this route's type to the owning panel.
 */
using UnityEngine;

public class RouteObject : MonoBehaviour {
	
	/// <summary>
	/// Names read entry side then exit side.
	/// </summary>
	public const int ROUTETYPE_UPDOWN 		= 0;
	public const int ROUTETYPE_DOWNUP 		= 1;
	public const int ROUTETYPE_LEFTRIGHT 	= 2;
	public const int ROUTETYPE_RIGHTLEFT 	= 3;
	public const int ROUTETYPE_DOWNLEFT 	= 4;
	public const int ROUTETYPE_LEFTDOWN 	= 5;
	public const int ROUTETYPE_UPRIGHT 		= 6;
	public const int ROUTETYPE_RIGHTUP 		= 7;
	public const int ROUTETYPE_DOWNRIGHT	= 8;
	public const int ROUTETYPE_UPLEFT 	 	= 9;
	public const int ROUTETYPE_LEFTUP 		= 10;
	public const int ROUTETYPE_RIGHTDOWN 	= 11;
	
	public int type;
	
	public PanelAbstractObject panel;
	
	//character path
	public Transform[] startEnd;
	
	private GameObject character;
	
	void OnDrawGizmos() {
		drawLine();
	}
	
	void drawLine() {
		iTween.DrawPath(startEnd);
	}
	
	public void startCharacterMove(GameObject character) {		
		this.character = character;
		this.character.transform.localPosition = new Vector3(startEnd[0].transform.localPosition.x, 
										startEnd[0].transform.localPosition.y, startEnd[0].transform.localPosition.z);
		CharacterMoveOnPanel moveOnPanelCtrl = this.gameObject.GetComponent<CharacterMoveOnPanel>();
		// The total time is the character's speed value, and the message name must match
		// OnCompleteTravel below.
		moveOnPanelCtrl.startMoveMultipleLoc( character, startEnd, GameData.currentCharacterData.speed, this.gameObject, "OnCompleteTravel");
	}
	
	void OnCompleteTravel() {
		panel.detectNextPanel(type);
	}
	
	public CharacterMoveOnPanel getCharacterMoveOnPanel() {
		return this.gameObject.GetComponent<CharacterMoveOnPanel>();
	}
}
