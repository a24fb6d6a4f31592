/*
 * Runs the shop screen, which lists energy-bottle packs, point packs and an ad remover. Each
 * purchase button passes a product id to ItemShop.requestPurchase. Open loads "GUI_Shop" and calls
 * Native.SetShopMenuButton(true), and Close sets it back to false. The "Default" open slides the
 * back button in and moves the shop icon to its goal position. If the daily-present flag is set,
 * it also opens the daily-bonus popup. Closing reverses both moves, and OnClosed restores the
 * common menu and unloads the texture. UpdateCountStatus shows the owned energy-can and point
 * counts and is public so they can be refreshed.
 */
using UnityEngine;

public class Menu_Shop : EX2D_GUIController
{
	public GameObject	ButtonBack;
	public GameObject	ShopIcon;
	public exSpriteFont	energyBarText;
	public exSpriteFont	energyCountText;
	public exSpriteFont	energyDescriptionText;
	public exSpriteFont	energyBottleText1;
	public exSpriteFont	energyBottleText2;
	public exSpriteFont	energyBottleText3;
	public exSpriteFont	energyBottleText4;
	public exSpriteFont	pointBarText;
	public exSpriteFont	pointCountText;
	public exSpriteFont	pointDescriptionText;
	public exSpriteFont	pointText1;
	public exSpriteFont	pointText2;
	public exSpriteFont	pointText3;
	public exSpriteFont	pointText4;
    public exSpriteFont adremoverTitle;
    public exSpriteFont adremover;

    Vector3	ButtonBackPos			= new Vector3( -205.0f,  435.0f, -10.0f );
	Vector3 ButtonBackOffset		= new Vector3( -150.0f,    0.0f,   0.0f );
    /// <summary>
    /// Where the shop icon returns to on close.
    /// </summary>
    Vector3	ShopIconOriginPos		= new Vector3(-201.6727f, -98.00439f, -5.0f);
    /// <summary>
    /// Where the shop icon moves to on open.
    /// </summary>
    Vector3 ShopIconGoalPos			= new Vector3(172.0f, -17.0f, -5.0f);
    public override void Open ( string animationName )
    {
        DynamicTextureLoader.LoadTexture( "GUI_Shop" );

        base.Open ( animationName );
        // The native shop button is turned on after the base open and turned off in Close.
        Native.SetShopMenuButton( true );
    }

    public override void Close ( string animationName )
    {
        base.Close ( animationName );
        Native.SetShopMenuButton( false );
    }

    protected override void AssignLocalizedStrings()
    {
        energyBarText.text			= GameString.GetString( "SHOP_ENERGY_BOTTLE" );
        pointBarText.text			= GameString.GetString( "SHOP_POINT" );

		adremoverTitle.text			= GameString.GetString( "SHOP_AD" );

		energyDescriptionText.text	= GameString.GetString( "SHOP_ENERGY_DESC" );
		pointDescriptionText.text	= GameString.GetString( "SHOP_POINT_DESC" );

		energyBottleText1.text		= GameString.GetString( "SHOP_ENERGYBOTTLE1" );
		energyBottleText2.text		= GameString.GetString( "SHOP_ENERGYBOTTLE2" );
		energyBottleText3.text		= GameString.GetString( "SHOP_ENERGYBOTTLE3" );
		energyBottleText4.text		= GameString.GetString( "SHOP_ENERGYBOTTLE4" );

		pointText1.text				= GameString.GetString( "SHOP_POINT1" );
		pointText2.text				= GameString.GetString( "SHOP_POINT2" );
		pointText3.text				= GameString.GetString( "SHOP_POINT3" );
		pointText4.text				= GameString.GetString( "SHOP_POINT4" );

        adremover.text				= GameString.GetString( "SHOP_ADREMOVER" );

		// Counts are refreshed every time the localized strings are assigned.
		UpdateCountStatus();
    }
		
