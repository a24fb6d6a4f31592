/*
 * Runs the main menu screen. Open restores the stored world, then refreshes the skill points, the
 * collection percentage, the map locks, the energy gauge and the daily-present notice. The
 * "Default" open animation slides the hills in, and the last hill tween calls OnOpened, which
 * enables the map selector, the back button and tutorial steps. Swipes over the SwipeDetector
 * collider or the arrow buttons rotate the three-slot map selector by 120 degrees, and
 * currentMapID changes only when a rotation finishes. Each Prepare* method tweens the screen away
 * and its completion callback opens a sub-menu through GUIManager. MoveToDefault brings everything
 * back and again ends in OnOpened.
 */
using UnityEngine;
using System.Collections;

public class Menu_Common : EX2D_GUIController
{

	/// <summary>
	/// Seconds of OnUpdateSub time that must add up after OnOpened before ButtonBack or
	/// ButtonBackToTitle is accepted; see isAble2Back.
	/// </summary>
	private const float BACKKEYENABLETIME = 1f;
	/// <summary>
	/// Set by the Open* callbacks for the shop, skill, collection and stage select, and cleared
	/// only in OnOpened; while true, OnButtonPressed returns after its tutorial checks.
	/// </summary>
	bool isSubMenuOpened = false;
	/// <summary>
	/// Besides blocking buttons, this tells MoveToDefault whether the shuttle and collection button
	/// must be brought back from the collection layout.
	/// </summary>
	bool isCollectionOpened = false;

	public GameObject MapSelector;

	public GameObject HillBack;
	public GameObject HillOther;
	public GameObject HillShop;
	public GameObject HillCollection;

	public GameObject SwipeDetector;

	public GameObject ButtonCollection;
	public GameObject ButtonCollectionAnother;
	public GameObject Shuttle;
	private ShuttleController shuttleCtrl;

	public GameObject ButtonSkillUp;

	public exSpriteFont SkillValue;
	public GameObject LabelMapSelect;

	public exSpriteFont LabelShuttleLv;

	public GameObject PrefabCloudFader;

	public Menu_StageSelect SceneStageSelect;

	public exSpriteFont SkillPointLabel;

	public GameObject EnergyGroup;
	public GameObject ButtonBackToTitle;

	public GameObject ArrowsParent;

	public GameObject DailyPresentNotify;

	/// <summary>
	/// World index 0 to 2 shown by MapSelector. It changes only in the rotation completion
	/// callbacks, so during the one-second turn it still names the previous world.
	/// </summary>
	private int currentMapID = 0;

	/// <summary>
	/// All positions below are local. The plain names are resting spots; the Upper, Down, DownStage
	/// and OutPos variants are where Prepare* methods send objects off screen.
	/// </summary>
	Vector3 HillBackPos = new Vector3(0, 255, -1);
	Vector3 HillBackDown = new Vector3(0, 145, -1);
	Vector3 HillBackDownStage = new Vector3(0, 190, -1);

	Vector3 HillOtherPos = new Vector3(0, 10, 0);
	Vector3 HillOtherUpper = new Vector3(0, 430, 0);

	Vector3 HillShopPos = new Vector3(0, -70, -5);
	Vector3 HillShopUpper = new Vector3(0, 410, -5);

	Vector3 HillCollectionPos = new Vector3(0, -190, -10);
	Vector3 HillCollectionUpper = new Vector3(0, -80, -10);

	/// <summary>
	/// An offset, not a position: adding it moves a hill 600 units down, e.g. HillShopPos
	/// (0,-70,-5) becomes (0,-670,-5).
	/// </summary>
	Vector3 HillMoveOffset = new Vector3(0, -600, 0);

	Vector3 ShuttleScale = new Vector3(0.75f, 0.75f, 1);
	Vector3 ShuttleUpperScale = new Vector3(2, 2, 1);

	Vector3 ShuttlePos = new Vector3(175, 76, -5);
	Vector3 ShuttleUpperPos = new Vector3(0, 530, -5);
	Vector3 ShuttleLaunchDest = new Vector3(175, 1200, -200);

	Vector3 ButtonCollectionPos = new Vector3(-28, -58, -20);
	/// <summary>
	/// Also an offset, added to the collection button's current position when the collection opens.
	/// </summary>
	Vector3 ButtonCollectionDown = new Vector3(0, -350, 0);
	Vector3 ButtonSkillUpPos = new Vector3(50, -13, -10);
	Vector3 ButtonSkillUpOutPos = new Vector3(600, -13, -10);

	Vector3 LabelMapSelectPos = new Vector3(0, 328, -50);
	Vector3 LabelMapSelectUpper = new Vector3(0, 600, -50);

	Vector3 EnergyGroupPos = new Vector3(47, 440, -50);
	Vector3 EnergyGroupUpper = new Vector3(47, 650, -50);

	/// <summary>
	/// One entry per world, indexed by currentMapID; UpdateMapState fills all three, and MapStates
	/// decides whether a SwipeDetector tap launches.
	/// </summary>
	public exSprite[] MapIcons = new exSprite[3];
	public exSprite[] MapLockIcons = new exSprite[3];
	public bool[] MapStates = new bool[3];

	/// <summary>
	/// BackKeyEnabled is cleared before base.Open and set again in OnOpened. The selector gets its
	/// rotation now but stays hidden until OnOpened shows it.
	/// </summary>
	public override void Open( string animationName ) {
		BackKeyEnabled = false;
	 	base.Open(animationName);

		currentMapID = GUIManager.GetSelectedWorldID();
		AdjustMapSelectorRotation();
		MapSelector.SetActiveRecursively(false);
		SwipeDetector.SetActiveRecursively(false);

		// The cached controller is later used without a null check by OnOpened, PrepareCollection
		// and OpenCollection, so those rely on this lookup having found the component.
		shuttleCtrl = Shuttle.GetComponent<ShuttleController>();
		if(shuttleCtrl != null) {
			shuttleCtrl.UpdateCharacterState();
			shuttleCtrl.SetCollectionButtonState(false);
			shuttleCtrl.SetShadow(true);
			shuttleCtrl.SetBonusNotifyOnMenu();
		}
		ButtonBackToTitle.SetActiveRecursively(false);

		UpdateSkillPoint();
		UpdateMapState();
		EnergyGroup.GetComponent<ShuttleEnergyGauge>().UpdateCurrentGauge();
		checkForDailyPresentEnable();

		ControllerEnabled = true;

		// レビューダイアログ表示リクエスト済みであれば、レビューダイアログを開く
		if (GameData.showReviewDialog) {
			// The request flag is cleared right after the call, so one request opens the review
			// dialog once.
			Native.goReview();
			GameData.showReviewDialog = false;
		}
	}

