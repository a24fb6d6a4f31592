/*
 * Confirmation popup for spending skill points on one skill. Open reads a
 * Menu_SkillUp.DialogPayload, locks the skill menu and fills the labels for that skill type.
 * Pressing yes runs the matching level-up or exchange on skillMenu and refreshes it. The close
 * tween ends in OnClosed, which unloads the popup texture and clears the menu's isOpenDialog flag.
 * One flag blocks button input before Open and after the first yes, so one opening makes at most
 * one purchase.
 */
using UnityEngine;

public class Popup_SkillUpDialog : EX2D_GUIController {

	/// <summary>
	/// Indexed by (int)info.type: LoadContents enables only the entry whose index equals the type
	/// and disables every other entry.
	/// </summary>
	public exSprite[] icons = new exSprite[7];
	
	public Menu_SkillUp skillMenu;
	
	public exSpriteFont typeLabel;
	public exSpriteFont confirmLabel;
	public exSpriteFont requirePointLabel;
	public exSpriteFont skillDescriptionLabel;
	public exSpriteFont requirePointValue;
	public exSpriteFont currentValue;
	public exSpriteFont nextValue;

    /// <summary>
    /// Looked up by (int)info.type, like descKeys: position i must hold the key for the skill type
    /// whose numeric value is i, and a value outside 0 to 6 throws IndexOutOfRangeException.
    /// </summary>
    private static string[] typeKeys = new string[]{
		"SKILL_ENERGYTANK",
		"SKILL_NAVI",
		"SKILL_STAMINA",
		"SKILL_DASH",
		"SKILL_DRINK",
		"SKILL_SPLAY",
		"SKILL_VACUUM"
	};
	
	private static string[] descKeys = new string[]{
		"SKILLUP_ENERGYTANK",
		"SKILLUP_NAVI",
		"SKILLUP_STAMINA",
		"SKILLUP_DASH",
		"EXCHANGE_DRINK",
		"EXCHANGE_SPLAY",
		"EXCHANGE_VACUUM"
	};

	/// <summary>
	/// Open needs payloadObject to be a Menu_SkillUp.DialogPayload; otherwise the as-cast gives
	/// null and LoadContents fails on info.type.
	/// </summary>
	private Menu_SkillUp.DialogPayload info = null;

	public override void Open (string animationName)
	{
		// Re-arms the buttons for this opening; OnButtonPressed ignores all input while this is
		// true.
		isYesButtonPressed = false;
		
		DynamicTextureLoader.LoadTexture("GUI_PopupBases");
		
		// The skill menu takes no input until Close turns it back on.
		skillMenu.ControllerEnabled = false;
		
		SoundPool.PlaySE("SE00_OK");
		
		base.Open(animationName);
		
		info = payloadObject as Menu_SkillUp.DialogPayload;
		
		LoadContents();
	}

	public override void Close (string animationName)
	{
		skillMenu.ControllerEnabled = true;
		
		base.Close(animationName);
	}

	private void LoadContents(){

		int i;
		
		var type = (int)info.type;

		for( i=0 ; i<icons.Length ; i++ )
		{
			if( i == type )
			{
				icons[i].enabled = true;
			}
			else{
				icons[i].enabled = false;
			}
		}
		
		typeLabel.text = GameString.GetString(typeKeys[type]);
		// Types from DRINK on are exchanges, not level-ups, so they get the exchange wording.
		confirmLabel.text = GameString.GetString(type >= (int)Menu_SkillUp.SkillType.DRINK ? "SKILL_EXCHANGE" : "SKILL_CONFIRM");
		skillDescriptionLabel.text = GameString.GetString(descKeys[type]);
		
		requirePointLabel.text = GameString.GetString("SKILL_REQUIRE_POINT");
		
		// ENERGYTANK has no case, so its point and value labels keep whatever text they last showed.
		switch(info.type)
		{
			case Menu_SkillUp.SkillType.NAVI:
			{
				var lv = EL_Singleton<SkillItemStates>.GetInstance().loadNaviSkillLevel();
				var naviData = EL_Singleton<SkillItemStates>.GetInstance().loadCurrentNaviSkillValue();
				
				requirePointValue.text = naviData.cost.ToString();
				// NAVI shows levels: with lv 2 the labels read lvFormat+"2" and lvFormat+"3".
				currentValue.text = skillMenu.navi.lvFormat + lv;
				nextValue.text = skillMenu.navi.lvFormat + (lv+1).ToString();
				break;
			}
			case Menu_SkillUp.SkillType.STAMINA:
			{
				var staminaSkillData = EL_Singleton<SkillItemStates>.GetInstance().loadCurrentStaminaSkillValue();
				var nextStaminaSkillData = EL_Singleton<SkillItemStates>.GetInstance().loadNextStaminaSkillValue();
				
				requirePointValue.text = staminaSkillData.cost.ToString();
				// incresePercent is a fraction floored to a whole percent: 0.155 gives 15, shown
				// as lvFormat+"15%".
				currentValue.text = skillMenu.stamina.lvFormat + Mathf.FloorToInt(staminaSkillData.incresePercent * 100f) + "%";
				nextValue.text = skillMenu.stamina.lvFormat + Mathf.FloorToInt(nextStaminaSkillData.incresePercent * 100f) + "%";
				break;
			}
			
			case Menu_SkillUp.SkillType.DASH:
			{
				var dashSkillData = EL_Singleton<SkillItemStates>.GetInstance().loadCurrentDashSkillValue();
				var nextDashSkillData = EL_Singleton<SkillItemStates>.GetInstance().loadNextDashSkillValue();
				
				requirePointValue.text = dashSkillData.cost.ToString();
				// DASH appends incresePercent unscaled and without a % sign.
				currentValue.text = skillMenu.dash.lvFormat + dashSkillData.incresePercent;
				nextValue.text = skillMenu.dash.lvFormat + nextDashSkillData.incresePercent;
				break;
			}
			
			case Menu_SkillUp.SkillType.DRINK:
			{
				// Exchange prices are the ones that ExchangeDrink, ExchangeSplay and ExchangeVacuum
				// charge.
				requirePointValue.text = Menu_SkillUp.drinkPointCost.ToString();
				
				// Exchanges show the item count now and after one more: with 3 healing items the
				// labels read 3 and 4.
				currentValue.text = EL_Singleton<UsableItemController>.GetInstance().loadUsableHealingNum().ToString();
				nextValue.text = (EL_Singleton<UsableItemController>.GetInstance().loadUsableHealingNum()+1).ToString();
				
				break;
			}

			case Menu_SkillUp.SkillType.SPLAY:
			{
				requirePointValue.text = Menu_SkillUp.splayPointCost.ToString();
				
				currentValue.text = EL_Singleton<UsableItemController>.GetInstance().loadUsableDestroyNum().ToString();
				nextValue.text = (EL_Singleton<UsableItemController>.GetInstance().loadUsableDestroyNum()+1).ToString();
				
				break;
			}

			case Menu_SkillUp.SkillType.VACUUM:
			{
				requirePointValue.text = Menu_SkillUp.vaccumePointCost.ToString();
				
				currentValue.text = EL_Singleton<UsableItemController>.GetInstance().loadUsableVaccumeNum().ToString();
				nextValue.text = (EL_Singleton<UsableItemController>.GetInstance().loadUsableVaccumeNum()+1).ToString();
				
				break;
			}
			default:
				break;
		}
	}

