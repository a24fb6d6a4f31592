/*
 * Debug panel opened over the title menu whose buttons write progress values straight into the
 * save-state singletons: unlocking stages and characters one at a time in numeric order, finishing
 * tutorials, adding points and raising energy-tank capacity. Open switches off the parent menu's
 * controller and Close switches it back on, so the title menu's controller is off while this panel
 * is shown. The stageId, clrCharId and tut counters live only in this instance and advance on each
 * press, so repeated presses walk through successive IDs.
 */
using UnityEngine;

public class Menu_Debug : EX2D_GUIController
{
	public Menu_Title parentMenu;
	private int presentPoint = 0;
	
	/// <summary>
	/// Next stage number, next character number and count of tutorial-skip presses; OnAllReset does
	/// not reset any of them.
	/// </summary>
	private int stageId = 0;
	private int clrCharId = 0;
	private int tut = 0;
	
	public override void Open( string animationName )
	{
		SoundPool.PlaySE("SE00_OK");
		
		base.Open( animationName );
		parentMenu.ControllerEnabled = false;
	}
	
	public override void Close( string animationName )
	{
		base.Close( animationName );
		parentMenu.ControllerEnabled = true;
	}
	protected override void AssignLocalizedStrings()
	{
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
		base.OnClosed();
	}

	/// <summary>
	/// Dispatches on the button GameObject's name, so a button renamed in the scene falls into the
	/// default case and does nothing.
	/// </summary>
	public override void OnButtonPressed( EX2D_Button iButton )
	{
		switch( iButton.name )
		{
		case "ButtonResume":
			Close( "Default" );
			break;
        case "ButtonUnlockStage":
            OnStageUnlock();
            break;
        case "ButtonAllUnlockStage":
            OnStageAllUnlock();
            break;
        case "ButtonAllReset":
            OnAllReset();
            break;
        case "ButtonUnlockCharacter":
            OnCharacterUnlock();
            break;
        case "ButtonEnergyTankTest":
            OnEnergyTankTest();
            break;
        case "ButtonSkipTutorial":
            OnSkipTutorial();
            break;
        case "ButtonPointUp":
            OnButtonPointUp();
            break;
        case "ButtonTankUp":
            OnButtonTankUp();
            break;
        default:
            break;
		}
	}

    private void OnStageUnlock()
    {
        // Zero-padded to three digits, so stageId 7 gives "Stage007"; the value 1 is saved under
        // that name.
        string stageName = string.Format("Stage{0:000}", stageId);

        Debug.Log("OnStageUnlock: " + stageName);
        
        EL_Singleton<StageCollectionState>.GetInstance().saveCollectionState(stageName, 1);

        stageId++;
    }

    private void OnStageAllUnlock()
    {
        // Each OnStageUnlock call advances stageId, so this unlocks dataArray.Length consecutive
        // stages starting from the current stageId, which is Stage000 only if no stage was
        // unlocked earlier from this panel.
        for (int i = 0; i < EL_Singleton<StageDataList>.GetInstance().dataArray.Length; i++)
        {
            OnStageUnlock();
        }
    }
    
    private void OnAllReset()
    {
        // Clears every saved PlayerPrefs key, while the counters held in this instance keep their
        // current values.
        PlayerPrefs.DeleteAll();
    }

    private void OnCharacterUnlock()
    {
        string characterName = string.Format("C{0:000}", clrCharId);
        
        Debug.Log("OnCharacterUnlock: " + characterName);
        
        EL_Singleton<CharacterCollectionState>.GetInstance().saveCollectionState(characterName, 1);
        // The collected count is bumped on each press, separately from the per-character save
        // under a name such as "C003".
        EL_Singleton<CharacterCollectionState>.GetInstance().incrementCollectedCharacterNum();

        clrCharId++;
    }
    
    private void OnEnergyTankTest()
    {
        EL_Singleton<EnergyTankStates>.GetInstance().saveCurrentEnergyTankState(1);
        EL_Singleton<UsableItemStates>.GetInstance().saveEnergyCan(0);
    }

    private void OnSkipTutorial()
    {
        // The first press finishes the first tutorial manager and every later press targets the
        // phase 2 manager; each manager is used only if its instance is not null.
        if (tut == 0)
        {
            if (EL_Singleton<TutorialManager>.GetInstance() != null)
            {
                EL_Singleton<TutorialManager>.GetInstance().FinishTutorial();
            }
        }
        else
        {
            if (EL_Singleton<TutorialManagerPhase2>.GetInstance() != null)
            {
                EL_Singleton<TutorialManagerPhase2>.GetInstance().FinishTutorial();
            }
        }

        tut++;
    }

    private void OnButtonPointUp()
    {
        EL_Singleton<UsableItemStates>.GetInstance().addPoint(5000);
    }

    private void OnButtonTankUp()
    {
        int presentTank = EL_Singleton<EnergyTankStates>.GetInstance().loadEnergyTankMax();
        // Raises the maximum by one and also sets current energy to that new maximum, so a maximum
        // of 3 becomes 4 with current energy 4.
        EL_Singleton<EnergyTankStates>.GetInstance().saveEnergyTankMax(presentTank + 1);
        EL_Singleton<EnergyTankStates>.GetInstance().saveCurrentEnergyTankState(presentTank + 1);
    }
}