	public override void Close( string animationName ) {
		// The controller is turned off first so no button reaches OnButtonPressed while the close
		// animation plays.
		ControllerEnabled = false;
		ButtonBackToTitle.SetActiveRecursively(false);
		MapSelector.SetActiveRecursively(false);
		SwipeDetector.SetActiveRecursively(false);
		base.Close(animationName);
	}

	protected override void AssignLocalizedStrings() {

	}

	/// <summary>
	/// Only "Default" animates. Each hill is pushed down by HillMoveOffset and tweened back with
	/// delays 0, 0.25 and 0.5 s, so HillCollection ends last at 1.4 s. Its completion fires
	/// OnOpened after every tween here has finished.
	/// </summary>
	protected override void PlayOpenAnimation( string animationName ) {
		base.PlayOpenAnimation(animationName);
		if( animationName.Equals("Default") ) {
			HillOther.transform.localPosition += HillMoveOffset; 
			iTween.MoveTo( HillOther, iTween.Hash(
				"position", HillOtherPos,
				"islocal", true, 
				"time", 0.9f,
				"looptype", iTween.LoopType.none,
				"easetype", iTween.EaseType.easeOutCubic
			) );

			HillShop.transform.localPosition += HillMoveOffset;
			iTween.MoveTo( HillShop, iTween.Hash(
				"position", HillShopPos,
				"islocal", true,
				"time", 0.9f, 
				"delay", 0.25f,
				"looptype", iTween.LoopType.none,
				"easetype", iTween.EaseType.easeOutCubic
			) );
			
			HillCollection.transform.localPosition += HillMoveOffset;
			iTween.MoveTo( HillCollection, iTween.Hash(
				"position", HillCollectionPos,
				"islocal", true,
				"time", 0.9f, 
				"delay", 0.5f,
				"looptype", iTween.LoopType.none,
				"easetype", iTween.EaseType.easeOutCubic,
				"oncompletetarget", gameObject,
				"oncomplete", "OnOpened"
			) );

			// The label is set to its upper spot outright rather than offset, so it always starts
			// from the same place before sliding down over 1 s.
			LabelMapSelect.transform.localPosition = LabelMapSelectUpper;
			iTween.MoveTo( LabelMapSelect.gameObject, iTween.Hash(
				"position", LabelMapSelectPos,
				"islocal", true,
				"time", 1f, 
				"looptype", iTween.LoopType.none,
				"easetype", iTween.EaseType.easeOutCubic
			) );

			ButtonSkillUp.transform.localPosition = ButtonSkillUpOutPos;
			iTween.MoveTo( ButtonSkillUp, iTween.Hash(
				"position", ButtonSkillUpPos, 
				"islocal", true,
				"time", 0.5f,
				"delay", 0.5f, 
				"looptype", iTween.LoopType.none,
				"easetype", iTween.EaseType.easeOutCubic
			) );

			EnergyGroup.transform.localPosition = EnergyGroupUpper;
			iTween.MoveTo( EnergyGroup, iTween.Hash(
				"position", EnergyGroupPos, 
				"islocal", true,
				"time", 0.5f,
				"delay", 0.5f, 
				"looptype", iTween.LoopType.none,
				"easetype", iTween.EaseType.easeOutCubic
			) );
			// A zero-length tween that places this menu's own object at its local origin.
			iTween.MoveTo( gameObject, iTween.Hash(
				"position", Vector3.zero, 
				"islocal", true,
				"time", 0f,
				"looptype", iTween.LoopType.none
			) ); // dummy
		}
	}

	/// <summary>
	/// Reached from the end of the open animation and from MoveToDefault. It clears both sub-menu
	/// flags and restarts the back-button timer.
	/// </summary>
	public override void OnOpened() {
		base.OnOpened();

		EnableMapSelector(true);
		ButtonBackToTitle.SetActiveRecursively(true);
		
		// For L11 and L51 the current lesson is requested as is; for L73 the tutorial is advanced
		// first, so the following lesson is requested.
		if (TutorialManager.IsCurrent(TutorialManager.Lesson.L11_MainStart) ||
			TutorialManager.IsCurrent(TutorialManager.Lesson.L51_MenuToSkill)
		) {
			TutorialManager.RequestLesson();
		}
		else if(TutorialManager.IsCurrent(TutorialManager.Lesson.L73_MessDesc4)) {
			TutorialManager.SetNext();
			TutorialManager.RequestLesson();
		}

		shuttleCtrl.SetBonusNotifyOnMenu();
		checkForDailyPresentEnable();

		ButtonCollectionAnother.SetActiveRecursively(true);

		isCollectionOpened = false;
		isSubMenuOpened = false;
		BackKeyEnabled = true;

		// Clearing this makes OnUpdateSub count again, so the back buttons stay ignored for about
		// BACKKEYENABLETIME after each return to this screen.
		isFaderDestroyed = false;
	}

	protected override void PlayCloseAnimation( string animationName ) {
		base.PlayCloseAnimation(animationName);
	}

	public override void OnClosed() {
		ButtonBackToTitle.SetActiveRecursively(false);
		base.OnClosed();
	}

