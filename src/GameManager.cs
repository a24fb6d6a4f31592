/*
 * Drives the game's top-level flow: it opens the opening screen on start, loads a stage and its
 * navi into GameData, and saves collection, score and point progress when a stage is cleared.
 * loadInitialStage must come first, because the other methods read GameData.currentStageData and
 * currentStageStructure. On clear, check4DisplayShuttleAnimation has to run before
 * saveStatesOnStageClear, since saving changes the collection state it tests. It also tears down
 * stage objects, tracks the Game/Menu mode and pauses or resumes sound when the app is
 * backgrounded.
 */
using UnityEngine;

public class GameManager : EL_Singleton<GameManager>
{
	/// <summary>
	/// Remembers which BGM was playing when sound was paused, so it can be resumed later; empty
	/// means nothing to resume.
	/// </summary>
	static string sleepingBgmID = string.Empty;

    public GameObject naviObject;

	public OpeningController opening;

	public enum Mode
	{
		Game,
		Menu
	}

	private static Mode currentMode;

	protected override void Initialize()
	{
		Native.setScreenLockMode (false);
		DailyPresent.LoadDailyPresentStatus ();
	}
	
    // Use this for initialization
    public void Start()
    {
		initManager();
    }

    // Update is called once per frame
    public void Update()
    {
		// Escape opens the debug menu only in non-release builds.
		if (!Property.release) {
			if (Input.GetKeyDown (KeyCode.Escape)) {
				GUIManager.Open ("Menu_Debug", "Default");
			}
		}
    }

	/// <summary>
	/// Puts the game in Menu mode and hides the game UI and common menu before the opening is
	/// shown.
	/// </summary>
	public void initManager() {
		currentMode = Mode.Menu;
		GUIManager.CloseGameUI ();
		GUIManager.CloseCommonMenu ();
		GUIManager.OpenOpening ();
	}

	/// <summary>
	/// The order matters: the structure is loaded before the stage, because loadStageData calls
	/// checkStageIsLastOfStructure on it, and a null stageId falls back to the structure's first
	/// stage id. Flags are reset first so a previous run's game-over or finished state does not
	/// carry over.
	/// </summary>
	public void loadInitialStage(string structId, string stageId)
	{
		GameData.initializeGameFlags ();
		loadStageStructureDataResources (structId);
        EffectController.GetInstance().loadEffectTextures();

		if (stageId == null)
		{
			loadStageData(GameData.currentStageStructure.stageIds[0]);
		}
		else
		{
			loadStageData(stageId);
		}

		int naviLevel = SkillItemStates.GetInstance().loadNaviSkillLevel();

		loadNaviDataResources(naviLevel);
		PanelContainerController.GetInstance().OnStartGame();
		StartEventController.GetInstance().startEvent();
		
		// The tracked page name is "StrtStg" followed by the stage id, e.g. stage "3" gives
		// "StrtStg3".
		Native.TrackPageView("StrtStg" + GameData.currentStageData.id);
	}

	private void loadCharacterDataResources(string charId)
	{
        MainCharacterController.GetInstance().loadCharacter(charId);
		GameData.currentCharacterData = CharacterDataList.GetInstance().getData(charId);
		initCharacterStatus();
    }

	public void loadNaviDataResources(int level)
	{
		// Cleared before the navi object is spawned.
		NaviCharacterWrapper.isLoaded4ShuttleAnimation = false;
		GameData.currentNaviData = NaviDataList.GetInstance().getData(level);
		GameObject charObj = Object.Instantiate(naviObject) as GameObject;
		GameData.currentNaviCharacterWrapper = charObj.GetComponent<NaviCharacterWrapper>();
	}

	public void loadStageData(string stgId)
	{
		GameData.currentStageData = StageDataList.GetInstance().getData(stgId);
		GameData.currentStageStructure.checkStageIsLastOfStructure(GameData.currentStageData);
	}

	private void loadStageStructureDataResources(string structId)
	{
		GameData.currentStageStructure = StageStructureDataList.GetInstance().getData(structId);
	}

