/*
 * Drives the in-game HUD. Open loads the stage's character atlas and icon, fills the labels, and
 * slides the upper bar, lower bar, dash button and pause button in from off-screen. Each frame,
 * OnUpdateSub redraws the stamina gauge and shows or hides two help overlays. Item and pause
 * buttons go through OnButtonPressed. Dash is a hold action handled in the touch hooks: touching
 * the dash button starts a run, and releasing returns the character to walking. Key and capsule
 * icons are changed by calls from game code, and Close destroys the icon and unloads the atlas
 * that Open loaded.
 */
using UnityEngine;

public class GameMainUiController : EX2D_GUIController 
{
	//Upper parts
	public GameObject UpperUI;
	/// <summary>
	/// Each "Out" position is where Open places a widget before it tweens to the matching in-screen
	/// position over 0.8 seconds.
	/// </summary>
	private Vector3 UpperUIPos = new Vector3(56.5f, 280f, 0f);
	private Vector3 UpperUIOutPos = new Vector3(56.5f, 730f, 0f);
	
	//Lower Parts
	public GameObject LowerUI;
	private Vector3 LowerUIPos = new Vector3(0f, -310f, 0f);
	private Vector3 LowerUIOutPos = new Vector3(0f, -600f, 0f);
	
	//Dash Button
	public GameObject DashButton;
	private Vector3 DashPos = new Vector3 (215f, 145f, -10f);
	private Vector3 DashOutPos = new Vector3 (500f, 145f, -10f);
	
	//Pause Button
	public GameObject PauseButton;
	private Vector3 PausePos = new Vector3 (-215f, 145f, -10f);
	private Vector3 PauseOutPos = new Vector3 (-500f, 145f, -10f);
	
	//Get Health (HP)
	public GameObject healthGaugeRotate;
	public exSprite healthGaugeSprite;

	// Health gauge colors
	private Color hp100 = new Color(0f, 0.57254905f, 0f, 1f);
	private Color hp075 = new Color(0.77254903f, 0.83137256f, 0f, 1f);
	private Color hp050 = new Color(1f, 0.71875f, 0f, 1f);
	private Color hp025 = new Color(1f, 0.28515625f, 0f, 1f);

	//Set Item Buttons
	public GameObject[] itemButtons;
	
	// Set the key frame
	public GameObject[] keyIconContainers;
	public GameObject[] keyIcons;
	public GameObject capsuleIcon;
	public GameObject capsuleContainer;

	//Set Chara Icon
	public Transform charaIconPos;
	private GameObject charaIcon;

	public exSpriteFont keyCountLabel;
	public exSpriteFont animalNameLabel;
	public exSpriteFont staminaLabel;

	public exSpriteFont vaccumeNumLabel;
	public exSpriteFont healingNumLabel;
	public exSpriteFont destroyNumLabel;

	//To check if key is full
	private int keyCount;
	private bool isDashBtnPressed;
	
	public GameObject gameOverLogo;

	public void InitGameInfo()
	{
		int wid = GUIManager.GetSelectedWorldID();
		// D2 pads the world id to two digits, so world 3 gives "Chara_M03". Close rebuilds the
		// same name to unload it.
		string characterAtlasId = string.Format("Chara_M{0:D2}", wid);
		DynamicTextureLoader.LoadTexture(characterAtlasId);
		
		keyCount = 0;
		// In Open this label is overwritten right away by keyIconInit with "0/" plus the stage's
		// enemy count.
		keyCountLabel.text = keyCount + "/4";
		animalNameLabel.text = "*stage* " + GameData.currentStageData.getStageName();
		staminaLabel.text = "100%";

		// set the HP
		healthGaugeRotate.transform.localRotation = Quaternion.Euler(0f, 0f, 35f);
		healthGaugeSprite = healthGaugeRotate.GetComponent<exSprite>();
		healthGaugeSprite.color = hp100;

		//Put in chara icon
		string charaIconStr = GameData.currentCharacterData.id;
		// The large icon prefab is looked up by character id. It is made a child of charaIconPos
		// and placed at its origin, and Close destroys it.
		charaIcon = Instantiate(Resources.Load("Prefabs/Icons/Chara/Large/" + charaIconStr)) as GameObject;
		charaIcon.transform.parent = charaIconPos;
		charaIcon.transform.localPosition = Vector3.zero;
		
		IconPositionAdjuster adjuster = charaIcon.GetComponent<IconPositionAdjuster>();
		// The adjuster is optional. When present, it shifts the icon for the "GAME" layout.
		if(adjuster != null) adjuster.AdjustPosition("GAME");

		// Initialize Item Controller
		EL_Singleton<UsableItemController>.GetInstance().loadUsableVaccumeNum();
		EL_Singleton<UsableItemController>.GetInstance().loadUsableHealingNum();
		EL_Singleton<UsableItemController>.GetInstance().loadUsableDestroyNum();
		
		// The dash "on" indicator stays hidden until a dash touch turns it on.
		dashButtonOnObject.SetActiveRecursively(false);
	}