	/// <summary>
	/// The notice is shown and its animation played only when the daily present flag is set and no
	/// tutorial is running; in every other case it is hidden.
	/// </summary>
	public void checkForDailyPresentEnable() {
		if(DailyPresent.GetDailyPresentFlag() == true && TutorialManager.IsTutorial() == false) {
			DailyPresentNotify.SetActiveRecursively(true);
			DailyPresentNotify.GetComponent<Animation>().Play("BonusBaloonLarge");
		}
		else {
			DailyPresentNotify.SetActiveRecursively(false);
		}
	}

	/// <summary>
	/// World 0 is always selectable. Slots 1 and 2 unlock when the first stage of the structure
	/// loaded for keys "M01" and "M02" has a collection state of at least IS_OPEN; "M{0:D2}" pads 1
	/// to "M01". A locked slot gets a gray icon and a visible lock.
	/// </summary>
	private void UpdateMapState() {
		ArrayList worldStructures;
		StageStructureData structData;
		int collectionState;

		// map 1
		MapStates[0] = true;
	
		//  2 map is enabled?
		worldStructures = EL_Singleton<StageStructureDataList>.GetInstance().loadWorldStructure(
			string.Format("M{0:D2}", 1)
		);
		// Only the first structure and its first stage id are read, so the loaded list must hold
		// at least one entry or the indexing throws.
		structData = worldStructures[0] as StageStructureData;
		collectionState = EL_Singleton<StageCollectionState>.GetInstance().loadCollectionState(structData.stageIds[0] );
		if (collectionState >= StageCollectionState.IS_OPEN ) {
			// open 2 map select
			MapIcons[1].color = Color.white;
			MapLockIcons[1].enabled = false;
			MapStates[1] = true;
		}
		else {
			MapIcons[1].color = Color.gray;
			MapLockIcons[1].enabled = true;
			MapStates[1] = false;
		}
		
		worldStructures = EL_Singleton<StageStructureDataList>.GetInstance().loadWorldStructure(
			string.Format("M{0:D2}", 2)
		);
		structData = worldStructures[0] as StageStructureData;
		collectionState = EL_Singleton<StageCollectionState>.GetInstance().loadCollectionState(structData.stageIds[0] );
		if (collectionState >= StageCollectionState.IS_OPEN ) {
			// open 3 map select
			MapIcons[2].color = Color.white;
			MapLockIcons[2].enabled = false;
			MapStates[2] = true;
		}
		else {
			MapIcons[2].color = Color.gray;
			MapLockIcons[2].enabled = true;
			MapStates[2] = false;
		}
	}

	/// <summary>
	/// Sets the skill point label at once, without animation. The second label shows the collected
	/// furniture count with a percent sign; D1 gives at least one digit, e.g. 7 becomes "7%".
	/// </summary>
	public void UpdateSkillPoint() {
		int skillPoint = EL_Singleton<UsableItemStates>.GetInstance().loadPoint();
		SkillPointLabel.text = skillPoint.ToString();

		// 基地Lv
		LabelShuttleLv.text = string.Format("{0:D1}%", (EL_Singleton<FurnitureCollectionState>.GetInstance().loadCollectedFurnitureNum()));
	}

	/// <summary>
	/// iTween interpolates linearly from current to next over 1.5 s and calls
	/// OnSkillPointValueChanged with a float on each update.
	/// </summary>
	public void UpdateSkillPointWithAnim(int current, int next) {

		iTween.ValueTo( gameObject, iTween.Hash(
			"from", current,
			"to", next,
			"time", 1.5f, 
			"easetype", iTween.EaseType.linear,
			"onupdate", "OnSkillPointValueChanged",
			"onupdatetarget", gameObject
		) ); 
	}

	public void OnSkillPointValueChanged( float val ) {
		// Flooring drops the fraction, e.g. 41.7 shows as "41", so a count-up reaches next only on
		// the final update.
		int value = Mathf.FloorToInt(val);
		SkillPointLabel.text = "" + value;
	}

	public exSpriteFont menuCommonBottleNumText;
	public void UpdateEnergyBottleNum() {
		int current = EL_Singleton<UsableItemStates>.GetInstance().loadEnergyCan();
		// Shows the can count with an "x" prefix, e.g. 3 becomes "x3".
		menuCommonBottleNumText.text = "x" + string.Format("{0:D1}", current);
	}

	/// <summary>
	/// Swipe state for one touch: Began means the touch started on SwipeDetector, Executed means
	/// this touch already made its swipe, and isRotating blocks input while MapSelector turns.
	/// </summary>
	private bool isSwipeDetectorBegan = false;
	private bool isSwipeExecuted = false;
	private bool isRotating = false;
	private Vector3 detectBeganPos;

	/// <summary>
	/// Uses touch 0 when a touch exists, otherwise the mouse. Only a raycast hit within 1000 units
	/// on the GUI layer, on an object named "SwipeDetector", starts swipe tracking. It always
	/// returns true.
	/// </summary>
	protected override bool OnTouchBegan() {
		isSwipeDetectorBegan = false;
		isSwipeExecuted = false;
	
		Vector3 mousePos;
		if( Input.touchCount > 0 ) {
			mousePos = Input.GetTouch(0).position;
		}
		else {
			mousePos = Input.mousePosition;
		}
		Ray ray = GUICamera.ScreenPointToRay( mousePos );
		RaycastHit hit;
		if( Physics.Raycast( ray, out hit, 1000f, GUILayerMask.value ) ) {
			GameObject go = hit.collider.gameObject;
			if( go != null && go.name == "SwipeDetector" ) {
				isSwipeDetectorBegan = true;
				if( Input.touchCount > 0 ) {
					detectBeganPos = Input.GetTouch(0).position;
				}
				else {
					detectBeganPos = Input.mousePosition;
				}
			}
		}

		return true;
	}