	/// <summary>
	/// Marks the stage finished and unlocks the next one. On the last stage of a structure, a
	/// character not yet collected becomes collected and the total count goes up once, so clearing
	/// the same stage again does not double-count.
	/// </summary>
	public void saveStatesOnStageClear() {
		CapsulController.GetInstance().saveCapsulsItemAfterStageClear();
		StageCollectionState.GetInstance().saveCollectionState(GameData.currentStageData.id, StageCollectionState.IS_FINISHED);
		StageCollectionState.GetInstance().openNextStageOf(GameData.currentStageData.id);
		
		if (GameData.currentStageData.isLastOfStageStructure)
		{
			if (CharacterCollectionState.GetInstance().loadCollectionState(GameData.currentCharacterData.id) == CollectionStateConstant.COLLECTIONSTATE_NONE)
			{
			    CharacterCollectionState.GetInstance().saveCollectionState(GameData.currentCharacterData.id, CollectionStateConstant.COLLECTIONSTATE_GET);
			    CharacterCollectionState.GetInstance().incrementCollectedCharacterNum();
			}
		}

		CollectionCompleteState.GetInstance().checkAndSaveCompleteNotOpenedState(GameData.currentCharacterData.animType);
		saveScoresAndPoints();
	}

	/// <summary>
	/// Points grow by the ranked total on every clear, but the stored stage score only keeps the
	/// better subtotal. For example, a subtotal of 800 against a stored 1000 leaves 1000.
	/// </summary>
	private void saveScoresAndPoints()
	{
		int totalScore = StageClearLogic.getTotalScoreWithRank();
		UsableItemStates.GetInstance().addPoint(totalScore);
		int currentScore = StageClearLogic.getSubTotalScore();
		int bestScore = StageRankScores.GetInstance().loadStageRankScore(GameData.currentStageData.id);
		StageRankScores.GetInstance().saveStageRankScore(GameData.currentStageData.id, Mathf.Max(currentScore, bestScore));
	}

	/// <summary>
	/// The shuttle animation shows only on the last stage of a structure whose character is still
	/// uncollected. If this runs after saveStatesOnStageClear, the state is already GET and the
	/// flag comes out false.
	/// </summary>
	public void check4DisplayShuttleAnimation()
	{
		if (GameData.currentStageData.isLastOfStageStructure)
		{
			if (CharacterCollectionState.GetInstance().loadCollectionState(GameData.currentCharacterData.id) == CollectionStateConstant.COLLECTIONSTATE_NONE)
			{
                GameData.displayShuttleAnimation = true;
			}
			else
			{
                GameData.displayShuttleAnimation = false;
			}
		}
		else
		{
            GameData.displayShuttleAnimation = false;
		}
	}

	public void initCharacterStatus()
	{
	    if (TutorialManager.IsTutorial())
	    {
			// Tutorial runs move at half the base speed: speed is the time a route takes.
			GameData.currentCharacterData.speed = GameData.currentCharacterData.speedOriginal * 2.0f;
	    }
	    else
	    {
			GameData.currentCharacterData.speed = GameData.currentCharacterData.speedOriginal;
	    }
        // The maximum is truncated to int. For example, a base stamina of 100 and a percent of 1.5
        // give 150, and stamina starts full at that value.
        StaminaSkillData ssd = SkillItemStates.GetInstance().loadCurrentStaminaSkillValue();
        GameData.currentStaminaMax = (int)(GameData.currentCharacterData.staminaOriginal * ssd.incresePercent);
        GameData.currentCharacterData.stamina = GameData.currentStaminaMax;
	}

	/// <summary>
	/// Null checks let this run even if a character or navi was never spawned; unused assets are
	/// released last, after every controller has dropped its references.
	/// </summary>
	public void destroyAllGameObjects() {
		PanelContainerController.GetInstance().deletePanels();
		
		if (GameData.currentCharacterWrapper != null)
		{
			GameData.currentCharacterWrapper.unloadCharacter();
		}
		
		if (GameData.currentNaviCharacterWrapper != null)
		{
			GameData.currentNaviCharacterWrapper.unloadNaviCharacter();
		}

		EnemyController.GetInstance().unloadEnemy();
		BackgroundController.GetInstance().unloadBackground();
        EffectController.GetInstance().unloadEffectTextures();
		ItemController.GetInstance().clearItems();
		Resources.UnloadUnusedAssets();
	}

	public static Mode GetCurrentMode(){
		return currentMode;
	}

	public static void SetCurrentMode(Mode mo){
		currentMode = mo;
	}

	/// <summary>
	/// Any flag other than "true" resumes, but only if a BGM id was stored; the id is not cleared
	/// afterwards.
	/// </summary>
	public void SoundPause(string flag){
		if(flag.Equals("true")){
			sleepingBgmID = SoundPool.GetCurrentBGMID();
			SoundPool.StopBGM();
			SoundPool.PauseLoopSEAll(true);
		}else if(sleepingBgmID!=string.Empty){
			SoundPool.PlayBGM(sleepingBgmID);
			SoundPool.PauseLoopSEAll(false);
		}
	}
}
