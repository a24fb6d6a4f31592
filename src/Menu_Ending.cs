/*
 * Plays the ending as a chain of iTween completion callbacks, then returns to the title menu
 * through a cloud fader. OnOpened starts the chain once per opening, and each step names the next
 * private method by string: the character descends, two message sets play, it turns and shrinks
 * into the shuttle, the shuttle launches, the picture slides in and the thank-you object appears.
 * The saved ENDING_PLAYED_ONCE flag decides whether a RayGuard press can skip before that last
 * step; Close sets it. Faders are kept in p4Fader so OnDestroyFader can remove them.
 */
using UnityEngine;

public class Menu_Ending : EX2D_GUIController
{
	public MessagingSystem[] messages;
	public GameObject BackgroundObject;
	public GameObject shuttleObject;
	public GameObject shuttleShadow;
	public GameObject pictureAll;
	public GameObject thankYouPrefab;
	private GameObject thankyouObject;
	public GameObject fireObject;
	public Camera mainGameCamera;
    private GameObject p4Fader;
	
	/// <summary>
	/// Copy of the saved flag read in Open; above zero means an earlier Close stored it, which lets
	/// RayGuard skip at once.
	/// </summary>
	private int isPlayedOnce;
	private const string ENDING_PLAYED_ONCE = "ENDING_PLAYED_ONCE";
	/// <summary>
	/// isBackEnable gates skipping on a first viewing and becomes true only in OnDisplayThankYou or
	/// Close; isPlayingEnding stops OnOpened from restarting the chain until OnClosed clears it.
	/// </summary>
	private bool isBackEnable = true;
	private bool isPlayingEnding = false;
	
	public override void Open( string animationName )
	{
		SoundPool.StopBGM();
		SoundPool.PlayBGM("BGM00");
		DynamicTextureLoader.LoadTexture( "OpeningEnding" );
		
		base.Open( animationName );
		
		isBackEnable = false;
		GUIManager.GetTitleMenu().ControllerEnabled = false;

		// Read before this opening's Close writes the flag, so the first viewing stays unskippable
		// until the thank-you step even though it will be marked played.
		isPlayedOnce = PlayerPrefs.GetInt( ENDING_PLAYED_ONCE, 0 );
	}
	
	public override void Close( string animationName )
	{
		base.Close( animationName );
		
		isBackEnable = true;
		GUIManager.GetTitleMenu().ControllerEnabled = true;
		
		PlayerPrefs.SetInt( ENDING_PLAYED_ONCE, 1 );
		PlayerPrefs.Save();
	}
	
	protected override void AssignLocalizedStrings()
	{
		// Each message set shows two localized lines and slots 2 to 4 are blanked, so each
		// messageDataList must hold at least five entries.
		messages[0].messageDataList[0] = GameString.GetString( "ENDINGSCENE00_00" );
		messages[0].messageDataList[1] = GameString.GetString( "ENDINGSCENE00_01" );
		messages[0].messageDataList[2] = string.Empty;
		messages[0].messageDataList[3] = string.Empty;
		messages[0].messageDataList[4] = string.Empty;
		
		messages[1].messageDataList[0] = GameString.GetString( "ENDINGSCENE01_00" );
		messages[1].messageDataList[1] = GameString.GetString( "ENDINGSCENE01_01" );
		messages[1].messageDataList[2] = string.Empty;
		messages[1].messageDataList[3] = string.Empty;
		messages[1].messageDataList[4] = string.Empty;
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
		
		if( !isPlayingEnding )
		{
			isPlayingEnding = true;
			startEnding();			
		}
	}

	public override void OnClosed()
	{
		base.OnClosed();
		isPlayingEnding = false;
	}
	
	private void startEnding()
	{
		messages[0].disableMessage();
		messages[1].disableMessage();
		
		EL_Singleton<GameManager>.GetInstance().loadNaviDataResources( 1 );
		
		// The loaded character wrapper is reparented under this panel and put on layer 8 with its
		// children; it starts at local y 800 and the MoveTo below lowers it to y 80 over 4 seconds
		// after a 2 second delay.
		GameData.currentNaviCharacterWrapper.transform.parent = transform;
		GameData.currentNaviCharacterWrapper.transform.localScale = new Vector3( 250, 250, 250 );
		GameData.currentNaviCharacterWrapper.transform.localPosition = new Vector3( 0, 800, -175 );
		Util.setLayerRecursively( GameData.currentNaviCharacterWrapper.gameObject, 8 );
		NaviCharacterWrapper.isLoaded4ShuttleAnimation = true;

		iTween.MoveTo( GameData.currentNaviCharacterWrapper.gameObject, iTween.Hash( "islocal", true, "position", new Vector3( 0, 80, -175 ), "delay", 2.0f, "time", 4.0f, "looptype", iTween.LoopType.none, "oncompletetarget", this.gameObject, "oncomplete", "jijiAppearanceEnd" ) );
	}
	