	/// <summary>
	/// diff is start minus current, so moving right gives a negative x. Example: start x=200, now
	/// x=240 gives diff.x=-40, which is past -30, so DecreaseID runs.
	/// </summary>
	protected override bool OnTouchMoved() {
		if( isSwipeDetectorBegan && !isSwipeExecuted ) {
			Vector3 jdgPos;
			if( Input.touchCount > 0 ) {
				jdgPos = Input.GetTouch(0).position;
			}
			else {
				jdgPos = Input.mousePosition;
			}

			Vector3 diff = detectBeganPos - jdgPos;
			if( diff.x < -30 ) {
				// Tracking stops after the first 30-pixel crossing, so one touch makes at most one
				// step however far it moves.
				isSwipeDetectorBegan = false;
				if( !isSwipeExecuted && !isRotating ) {
					DecreaseID();
				}
				// The touch is marked executed even when a rotation blocked the step, so releasing
				// it is not treated as a tap on SwipeDetector.
				isSwipeExecuted = true;
			}
			else if( diff.x > 30 ) {
				isSwipeDetectorBegan = false;
				if( !isSwipeExecuted && !isRotating ) {
					IncreaseID();
				}
				isSwipeExecuted = true;
			}
			else {

			}
		}
		return true;
	}

	protected override bool OnTouchEnded() {
		// Both branches reset the swipe flags for the next touch; only the return value differs.
		if (isSwipeExecuted) {
			isSwipeDetectorBegan = false;
			isSwipeExecuted = false;
			return false;// CheckControllSub()内で、ボタンが押されたかを判定するので、ここで判定されると、swipeDetectorのボタン判定が行われてしまう。
		}
		else {
			isSwipeDetectorBegan = false;
			isSwipeExecuted = false;
			return true;
		}
	}

	/// <summary>
	/// Adds 120 degrees of z rotation over 1 s. isRotating blocks further arrows, swipes and
	/// launches until OnCompleteIncrease.
	/// </summary>
	public void IncreaseID() {
		SoundPool.PlaySE("SE24_MAP");
		isRotating = true;
		iTween.RotateAdd( MapSelector, iTween.Hash(
			"z", 360.0f / 3,
			"time", 1f,
			"looptype", iTween.LoopType.none,
			"easetype", iTween.EaseType.easeOutExpo,
			"oncompletetarget", gameObject,
			"oncomplete", "OnCompleteIncrease"
		) );
	}

	public void OnCompleteIncrease() {
		// Wraps 2 to 0. AdjustMapSelectorRotation then snaps the selector to exactly 120 times the
		// index, in place of wherever the added rotation ended.
		currentMapID = (currentMapID + 1) % 3;
		AdjustMapSelectorRotation();
		isRotating = false;
	}

	public void DecreaseID() {
		SoundPool.PlaySE("SE24_MAP");
		isRotating = true;
		iTween.RotateAdd( MapSelector, iTween.Hash(
			"z", -360.0f / 3,
			"time", 1f,
			"looptype", iTween.LoopType.none,
			"easetype", iTween.EaseType.easeOutExpo,
			"oncompletetarget", gameObject,
			"oncomplete", "OnCompleteDecrease"
		) );
	}

	private void OnCompleteDecrease() {
		// Stepping down from 0 gives -1, and 3 + -1 makes it 2.
		currentMapID = currentMapID - 1;
		if( currentMapID < 0 ) {
			currentMapID = 3 + currentMapID;
		}	
		AdjustMapSelectorRotation();
		isRotating = false;
	}

	public override void OnButtonPressed( EX2D_Button iButton ) {
		// While a tutorial lesson below is current, only its expected press goes further. For L11
		// the tap must be on SwipeDetector with world 0 shown and no rotation running. A matching
		// press advances the tutorial and still falls through to the switch.
		if (!ControllerEnabled) return;

		if (TutorialManager.IsCurrent(TutorialManager.Lesson.L11_MainStart)) {
			if(iButton.name != "SwipeDetector" || currentMapID != 0 || isRotating) return;
			TutorialManager.HideFingerCursor();
			TutorialManager.SetNext();
		}
		else if(TutorialManager.IsCurrent(TutorialManager.Lesson.L51_MenuToSkill)) {
			if (iButton.name != "ButtonSkillUp") return;
			TutorialManager.HideFingerCursor();
			TutorialManager.SetNext();
		}
		else if(TutorialManager.IsCurrent(TutorialManager.Lesson.L71_MenuToColl)) {
			if(iButton.name != "ButtonCollection") return;
			TutorialManager.HideFingerCursor();
			TutorialManager.SetNext();
		}

		// Checked after the tutorial block, so a tutorial can advance on a press this menu then
		// ignores.
		if(isCollectionOpened || isSubMenuOpened ) return;

		switch( iButton.name ) {
			case "ArrowRight":
				if( !isSwipeExecuted && !isRotating ) {
					IncreaseID();
				}
				break;
			case "ArrowLeft":
				if( !isSwipeExecuted && !isRotating ) {
					DecreaseID();
				}
				break;
			case "SwipeDetector":
				if( !isSwipeExecuted && !isRotating ) {
					// Launches only for an unlocked world: plays the launch sound, starts the
					// cloud fade and turns the controller off; a locked world plays the cancel
					// sound.
					if(MapStates[currentMapID] == true ) {
						SoundPool.PlaySE("SE23_LAUNCH");
						PrepareStageSelect();
						ControllerEnabled = false;
					}
					else {
						SoundPool.PlaySE("SE01_CANCEL");
					}
				}
				break;
			case "ButtonShop":
				SoundPool.PlaySE("SE00_OK");
				BackKeyEnabled = false;
				PrepareShop();
				break;
			case "ButtonCollection":
				// This sees the lesson as it stands after any SetNext made above in the same
				// press; outside a tutorial the collection always opens.
				if(TutorialManager.IsTutorial() == true && TutorialManager.IsCurrent(TutorialManager.Lesson.L72_TapUsi) == false ) return;
				SoundPool.PlaySE("SE00_OK");
				BackKeyEnabled = false;
				PrepareCollection();
				break;
			case "ButtonSkillUp":
				SoundPool.PlaySE("SE00_OK");
				BackKeyEnabled = false;
				PrepareSkill();
				break;
			case "EnergyCanIcon":
				UseEnergyBottle();
				break;
			case "ButtonBackToTitle":
			case "ButtonBack": 
				// The back buttons do nothing during a tutorial or until the timer has set
				// isFaderDestroyed after OnOpened.
				if(TutorialManager.IsTutorial() == true || isFaderDestroyed == false ) return;
				PrepareBackToTitle();
				break;
			default: break;
		}
	}

