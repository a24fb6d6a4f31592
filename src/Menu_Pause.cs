/*
 * Runs the in-game pause popup. Open raises GUIManager.isPause, loads the popup texture, plays a
 * sound, then disables the game-main UI's input and pauses model animations. Close reverses those
 * last two at once, but isPause stays set and the texture stays loaded until OnClosed runs after
 * the shrink tween. The "Default" animation grows the popup from zero to full scale and shrinks it
 * back on close. Resume and Back close the popup, and Back2Title opens a confirmation popup over
 * it.
 */
using UnityEngine;

public class Menu_Pause : EX2D_GUIController
{
    public exSpriteFont	pauseMenuText;
    public exSpriteFont	resumeSubText;
    public exSpriteFont	resumeText;
    public exSpriteFont	back2TitleSubText;
    public exSpriteFont	back2TitleText;
    int	presentPoint;

    public override void Open ( string animationName )
    {
        // Set before anything else so other code sees the pause state while the popup is opening.
        GUIManager.isPause	= true ;
        
        DynamicTextureLoader.LoadTexture( "GUI_PopupBases" );
        SoundPool.PlaySE( "SE00_OK" );

        base.Open ( animationName );

        // Gameplay input is disabled only after the base open, and Close re-enables it.
        GUIManager.GetInstance().GameMain.GetComponent<GameMainUiController>().ControllerEnabled	= false ;
        EL_Singleton<PauseEventController>.GetInstance().pauseModelAnimations( true ) ;
    }

    public override void Close ( string animationName )
    {
        base.Close ( animationName );

        // Re-enabled as soon as closing starts, before the shrink animation has finished.
        GUIManager.GetInstance().GameMain.GetComponent<GameMainUiController>().ControllerEnabled	= true;
        EL_Singleton<PauseEventController>.GetInstance().pauseModelAnimations( false ) ;
    }

    protected override void AssignLocalizedStrings()
    {
        pauseMenuText.text		= GameString.GetString( "GUI_PAUSE_MENUTITLE" );
        resumeSubText.text		= GameString.GetString( "GUI_PAUSE_RESUMESUB" );
        resumeText.text			= GameString.GetString( "GUI_PAUSE_RESUME" );
        back2TitleSubText.text	= GameString.GetString( "GUI_PAUSE_BACK2TITLESUB" );
        back2TitleText.text		= GameString.GetString( "GUI_PAUSE_BACK2TITLE" );
    }

    protected override void PlayOpenAnimation ( string animationName )
    {
        base.PlayOpenAnimation( animationName );

		gameObject.transform.localPosition	= Vector3.zero;

        if ( animationName.Equals( "Default" ) )
        {
            // Starts at (0, 0, 1), so only x and y grow during the 0.3 s ease-in tween.
            gameObject.transform.localScale = new Vector3( 0.0f, 0.0f, 1.0f );
            iTween.ScaleTo( gameObject, iTween.Hash( "scale", new Vector3( 1.0f, 1.0f, 1.0f ), "time", 0.3f, "looptype", iTween.LoopType.none, "easetype", iTween.EaseType.easeInExpo, "oncompletetarget", gameObject, "oncomplete", "OnOpened" ) );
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
            // Shrinks to zero on all three axes. The tween's callback runs OnClosed.
            iTween.ScaleTo( gameObject, iTween.Hash( "scale", new Vector3( 0.0f, 0.0f, 0.0f ), "time", 0.3f, "looptype", iTween.LoopType.none, "easetype", iTween.EaseType.easeOutExpo, "oncompletetarget", gameObject, "oncomplete", "OnClosed" ) );
        }
    }

    public override void OnClosed()
    {
	    // The texture is unloaded first, and isPause is cleared last, after the base close.
	    DynamicTextureLoader.UnloadTexture( "GUI_PopupBases" );

        base.OnClosed();
        GUIManager.isPause = false;
    }

    public override void OnButtonPressed ( EX2D_Button iButton )
    {
        switch( iButton.name )
        {
            case "ButtonResume":
            // Both names take the same path as resume.
            case "ButtonBack":
                Close( "Default" );
                break;
            case "ButtonBack2Title":
                // The pause menu stays open underneath the confirmation popup.
                GUIManager.OpenPopup( "Popup_Back2Title", "Default" );
                break;
            default:
	            break;
        }
    }
}
