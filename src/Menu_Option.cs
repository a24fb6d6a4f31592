/*
 * Shows the options screen, where the sound-effect, background-music and hand-dominance settings
 * are switched and saved through GameSaveController. Open turns input on, loads the "GUI_Option"
 * texture, runs the base open and then sets the ON/OFF button pairs from the saved values. The
 * "Default" open animation slides the back button in and calls OnOpened when the tween ends.
 * Closing slides the button back out, and OnClosed then returns to the title menu and unloads the
 * texture. Each setting button flips its saved flag, redraws the button pairs and plays a confirm
 * sound.
 */
using UnityEngine;

public class Menu_Option : EX2D_GUIController
{
    public GameObject	ButtonBack;
    public GameObject	SEButtonON;
    public GameObject	SEButtonOFF;
    public GameObject	BGMButtonON;
    public GameObject	BGMButtonOFF;
    public GameObject	HandButtonON;
    public GameObject	HandButtonOFF;
    public exSpriteFont	SELabel;
    public exSpriteFont	BGMLabel;
    public exSpriteFont	HandDominanceLabel;
    public exSpriteFont	RightLabel;
    public exSpriteFont	LeftLabel;

    /// <summary>
    /// Resting local position of the back button; the open tween ends here and the close tween
    /// starts here.
    /// </summary>
    Vector3	ButtonBackPos		= new Vector3( -205.0f,  435.0f, -10.0f );

    /// <summary>
    /// Added to ButtonBackPos to get the hidden position: (-205, 435, -10) + (-150, 0, 0) = (-355,
    /// 435, -10).
    /// </summary>
    Vector3	ButtonBackOffset	= new Vector3( -150.0f,    0.0f,   0.0f );

    public override void Open ( string animationName )
    {
        // The back button turns input off before closing, so reopening has to turn it back on
        // here.
        ControllerEnabled	= true;

        // This texture is loaded on every open and unloaded in OnClosed, so each open/close pair
        // stays balanced.
        DynamicTextureLoader.LoadTexture( "GUI_Option" );
        
        base.Open ( animationName );

        // Runs after base.Open so the ON/OFF pairs match the saved settings each time the screen
        // appears.
        UpdateButtonState();
    }

    public override void Close ( string animationName )
    {
        base.Close ( animationName );
    }

    protected override void AssignLocalizedStrings()
    {
        SELabel.text			= GameString.GetString( "SYSTEM_SE" );
        BGMLabel.text			= GameString.GetString( "SYSTEM_BGM" );
        RightLabel.text			= GameString.GetString( "SYSTEM_RIGHT_HAND" );
        LeftLabel.text			= GameString.GetString( "SYSTEM_LEFT_HAND" );
        HandDominanceLabel.text	= GameString.GetString( "SYSTEM_HAND_DOMINANCE" );
    }

    protected override void PlayOpenAnimation ( string animationName )
    {
        base.PlayOpenAnimation( animationName );

		// The panel is reset to the origin for every animation name, not only for "Default".
		gameObject.transform.localPosition	= Vector3.zero;

        // Only "Default" starts a tween. For any other name, this method does not schedule
        // OnOpened.
        if ( animationName.Equals( "Default" ) )
        {
   		   	// Puts the button 150 units left of ButtonBackPos, wherever the close left it.
   		   	ButtonBack.transform.localPosition			= ButtonBackPos + ButtonBackOffset;
		    // The tween takes 0.4 s with ease-out, then calls OnOpened on this object, which runs
		    // LoadContents.
		    iTween.MoveTo( ButtonBack, iTween.Hash( "position", ButtonBackPos, "islocal", true, "time", 0.4f, "looptype", iTween.LoopType.none, "easetype", iTween.EaseType.easeOutCubic, "oncompletetarget", gameObject, "oncomplete", "OnOpened" ) );
        }
    }

    public override void OnOpened()
    {
        base.OnOpened();

        LoadContents();
    }

    protected override void PlayCloseAnimation ( string animationName )
    {
        base.PlayCloseAnimation( animationName );

        if ( animationName.Equals( "Default" ) )
        {
            // Slides the button to the hidden position. OnClosed fires only when this 0.4 s tween
            // finishes.
            iTween.MoveTo( ButtonBack, iTween.Hash( "position", ButtonBackPos + ButtonBackOffset, "islocal", true, "time", 0.4f, "looptype", iTween.LoopType.none, "easetype", iTween.EaseType.easeOutCubic, "oncompletetarget", gameObject, "oncomplete", "OnClosed" ) );
        }
    }

    public override void OnClosed()
    {
        base.OnClosed();

        UnloadContents();

        // Because this runs from the close tween's callback, the title menu comes back only after
        // the slide-out finishes.
        GUIManager.RestoreTitleMenu();
         
        DynamicTextureLoader.UnloadTexture( "GUI_Option" );
    }

    void LoadContents()
    {
    }

    void UnloadContents()
    {
    }

    void ReloadContents()
    {
    }

    /// <summary>
    /// Each setting has two objects, and exactly one of them is active. For example, useSE true
    /// activates SEButtonON and deactivates SEButtonOFF.
    /// </summary>
    void UpdateButtonState()
    {
        bool	useSE;
        useSE	= GameSaveController.GetUseSE();
        SEButtonON.SetActiveRecursively( useSE );
        SEButtonOFF.SetActiveRecursively( !useSE );

        bool	useBGM;
        useBGM	= GameSaveController.GetUseBGM();
        BGMButtonON.SetActiveRecursively( useBGM );
        BGMButtonOFF.SetActiveRecursively( !useBGM );

        bool	enableHandDominance;
        enableHandDominance	= GameSaveController.GetHandDominance();
        HandButtonON.SetActiveRecursively( enableHandDominance );
        HandButtonOFF.SetActiveRecursively( !enableHandDominance );
    }

    public override void OnButtonPressed ( EX2D_Button iButton )
    {
        // Dispatches on the pressed object's name, so the case labels must match the scene object
        // names. Names with no match are ignored.
        switch( iButton.name )
        {
            case "ButtonBack" :
                // Input is turned off before the close animation. Open turns it on again.
                ControllerEnabled = false;

                SoundPool.PlaySE( "SE01_CANCEL" );

                Close( "Default" );
                break;

            case "ButtonSE" :
	            // Each toggle reads the saved value and writes back its negation, so repeated taps
	            // alternate between on and off.
	            GameSaveController.SetUseSE( !GameSaveController.GetUseSE() );
				UpdateButtonState();
		        SoundPool.PlaySE( "SE00_OK" );
                break;

            case "ButtonBGM" :
	            GameSaveController.SetUseBGM( !GameSaveController.GetUseBGM() );
	            UpdateButtonState();
	            // Reads the value just saved: turning music off stops the BGM, and turning it on
	            // starts "BGM00".
	            if ( !GameSaveController.GetUseBGM() )
		            SoundPool.StopBGM();
	            else
		            SoundPool.PlayBGM( "BGM00" );
		        SoundPool.PlaySE( "SE00_OK" );
                break;

            case "ButtonHand" :
	            GameSaveController.SetHandDominance( !GameSaveController.GetHandDominance() );
				UpdateButtonState();
		        SoundPool.PlaySE( "SE00_OK" );
                break;
        }
    }
}
