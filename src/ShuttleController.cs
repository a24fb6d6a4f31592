/*
 * Drives the shuttle collection screen. It shows each collected character, and for each of 20
 * collection sets with a completion total above zero it unlocks one button and hides one door. It
 * places the bonus balloon either at a fixed menu position or over the door of a completed set.
 */
using UnityEngine;

public class ShuttleController : MonoBehaviour {

	public const int MAX_CHARACTERS = 40;
	
	public GameObject ButtonsParent;
	public exSprite   ShuttleShadow;
	public GameObject BonusNotify;
	
	/// <summary>
	/// UpdateCharacterState pairs character i with Doors[i/2], so the 40 characters map onto the 20
	/// doors, two per door.
	/// </summary>
	public exSprite[] Characters = new exSprite[MAX_CHARACTERS];
	
	public exSprite[] Doors = new exSprite[20];
	public EX2D_Button[] Buttons = new EX2D_Button[20];
	
	private Vector3 bonusMenuPos = new Vector3( -224f, -213f, -10f );
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void UpdateCharacterState()
	{
		for( var i=0 ; i<MAX_CHARACTERS ; ++i )
		{
			Doors[i/2].gameObject.SetActiveRecursively(true);
		}
		
		for( var i=0 ; i<MAX_CHARACTERS ; ++i )
		{
			// Character keys are three digits: index 5 reads "C005".
			var collected = EL_Singleton<CharacterCollectionState>.GetInstance().loadCollectionState( string.Format("C{0:D3}",i) ) == CollectionStateConstant.COLLECTIONSTATE_GET;
			// A character is shown only when its state is exactly COLLECTIONSTATE_GET.
			Characters[i].gameObject.active = collected;
		}
		
		for( var i=0 ; i<20 ; ++i )
		{
			// Set keys run "T000" to "T019"; a total above zero unlocks the button and hides the
			// door, and zero or less locks it and shows the door.
			string key = string.Format("T{0:D3}",i);
			int cnt = EL_Singleton<CollectionCompleteState>.GetInstance().getCollectionCompleteTotal(key);
			
			if( cnt > 0 )
			{
				// Enable (Feel free to access!)
				Buttons[i].ButtonEnable = true;
				Doors[i].gameObject.SetActiveRecursively(false);
			}
			else
			{
				// Disable (Locked!)
				Buttons[i].ButtonEnable = false;
				Doors[i].gameObject.SetActiveRecursively(true);
			}
		}
	}
	
	public void SetCollectionButtonState( bool flag )
	{
		// Showing the buttons applies the same unlock rule again but leaves the doors as they are.
		ButtonsParent.SetActiveRecursively(flag);
		
		if( flag )
		{
			// Update Buttons State
			
			for( var i=0 ; i<20 ; ++i )
			{
				string key = string.Format("T{0:D3}",i);
				int cnt = EL_Singleton<CollectionCompleteState>.GetInstance().getCollectionCompleteTotal(key);
				
				if( cnt > 0 )
				{
					// Enable (Feel free to access!)
					Buttons[i].ButtonEnable = true;
				}
				else
				{
					// Disable (Locked!)
					Buttons[i].ButtonEnable = false;
				}
			}
		}
	}
	
	public void SetShadow( bool enable )
	{
		ShuttleShadow.enabled = enable;
	}
	
	public void HideBonusNotify()
	{
		BonusNotify.SetActiveRecursively(false);
	}
	
	public void SetBonusNotifyOnMenu()
	{
		// Any completed set shows the large balloon at the fixed menu position; otherwise it is
		// only reset and hidden.
		if( EL_Singleton<CollectionCompleteState>.GetInstance().hasCompleted() )
		{
			BonusNotify.transform.localPosition = bonusMenuPos;
			BonusNotify.transform.localScale = new Vector3( 1f, 1f, 1f );
			BonusNotify.SetActiveRecursively(true);
			BonusNotify.GetComponent<Animation>().Play("BonusBaloonLarge");
		}
		else
		{
			BonusNotify.transform.localPosition = bonusMenuPos;
			BonusNotify.transform.localScale = new Vector3( 1f, 1f, 1f );
			BonusNotify.SetActiveRecursively(false);
		}
	}
	
	public void SetBonusNotifyOnCollection()
	{
		var stateIndex = EL_Singleton<CollectionCompleteState>.GetInstance().hasCompletedStateIndex();
		
		// -1 means no completed set; any other index picks that door's world position, moved 20
		// units toward negative z, with a half-size balloon.
		if( stateIndex != -1 )
		{
			var position = Doors[stateIndex].transform.position;
			position.z += -20f;
			
			BonusNotify.transform.position = position;
			BonusNotify.transform.localScale = new Vector3( 0.5f, 0.5f, 1f );
			BonusNotify.SetActiveRecursively(true);
			BonusNotify.GetComponent<Animation>().Play("BonusBaloonSmall");
		}
		else{
			BonusNotify.SetActiveRecursively(false);
		}
	}
}
