/*
 * Runs the skill-up screen, where points are spent on navi, stamina and dash levels or exchanged
 * for drink, splay and vacuum items. LoadSkillParameter fills each row's cost and level labels. A
 * button press first checks the row's limit. If points cover the cost, it opens
 * "Popup_SkillUpDialog" with a DialogPayload naming the skill; otherwise it opens
 * "Popup_PointShop". isOpenDialog stops a second popup from opening while one is up. It is set
 * when a popup opens and cleared in OnClosed. The public Levelup and Exchange methods carry out a
 * purchase: SubtractPoint charges the cost, then the level or item count is raised. The back key
 * stays off until the open animation ends.
 */
using UnityEngine;

public class Menu_SkillUp : EX2D_GUIController
{
    /// <summary>
    /// ENERGYTANK is the value type starts with in OnButtonPressed. No button case assigns it.
    /// </summary>
    public enum SkillType
    {
        ENERGYTANK = 0,
        NAVI,
        STAMINA,
        DASH,
        DRINK,
        SPLAY,
        VACUUM
    };

    /// <summary>
    /// Carries the chosen skill into the dialog popup. With only UnityEngine imported, Object here
    /// means UnityEngine.Object.
    /// </summary>
    public class DialogPayload : Object
	{
		public SkillType type;
		public DialogPayload (SkillType t)
		{
			type	= t;
		}
	};

    public GameObject	ButtonBack;
    public exSpriteFont	parametersLabel;
    public exSpriteFont exchangesLabel;
    public SkillSet		navi;
    public SkillSet		stamina;
    public SkillSet		dash;
    public SkillSet		drink;
    public SkillSet		splay;
    public SkillSet		vacuum;

    /// <summary>
    /// True while a dialog or point-shop popup opened from this screen is up. While it is true, the
    /// back button and further purchase popups are ignored.
    /// </summary>
    public bool			isOpenDialog;
	
	Vector3	ButtonBackPos		= new Vector3( -205.0f,  435.0f, -10.0f );
	Vector3	ButtonBackOffset	= new Vector3( -150.0f,    0.0f,   0.0f );

	/// <summary>
	/// Fixed costs for the three exchangeable items. Their count limits (10, 5 and 2) are written
	/// inline in LoadSkillParameter and OnButtonPressed.
	/// </summary>
	public const int	drinkPointCost		= 300;
	public const int	splayPointCost		= 1500;
	public const int	vaccumePointCost	= 5000;
	
    public override void Open ( string animationName )
    {
        isOpenDialog    = false;
	    // The back key stays off during the open animation. OnOpened turns it on.
	    BackKeyEnabled	= false;

        base.Open( animationName );

        // Labels are filled after the base open, so each visit shows the current saved state.
        LoadSkillParameter();
    }

    public override void Close ( string animationName )
    {
        base.Close( animationName );
    }

    protected override void AssignLocalizedStrings()
    {
        navi.skillNameLabel.text		= GameString.GetString( "SKILL_NAVI" );
        stamina.skillNameLabel.text		= GameString.GetString( "SKILL_STAMINA" );
        dash.skillNameLabel.text		= GameString.GetString( "SKILL_DASH" );
        drink.skillNameLabel.text		= GameString.GetString( "SKILL_DRINK" );
        splay.skillNameLabel.text		= GameString.GetString( "SKILL_SPLAY" );
        vacuum.skillNameLabel.text		= GameString.GetString( "SKILL_VACUUM" );
        parametersLabel.text			= GameString.GetString( "GUI_SKILLUP_PARAM" );
        exchangesLabel.text				= GameString.GetString( "GUI_SKILLUP_EXCHANGE" );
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
	    // If the tutorial is waiting on the points lesson, it advances once the screen has
	    // finished opening.
	    if ( TutorialManager.IsCurrent ( TutorialManager.Lesson.L61_MessPoint ) ) TutorialManager.RequestLesson ( );
	    BackKeyEnabled	= true;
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
		// Clears isOpenDialog on the component GUIManager returns for "Menu_SkillUp" before the
		// base close runs.
		GUIManager.GetMenu("Menu_SkillUp").GetComponent<Menu_SkillUp>().isOpenDialog	= false;
        base.OnClosed();
        GUIManager.RestoreCommonMenu();
    }