	/// <summary>
	/// Both labels take the form "x" plus the stored value. For example, 5 energy cans shows "x5".
	/// </summary>
	public void UpdateCountStatus()
	{
		energyCountText.text		= "x" + EL_Singleton<UsableItemStates>.GetInstance().loadEnergyCan();
		pointCountText.text			= "x" + EL_Singleton<UsableItemStates>.GetInstance().loadPoint();
	}

    protected override void PlayOpenAnimation ( string animationName )
    {
        base.PlayOpenAnimation( animationName );

		gameObject.transform.localPosition	= Vector3.zero;

        if ( animationName.Equals( "Default" ) )
        {
	        // The back button is placed at its hidden position, (-355, 435, -10), before it slides
	        // in.
	        ButtonBack.transform.localPosition			= ButtonBackPos + ButtonBackOffset;
            // OnOpened hangs off this 0.4 s tween. The icon tween below runs for 1 s with no
            // callback, so OnOpened fires before the icon arrives.
            iTween.MoveTo( ButtonBack, iTween.Hash( "position", ButtonBackPos, "islocal", true, "time", 0.4f,  "looptype", iTween.LoopType.none, "easetype", iTween.EaseType.easeOutCubic, "oncompletetarget", gameObject, "oncomplete", "OnOpened" ) );
			iTween.MoveTo( ShopIcon, iTween.Hash( "position", ShopIconGoalPos, "islocal", true, "time", 1f,  "looptype", iTween.LoopType.none, "easetype", iTween.EaseType.easeOutCubic ) );
			// The daily-bonus popup opens as the animation starts, not after it ends.
			if ( DailyPresent.GetDailyPresentFlag() )
				OnDailyPresentIconPressed();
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
            // OnClosed fires after this 0.4 s tween, while the 1.5 s icon tween below is still
            // moving.
            iTween.MoveTo( ButtonBack, iTween.Hash( "position", ButtonBackPos + ButtonBackOffset, "islocal", true, "time", 0.4f,  "looptype", iTween.LoopType.none, "easetype", iTween.EaseType.easeOutCubic, "oncompletetarget", gameObject, "oncomplete", "OnClosed" ) );
            iTween.MoveTo( ShopIcon, iTween.Hash( "position", ShopIconOriginPos, "islocal", true, "time", 1.5f,  "looptype", iTween.LoopType.none, "easetype", iTween.EaseType.easeOutCubic) );
        }
    }

    public override void OnClosed()
    {
        base.OnClosed();

	    // The common menu is restored before the shop texture is unloaded.
	    GUIManager.RestoreCommonMenu();

        DynamicTextureLoader.UnloadTexture( "GUI_Shop" );
    }

    public override void OnButtonPressed ( EX2D_Button iButton )
    {
        switch( iButton.name )
        {
            case "ButtonBack" :
                // Input is turned off so the close animation runs without more presses. Open does
                // not turn it back on here.
                ControllerEnabled = false;

                SoundPool.PlaySE( "SE01_CANCEL" );

                Close( "Default" );
                break;

            // Each button name maps to one product id passed to ItemShop.requestPurchase.
            case "EnergyBottle1" :
                ItemShop.requestPurchase( "energy1" );
                break;
            case "EnergyBottle2" :
                ItemShop.requestPurchase( "energy2" );
                break;
            case "EnergyBottle3" :
                ItemShop.requestPurchase( "energy3" );
                break;
            case "EnergyBottle4" :
                ItemShop.requestPurchase( "energy4" );
                break;
            case "Point1" :
                ItemShop.requestPurchase( "point1" );
                break;
            case "Point2" :
                ItemShop.requestPurchase( "point2" );
                break;
            case "Point3" :
                ItemShop.requestPurchase( "point3" );
                break;
            case "Point4" :
                ItemShop.requestPurchase( "point4" );
                break;
            case "AdRemoveItem" :
                ItemShop.requestPurchase( "adsremover" );
                break;

            default :
                break;
        }
    }
	
	/// <summary>
	/// Opens the daily-bonus popup on top of the shop.
	/// </summary>
	void OnDailyPresentIconPressed()
	{
		GUIManager.OpenPopup ( "Popup_DailyBonus", "Default" );
	}
}