	private void AdjustMapSelectorRotation() {
		// 360 / 3 is integer division, giving 120; world 2 gives 240 degrees.
		float rotateVal = (360 / 3) * currentMapID;
		MapSelector.transform.localRotation = Quaternion.Euler(0, 0, rotateVal);
	}

	/// <summary>
	/// Showing the selector also re-snaps its rotation; hiding it only deactivates the arrows, the
	/// selector and SwipeDetector.
	/// </summary>
	private void EnableMapSelector( bool enable ) {
		if( enable == true ) {
			ArrowsParent.SetActiveRecursively( true );
			MapSelector.SetActiveRecursively(true);
			SwipeDetector.active = true;
			AdjustMapSelectorRotation();
		}
		else {
			ArrowsParent.SetActiveRecursively( false );
			MapSelector.SetActiveRecursively(false);
			SwipeDetector.active = false;

		}
	}

	/// <summary>
	/// Sends HillOther up while the other hills drop; HillOther's completion opens Help after 0.5
	/// s. Shop and collection hills move by the offset from their current positions.
	/// ButtonSkillUp's 0.5 s delay makes it leave after the rest.
	/// </summary>
	public void PrepareHelp() {
		iTween.MoveTo( HillOther, iTween.Hash(
			"position", HillOtherUpper,
			"islocal", true, 
			"time", 0.5f,
			"looptype", iTween.LoopType.none,
			"easetype", iTween.EaseType.easeOutCubic,
			"oncompletetarget", gameObject,
			"oncomplete", "OpenHelp"
		) );

		iTween.MoveTo( HillShop, iTween.Hash(
			"position", HillShop.transform.localPosition + HillMoveOffset,
			"islocal", true, 
			"time", 0.5f,
			"looptype", iTween.LoopType.none,
			"easetype", iTween.EaseType.easeOutCubic
		) );
		
		iTween.MoveTo( HillCollection, iTween.Hash(
			"position", HillCollection.transform.localPosition + HillMoveOffset,
			"islocal", true, 
			"time", 0.5f,
			"looptype", iTween.LoopType.none,
			"easetype", iTween.EaseType.easeOutCubic
		) );

		iTween.MoveTo( HillBack, iTween.Hash(
			"position", HillBackDown,
			"islocal", true,
			"time", 0.5f, 
			"looptype", iTween.LoopType.none,
			"easetype", iTween.EaseType.easeOutCubic
		) );

		iTween.MoveTo( ButtonSkillUp, iTween.Hash(
			"position", ButtonSkillUpOutPos, 
			"islocal", true,
			"time", 0.5f,
			"delay", 0.5f, 
			"looptype", iTween.LoopType.none,
			"easetype", iTween.EaseType.easeOutCubic
		) );

		iTween.MoveTo( LabelMapSelect.gameObject, iTween.Hash(
			"position", LabelMapSelectUpper,
			"islocal", true,
			"time", 0.5f, 
			"looptype", iTween.LoopType.none,
			"easetype", iTween.EaseType.easeOutCubic
		) );
	
		ButtonBackToTitle.SetActiveRecursively(false);
		EnableMapSelector(false);
	}

	public void OpenHelp() {
		// Help and Option clear only ControllerEnabled and leave isSubMenuOpened as it is, unlike
		// the shop, skill, collection and stage paths.
		ControllerEnabled = false;
		GUIManager.Open("Menu_Help", "Default");
	}

	/// <summary>
	/// Same layout change as PrepareHelp, but HillOther's completion calls OpenOption.
	/// </summary>
	public void PrepareOption() {
		iTween.MoveTo( HillOther, iTween.Hash(
			"position", HillOtherUpper,
			"islocal", true, 
			"time", 0.5f,
			"looptype", iTween.LoopType.none,
			"easetype", iTween.EaseType.easeOutCubic,
			"oncompletetarget", gameObject,
			"oncomplete", "OpenOption"
		) );

		iTween.MoveTo( HillShop, iTween.Hash(
			"position", HillShop.transform.localPosition + HillMoveOffset,
			"islocal", true, 
			"time", 0.5f,
			"looptype", iTween.LoopType.none,
			"easetype", iTween.EaseType.easeOutCubic
		) );
		
		iTween.MoveTo( HillCollection, iTween.Hash(
			"position", HillCollection.transform.localPosition + HillMoveOffset,
			"islocal", true, 
			"time", 0.5f,
			"looptype", iTween.LoopType.none,
			"easetype", iTween.EaseType.easeOutCubic
		) );
		
		iTween.MoveTo( HillBack, iTween.Hash(
			"position", HillBackDown,
			"islocal", true,
			"time", 0.5f, 
			"looptype", iTween.LoopType.none,
			"easetype", iTween.EaseType.easeOutCubic
		) );

		iTween.MoveTo( ButtonSkillUp, iTween.Hash(
			"position", ButtonSkillUpOutPos, 
			"islocal", true,
			"time", 0.5f,
			"delay", 0.5f, 
			"looptype", iTween.LoopType.none,
			"easetype", iTween.EaseType.easeOutCubic
		) );

		iTween.MoveTo( LabelMapSelect.gameObject, iTween.Hash(
			"position", LabelMapSelectUpper,
			"islocal", true,
			"time", 0.5f, 
			"looptype", iTween.LoopType.none,
			"easetype", iTween.EaseType.easeOutCubic
		) );

		ButtonBackToTitle.SetActiveRecursively(false);
		EnableMapSelector(false);
	}

	public void OpenOption() {
		ControllerEnabled = false;
		GUIManager.Open("Menu_Option", "Default");
	}
	