	private void jijiAppearanceEnd()
	{
		DynamicTextureLoader.LoadTexture( "LOGOALL" );
		// No position is given, so this tween serves only as a 0.2 second delay before
		// startDisplayEndingMessage runs.
		iTween.MoveTo( this.gameObject, iTween.Hash( "time", 0.2f, "oncompletetarget", this.gameObject, "oncomplete", "startDisplayEndingMessage" ) );
	}
	
	private void startDisplayEndingMessage()
	{
		SoundPool.PlayBGMFromResource("BGM31");

		// The finish target and method name set here are the only link to
		// startDisplayEndingMessage2; nothing in this class calls it directly, and the second set
		// links to jijiStartsRideShuttle the same way.
		messages[0].finishMethodObject = this.gameObject;
		messages[0].finishMethodName = "startDisplayEndingMessage2";
		messages[0].enableMessage( 0.5f );
	}
	
	private void startDisplayEndingMessage2()
	{
		SoundPool.PlayBGMFromResource("BGM31");
		
		messages[0].disableMessage();
		
		messages[1].finishMethodObject = this.gameObject;
		messages[1].finishMethodName = "jijiStartsRideShuttle";
		messages[1].enableMessage( 0.5f );

	}
	
	private void jijiStartsRideShuttle()
	{
		// Iteen callbacks are invoked by method name, so renaming any private step in this chain
		// breaks the sequence without a compile error.
		iTween.RotateTo( GameData.currentNaviCharacterWrapper.gameObject, iTween.Hash( "rotation", new Vector3( 0, 180, 0 ), "time", 2.0f, "oncompletetarget", this.gameObject, "oncomplete", "jijiGo2Shuttle" ) );
	}
	
	private void jijiGo2Shuttle()
	{
		messages[1].disableMessage();
		iTween.ScaleTo( GameData.currentNaviCharacterWrapper.gameObject, iTween.Hash( "scale", new Vector3( 0.01f, 0.01f, 0.01f ), "time", 3.0f ) );
		// Only the MoveTo carries the callback, so the 3 second shrink to 0.01 scale and the move
		// to local y -170 must keep the same time to finish together.
		iTween.MoveTo( GameData.currentNaviCharacterWrapper.gameObject, iTween.Hash( "position", new Vector3( 0, -170, 0 ), "islocal", true, "time", 3.0f, "oncompletetarget", this.gameObject, "oncomplete", "shootShuttle" )  );		
	}
	
	private void shootShuttle()
	{
		SoundPool.PlaySE("SE23_LAUNCH");		
		scaleFire();
		iTween.MoveTo( shuttleObject, iTween.Hash( "position", new Vector3( 400, 600, 0 ), "islocal", true, "easetype", iTween.EaseType.linear, "time", 3.0f ) );
		// Of the four launch tweens only this 1 second rotation continues the chain;
		// rotateShuttleBack then eases to -10 degrees over 2 seconds, so the picture starts moving
		// about 3 seconds after launch, as the 3 second shuttle move ends.
		iTween.RotateTo( shuttleObject, iTween.Hash( "rotation", new Vector3( 0, 0, -20 ), "time", 1.0f, "easetype", iTween.EaseType.linear, "oncompletetarget", this.gameObject, "oncomplete", "rotateShuttleBack" ) );
		iTween.ScaleTo( shuttleShadow, iTween.Hash( "scale", new Vector3( 0.01f, 0.01f, 0.01f ), "time", 3.0f, "looptype", iTween.LoopType.none, "easetype", iTween.EaseType.linear ) );
		iTween.MoveTo( shuttleShadow, iTween.Hash( "position", new Vector3( 270, -400, -10 ), "islocal", true, "easetype", iTween.EaseType.linear, "time", 3.0f ) );
	}
	
	private void rotateShuttleBack()
	{
		iTween.RotateTo( shuttleObject, iTween.Hash( "rotation", new Vector3( 0, 0, -10 ), "time", 2.0f, "easetype", iTween.EaseType.linear, "oncompletetarget", this.gameObject, "oncomplete", "OnDisplayPictureAll" ) );
	}
	
	private void scaleFire()
	{
		iTween.ScaleTo( fireObject, iTween.Hash( "scale", new Vector3( 1, 1, 1 ), "time", 0.1f, "easetype", iTween.EaseType.linear ) );
		fireObject.GetComponent<Animation>().wrapMode = WrapMode.Loop;
		fireObject.GetComponent<Animation>().Play( "firerotate" );
	}
	
	private void OnDisplayPictureAll()
	{
		SoundPool.PlayBGMFromResource("BGM29");

		iTween.MoveTo( pictureAll, iTween.Hash( "position", new Vector3( 0, 200, -20 ), "islocal", true, "time", 2.0f, "oncompletetarget", this.gameObject, "oncomplete", "OnDisplayThankYou" ) );
	}
	