	/// <summary>
	/// Open the GUI.
	/// </summary>
	public override void Open(string animationName)
	{
		base.Open(animationName);
		// Input is enabled before the data is set up, and InitGameInfo must run before keyIconInit
		// below so that keyIconInit's label text is the one that stays.
		ControllerEnabled = true;
		InitGameInfo();
		
		//Set Normal UI Elements
		UpperUI.transform.localPosition = UpperUIOutPos;
		iTween.MoveTo(UpperUI, iTween.Hash("position", UpperUIPos, "islocal", true,
		                                   											"time", 0.8f,
											                                        "looptype", iTween.LoopType.none,
											                                        "easetype", iTween.EaseType.linear));
		LowerUI.transform.localPosition = LowerUIOutPos;

		// The target position of the lower bar comes from AdsRemoveStates on each open, replacing
		// the field's starting value.
		LowerUIPos = EL_Singleton<AdsRemoveStates>.GetInstance().getBackLowerUIPos();

		iTween.MoveTo(LowerUI, iTween.Hash("position", LowerUIPos, "islocal", true,
		                                   											"time", 0.8f,
											                                        "looptype", iTween.LoopType.none,
											                                        "easetype", iTween.EaseType.linear));
		// When GetHandDominance is true, dash goes on the right (x 215) and pause on the left (x
		// -215). When it is false, the two buttons swap both their start and target positions, so
		// dash slides in from the left.
		DashButton.transform.localPosition = GameSaveController.GetHandDominance()?DashOutPos:PauseOutPos;
		iTween.MoveTo(DashButton, iTween.Hash("position", GameSaveController.GetHandDominance()?DashPos:PausePos, "islocal", true,
		                                      											"time", 0.8f,
											                                        "looptype", iTween.LoopType.none,
											                                        "easetype", iTween.EaseType.linear));
		PauseButton.transform.localPosition = GameSaveController.GetHandDominance()?PauseOutPos:DashOutPos;
		iTween.MoveTo(PauseButton, iTween.Hash("position", GameSaveController.GetHandDominance()?PausePos:DashPos, "islocal", true,
		                                       											"time", 0.8f,
											                                        "looptype", iTween.LoopType.none,
											                                        "easetype", iTween.EaseType.linear));
		
		keyIconInit();
		capsulIconInit();
		updateItemNumTexts();
	}

	/// <summary>
	/// Close the GUI.
	/// </summary>
	public override void Close(string animationName)
	{
		// Stop GUI updates.
		ControllerEnabled = false;
		
		// This removes the icon instance that InitGameInfo made.
		if (charaIcon != null)
			Destroy(charaIcon);
		
		int wid = GUIManager.GetSelectedWorldID();
		// The atlas name is built again from the current world id. If the id changed since Open, a
		// different atlas would be unloaded than the one that was loaded.
		string characterAtlasId = string.Format("Chara_M{0:D2}", wid);
		DynamicTextureLoader.UnloadTexture(characterAtlasId);
		
		// Input is turned off and the resources are released before the base close runs.
		base.Close(animationName);
	}
	
	protected override void AssignLocalizedStrings()
	{
		healPopupText.text = GameString.GetString("HEALINGINFO_POPUP");
		dashHelpText.text = GameString.GetString("POPUUP_DASHHELP");
	}

	/// <summary>
	/// Plays the open animation.
	/// </summary>
	protected override void PlayOpenAnimation(string animationName)
	{
		base.PlayOpenAnimation(animationName);
		
		// The HUD is placed back at its parent's origin on each open, whatever the animation name.
		gameObject.transform.localPosition = Vector3.zero;
		if(animationName.Equals("Default"))
		{
		}
	}

	/// <summary>
	/// Handle event when opened completely.
	/// </summary>
	public override void OnOpened()
	{
		base.OnOpened();
	}

	/// <summary>
	/// Plays the close animation.
	/// </summary>
	protected override void PlayCloseAnimation(string animationName)
	{
		
		base.PlayCloseAnimation(animationName);
	}

