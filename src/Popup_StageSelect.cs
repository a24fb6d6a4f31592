/*
 * Popup listing the five stages of one structure in the selected world. Open builds each row's
 * start button, character, rank and treasure icons and slides the rows in, keeping every row icon
 * it creates so OnClosed can destroy them. Pressing an unlocked start button checks and spends
 * energy, stores the choice for the ring menu and starts a fader. The fader's middle callback,
 * OnFilledFader, loads the stage, and its finish callback goes to the parent menu. The parent menu
 * and its ring controller stay disabled from Open until OnClosed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Popup_StageSelect : EX2D_GUIController {
	
	private const string FADER_PATH = "Prefabs/GUI/Menu/PersonaFader";
	
	public Menu_StageSelect parent;
	
	public StageElement[]  stageElems = new StageElement[5];
	
	/// <summary>
	/// Row icons that Open creates; OnClosed destroys them all so that reopening does not stack
	/// icons.
	/// </summary>
	private List<GameObject> dynamicIcons = new List<GameObject>();

	/// <summary>
	/// Final local row positions, 130 units apart from top to bottom; rows start 650 units to the
	/// right of these and tween in.
	/// </summary>
	private Vector3[] elemPos = new Vector3[]
	{
		new Vector3(0f, 260f,0),
		new Vector3(0f, 130f,0),
		new Vector3(0f,   0f,0),
		new Vector3(0f,-130f,0),
		new Vector3(0f,-260f,0)
	};

	/// <summary>
	/// stageID is used as an index into the world's structure list, not as a stage id string.
	/// </summary>
	public class StageSelectPayload : UnityEngine.Object
	{
		public int stageID;
	}

	/// <summary>
	/// Both are set when a start button is pressed and read later by OnFilledFader to load that
	/// stage.
	/// </summary>
	private string selectedStruct = string.Empty;
	private string selectedStage = string.Empty;

	public override void Open (string animationName)
	{
		base.Open(animationName);
		
		GUIManager.GetPopup("Popup_Continue").GetComponent<Popup_Continue>().mode = Popup_Continue.MODE_STAGESELECT;
		
		SoundPool.PlaySE("SE00_OK");
		
		parent.ControllerEnabled = false;
		parent.ringController.ControllerEnabled = false;
		
		int world = GUIManager.GetSelectedWorldID();
		
		// Textures and structures are keyed by a two-digit world number: world 1 loads "Chara_M01"
		// and the structures of "M01".
		DynamicTextureLoader.LoadTexture(string.Format("Chara_M{0:D2}", world));
		DynamicTextureLoader.LoadTexture("Frame_M00");
		
		ArrayList structs = EL_Singleton<StageStructureDataList>.GetInstance().loadWorldStructure(string.Format("M{0:D2}",world));
		int structID = (payloadObject as StageSelectPayload).stageID;
		StageStructureData ss = structs[structID] as StageStructureData;
		
		string rawCharId = ss.charId;
		// The icon number is the numeric part of charId halved: "C007" gives 7, then 3, so the
		// icon is "T003". If parsing fails, TryParse sets 0, giving "T000".
		string charIDStr = rawCharId.Replace("C", string.Empty);
		int charID = -1;
		int.TryParse(charIDStr, out charID);
		charID /= 2;
		
		for( var i=0 ; i<5 ; ++i )
		{
			// Stage Data
			StageData sd = EL_Singleton<StageDataList>.GetInstance().getData(ss.stageIds[i]);
			
			// Structure ids are shown one-based: "Struct03" parses to 3, so rows read "4-1" to
			// "4-5".
			var structIDStr = ss.id.Replace("Struct", string.Empty);
			int dispStructID = -1;
			int.TryParse(structIDStr, out dispStructID);
			dispStructID ++;
			
			bool isAvailable = true;
			
			int availableState = EL_Singleton<StageCollectionState>.GetInstance().loadCollectionState(ss.stageIds[i]);
			
			if( availableState >= StageCollectionState.IS_OPEN )
			{
				isAvailable = true;
			}
			else
			{
				isAvailable = false;
			}
			
			var payload = new StageScrollController.StageButtonPayload(ss.id, ss.stageIds[i]);
			
			// Start Button
			stageElems[i].startButton.AliasName = string.Format("STAGE_{0:D3}",structID*5+i);
			stageElems[i].startButton.CallBackClass = gameObject;
			stageElems[i].startButton.MethodToInvoke = "OnButtonPressed";
			stageElems[i].startButton.PayloadObject = payload;
			stageElems[i].startButton.ButtonEnable = isAvailable;
			
			if( isAvailable )
			{
				// Character Icon
				
				string charaIconName = string.Format("T{0:D3}", charID);
				GameObject charaIcon = Instantiate(Resources.Load("Prefabs/Icons/Chara/Stamp/"+charaIconName)) as GameObject;
				charaIcon.transform.parent = stageElems[i].charaIconLocator;
				charaIcon.transform.localPosition = Vector3.zero;
				charaIcon.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
				dynamicIcons.Add(charaIcon);
				
				// Clear Rank
				int rank = EL_Singleton<StageRankScores>.GetInstance().detectRank(ss.stageIds[i]);

				// RANK_NONE means no clear yet: a NEW tag goes on the character icon and no rank
				// icon is made.
				if( rank == StageRankScores.RANK_NONE )
				{
					GameObject newIcon = Instantiate(Resources.Load("Prefabs/Icons/NewIcon")) as GameObject;
					// The NEW tag is parented to the character icon, not kept in dynamicIcons, so
					// it is destroyed with that icon.
					newIcon.transform.parent = charaIcon.transform;
					newIcon.transform.localRotation = Quaternion.Euler(new Vector3(0,0,20));
					newIcon.transform.localPosition = new Vector3(-41,52,-0.5f);
					newIcon.transform.localScale = new Vector3(1.2f, 1.2f, 1f);
				}
				else
				{
					// Any rank other than S, A or B shows C.
					string rankName = rank == StageRankScores.RANK_S ? "S" : rank == StageRankScores.RANK_A ? "A" : rank == StageRankScores.RANK_B ? "B" : "C";
					
					GameObject rankIcon = Instantiate(Resources.Load("Prefabs/Icons/Rank/"+rankName)) as GameObject;
					rankIcon.transform.parent = stageElems[i].rankIconLocator;
					rankIcon.transform.localPosition = new Vector3(5.5f,-0.85f,0f);
					rankIcon.transform.localScale = new Vector3(0.55f, 0.55f, 1f);
					dynamicIcons.Add(rankIcon);
				}
				
				// Treasure Item Icon
				if( sd.hasFurniture() )
				{
					string furnID = sd.dropFurnId;
					int col_state = EL_Singleton<FurnitureCollectionState>.GetInstance().loadCollectionState( furnID );
					
					if( col_state == CollectionStateConstant.COLLECTIONSTATE_GET )
					{
						var furnitureData = EL_Singleton<FurnitureDataList>.GetInstance().getData( furnID );
						
						int type = furnitureData.type;
						if( type >= 0 )
						{
							string typeName = string.Format("Prefabs/Icons/Object/FurType{0:D1}",type);
							
							GameObject furnIcon = Instantiate(Resources.Load(typeName)) as GameObject;
							furnIcon.transform.parent = stageElems[i].itemIconLocator;
							furnIcon.transform.localPosition = Vector3.zero;
							dynamicIcons.Add(furnIcon);
							
							stageElems[i].boxOpen.SetActiveRecursively(true);
							stageElems[i].boxClose.SetActiveRecursively(false);
						}
					}
					else
					{
						stageElems[i].boxOpen.SetActiveRecursively(false);
						stageElems[i].boxClose.SetActiveRecursively(true);
					}
					
					stageElems[i].typeInterior.SetActiveRecursively(true);
					stageElems[i].typeItem.SetActiveRecursively(false);
				}
				else
				{
					int col_state = EL_Singleton<ItemCollectedState>.GetInstance().loadCollectionState( ss.stageIds[i] );
					
					if( col_state == CollectionStateConstant.COLLECTIONSTATE_GET )
					{
						GameObject furnIcon = Instantiate(Resources.Load("Prefabs/Icons/TreasureItems")) as GameObject;
						furnIcon.transform.parent = stageElems[i].itemIconLocator;
						furnIcon.transform.localPosition = Vector3.zero;
						dynamicIcons.Add(furnIcon);
						
						stageElems[i].boxOpen.SetActiveRecursively(true);
						stageElems[i].boxClose.SetActiveRecursively(false);
					}
					else
					{
						stageElems[i].boxOpen.SetActiveRecursively(false);
						stageElems[i].boxClose.SetActiveRecursively(true);
					}
					
					stageElems[i].typeInterior.SetActiveRecursively(false);
					stageElems[i].typeItem.SetActiveRecursively(true);
				}
				
				stageElems[i].lockIcon.SetActiveRecursively(false);
			}
			else
			{
				// Locked rows hide the box and reward type and show only the lock; the energy cost
				// reads "?".
				stageElems[i].boxOpen.SetActiveRecursively(false);
				stageElems[i].boxClose.SetActiveRecursively(false);
				stageElems[i].typeInterior.SetActiveRecursively(false);
				stageElems[i].typeItem.SetActiveRecursively(false);
				stageElems[i].lockIcon.SetActiveRecursively(true);
			}

			// Labels
			stageElems[i].stageNoLabel.text = string.Format("{0}-{1}", dispStructID, i+1);
			stageElems[i].clearRankLabel.text = GameString.GetString("GUI_STAGE_CLEAR_RANK");
			stageElems[i].treasureLabel.text = GameString.GetString("GUI_STAGE_TREASURE");
			stageElems[i].useEnergyLabel.text = GameString.GetString("GUI_STAGE_USE_ENERGY");
			
			stageElems[i].useEnergyValue.text = isAvailable ? sd.requiredEnergy.ToString() : "?";
		}

		// Each row slides in over 0.3 s, staggered by 0.1 s: row 0 starts at once and row 4 at 0.4
		// s, so all arrive by 0.7 s.
		for( var i=0 ; i<5 ; ++i )
		{
			stageElems[i].transform.localPosition = elemPos[i] + new Vector3(650f,0,0);
			iTween.MoveTo(
				stageElems[i].gameObject,
				iTween.Hash(
					"position", elemPos[i],
					"time", 0.3f,
					"delay", 0.0f + i*0.1f,
					"islocal", true,
					"looptype", iTween.LoopType.none,
					"easetype", iTween.EaseType.easeInExpo
				)
			);
		}
	}
	
	public override void Close (string animationName)
	{
		base.Close(animationName);
	}
	
	protected override void AssignLocalizedStrings (){}
	
	protected override void PlayOpenAnimation ( string animationName )
	{
		base.PlayOpenAnimation(animationName);
		
		gameObject.transform.localPosition = Vector3.zero;
		
		if (animationName.Equals("Default")){
			
			gameObject.transform.localPosition = Vector3.zero;
			
			// The popup is placed at zero and tweened to zero, so nothing moves; the 0.3 s tween
			// only serves to call OnOpened when it ends.
			iTween.MoveTo(
				gameObject,
				iTween.Hash(
					"position", Vector3.zero,
					"islocal", true,
					"time", 0.3f,
					"looptype", iTween.LoopType.none,
					"easetype", iTween.EaseType.easeOutCubic,
					"oncompletetarget", gameObject,
					"oncomplete", "OnOpened"
				)
			);
		}
	}

	public override void OnOpened (){
		base.OnOpened();
		
		if(TutorialManager.IsCurrent(TutorialManager.Lesson.L22_StageSelect))
		{
			TutorialManager.RequestLesson();
		}
	}
	
	protected override void PlayCloseAnimation ( string animationName )
	{
		base.PlayCloseAnimation(animationName);
		
		// A motionless 0.4 s tween that calls OnClosed when done, whatever the animation name.
		iTween.MoveTo(
			gameObject,
			iTween.Hash(
				"position", Vector3.zero,
				"islocal", true,
				"time", 0.4f,
				"looptype", iTween.LoopType.none,
				"easetype", iTween.EaseType.easeOutCubic,
				"oncompletetarget", gameObject,
				"oncomplete", "OnClosed"
			)
		);
	}
	
	public override void OnClosed (){
		foreach(var icon in dynamicIcons)
		{
			Destroy(icon);
		}
		
		dynamicIcons.Clear();
		
		parent.ringController.ControllerEnabled = true;
		parent.ControllerEnabled = true;
		
		base.OnClosed();
	}
	
	public override void OnButtonPressed (EX2D_Button iButton){
		string buttonAlias = string.Empty;
		// Only start buttons carry a STAGE_ alias; any other button leaves buttonAlias empty, the
		// parse fails and the back-button branch runs.
		if( iButton != null && iButton.AliasName != null && iButton.AliasName != string.Empty )
		{
			buttonAlias = iButton.AliasName.Replace("STAGE_",string.Empty);
		}
		
		int index = -1;
		bool isSucceeded = int.TryParse(buttonAlias, out index);
		
		if( isSucceeded && index >= 0 )
		{
			// Intended for start button
			
			selectedStruct = string.Empty;
			selectedStage  = string.Empty;
			
			StageScrollController.StageButtonPayload payload = (iButton.PayloadObject as StageScrollController.StageButtonPayload);
			
			selectedStruct = payload.structID;
			selectedStage = payload.stageID;
		
			// During the stage-select lesson only "Stage000" may start; other presses stop here
			// after storing the selection.
			if( TutorialManager.IsCurrent(TutorialManager.Lesson.L22_StageSelect) && !payload.stageID.Equals("Stage000") )
			{
				return;
			}

			var currentEnergyNum = EL_Singleton<EnergyTankStates>.GetInstance().loadCurrentEnergyTankStates();
			var stageData = EL_Singleton<StageDataList>.GetInstance().getData(selectedStage);
			var useEnergyTank = stageData.requiredEnergy;

			// With too little energy nothing is spent, and the continue popup may open instead.
			if( currentEnergyNum < useEnergyTank ){
				SoundPool.PlaySE("SE01_CANCEL");
				displayPopupWindowOrRestartGame( stageData );
			}
			else{
				// consume energy
				
				EL_Singleton<EnergyTankStates>.GetInstance().saveCurrentEnergyTankState( currentEnergyNum - useEnergyTank);

				// Rebase elapsed time
				if( currentEnergyNum == EL_Singleton<EnergyTankStates>.GetInstance().loadEnergyTankMax() )
				{
					CoinState.RebaseRecordTime();
				}
				
				// SAVE Cached Info
				if( RingController.lastSelectedWorld == GUIManager.GetSelectedWorldID() )
				{
					RingController.lastContentID = (payloadObject as StageSelectPayload).stageID;
				}
				else
				{
					RingController.lastContentID = 0;
				}
				
				RingController.lastSelectedWorld = GUIManager.GetSelectedWorldID();
				
				SoundPool.PlaySE("SE00_OK");
								
				GameObject fader = Instantiate(Resources.Load(FADER_PATH)) as GameObject;
				fader.transform.parent = parent.gameObject.transform;
				fader.transform.localPosition = new Vector3(0,0,-400f);
				
				PersonaFader faderComponent = fader.GetComponent<PersonaFader>();

				// OnFilledFader runs on this popup while the screen is covered, and CloseRequest
				// runs on the parent menu when the fade ends.
				faderComponent.MiddleCallBackClass = gameObject;
				faderComponent.MiddleCallBackMethod = "OnFilledFader";
				faderComponent.FinishCallBackClass = parent.gameObject;
				faderComponent.FinishCallBackMethod = "CloseRequest";
				faderComponent.StartFade();
				
				// Blocks further presses while the fade runs.
				ControllerEnabled = false;
				
				if(TutorialManager.IsCurrent(TutorialManager.Lesson.L22_StageSelect))
				{
					TutorialManager.HideFingerCursor();
					TutorialManager.SetNext();
				}
			}
		}
		else
		{
			// Intended for back button
			
			switch (iButton.name){
			case "ButtonBack":
				SoundPool.PlaySE( "SE01_CANCEL" );
				
				if( TutorialManager.IsCurrent(TutorialManager.Lesson.L22_StageSelect) )
				{
					return;
				}
				
				ControllerEnabled = false;
				Close("Default");
				break;
			
			default:
				break;
			}
		}
	}

	public void OnFilledFader()
	{
		// Runs while the fader covers the screen. It loads the stage that OnButtonPressed stored,
		// closes the popup, and swaps the menu texture and common menu for the game UI texture and
		// map music.
		parent.Hide();
				
		GameManager.SetCurrentMode(GameManager.Mode.Game);
		EL_Singleton<GameManager>.GetInstance().loadInitialStage(selectedStruct, selectedStage);
		
		Close("Default");
		
		DynamicTextureLoader.UnloadTexture("Frame_M00");
		GUIManager.CloseCommonMenu();
		DynamicTextureLoader.LoadTexture("Game_MainUI");
		
		SoundPool.StopBGM();
		Popup_StageSelect.PlayMapBGM();
	}
	
	public static void PlayMapBGM()
	{
		string bgmName = string.Empty;
		int world = GUIManager.GetSelectedWorldID();
		
		// Only worlds 0, 1 and 2 have a track; world 1 uses BGM04 and world 2 BGM03, and any other
		// world leaves bgmName unset.
		switch (world){
			case 0:
				bgmName = "BGM02";
				break;
			case 1:
				bgmName = "BGM04";
				break;
			case 2:
				bgmName = "BGM03";
				break;
			
			default:
				break;
		}
		
		SoundPool.StopBGM();
		SoundPool.PlayBGM(bgmName);
	}
	
	private void displayPopupWindowOrRestartGame( StageData currentStage ){
		var gameOverMenu = GUIManager.GetMenu("Menu_GameOver").GetComponent<Menu_GameOver>();
		
		// Both branches need the energy to be short: with an energy can the tank message is shown,
		// without one the bottle message; if hasEnoughEnergy is true nothing opens.
		if (!gameOverMenu.hasEnoughEnergy( currentStage ) && gameOverMenu.hasEnergyCan() ){
			GUIManager.OpenPopup("Popup_Continue", "Default");
			GUIManager.GetPopup("Popup_Continue").GetComponent<Popup_Continue>().displayNotEnoughEnergyTank();
			
		}
		else if(!gameOverMenu.hasEnoughEnergy( currentStage ) && !gameOverMenu.hasEnergyCan() ){
			GUIManager.OpenPopup("Popup_Continue", "Default");
			GUIManager.GetPopup("Popup_Continue").GetComponent<Popup_Continue>().displayNotEnoughEnergyBottle();
		}
	}
}