    /// <summary>
    /// For navi, stamina and dash, the cost label shows the "SKILL_MAX" string once the level
    /// reaches its maximum, and otherwise shows the cost from the current-level data.
    /// </summary>
    public void LoadSkillParameter()
    {
        int naviLv			= EL_Singleton<SkillItemStates>.GetInstance().loadNaviSkillLevel();
		bool	naviIsMax	= (naviLv >= SkillItemStates.NAVISKILL_MAX);
		NaviData	nd	= EL_Singleton<SkillItemStates>.GetInstance().loadCurrentNaviSkillValue();
        navi.pointLabel.text	= naviIsMax ? GameString.GetString( "SKILL_MAX" ) : nd.cost.ToString();
    	navi.currentLvLabel.text	= navi.lvFormat + naviLv;

		int 	staminaLv	= EL_Singleton<SkillItemStates>.GetInstance().loadStaminaSkillLevel();
		bool	staminaIsMax	= staminaLv >= SkillItemStates.STAMINASKILL_MAX;
		StaminaSkillData	ssd	= EL_Singleton<SkillItemStates>.GetInstance().loadCurrentStaminaSkillValue();
        stamina.pointLabel.text	= staminaIsMax ? GameString.GetString( "SKILL_MAX" ) : ssd.cost.ToString();
        // Stamina is shown as a whole percent. For example, incresePercent 0.25 becomes
        // FloorToInt(25.0) = 25, giving lvFormat + "25%".
        stamina.currentLvLabel.text	= stamina.lvFormat + Mathf.FloorToInt(ssd.incresePercent * 100f) + "%";

        int dashLv			= EL_Singleton<SkillItemStates>.GetInstance().loadDashSkillLevel();
		bool	dashIsMax	= dashLv >= SkillItemStates.DASHSKILL_MAX;
		DashSkillData	dsd	= EL_Singleton<SkillItemStates>.GetInstance().loadCurrentDashSkillValue();
		dash.pointLabel.text	= dashIsMax ? GameString.GetString( "SKILL_MAX" ) : dsd.cost.ToString();
    	// Dash shows incresePercent as stored, without scaling.
    	dash.currentLvLabel.text	= dash.lvFormat + dsd.incresePercent ;

		int drinkNum	= EL_Singleton<UsableItemController>.GetInstance().loadUsableHealingNum();
		bool drinkNumIsMax	= drinkNum >= 10;
		// Item rows always show their fixed cost. The count label switches to "SKILL_MAX" at 10
		// drinks, 5 splays or 2 vacuums.
		drink.pointLabel.text	= drinkPointCost.ToString();
		drink.currentLvLabel.text	= drinkNumIsMax ? GameString.GetString( "SKILL_MAX" ) : EL_Singleton<UsableItemController>.GetInstance().loadUsableHealingNum().ToString();

		int splayNum	= EL_Singleton<UsableItemController>.GetInstance().loadUsableDestroyNum();
		bool splayNumIsMax	= splayNum >= 5;
		splay.pointLabel.text	= splayPointCost.ToString();
		splay.currentLvLabel.text	= splayNumIsMax ? GameString.GetString( "SKILL_MAX" ) : EL_Singleton<UsableItemController>.GetInstance().loadUsableDestroyNum().ToString();

		int vaccumeNum	= EL_Singleton<UsableItemController>.GetInstance().loadUsableVaccumeNum();
		bool vaccumeNumIsMax	= vaccumeNum >= 2;
		vacuum.pointLabel.text	= vaccumePointCost.ToString();
		vacuum.currentLvLabel.text	= vaccumeNumIsMax ? GameString.GetString( "SKILL_MAX" ) : EL_Singleton<UsableItemController>.GetInstance().loadUsableVaccumeNum().ToString();
    }

