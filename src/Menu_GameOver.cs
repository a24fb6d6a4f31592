/*
 * Game-over screen shown during play: it freezes the game UI and model animations, shows current
 * and remaining energy and a rotating tip, and offers retry or return to title. Retrying spends
 * the stage's required energy and reloads the stage behind a persona fader; without enough energy
 * it opens Popup_Continue instead, which Open switched to its game-over mode. Close undoes the
 * freeze, and OnClosed unloads the popup textures loaded in Open.
 */
using UnityEngine;

public class Menu_GameOver : EX2D_GUIController
{
	public exSpriteFont tipsText;
	public exSpriteFont continueText;
	public exSpriteFont energyCrntText;
	public exSpriteFont energyResText;
	public GameObject TipsObject;
	public GameObject ContinueWindowObject;
	public GameObject gameOverLogo;
    private GameObject p4Fader;
	
	/// <summary>
	/// Start offsets for the OpenAnime slide-in: the tips panel comes from 800 above and the
	/// continue window from 800 below, both at z -10.
	/// </summary>
	private static Vector3 TIPSOBJECT_FROM_POS = new Vector3( 0, 800, -10 );
	private static Vector3 CONTINUEOBJECT_FROM_POS = new Vector3( 0, -800, -10 );
	
	/// <summary>
	/// Tip keys cycle from TIPS_00 to TIPS_10; the next index is saved under the SAVEDTIPS key.
	/// </summary>
	private const int TIPS_NUM = 11;
	private const string TIPS_PREFIX = "SAVEDTIPS";

	public override void Open( string animationName )
	{
		DynamicTextureLoader.LoadTexture( "GUI_PopupBases" );
		SoundPool.PlaySE("SE00_OK");

		base.Open( animationName );
		
		EL_Singleton<GUIManager>.GetInstance().GameMain.GetComponent<GameMainUiController>().ControllerEnabled = false;
		GUIManager.GetPopup( "Popup_Continue" ).GetComponent<Popup_Continue>().mode = Popup_Continue.MODE_GAMEOVER;
		EL_Singleton<PauseEventController>.GetInstance().pauseModelAnimations( true );
		loadEnergyStatus();
		Popup_DragPanel.disableInputOnGameOver();
	}
	
	public override void Close( string animationName )
	{
		base.Close( animationName );
		
		EL_Singleton<GUIManager>.GetInstance().GameMain.GetComponent<GameMainUiController>().ControllerEnabled = true;
		EL_Singleton<PauseEventController>.GetInstance().pauseModelAnimations( false );
		Destroy( gameOverLogo );
	}
	
	protected override void AssignLocalizedStrings()
	{
		continueText.text = GameString.GetString( "GUI_CONITINUETEXT" );
		tipsText.text = getTipsTexts();
	}
	
	protected override void PlayOpenAnimation( string animationName )
	{
		base.PlayOpenAnimation( animationName );
		
		gameObject.transform.localPosition = Vector3.zero;

		if( animationName.Equals( "Default" ) )
		{
			gameObject.transform.localScale = new Vector3( 0, 0, 1 );

			iTween.ScaleTo( this.gameObject, iTween.Hash( "scale", new Vector3( 1, 1, 1 ), "time", 0.3f, "looptype", iTween.LoopType.none, "easetype", iTween.EaseType.easeInExpo, "oncompletetarget", this.gameObject, "oncomplete", "OnOpened" ) );
		}
		else if( animationName.Equals( "OpenAnime" ) )
		{
			OnOpenAnimation();
		}
	}
	
	private void OnOpenAnimation()
	{
		iTween.MoveFrom( TipsObject, iTween.Hash( "position", TIPSOBJECT_FROM_POS, "time", 1.0f, "islocal", true, "looptype", iTween.LoopType.none, "easetype", iTween.EaseType.easeOutExpo ) );
		// In OpenAnime mode OnOpened is reached only through the continue window's MoveFrom
		// callback.
		iTween.MoveFrom( ContinueWindowObject, iTween.Hash( "position", CONTINUEOBJECT_FROM_POS, "time", 1.0f, "islocal", true, "looptype", iTween.LoopType.none, "easetype", iTween.EaseType.easeOutExpo, "oncompletetarget", this.gameObject, "oncomplete", "OnOpened" ) );
	}
	
	public override void OnOpened()
	{
		base.OnOpened();
	}
	
	protected override void PlayCloseAnimation( string animationName )
	{
		base.PlayCloseAnimation( animationName );
		
		if( animationName.Equals( "Default" ) )
		{
			iTween.ScaleTo( this.gameObject, iTween.Hash( "scale", new Vector3( 0, 0, 0 ), "time", 0.3f, "looptype", iTween.LoopType.none, "easetype", iTween.EaseType.easeOutExpo, "oncompletetarget", this.gameObject, "oncomplete", "OnClosed" ) );
		}
	}

	public override void OnClosed()
	{
		DynamicTextureLoader.UnloadTexture( "GUI_PopupBases" );
		
		base.OnClosed();
	}
	
	public override void OnButtonPressed( EX2D_Button iButton )
	{		
		switch( iButton.name )
		{
		case "ButtonYes":
			displayPopupWindowOrRestartGame();
			// Input to this menu is switched off after either choice; the opened popup or the
			// restart carries on from here.
			ControllerEnabled = false;
			break;
		case "ButtonNo":
			GUIManager.OpenPopup( "Popup_Back2Title", "Default" );
			ControllerEnabled = false;
			break;
		}
	}
	