	/// <summary>
	/// Here HillShop rises to HillShopUpper while HillOther, whose completion opens the shop, and
	/// HillCollection drop. The energy gauge and daily notice are hidden as well.
	/// </summary>
	public void PrepareShop() {
		iTween.MoveTo( HillOther, iTween.Hash(
			"position", HillOther.transform.localPosition + HillMoveOffset,
			"islocal", true, 
			"time", 0.5f,
			"looptype", iTween.LoopType.none,
			"easetype", iTween.EaseType.easeOutCubic,
			"oncompletetarget", gameObject,
			"oncomplete", "OpenShop"
		) );

		iTween.MoveTo( HillShop, iTween.Hash(
			"position", HillShopUpper,
			"islocal", true, 
			"time", 0.5f,
			"looptype", iTween.LoopType.none,
			"easetype", iTween.EaseType.easeOutCubic
		) );
		
		iTween.MoveTo( HillCollection, iTween.Hash(
			"position", HillCollection.transform.localPosition + HillMoveOffset,
			"islocal", true, 
			"time", 0.5f,
			"looptype", iTween.LoopType.none,
			"easetype", iTween.EaseType.easeOutCubic
		) );
		
		iTween.MoveTo( HillBack, iTween.Hash(
			"position", HillBackDown,
			"islocal", true,
			"time", 0.5f, 
			"looptype", iTween.LoopType.none,
			"easetype", iTween.EaseType.easeOutCubic
		) );
		
		iTween.MoveTo( EnergyGroup, iTween.Hash(
			"position", EnergyGroupUpper, 
			"islocal", true,
			"time", 0.5f,
			"looptype", iTween.LoopType.none,
			"easetype", iTween.EaseType.easeOutCubic
		) );
		iTween.MoveTo( LabelMapSelect.gameObject, iTween.Hash(
			"position", LabelMapSelectUpper,
			"islocal", true,
			"time", 0.5f, 
			"looptype", iTween.LoopType.none,
			"easetype", iTween.EaseType.easeOutCubic
		) );
		
		DailyPresentNotify.SetActiveRecursively(false);
		ButtonBackToTitle.SetActiveRecursively(false);
		EnableMapSelector(false);
	}

	public void OpenShop() {
		isSubMenuOpened = true;
		ControllerEnabled = false;
		GUIManager.Open("Menu_Shop", "Default");
	}
	
	/// <summary>
	/// HillCollection rises while the others drop. The shuttle moves up and grows from its 0.75
	/// scale to ShuttleUpperScale, and the collection button drops 350 units from where it is.
	/// </summary>
	public void PrepareCollection() {
		iTween.MoveTo( HillOther, iTween.Hash(
			"position", HillOther.transform.localPosition + HillMoveOffset,
			"islocal", true, 
			"time", 0.5f,
			"looptype", iTween.LoopType.none,
			"easetype", iTween.EaseType.easeOutCubic,
			"oncompletetarget", gameObject,
			"oncomplete", "OpenCollection"
		) );

		iTween.MoveTo( HillShop, iTween.Hash(
			"position", HillShop.transform.localPosition + HillMoveOffset,
			"islocal", true, 
			"time", 0.5f,
			"looptype", iTween.LoopType.none,
			"easetype", iTween.EaseType.easeOutCubic
		) );
		
		iTween.MoveTo( HillCollection, iTween.Hash(
			"position", HillCollectionUpper,
			"islocal", true, 
			"time", 0.5f,
			"looptype", iTween.LoopType.none,
			"easetype", iTween.EaseType.easeOutCubic
		) );
		
		iTween.MoveTo( HillBack, iTween.Hash(
			"position", HillBackDown,
			"islocal", true,
			"time", 0.5f, 
			"looptype", iTween.LoopType.none,
			"easetype", iTween.EaseType.easeOutCubic
		) );
		
		iTween.MoveTo( Shuttle, iTween.Hash(
			"position", ShuttleUpperPos, 
			"islocal", true,
			"time", 0.5f,
			"looptype", iTween.LoopType.none,
			"easetype", iTween.EaseType.easeOutCubic
		) );

		iTween.ScaleTo( Shuttle, iTween.Hash(
			"scale", ShuttleUpperScale, 
			"time", 0.5f,
			"looptype", iTween.LoopType.none,
			"easetype", iTween.EaseType.easeOutCubic
		) );
		
		iTween.MoveTo( ButtonCollection, iTween.Hash(
			"position", ButtonCollection.transform.localPosition + ButtonCollectionDown,
			"islocal", true,
			"time", 0.5f, 
			"looptype", iTween.LoopType.none,
			"easetype", iTween.EaseType.easeOutCubic
		) );
		
		ButtonCollectionAnother.SetActiveRecursively(false);

		iTween.MoveTo( EnergyGroup, iTween.Hash(
			"position", EnergyGroupUpper, 
			"islocal", true,
			"time", 0.5f,
			"looptype", iTween.LoopType.none,
			"easetype", iTween.EaseType.easeOutCubic
		) );
		iTween.MoveTo( LabelMapSelect.gameObject, iTween.Hash(
			"position", LabelMapSelectUpper,
			"islocal", true,
			"time", 0.5f, 
			"looptype", iTween.LoopType.none,
			"easetype", iTween.EaseType.easeOutCubic
		) );
		
		shuttleCtrl.HideBonusNotify();
		ButtonBackToTitle.SetActiveRecursively(false);
		EnableMapSelector(false);
	}

	/// <summary>
	/// Setting both flags makes MoveToDefault return the shuttle, its scale and the collection
	/// button; the shuttle controller is switched to its collection button state.
	/// </summary>
	public void OpenCollection() {
		ControllerEnabled = false;
		isCollectionOpened = true;
		isSubMenuOpened = true;
		GUIManager.Open("Menu_Collection", "Default");
		shuttleCtrl.SetCollectionButtonState(true);
	}
	