    public override void OnButtonPressed ( EX2D_Button iButton )
    {
		// Every skill case overwrites cost and type. tempPoint is read once, before the switch.
		int		cost			= -1;
		int 	tempPoint		= EL_Singleton<UsableItemStates>.GetInstance().loadPoint();
		bool	levelupOrExceedLimit	= false;
		SkillType	type		= SkillType.ENERGYTANK;
	
        switch( iButton.name )
        {
            case "ButtonBack" :
		        // Back is ignored while a popup from this screen is open.
		        if ( isOpenDialog ) return;
		        // During tutorial lessons L61 through L65 the back button does nothing.
		        if (
		        	TutorialManager.IsCurrent ( TutorialManager.Lesson.L61_MessPoint ) 	||
		        	TutorialManager.IsCurrent ( TutorialManager.Lesson.L62_MessNavi ) 		||
		        	TutorialManager.IsCurrent ( TutorialManager.Lesson.L63_MessStamina ) 	||
		        	TutorialManager.IsCurrent ( TutorialManager.Lesson.L64_MessDash ) 		||
		        	TutorialManager.IsCurrent ( TutorialManager.Lesson.L65_MessAdvice ) 	) return;
                // In lesson L66 the back press is the expected step: the finger cursor is hidden
                // and the tutorial advances before closing.
                if ( TutorialManager.IsCurrent ( TutorialManager.Lesson.L66_BackToMenu ) )
                {
	                TutorialManager.HideFingerCursor();
	                TutorialManager.SetNext();
                }
                ControllerEnabled = false;

                SoundPool.PlaySE( "SE01_CANCEL" );

                Close( "Default" );
                // Returns rather than breaks, so the purchase logic below never runs for the back
                // button.
                return;

            case "SkillNavi":
		        int naviLevel		= EL_Singleton<SkillItemStates>.GetInstance().loadNaviSkillLevel();
		        // A skill at its maximum level is flagged, and the code below turns the press into
		        // a cancel sound.
		        if ( naviLevel >= SkillItemStates.NAVISKILL_MAX )
					levelupOrExceedLimit	= true;
				type	= SkillType.NAVI;
		        cost	= EL_Singleton<SkillItemStates>.GetInstance().loadCurrentNaviSkillValue().cost;
                break;

            case "SkillStamina":
		        int staminaLevel		= EL_Singleton<SkillItemStates>.GetInstance().loadStaminaSkillLevel();
		        if ( staminaLevel >= SkillItemStates.STAMINASKILL_MAX )
					levelupOrExceedLimit	= true;
				type	= SkillType.STAMINA;
		        cost	= EL_Singleton<SkillItemStates>.GetInstance().loadCurrentStaminaSkillValue().cost;
                break;

            case "SkillDash":
		        int dashLevel		= EL_Singleton<SkillItemStates>.GetInstance().loadDashSkillLevel();
		        if ( dashLevel >= SkillItemStates.DASHSKILL_MAX )
					levelupOrExceedLimit	= true;
				type	= SkillType.DASH;
		        cost	= EL_Singleton<SkillItemStates>.GetInstance().loadCurrentDashSkillValue().cost;
                break;

            case "SkillDrink":
				int healingNum	= EL_Singleton<UsableItemController>.GetInstance().loadUsableHealingNum();
				// Item limits are checked against the owned count: 10 drinks, 5 splays, 2 vacuums.
				if ( healingNum >= 10 )
					levelupOrExceedLimit	= true;
				type	= SkillType.DRINK;
				cost	= drinkPointCost ;
                break;

            case "SkillSplay":
				int destroyNum	= EL_Singleton<UsableItemController>.GetInstance().loadUsableDestroyNum();
				if ( destroyNum >= 5 )
					levelupOrExceedLimit	= true;
				type	= SkillType.SPLAY;
				cost	= splayPointCost;
                break;

            case "SkillVacuum":
				int vacuumNum	= EL_Singleton<UsableItemController>.GetInstance().loadUsableVaccumeNum();
				if ( vacuumNum >= 2 )
					levelupOrExceedLimit	= true;
				type	= SkillType.VACUUM;
				cost	= vaccumePointCost;
                break;

            default :
                break;
        }

        // At a limit, the press plays the cancel sound and returns without opening a popup,
        // leaving isOpenDialog unchanged.
        if ( levelupOrExceedLimit )
        {
			SoundPool.PlaySE( "SE01_CANCEL" );
			return;
        }

        if ( isOpenDialog == false )
        {
	        // Set before either popup opens, so a second tap cannot open another.
	        isOpenDialog	= true;
	        // Example: with 1200 points, a 300-point drink opens the skill-up dialog, while a
	        // 1500-point splay opens the point shop.
	        if ( tempPoint >= cost ){
		        DialogPayload	payload	= new DialogPayload( type );
		        GUIManager.OpenPopup( "Popup_SkillUpDialog", "Default", payload );
	        } else {
		        GUIManager.OpenPopup( "Popup_PointShop", "Default" );
	        }
        }
    }
	