	/// <summary>
	/// Handle event when closed completely.
	/// </summary>
	public override void OnClosed()
	{
		base.OnClosed();
	}
	
	/// <summary>
	/// Handle button pressed event.
	/// </summary>
	public override void OnButtonPressed(EX2D_Button iButton)
	{
		// Button presses are ignored when input is off, outside Game mode, during the tutorial, or
		// after game over.
		if(!ControllerEnabled) return;
		if (GameManager.GetCurrentMode() != GameManager.Mode.Game)
			return;

		if (TutorialManager.IsTutorial())
			return;
		if(GameData.isGameOver)
		{
			return;
		}

		switch(iButton.name)
		{
		case "ItemButton0":
			// Each item button uses one item and then reads the stored count again for its label.
			EL_Singleton<UsableItemController>.GetInstance().useVaccumeItem();
			updateVaccumeNumText();
			break;
		case "ItemButton1":
			EL_Singleton<UsableItemController>.GetInstance().useHealingItem();
			updateHealingNumText();
			break;
		case "ItemButton2":
			EL_Singleton<UsableItemController>.GetInstance().useDestroyItem();
			updateDestroyNumText();
			break;
		// The dash button does nothing here. Its hold behaviour is in OnTouchBegan and
		// OnTouchEnded.
		case "DashButton":
			break;
		case "PauseButton":
		case "ButtonBack":
			// Lodge debouncing for pause request
			if(GUIManager.isPause) return;
			
			if (TutorialManager.IsTutorial())
				return;

			if(TutorialManagerPhase2.IsTutorial() && GameData.currentStageData.id == "Stage005")
				return;

			// Pause is blocked while the goal door is opening.
			if(EL_Singleton<EffectController>.GetInstance().openGoalDoor)
				return;

			// On Stage002, pause is blocked while the drag panel popup reports that input is not
			// enabled.
			if(GUIManager.GetPopup("Popup_DragPanel") != null && GameData.currentStageData != null && GameData.currentStageData.id == "Stage002" && 
			   !GUIManager.GetPopup("Popup_DragPanel").GetComponent<Popup_DragPanel>().checkEnableInput())
				return;
				
			// The HUD stops taking input before the pause menu opens. GUIManager.Open closes this
			// HUD only if it is a registered menu.
			ControllerEnabled = false;

			// On Stage005, pause opens only outside the phase-2 tutorial. On other stages, it
			// opens only while the game is neither over nor finished.
			if(GameData.currentStageData.id == "Stage005")
			{
				if(!TutorialManagerPhase2.IsTutorial())
				{
					GUIManager.Open("Menu_Pause", "Default");
				}
			}
			else if(!GameData.isGameOver && !GameData.isStageFinished)
			{
				GUIManager.Open("Menu_Pause", "Default");
			}

			break;
		default:
			break;
		}
	}

	protected override bool OnTouchBegan()
	{
		// During the tutorial lessons that tutorialDashLimit lists, touches are taken but do
		// nothing.
		if(tutorialDashLimit())
			return true;
		if(GUIManager.GetPopup("Popup_DragPanel") != null && GameData.currentStageData != null && GameData.currentStageData.id == "Stage002" && 
		   !GUIManager.GetPopup("Popup_DragPanel").GetComponent<Popup_DragPanel>().checkEnableInput())
			return true;

		GameObject tapObj = getTouchedButton();
		if(tapObj != null)
		{
			if(tapObj.name == "DashButton")
			{
				// A run starts only when the character animation state is 1 and the press is not
				// already held, so a touch held across frames starts at most one run.
				if(GameData.currentCharacterWrapper.getCharacterAnimationState() == 1 && !isDashBtnPressed)
				{
					EL_Singleton<MainCharacterController>.GetInstance().runCharacter();
					isDashBtnPressed = true;
					GameData.isRunning = true;
					dashButtonOnObject.SetActiveRecursively(true);
				}
			}
		}
		// Every path returns true, including the early exits above.
		return (true);
	}
	
	protected override bool OnTouchEnded()
	{
		if(tutorialDashLimit())
			return true;
		
		if(isDashBtnPressed)
		{
			// On release, the character walks again unless its animation state is 3, 4 or 5, or
			// the stage is finished.
			if( GameData.currentCharacterWrapper.getCharacterAnimationState() != 5 &&
				GameData.currentCharacterWrapper.getCharacterAnimationState() != 3 &&
				GameData.currentCharacterWrapper.getCharacterAnimationState() != 4 &&
				GameData.isStageFinished == false)
			{
				EL_Singleton<MainCharacterController>.GetInstance().walkCharacter();
			}
			else
			{
			}
		}
		// These flags and the indicator are reset on every release, even when no dash was active.
		isDashBtnPressed = false;
		GameData.isRunning = false;
		dashButtonOnObject.SetActiveRecursively(false);

		return (true);
	}