	public bool hasEnoughEnergy( StageData crntStageData )
	{		
		int crntVal = EL_Singleton<EnergyTankStates>.GetInstance().loadCurrentEnergyTankStates();
		
		// Equal counts as enough: 5 energy against a requirement of 5 returns true.
		if( crntVal >= crntStageData.requiredEnergy )
		{
			return true;
		}
		
		return false;
	}
	
	public bool hasEnergyCan()
	{
		int canNum = EL_Singleton<UsableItemStates>.GetInstance().loadEnergyCan();
		
		if( canNum > 0 )
		{
			return true;
		}
		
		return false;
	}

	private void displayPopupWindowOrRestartGame()
	{
		// Three outcomes: short on energy with at least one can shows the tank message, short with
		// no cans shows the bottle message, and otherwise the stage restarts at once.
		if( !hasEnoughEnergy( GameData.currentStageData ) && hasEnergyCan() )
		{
			GUIManager.OpenPopup( "Popup_Continue", "Default" );
			GUIManager.GetPopup( "Popup_Continue" ).GetComponent<Popup_Continue>().displayNotEnoughEnergyTank();
		}
		else if( !hasEnoughEnergy( GameData.currentStageData ) && !hasEnergyCan() )
		{
			GUIManager.OpenPopup( "Popup_Continue", "Default" );
			GUIManager.GetPopup( "Popup_Continue" ).GetComponent<Popup_Continue>().displayNotEnoughEnergyBottle();
		}
		else
		{
			useEnergyCanAndRestart();
		}
	}
	
	public void useEnergyCanAndRestart()
	{	
		StageData stageData = GameData.currentStageData;
		int energyNum = EL_Singleton<EnergyTankStates>.GetInstance().loadCurrentEnergyTankStates();
		// Only tank energy is reduced: with 8 energy and a requirement of 5, 3 is saved, and the
		// can count is not changed in this method.
		energyNum -= stageData.requiredEnergy;
		EL_Singleton<EnergyTankStates>.GetInstance().saveCurrentEnergyTankState( energyNum );
		
		Popup_StageSelect.PlayMapBGM();
		
		// The fader calls OnFadeMiddle on this menu at its midpoint and OnDestroyFader on the game
		// UI object when it ends.
		DisplayPersonaFader( "OnFadeMiddle", GUIManager.GetGameUI().gameObject, "OnDestroyFader" );
	}
	
	private void OnFadeMiddle()
	{
		// Moved under the game UI first, so the fader is no longer a child of this menu when it
		// closes and the stage is rebuilt.
		p4Fader.transform.parent = GUIManager.GetGameUI().transform;
		GUIManager.GetMenu( "Menu_GameOver" ).Close( "None" );
		
		EL_Singleton<GameManager>.GetInstance().destroyAllGameObjects();
		EL_Singleton<GameManager>.GetInstance().loadInitialStage( GameData.currentStageStructure.id, GameData.currentStageData.id );
	}
	
	private void loadEnergyStatus()
	{
		int crntEnergy = EL_Singleton<EnergyTankStates>.GetInstance().loadCurrentEnergyTankStates();
		// Shows what a retry would leave: 3 energy against 5 required shows 0 in red, while 8
		// against 5 shows 3 in the colour 117, 76, 35.
		int resEnergy = crntEnergy - GameData.currentStageData.requiredEnergy;
		
		energyCrntText.text = crntEnergy.ToString();
		
		if( resEnergy < 0 )
		{
			resEnergy = 0;
			energyResText.topColor = Color.red;
			energyResText.botColor = Color.red;
		}
		else
		{
			energyResText.topColor = new Color( 117f / 255f, 76f / 255f, 35f / 255f, 1f );
			energyResText.botColor = new Color( 117f / 255f, 76f / 255f, 35f / 255f, 1f );
		}
		energyResText.text = resEnergy.ToString();
	}
	
	private string getTipsTexts()
	{
		int alreadyPlayed = PlayerPrefs.GetInt( TIPS_PREFIX, 0 );

		// The key uses the stored index before it advances: stored 3 shows TIPS_03 and saves 4,
		// while stored 10 shows TIPS_10 and wraps to 0.
		string key2Find = string.Format( "TIPS_{0:00}", alreadyPlayed );
		
		if( alreadyPlayed < TIPS_NUM - 1 )
		{
			alreadyPlayed++;
		}
		else
		{
			alreadyPlayed = 0;
		}
		 
		PlayerPrefs.SetInt( TIPS_PREFIX, alreadyPlayed );
		PlayerPrefs.Save();
		
		return GameString.GetString( key2Find );
	}
	
	private void DisplayPersonaFader( string middleMethodName, GameObject finishMethodObject, string finishMethodName )
	{
		GameObject faderObj = Instantiate(Resources.Load("Prefabs/GUI/Menu/PersonaFader")) as GameObject;
		faderObj.transform.parent = gameObject.transform;
		faderObj.transform.localPosition = new Vector3( 0, 0, -280 );
        p4Fader = faderObj;

		PersonaFader fader = faderObj.GetComponent<PersonaFader>();
		fader.MiddleCallBackClass = gameObject;
		fader.MiddleCallBackMethod = middleMethodName;
		// Unlike the Menu_Ending version, the finish callback's target object is passed in by the
		// caller.
		fader.FinishCallBackClass = finishMethodObject;
		fader.FinishCallBackMethod = finishMethodName;
		fader.StartFade();
	}

	public void OnDestroyP4Fader()
	{
        // Destroys the last fader created here, if it still exists.
        if (this.p4Fader != null)
        {
            Destroy(this.p4Fader);
        }
	}
	
}