	/// <summary>
	/// The shuttle is pulled 200 units forward in z before the fade so it stays in front. The fader
	/// is parented here at the origin; its midpoint calls OnFilledCloud here and its finish calls
	/// ShowContents on the stage select menu.
	/// </summary>
	public void PrepareStageSelect() {
		Shuttle.transform.localPosition += new Vector3(0, 0, -200);
		GameObject fader = GameObject.Instantiate(PrefabCloudFader) as GameObject;
		fader.transform.parent = gameObject.transform;
		fader.transform.localPosition = Vector3.zero;
		CloudFader cloudFader = fader.GetComponent<CloudFader>();
		cloudFader.MiddleCallBackClass = gameObject;
		cloudFader.MiddleCallBackMethod = "OnFilledCloud";
		cloudFader.FinishCallBackClass = SceneStageSelect.gameObject;
		cloudFader.FinishCallBackMethod = "ShowContents";
		cloudFader.StartFade();

		iTween.MoveTo( Shuttle, iTween.Hash(
			"position", ShuttleLaunchDest, 
			"islocal", true,
			"time", 1f,
			"looptype", iTween.LoopType.none,
			"easetype", iTween.EaseType.easeInCubic
		) );

		shuttleCtrl.SetShadow(false);
	
		ButtonBackToTitle.SetActiveRecursively(false);
		ControllerEnabled = false;
	}

	/// <summary>
	/// Runs while the clouds cover the screen. Everything is snapped to its hidden spot, and the
	/// shuttle back to its resting spot, so none of it visibly jumps; then the stage select opens.
	/// </summary>
	public void OnFilledCloud() {
		HillBack.transform.localPosition = HillBackDownStage;
		HillOther.transform.localPosition = HillOtherPos + HillMoveOffset;
		HillShop.transform.localPosition = HillShopPos + HillMoveOffset;
		HillCollection.transform.localPosition = HillCollectionPos + HillMoveOffset;
		Shuttle.transform.localPosition = ShuttlePos;
		LabelMapSelect.gameObject.transform.localPosition = LabelMapSelectUpper;
		ButtonSkillUp.transform.localPosition = ButtonSkillUpOutPos;
		ButtonBackToTitle.SetActiveRecursively(false);
		EnableMapSelector(false);

		OpenStageSelect();
	}

	public void OpenStageSelect() {
		isSubMenuOpened = true;
		ControllerEnabled = false;
		// Storing the world here is what lets Open read it back with GetSelectedWorldID and show
		// the same world later.
		GUIManager.SetSelectedWorldID(currentMapID);
		GUIManager.Open("Menu_StageSelect", "Default");
	}
	
	/// <summary>
	/// Same hill pattern as Help and Option, plus the energy gauge and label leave; HillOther's
	/// completion opens the skill menu.
	/// </summary>
	public void PrepareSkill() {
		iTween.MoveTo( HillOther, iTween.Hash(
			"position", HillOtherUpper,
			"islocal", true, 
			"time", 0.5f,
			"looptype", iTween.LoopType.none,
			"easetype", iTween.EaseType.easeOutCubic,
			"oncompletetarget", gameObject,
			"oncomplete", "OpenSkill"
		) );

		iTween.MoveTo( HillShop, iTween.Hash(
			"position", HillShop.transform.localPosition + HillMoveOffset,
			"islocal", true, 
			"time", 0.5f,
			"looptype", iTween.LoopType.none,
			"easetype", iTween.EaseType.easeOutCubic
		) );
		
		iTween.MoveTo( HillCollection, iTween.Hash(
			"position", HillCollection.transform.localPosition + HillMoveOffset,
			"islocal", true, 
			"time", 0.5f,
			"looptype", iTween.LoopType.none,
			"easetype", iTween.EaseType.easeOutCubic
		) );
		
		iTween.MoveTo( HillBack, iTween.Hash(
			"position", HillBackDown,
			"islocal", true,
			"time", 0.5f, 
			"looptype", iTween.LoopType.none,
			"easetype", iTween.EaseType.easeOutCubic
		) );
		
		iTween.MoveTo( EnergyGroup, iTween.Hash(
			"position", EnergyGroupUpper, 
			"islocal", true,
			"time", 0.5f,
			"looptype", iTween.LoopType.none,
			"easetype", iTween.EaseType.easeOutCubic
		) );
		iTween.MoveTo( LabelMapSelect.gameObject, iTween.Hash(
			"position", LabelMapSelectUpper,
			"islocal", true,
			"time", 0.5f, 
			"looptype", iTween.LoopType.none,
			"easetype", iTween.EaseType.easeOutCubic
		) );

		ButtonBackToTitle.SetActiveRecursively(false);
		EnableMapSelector(false);
	}

	public void OpenSkill() {
		isSubMenuOpened = true;
		ControllerEnabled = false;
		GUIManager.Open("Menu_SkillUp", "Default");
	}

