/*
 * Singleton that runs the stage lifecycle: it builds or resets the maze, places the character on
 * panel (0, 0) entering from the left, sets up capsules and enemies, and reacts to panel events by
 * setting GameData flags and starting other controllers.
 */
using UnityEngine;

public class PanelContainerController : EL_Singleton<PanelContainerController>
{
    protected override void Initialize() { }
    
    /// <summary>
    /// The maze must exist before panel (0, 0) is fetched, so initMaze runs first.
    /// </summary>
    public void OnStartGame(GameObject character) {
    	EL_Singleton< MazeInitiator>.GetInstance().initMaze();
    	EL_Singleton<MazeInitiator>.GetInstance().getCrntPanelByXY(0, 0).GetComponent<PanelAbstractObject>()
    			.setCharacterOnPanel(character, PanelAbstractObject.CHARACTERENTERING_FROM_LEFT);
    	
    	EL_Singleton<CapsulController>.GetInstance().generateCapsuls();
    	EL_Singleton<CapsulController>.GetInstance().setInitialCapsulPos(GameData.currentMazeData.capsulPanelId);
    	
    	EL_Singleton<EnemyController>.GetInstance().setInitialPosition();
    }

    /// <summary>
    /// Builds the maze and capsules without placing a character; setCharacterOnFirstPanel does that
    /// later.
    /// </summary>
    public void OnStartGame() {
        EL_Singleton<MazeInitiator>.GetInstance().initMaze();

        EL_Singleton<CapsulController>.GetInstance().generateCapsuls();
        EL_Singleton<CapsulController>.GetInstance().setInitialCapsulPos(GameData.currentMazeData.capsulPanelId);
    }
  
    public void setCharacterOnFirstPanel(GameObject character) {
        // While lesson L31 is current, the lesson is requested instead and this call does not
        // place the character.
        if (TutorialManager.IsCurrent(TutorialManager.Lesson.L31_MessGoal)) {
            TutorialManager.RequestLesson();
        } else {
            EL_Singleton<MazeInitiator>.GetInstance().getCrntPanelByXY(0, 0).GetComponent<PanelAbstractObject>()
                .setCharacterOnPanel(character, PanelAbstractObject.CHARACTERENTERING_FROM_LEFT);
        }
    }
	
	public void OnCharacterHitWall(GameObject character) {
		EL_Singleton<MainCharacterController>.GetInstance().resetMoveSpeed();
		GameData.isRunning = false;
	}
	
	/// <summary>
	/// Stops stamina loss and panel moves before the game-over effect starts.
	/// </summary>
	public void OnCharacterGameOver(GameObject character) {
		GameData.stopStaminaReduction = true;
		GameData.isGameOver = true;
		GameData.isPanelMoveEnabled = false;
		EL_Singleton<EffectController>.GetInstance().startGameOver();
	}
	
	public void OnFinishStage(GameObject character) {
		GameData.stopStaminaReduction = true;
		GameData.isStageFinished = true;
        EL_Singleton<GoalEventController>.GetInstance().startEvent();
        EL_Singleton<GameManager>.GetInstance().check4DisplayShuttleAnimation();
        EL_Singleton<GameManager>.GetInstance().saveStatesOnStageClear();
        
        // The page name is the prefix followed by the stage id.
        Native.TrackPageView("GlRchd" + GameData.currentStageData.id);
	}
	
	/// <summary>
	/// Entering panel id 1 during lesson L32, or id 7 during L35, requests the lesson and pauses
	/// only the characters.
	/// </summary>
	public void OnNextPanel(PanelAbstractObject crntPanel) {
        if (crntPanel.id == 1 && TutorialManager.IsCurrent(TutorialManager.Lesson.L32_MovePanel)) {
            TutorialManager.RequestLesson();
            EL_Singleton<PauseEventController>.GetInstance().pauseOnlyCharacters(true);
        }
        if (crntPanel.id == 7 && TutorialManager.IsCurrent(TutorialManager.Lesson.L35_MessDash)) {
            TutorialManager.RequestLesson();
            EL_Singleton<PauseEventController>.GetInstance().pauseOnlyCharacters(true);
        }
	}
	
	public void OnNextStage(GameObject character) {
        // The character is a child of its current panel, so it is detached before deletePanels
        // destroys the panels and their children.
        character.transform.parent = null;
        deletePanels();
		
		//generate the maze panels and setup from maze data
		EL_Singleton< MazeInitiator>.GetInstance().initMaze();
		EL_Singleton< MazeInitiator>.GetInstance().getCrntPanelByXY(0, 0).GetComponent<PanelAbstractObject>()
				.setCharacterOnPanel(character, PanelAbstractObject.CHARACTERENTERING_FROM_LEFT);
		
		EL_Singleton<CapsulController>.GetInstance().generateCapsuls();		
		EL_Singleton<CapsulController>.GetInstance().setInitialCapsulPos(GameData.currentMazeData.capsulPanelId);		
		
		EL_Singleton<EnemyController>.GetInstance().setInitialPosition();
		
		// Stamina is refilled from its original value for the new stage.
		GameData.currentCharacterData.stamina = GameData.currentCharacterData.staminaOriginal;
	}
	
	/// <summary>
	/// Rebuilds with resetMazeMapObjects rather than initMaze and, unlike OnNextStage, sets up no
	/// capsules or enemies.
	/// </summary>
	public void resetMaze(GameObject character) {
		character.transform.parent = null;
		deletePanels();
		//generate the maze panels and setup from maze data
		EL_Singleton<MazeInitiator>.GetInstance().resetMazeMapObjects();
		EL_Singleton<MazeInitiator>.GetInstance().getCrntPanelByXY(0, 0).GetComponent<PanelAbstractObject>()
				.setCharacterOnPanel(character, PanelAbstractObject.CHARACTERENTERING_FROM_LEFT);
	}
	
	public void deletePanels() {
		// Only panels under this object are found, so the container must be their parent.
		PanelAbstractObject[] panels = gameObject.transform.GetComponentsInChildren<PanelAbstractObject>();
		foreach (PanelAbstractObject panel in panels) {
			Destroy(panel.gameObject);
		}
        Resources.UnloadUnusedAssets();
	}
}