	/// <summary>
	/// Saves total minus val and animates the common menu's counter from the old total to the new
	/// one. For example, 1200 - 300 saves 900 and animates 1200 to 900. The balance check happens
	/// earlier, in OnButtonPressed.
	/// </summary>
	void SubtractPoint ( int val )
	{
		int total	= EL_Singleton<UsableItemStates>.GetInstance().loadPoint();
		EL_Singleton<UsableItemStates>.GetInstance().savePoint( total - val );
		GUIManager.GetCommonMenu().UpdateSkillPointWithAnim( total, total - val );
	}
	
	public void LevelupNavi ()
	{
		// The cost is read before the level is incremented, so the price charged is the current
		// level's cost, the same one LoadSkillParameter shows.
		int cost	= EL_Singleton<SkillItemStates>.GetInstance().loadCurrentNaviSkillValue().cost;
		SubtractPoint ( cost );
		EL_Singleton<SkillItemStates>.GetInstance().incrementNaviSkillLevel();
	}
	
	public void LevelupStamina ()
	{
		int cost	= EL_Singleton<SkillItemStates>.GetInstance().loadCurrentStaminaSkillValue().cost;
		SubtractPoint ( cost );
		EL_Singleton<SkillItemStates>.GetInstance().incrementStaminaSkillLevel();
	}
	
	public void LevelupDash ()
	{
		int cost	= EL_Singleton<SkillItemStates>.GetInstance().loadCurrentDashSkillValue().cost;
		SubtractPoint ( cost );
		EL_Singleton<SkillItemStates>.GetInstance().incrementDashSkillLevel();
	}
	
	public void ExchangeDrink ()
	{
		int cost	= drinkPointCost;
		SubtractPoint ( cost );
		int	num			= EL_Singleton<UsableItemController>.GetInstance().loadUsableHealingNum();
		// The fixed cost is charged, then the owned count is raised by one only while it is below
		// 99.
		if ( num < 99 ) EL_Singleton<UsableItemController>.GetInstance().saveUsableHealingNum( num + 1 );
	}
	
	public void ExchangeSplay ()
	{
		int cost	= splayPointCost;
		SubtractPoint ( cost );
		int	num			= EL_Singleton<UsableItemController>.GetInstance().loadUsableDestroyNum();
		if ( num < 99 ) EL_Singleton<UsableItemController>.GetInstance().saveUsableDestroyNum( num + 1 );
	}
	
	public void ExchangeVacuum ()
	{
		int cost	= vaccumePointCost;
		SubtractPoint ( cost );
		int	num			= EL_Singleton<UsableItemController>.GetInstance().loadUsableVaccumeNum();
		if ( num < 99 ) EL_Singleton<UsableItemController>.GetInstance().saveUsableVaccumeNum( num + 1 );
	}
}
