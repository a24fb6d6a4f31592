/*
 * Runs the stage-select screen around a RingController. Open loads "GUI_StageSelect", runs the
 * base open and keeps the ring and stage button hidden. ShowContents later activates them and
 * loads the ring's contents. Close turns off ring input, and OnClosed, after the back button
 * slides out, hides and unloads the ring, restores the common menu, unloads the texture and asks
 * Unity to free unused assets. Hide deactivates the buttons and ring without closing. CloseRequest
 * closes with the "None" animation.
 */
using UnityEngine;

public class Menu_StageSelect : EX2D_GUIController
{
    public RingController	ringController;
    
    public GameObject	ButtonBack;
    public GameObject	StartButton;
    public GameObject	StageButton;
	
	/// <summary>
	/// Same resting x and y as the other menus' back buttons, but at z -100 instead of -10.
	/// </summary>
	Vector3	ButtonBackPos		= new Vector3( -205.0f,  435.0f, -100.0f );
	Vector3 ButtonBackOffset	= new Vector3( -150.0f,    0.0f,   0.0f );

    public override void Open ( string animationName )
    {
        DynamicTextureLoader.LoadTexture( "GUI_StageSelect" );
        base.Open ( animationName );
        // The ring and stage button stay hidden after opening until ShowContents is called.
        ringController.gameObject.SetActiveRecursively(false);
        StageButton.SetActiveRecursively(false);
    }

    public override void Close ( string animationName )
    {
        // Ring input is turned off as soon as closing starts, before the slide-out.
        ringController.ControllerEnabled		= false;
        base.Close ( animationName );
    }

    protected override void AssignLocalizedStrings()
    {
    }

    protected override void PlayOpenAnimation ( string animationName )
    {
        base.PlayOpenAnimation( animationName );
           
		gameObject.transform.localPosition	= Vector3.zero;

        if ( animationName.Equals( "Default" ) )
        {
            ButtonBack.transform.localPosition			= ButtonBackPos + ButtonBackOffset;
		    iTween.MoveTo( ButtonBack, iTween.Hash( "position", ButtonBackPos, "islocal", true, "time", 0.4f, "looptype", iTween.LoopType.none, "easetype", iTween.EaseType.easeOutCubic, "oncompletetarget", gameObject, "oncomplete", "OnOpened" ) );
        }
    }

    public override void OnOpened()
    {
        base.OnOpened();
    }


    protected override void PlayCloseAnimation ( string animationName )
    {
        base.PlayCloseAnimation( animationName );

        if ( animationName.Equals( "Default" ) )
        {
            iTween.MoveTo( ButtonBack, iTween.Hash( "position", ButtonBackPos + ButtonBackOffset, "islocal", true, "time", 0.4f, "looptype", iTween.LoopType.none, "easetype", iTween.EaseType.easeOutCubic, "oncompletetarget", gameObject, "oncomplete", "OnClosed" ) );
        }
    }

    public override void OnClosed()
    {
	    StageButton.SetActiveRecursively(false);
        ringController.UnloadContents();
        ringController.gameObject.SetActiveRecursively(false);
	    GUIManager.RestoreCommonMenu();
        DynamicTextureLoader.UnloadTexture( "GUI_StageSelect" );
        // Called last among the cleanup steps, after the ring contents and the screen texture are
        // released.
        Resources.UnloadUnusedAssets();
        base.OnClosed();
    }

	public void ShowScrollArea ()
	{
	}
    public void ShowContents () {
		// Activates the stage button and ring, then has the ring load its contents.
		StageButton.SetActiveRecursively(true);
        ringController.gameObject.SetActiveRecursively(true);
	    ringController.LoadContents();
    }
	public void Hide ()
	{
		// The back button is switched with the non-recursive active flag, while the other objects
		// use SetActiveRecursively.
		ButtonBack.active = false;
		StageButton.SetActiveRecursively(false);
		StartButton.SetActiveRecursively(false);
        ringController.gameObject.SetActiveRecursively(false);
	}
	public void CloseRequest ()
	{
		// "None" is not "Default", so this class starts no close tween and does not schedule
		// OnClosed itself.
		Close( "None" );
	}

    public override void OnButtonPressed ( EX2D_Button iButton )
    {
        switch( iButton.name )
        {
            case "ButtonBack" :
		        // During lessons L21 and L22 the back button is ignored, so the tutorial's ring
		        // and stage steps cannot be left.
		        if ( TutorialManager.IsCurrent ( TutorialManager.Lesson.L21_RingSelect )  ||
		        	 TutorialManager.IsCurrent ( TutorialManager.Lesson.L22_StageSelect ) ) return;
                ControllerEnabled = false;

                SoundPool.PlaySE( "SE01_CANCEL" );

                Close( "Default" );
                break;

            default :
                break;
        }
    }
}