	/// <summary>
	/// Reverses the Prepare* layouts with the open animation's timing. The controller is enabled at
	/// once, but isSubMenuOpened stays true until HillCollection's tween ends at 1.4 s and calls
	/// OnOpened, so buttons stay blocked until then.
	/// </summary>
	public void MoveToDefault() {
		iTween.MoveTo( HillOther, iTween.Hash(
			"position", HillOtherPos,
			"islocal", true, 
			"time", 0.9f,
			"looptype", iTween.LoopType.none,
			"easetype", iTween.EaseType.easeOutCubic
		) );

		iTween.MoveTo( HillShop, iTween.Hash(
			"position", HillShopPos,
			"islocal", true,
			"time", 0.9f, 
			"delay", 0.25f,
			"looptype", iTween.LoopType.none,
			"easetype", iTween.EaseType.easeOutCubic
		) );
		
		iTween.MoveTo( HillCollection, iTween.Hash(
			"position", HillCollectionPos,
			"islocal", true,
			"time", 0.9f, 
			"delay", 0.5f,
			"looptype", iTween.LoopType.none,
			"easetype", iTween.EaseType.easeOutCubic,
			"oncompletetarget", gameObject,
			"oncomplete", "OnOpened"
		) );

		iTween.MoveTo( EnergyGroup, iTween.Hash(
			"position", EnergyGroupPos, 
			"islocal", true,
			"time", 0.5f,
			"looptype", iTween.LoopType.none,
			"easetype", iTween.EaseType.easeOutCubic
		) );

		iTween.MoveTo( LabelMapSelect.gameObject, iTween.Hash(
			"position", LabelMapSelectPos,
			"islocal", true,
			"time", 1f, 
			"looptype", iTween.LoopType.none,
			"easetype", iTween.EaseType.easeOutCubic
		) );

		iTween.MoveTo( HillBack, iTween.Hash(
			"position", HillBackPos,
			"islocal", true,
			"time", 0.5f, 
			"looptype", iTween.LoopType.none,
			"easetype", iTween.EaseType.easeOutCubic
		) );

		iTween.MoveTo( ButtonSkillUp, iTween.Hash(
			"position", ButtonSkillUpPos, 
			"islocal", true,
			"time", 0.5f,
			"delay", 0.5f, 
			"looptype", iTween.LoopType.none,
			"easetype", iTween.EaseType.easeOutCubic
		) );

		if(isCollectionOpened) {
			iTween.MoveTo( Shuttle, iTween.Hash(
				"position", ShuttlePos, 
				"islocal", true,
				"time", 0.5f,
				"looptype", iTween.LoopType.none,
				"easetype", iTween.EaseType.easeOutCubic
			) );

			iTween.ScaleTo( Shuttle, iTween.Hash(
				"scale", ShuttleScale, 
				"time", 0.5f,
				"looptype", iTween.LoopType.none,
				"easetype", iTween.EaseType.easeOutCubic
			) );
			
			iTween.MoveTo( ButtonCollection, iTween.Hash(
				"position", ButtonCollectionPos,
				"islocal", true,
				"time", 0.5f, 
				"looptype", iTween.LoopType.none,
				"easetype", iTween.EaseType.easeOutCubic
			) );
		}
		if(shuttleCtrl != null) {
			shuttleCtrl.UpdateCharacterState();
			shuttleCtrl.SetCollectionButtonState(false);
			shuttleCtrl.SetShadow(true);
		}

		// Returning during lesson L71 or L81 requests that lesson again once the menu is back.
		if (
			TutorialManager.IsCurrent(TutorialManager.Lesson.L71_MenuToColl) ||
			TutorialManager.IsCurrent(TutorialManager.Lesson.L81_MessFinish)
		) {
			TutorialManager.RequestLesson();
		} 
		ControllerEnabled = true;
	}

	/// <summary>
	/// Loads the PersonaFader prefab from Resources and keeps it in p4Fader so DestroyFader can
	/// remove it later. Its midpoint calls OnFilledBackFader here and its finish calls the title
	/// menu.
	/// </summary>
	private void PrepareBackToTitle() {
		isBackToTitle = true;

		GameObject fader = GameObject.Instantiate(Resources.Load("Prefabs/GUI/Menu/PersonaFader")) as GameObject;
		fader.transform.parent = gameObject.transform;
		fader.transform.localPosition = new Vector3(0, 0, -500);
		p4Fader = fader;
		PersonaFader p4fader = fader.GetComponent<PersonaFader>();
		p4fader.MiddleCallBackClass = gameObject;
		p4fader.MiddleCallBackMethod = "OnFilledBackFader";
		p4fader.FinishCallBackClass = GUIManager.GetTitleMenu().gameObject;
		p4fader.FinishCallBackMethod = "OnFinishBackFader";
		p4fader.StartFade();

		ControllerEnabled = false;
	}

	public void OnFilledBackFader() {
		// The fader is moved under the title menu before this menu is closed, so it keeps covering
		// the screen as the title menu opens.
		p4Fader.transform.parent = GUIManager.GetTitleMenu().gameObject.transform;
		SoundPool.StopBGM();
		SoundPool.PlayBGM("BGM00");
		GUIManager.CloseCommonMenu();
		GUIManager.GetTitleMenu().ManualControlFlag = true;
		GUIManager.OpenTitleMenu();
	}

	GameObject p4Fader;
	private bool isBackToTitle = false;
	/// <summary>
	/// Despite its name, this is the back-button timer flag: false after OnOpened, true once
	/// BACKKEYENABLETIME has added up.
	/// </summary>
	private bool isFaderDestroyed = false;
	float cumulative = 0f;
	public bool IsBackToTitle() {
		return isBackToTitle;
	}

	/// <summary>
	/// With no fader held, this only clears isBackToTitle.
	/// </summary>
	public void DestroyFader() {
		if(p4Fader != null) {
			Destroy(p4Fader);
			p4Fader = null;
		}
		isBackToTitle = false;
	}

	/// <summary>
	/// The check comes before adding the frame time. With 0.5 s frames: 0 becomes 0.5, then 0.5
	/// becomes 1.0, then the third call sees 1.0, sets the flag and resets the sum for the next
	/// countdown.
	/// </summary>
	private void isAble2Back() {
		if(cumulative >= BACKKEYENABLETIME) {
			isFaderDestroyed = true;
			cumulative = 0f;
		}
		cumulative += Time.deltaTime; 
	}

	protected override void OnUpdateSub () {
		if(!isFaderDestroyed) isAble2Back();
	}

	public void DestroyFaderFromGameUI() {
		// An `as` cast gives null if the popup is of another type, and the next call assumes a
		// GameUI_Result was found.
		GameUI_Result ui = GUIManager.GetPopup("GameUI_Result") as GameUI_Result;
		ui.DestroyFader();
	}

	private void UseEnergyBottle() {
		int num = EL_Singleton<UsableItemStates>.GetInstance().loadEnergyCan();
		// With zero cans nothing happens. Otherwise the gauge fills to max and one can is saved as
		// used; the can label is not refreshed here, which UpdateEnergyBottleNum does.
		if(num > 0) {
			EnergyGroup.GetComponent<ShuttleEnergyGauge>().UpdateToMax();
			EL_Singleton<UsableItemStates>.GetInstance().saveEnergyCan(num - 1);
		}
	}
}