	///	<summary>
	/// Check if any UI button was touched.
	///	</summary>
	///	<returns>The game object of switch pressed.</returns>
	protected GameObject getTouchedButton()
	{
		Vector3 tapPosition;
		// The first touch is used when there is one; otherwise the mouse position is used.
		if(Input.touchCount > 0)
			tapPosition = Input.GetTouch(0).position;
		else
			tapPosition = Input.mousePosition;

		Ray ray = GUICamera.ScreenPointToRay(tapPosition);
		
		RaycastHit hit;
		// The ray goes at most 1000 units and tests only layers in GUILayerMask. Any collider on
		// those layers counts, not just buttons.
		if(Physics.Raycast(ray, out hit, 1000, GUILayerMask.value))
		{
			GameObject obj = hit.collider.gameObject;
			return obj;			
		}
		
		return (null);
	}

	private bool tutorialDashLimit()
	{
		if(TutorialManager.IsTutorial())
		{
			// This returns true only in tutorial lessons L31 through L35. In every other case, and
			// outside the tutorial, it returns false.
			if(TutorialManager.GetCurrentLesson() == TutorialManager.Lesson.L31_MessGoal ||
				TutorialManager.GetCurrentLesson() == TutorialManager.Lesson.L32_MovePanel ||
				TutorialManager.GetCurrentLesson() == TutorialManager.Lesson.L33_MessStamina ||
				TutorialManager.GetCurrentLesson() == TutorialManager.Lesson.L34_HealStamina ||
				TutorialManager.GetCurrentLesson() == TutorialManager.Lesson.L35_MessDash)
			{
				return (true);
			}
		}
		return (false);
	}
	/// <summary>
	/// Update on everyframe.
	/// </summary>
	protected override void OnUpdateSub()
	{
		// The gauge and overlays are updated only in Game mode.
		if(GameManager.GetCurrentMode() != GameManager.Mode.Game)
			return;
		
		UpdateHealthBar();

		displayHealingInfo();
		displayDashHelpInfo();
	}
	/// <summary>
	/// Update HP.
	/// </summary>
	private void UpdateHealthBar()
	{
		if(GameData.currentCharacterData != null && GameData.currentCharacterData.stamina >= 0)
		{	
			// Example: stamina 50 of 100 gives perc 50 and angle 165 × 0.5 = 82.5. The Z rotation
			// is then 35 − 82.5 = −47.5, and the colour is hp050. At 0 stamina the angle is 165,
			// giving a Z rotation of −130.
			int perc = Mathf.FloorToInt((float)GameData.currentCharacterData.stamina / GameData.currentCharacterData.staminaOriginal * 100.0f);
			
			float angle = 165.0f * (1f - (float)GameData.currentCharacterData.stamina / GameData.currentCharacterData.staminaOriginal);
			// At 100 percent or more the angle is forced to 0, so stamina above the original value
			// cannot turn the gauge past its full pose.
			if(perc >= 100)
				angle = 0f;
			healthGaugeRotate.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 35f-angle));
			
			staminaLabel.text = perc + "%";
			