	protected override void AssignLocalizedStrings (){}
	
	/// <summary>
	/// Recentres the popup, then for "Default" grows it from zero scale to full in 0.3 s and calls
	/// OnOpened when done; other names get no tween from this override.
	/// </summary>
	protected override void PlayOpenAnimation ( string animationName )
	{
		base.PlayOpenAnimation(animationName);
		
		gameObject.transform.localPosition = Vector3.zero;
		
		if (animationName.Equals("Default")){
			gameObject.transform.localScale = new Vector3(0,0,1);
			iTween.ScaleTo(
				gameObject,
				iTween.Hash(
					"scale", new Vector3(1,1,1),
					"time", 0.3f,
					"looptype", iTween.LoopType.none,
					"easetype", iTween.EaseType.easeInExpo,
					"oncompletetarget", gameObject,
					"oncomplete", "OnOpened"
				)
			);
		}
	}

	public override void OnOpened (){ base.OnOpened(); }
	
	/// <summary>
	/// For "Default" shrinks the popup to zero over 0.3 s and calls OnClosed at the end.
	/// </summary>
	protected override void PlayCloseAnimation ( string animationName )
	{
		base.PlayCloseAnimation(animationName);
		
		if( animationName.Equals("Default") )
		{
			iTween.ScaleTo(
				gameObject,
				iTween.Hash(
					"scale", new Vector3(0,0,0),
					"time", 0.3f,
					"looptype", iTween.LoopType.none,
					"easetype", iTween.EaseType.easeOutExpo,
					"oncompletetarget", gameObject,
					"oncomplete", "OnClosed"
				)
			);
		}
	}
	
	public override void OnClosed (){
		DynamicTextureLoader.UnloadTexture("GUI_PopupBases");
		
		// The menu is looked up through GUIManager, not through skillMenu, to clear its
		// open-dialog flag.
		GUIManager.GetMenu("Menu_SkillUp").GetComponent<Menu_SkillUp>().isOpenDialog = false;
		
		base.OnClosed();
	}
	
	/// <summary>
	/// Starts true so buttons are ignored until Open clears it; OnPressYes sets it again, so extra
	/// taps during the close tween cannot repeat a purchase.
	/// </summary>
	private bool isYesButtonPressed = true;

	public override void OnButtonPressed (EX2D_Button iButton){
		if( isYesButtonPressed )
		{
			return;
		}
		
		switch (iButton.name){
			case "ButtonYes":
				OnPressYes();
				SoundPool.PlaySE("SE12_GET");
				Close("Default");
				break;
			
			case "ButtonNo":
			case "ButtonBack":
				SoundPool.PlaySE("SE01_CANCEL");
				Close("Default");
				break;
			
			default:
				break;
		}
	}
	
	private void OnPressYes()
	{
		isYesButtonPressed = true;
		
		switch(info.type)
		{
			case Menu_SkillUp.SkillType.NAVI:		skillMenu.LevelupNavi();				break;
			case Menu_SkillUp.SkillType.STAMINA:	skillMenu.LevelupStamina();				break;
			case Menu_SkillUp.SkillType.DASH:		skillMenu.LevelupDash();				break;
			case Menu_SkillUp.SkillType.DRINK:		skillMenu.ExchangeDrink();				break;
			case Menu_SkillUp.SkillType.SPLAY:		skillMenu.ExchangeSplay();				break;
			case Menu_SkillUp.SkillType.VACUUM:		skillMenu.ExchangeVacuum();				break;
			
			// ENERGYTANK has no action here, but the refresh below still runs.
			default:break;
		}
		
		// Refreshes after the change so the skill menu and the shared skill-point display show the
		// new levels and remaining points.
		skillMenu.LoadSkillParameter();
		
		GUIManager.GetCommonMenu().UpdateSkillPoint();
	}
}