	private void OnDisplayThankYou()
	{
        thankyouObject = Instantiate(thankYouPrefab) as GameObject;
        Util.setLayerRecursively(thankyouObject, 8);
		thankyouObject.transform.parent = transform;
		thankyouObject.transform.localScale = new Vector3( 3000, 3000, 1 );
		thankyouObject.transform.localPosition = new Vector3( 0, -200, -30 );
		
		// Final step of the chain: from here a RayGuard press can skip even on a first viewing.
		isBackEnable = true;
	}
	
	public void OnEndingAnimationEnd()
	{
		// Per DisplayCloudFader, the middle callback goes to OnEndingEnd on this panel and the
		// finish callback to OnFinishEnding on the title menu object.
		DisplayCloudFader( "OnEndingEnd", "OnFinishEnding" );
	}
	
	public void OnEndingEnd()
	{
		DynamicTextureLoader.UnloadTexture( "LOGOALL" );
		DynamicTextureLoader.UnloadTexture( "OpeningEnding" );
		// The fader is reparented under the title menu before CloseEnding, so it is no longer a
		// child of this panel while the panel closes and the title menu opens.
		p4Fader.transform.parent = GUIManager.GetTitleMenu().transform;
        p4Fader.transform.localPosition = new Vector3(0, 0, -200);
		
		GUIManager.CloseEnding();
		GUIManager.OpenTitleMenu();
	}

	protected override void PlayCloseAnimation( string animationName )
	{
		base.PlayCloseAnimation( animationName );
		
		if( animationName.Equals( "Default" ) )
		{
			iTween.ScaleTo( this.gameObject, iTween.Hash( "scale", new Vector3( 0, 0, 0 ), "time", 0.3f, "looptype", iTween.LoopType.none, "easetype", iTween.EaseType.easeOutExpo, "oncompletetarget", this.gameObject, "oncomplete", "OnClosed" ) );
		}
	}

	public override void OnButtonPressed( EX2D_Button iButton )
	{
		switch (iButton.name)
		{
		case "RayGuard":
			// Seen before: skip at any moment. First viewing: only once isBackEnable has been set
			// by OnDisplayThankYou.
			if( isPlayedOnce > 0 )
			{
				OnEndingAnimationEnd();
			}
			else
			{
				if( isBackEnable )
				{
					OnEndingAnimationEnd();
				}
			}
			break;
		}
	}
	
	public void DisplayCloudFader( string middleMethod, string finishMethod )
	{
		GameObject faderObj = Instantiate(Resources.Load("Prefabs/GUI/Menu/CloudFader")) as GameObject;
		faderObj.transform.parent = gameObject.transform;
		faderObj.transform.localPosition = new Vector3( 0, 0, -280 );
        p4Fader = faderObj;
		
		CloudFader fader = faderObj.GetComponent<CloudFader>();
		fader.MiddleCallBackClass = this.gameObject;
		fader.MiddleCallBackMethod = middleMethod;
        // The middle callback targets this panel but the finish callback targets the title menu
        // object, so the method named by finishMethod must exist there.
        fader.FinishCallBackClass = GUIManager.GetTitleMenu().gameObject;
		fader.FinishCallBackMethod = finishMethod;
		fader.StartFade();
	}
	
	public void DisplayPersonaFader( string middleMethod, string finishMethod )
	{
		GameObject faderObj = Instantiate(Resources.Load("Prefabs/GUI/Menu/PersonaFader")) as GameObject;
		faderObj.transform.parent = gameObject.transform;
		faderObj.transform.localPosition = new Vector3( 0, 0, -280 );
        p4Fader = faderObj;
		
		PersonaFader fader = faderObj.GetComponent<PersonaFader>();
		fader.MiddleCallBackClass = this.gameObject;
		fader.MiddleCallBackMethod = middleMethod;
        fader.FinishCallBackClass = GUIManager.GetTitleMenu().gameObject;
		fader.FinishCallBackMethod = finishMethod;
		fader.StartFade();
	}
    
    public void OnDestroyFader()
    {
        // Unloads the character, then destroys the thank-you object and the last fader made by
        // either Display method; each is null-checked, so a missing object is skipped.
        if( GameData.currentNaviCharacterWrapper != null )
        {
            GameData.currentNaviCharacterWrapper.unloadNaviCharacter();
        }

        if( thankyouObject != null )
		{
			Destroy( thankyouObject );
		}

        if (this.p4Fader != null)
        {
            Destroy(this.p4Fader);
        }
    }
	
	public void DestroyFader()
	{
		// Hands off to the GameUI_Result popup's own DestroyFader; no fader held by this panel is
		// touched.
		GameUI_Result resultMenu = GUIManager.GetPopup( "GameUI_Result" ) as GameUI_Result;
		resultMenu.DestroyFader();
	}
}