			if(perc >= 75)
			{
				healthGaugeSprite.color = hp100;
			}
			else if(75 > perc && perc >= 50)
			{
				healthGaugeSprite.color = hp075;
			}
			else if(50 > perc && perc >= 25)
			{
				healthGaugeSprite.color = hp050;
			}
			else if(25 > perc)
			{
				healthGaugeSprite.color = hp025;
			}
			else
			{
			}
		}
	}

	public void SetKeyState(int index, bool status)
	{
		// An out-of-range index is ignored before the label changes.
		if(index < 0 || index >= keyIcons.Length)
			return;
		keyIcons[index].SetActiveRecursively(status);
		
		// The label shows the global collected count over the stage's enemy count, not the number
		// of icons currently shown.
		keyCountLabel.text = GameData.collectedKeyNum + "/" + GameData.currentStageData.enemyNum;
	}
	
	public void UpdateKeyNum()
	{
		keyCountLabel.text = GameData.collectedKeyNum + "/" + GameData.currentStageData.enemyNum;
	}

	public void SetCapsuleState(bool status)
	{
		capsuleIcon.SetActiveRecursively(status);
	}
	
	/// <summary>
	/// Init capsule icon state. Show the captured capsules.
	/// </summary>
	private void capsulIconInit()
	{
		capsuleIcon.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Init key icon state. Show the correct number of keys.
	/// </summary>
	private void keyIconInit()
	{
		keyCountLabel.text = "0/" + GameData.currentStageData.enemyNum;
		
		for(int i=0; i<keyIconContainers.Length; i++)
		{
			keyIconContainers[i].SetActiveRecursively(false);
		}

		// Only the first enemyNum containers are shown, and their key icons start hidden until
		// keys are collected.
		for(int i = 0; i < GameData.currentStageData.enemyNum; i++)
		{
			keyIconContainers[i].SetActiveRecursively(true);
		}

		for(int i=0; i < GameData.currentStageData.enemyNum; i++)
		{
			keyIcons[i].SetActiveRecursively(false);
		}
	}

	/// <summary>
	/// Handler when getting a key.
	/// </summary>
	/// <param name="collectedKeyId">The index of the key which has been got.</param>
	public void OnKeyGet(int collectedKeyId)
	{
		// The bounds check uses keyIcons, and the same index is then used in keyIconContainers, so
		// the two arrays are paired by position.
		if(collectedKeyId < 0 || collectedKeyId >= keyIcons.Length)
		{
			return;
		}

		EL_Singleton<EffectController>.GetInstance().startAnimateKeyObject(keyIcons[collectedKeyId], keyIconContainers[collectedKeyId]);

		UpdateKeyNum();
	}
	
	public void OnCapsuleGet()
	{
		// The capsule uses the same key animation as keys, with its own icon and container.
		EL_Singleton<EffectController>.GetInstance().startAnimateKeyObject(capsuleIcon, capsuleContainer);
	}

	private void updateItemNumTexts()
	{
		updateVaccumeNumText();
		updateHealingNumText();
		updateDestroyNumText();
	}

	private void updateVaccumeNumText()
	{
		// The "00" format pads to at least two digits: 3 shows as "03", and 120 stays "120".
		vaccumeNumLabel.text = string.Format("{0:00}", EL_Singleton<UsableItemController>.GetInstance().loadUsableVaccumeNum());
	}

	private void updateHealingNumText()
	{
		healingNumLabel.text = string.Format("{0:00}", EL_Singleton<UsableItemController>.GetInstance().loadUsableHealingNum());
	}

	private void updateDestroyNumText()
	{
		destroyNumLabel.text = string.Format("{0:00}", EL_Singleton<UsableItemController>.GetInstance().loadUsableDestroyNum());
	}
	public GameObject healPopupObject;
	public exSpriteFont healPopupText;
	private void displayHealingInfo()
	{
		float stam = (float)GameData.currentCharacterData.stamina/GameData.currentCharacterData.staminaOriginal;
		bool isTutorial = TutorialManager.IsTutorial();
		string stageID = GameData.currentStageStructure.id;

		// The healing hint shows outside the tutorial when stamina is below 80 percent on
		// structure "Struct000". For example, 79 of 100 gives 0.79, so it shows.
		if(!isTutorial && stam < 0.8f && stageID == "Struct000")
			healPopupObject.SetActiveRecursively(true);
		else if(healPopupObject.active)
			healPopupObject.SetActiveRecursively(false);
	}

	public GameObject dashButtonOnObject;
	public GameObject dashHelpDialog;
	public exSpriteFont dashHelpText;
	private void displayDashHelpInfo()
	{
		// The dash help stays up while Stage005 is still closed. It sits
		// opposite the dash button, at -135 when the button is on the right.
		if(!TutorialManager.IsTutorial() && EL_Singleton<StageCollectionState>.GetInstance().loadCollectionState("Stage005") == StageCollectionState.IS_CLOSED)
		{
			dashHelpDialog.SetActiveRecursively(true);

			if(GameSaveController.GetHandDominance())
			{
				dashHelpDialog.transform.localPosition = new Vector3(-135, 0f, -10f);
			}
			else
			{
				dashHelpDialog.transform.localPosition = new Vector3(135, 0f, -10f);
			}
		}
		else
			dashHelpDialog.SetActiveRecursively(false);
	}

	public void OnDestroyFader()
	{
		// Passes the call to the Menu_GameOver menu's OnDestroyP4Fader. That menu must be
		// registered in GUIManager under this exact name.
		GUIManager.GetMenu("Menu_GameOver").GetComponent<Menu_GameOver>().OnDestroyP4Fader();
	}

}
