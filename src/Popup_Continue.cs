/*
 * Offers to refill the energy tank with an energy can so play can continue, or to buy energy
 * items, and draws the current tank level as a sliding gauge. Open hides both sub-windows,
 * disables the game-over, next-stage and stage-select controllers, and places the gauge. Callers
 * then show one sub-window with displayNotEnoughEnergyTank or displayNotEnoughEnergyBottle, which
 * also sets windowType. Using a can spends it, fills the tank and chains two gauge tweens to
 * OnFinishEffect, which restarts through the menu that matches mode and closes. Close restores the
 * controllers, and the next-stage menu's state depends on windowType and isEffectStarted.
 */
using UnityEngine;
using Miscellaneous;
using MiscUI;

public class Popup_Continue : EX2D_GUIController {
	
	/// <summary>
	/// mode picks the GameManager mode in Open, which menu OnFinishEffect restarts, and whether
	/// OnClosed unloads the popup textures.
	/// </summary>
	public const int MODE_GAMEOVER = 0;
	public const int MODE_STAGESELECT = 1;
	public const int MODE_NEXTSTAGE = 2;
	
	private const int WINDOWTYPE_NOTENOUGHENERGYCAN = 0;
	private const int WINDOWTYPE_NOTENOUGHENERGYTANK = 1;
	
	public GameObject notEnoughEnergyCanWindow;
	public GameObject notEnoughEnergyTankWindow;
	
	public exSpriteFont notEnoughEnergyText;
	public exSpriteFont notEnoughEnergyBottleText;
	public exSpriteFont buyEnergyBottleText;
	
	private int	presentPoint;
	private GameObject p4Fader;
	
	public int mode = MODE_GAMEOVER;
	public RingController disablingRingController;
	
	public exSpriteFont stageSelectEnergyTankText;
	
	public exSpriteFont currentValueText;
	public exSpriteFont nextValueText;
	
	public GameObject KiraKiraEffect;
	
	public exSprite gauge;
	/// <summary>
	/// The gauge x runs from -360 when empty to -6 when full, a span of 354 local units. y and z
	/// stay fixed.
	/// </summary>
	private Vector3 gaugeMinPos = new Vector3(-360,1,-20);
	private Vector3 gaugeMaxPos = new Vector3(-06,1,-20);
	private Vector3 gaugeCurPos;
	
	private int minValue;
	private int maxValue;
	private int currVal;
	
	/// <summary>
	/// Set only by the two display methods, so it keeps its last value from one opening to the
	/// next. It starts at 0, which is the can-window type.
	/// </summary>
	private int windowType;
	
	/// <summary>
	/// Open resets it. Once set, further can presses are ignored and Close leaves the next-stage
	/// menu disabled in tank mode.
	/// </summary>
	private bool isEffectStarted;
	
	public override void Open(string animationName){
		this.isEffectStarted = false;
		DynamicTextureLoader.LoadTexture("GUI_PopupBases");
		Miscellaneous.SoundPool.PlaySE("SE00_OK");
		base.Open(animationName);
		notEnoughEnergyCanWindow.SetActiveRecursively(false);
		notEnoughEnergyTankWindow.SetActiveRecursively(false);
		
		GUIManager.GetMenu("Menu_GameOver").GetComponent<Menu_GameOver>().ControllerEnabled = false;
		GUIManager.GetMenu("Menu_NextStage").GetComponent<Menu_NextStage>().ControllerEnabled = false;
		GUIManager.GetPopup("Popup_StageSelect").ControllerEnabled = false;
		
		minValue = 0;
		maxValue = EL_Singleton<EnergyTankStates>.GetInstance().loadEnergyTankMax();
		currVal = EL_Singleton<EnergyTankStates>.GetInstance().loadCurrentEnergyTankStates();
		
		// t is the current level divided by the maximum. For example, 30 of 60 gives 0.5 and x =
		// -360 + 354 × 0.5 = -183, and values at or over the maximum are clamped to 1.
		float t = (float)currVal/(maxValue-minValue);
		if(t >= 1.0f)
			t = 1.0f;
		
		float gaugex = gaugeMinPos.x + System.Math.Abs(gaugeMaxPos.x - gaugeMinPos.x)* t;
		gaugeCurPos = new Vector3(gaugex, gaugeMaxPos.y, gaugeMinPos.z);
		gauge.transform.localPosition = gaugeCurPos;
		
		currentValueText.text = currVal.ToString();
		nextValueText.text = maxValue.ToString();
		
		// Stage select enables this popup in menu mode. Game-over and next-stage use game mode.
		if(this.mode == Popup_Continue.MODE_STAGESELECT){
			enabledMode = GameManager.Mode.Menu;
		}else{
			enabledMode = GameManager.Mode.Game;
		}
	}
	
	public override void Close(string animationName)
	{
		base.Close(animationName);
		GUIManager.GetMenu("Menu_GameOver").GetComponent<Menu_GameOver>().ControllerEnabled = true;
		GUIManager.GetPopup("Popup_StageSelect").ControllerEnabled = true;
		// Can window: the next-stage menu is re-enabled. Tank window: it is re-enabled only if no
		// can effect has started, because OnFinishEffect closes after a restart. Any other
		// windowType leaves it disabled.
		if(this.windowType == WINDOWTYPE_NOTENOUGHENERGYCAN){
			GUIManager.GetMenu("Menu_NextStage").GetComponent<Menu_NextStage>().ControllerEnabled = true;
		}else if(this.windowType == WINDOWTYPE_NOTENOUGHENERGYTANK){
			if(this.isEffectStarted){
				GUIManager.GetMenu("Menu_NextStage").GetComponent<Menu_NextStage>().ControllerEnabled = false;
			}else{
				GUIManager.GetMenu("Menu_NextStage").GetComponent<Menu_NextStage>().ControllerEnabled = true;
			}
		}else{
			GUIManager.GetMenu("Menu_NextStage").GetComponent<Menu_NextStage>().ControllerEnabled = false;
		}
	}
	
	protected override void AssignLocalizedStrings()
	{
		this.notEnoughEnergyText.text 			= GameString.GetString("GUI_NOTENOUGHENERGY");
		this.notEnoughEnergyBottleText.text 	= GameString.GetString("GUI_NOTENOUGHENERGYBOTTLE");
		this.buyEnergyBottleText.text 			= GameString.GetString("GUI_BUYENERGYBOTTLE");
	}
	
	protected override void PlayOpenAnimation(string animationName)
	{
		base.PlayOpenAnimation(animationName);
		gameObject.transform.localPosition = Vector3.zero;
		if (animationName.Equals("Default")){
			gameObject.transform.localScale = new Vector3(0f, 0f, 1f);
			iTween.ScaleTo(gameObject,
				iTween.Hash(
				"scale", new Vector3(1, 1, 1), "time", 0.3f,
				"looptype", iTween.LoopType.none,
				"easetype", iTween.EaseType.easeInExpo,
				"oncompletetarget", this.gameObject, "oncomplete", "OnOpened"
			));
		}
	}
	
	public override void OnOpened()
	{
		base.OnOpened();
	}
	
	protected override void PlayCloseAnimation(string animationName)
	{
		base.PlayCloseAnimation(animationName);
		
		if (animationName.Equals("Default")){
			iTween.ScaleTo(gameObject,
				iTween.Hash(
				"scale", new Vector3(0, 0, 0), "time", 0.3f,
				"looptype", iTween.LoopType.none,
				"easetype", iTween.EaseType.easeOutExpo,
				"oncompletetarget", this.gameObject, "oncomplete", "OnClosed"
			));
		}
	}
	
	public override void OnClosed()
	{
		// GUI_PopupBases is unloaded only in stage-select mode. The other modes leave it loaded.
		if(this.mode == Popup_Continue.MODE_STAGESELECT){
			DynamicTextureLoader.UnloadTexture("GUI_PopupBases");
		}
		base.OnClosed();
	}

	public override void OnButtonPressed(EX2D_Button iButton){
		switch(iButton.name){
		case "ButtonUseCanYes":
			if(isEffectStarted)
				return;
			else{
				Miscellaneous.SoundPool.PlaySE("SE00_OK");
				StartEnergyCanEffect();
			}
			break;
		// Each buy button sends a purchase request for its item id and closes at once, without
		// waiting for the purchase result.
		case "ButtonBuy1":
			ItemShop.requestPurchase("energy1");
			Close("Default");
			break;
		case "ButtonBuy2":
			ItemShop.requestPurchase("energy2");
			Close("Default");
			break;
		case "ButtonBuy3":
			ItemShop.requestPurchase("energy3");
			Close("Default");
			break;
		case "ButtonBuy4":
			ItemShop.requestPurchase("energy4");
			Close("Default");
			break;
		case "ButtonNo":
		case "ButtonBack":
			Close("Default");
			break;
		}
	}
	
	/// <summary>
	/// Input is disabled and the flag set before anything else, so a second press cannot spend
	/// another can. The can is decremented and the tank filled before the animation, so the stored
	/// state changes even while the gauge is still moving. The 1.5-second tween to full then hands
	/// off to OnFinishToWait.
	/// </summary>
	private void StartEnergyCanEffect(){
		ControllerEnabled = false;
		isEffectStarted = true;
		DynamicTextureLoader.LoadTexture(EffectController.EFFECTTEXTURE);
		KiraKiraEffect.SetActiveRecursively(true);
		EL_Singleton<UsableItemStates>.GetInstance().decrementEnergyCan();
		EL_Singleton<EnergyTankStates>.GetInstance().fillCurrentEnergyTank();
		GUIManager.GetCommonMenu().UpdateEnergyBottleNum();
		Miscellaneous.SoundPool.PlaySE("SE12_GET");
		iTween.MoveTo(gauge.gameObject,iTween.Hash(
			"position",gaugeMaxPos,
			"islocal", true,
			"time", 1.5f,
			"easetype",iTween.EaseType.easeOutSine,
			"oncomplete", "OnFinishToWait",
			"oncompletetarget", gameObject));
	}
	
	/// <summary>
	/// Tweens to the position the gauge already holds, so this only waits 1.25 seconds before
	/// OnFinishEffect runs.
	/// </summary>
	private void OnFinishToWait(){
		iTween.MoveTo(gauge.gameObject,iTween.Hash(
			"position",gaugeMaxPos,
			"islocal", true,
			"time",1.25f,
			"oncomplete","OnFinishEffect",
			"oncompletetarget", gameObject));
	}
	
	/// <summary>
	/// Only game-over and next-stage modes trigger a restart. Stage-select mode just closes.
	/// </summary>
	private void OnFinishEffect(){
		if(mode == Popup_Continue.MODE_GAMEOVER){
			GUIManager.GetMenu("Menu_GameOver").GetComponent<Menu_GameOver>().useEnergyCanAndRestart();
		}else if(mode == Popup_Continue.MODE_NEXTSTAGE){
			GUIManager.GetMenu("Menu_NextStage").GetComponent<Menu_NextStage>().useEnergyCanAndRestart();
		}
		Close("Default");
		// Close has just re-enabled the game-over menu. This line disables it again, after the
		// restart call.
		GUIManager.GetMenu("Menu_GameOver").GetComponent<Menu_GameOver>().ControllerEnabled = false;
	}
	
	/// <summary>
	/// Unlike displayNotEnoughEnergyBottle, this also hides the sparkle effect.
	/// </summary>
	public void displayNotEnoughEnergyTank(){
		this.windowType = WINDOWTYPE_NOTENOUGHENERGYTANK;
		notEnoughEnergyCanWindow.SetActiveRecursively(false);
		notEnoughEnergyTankWindow.SetActiveRecursively(true);
		KiraKiraEffect.SetActiveRecursively(false);
	}
	
	public void displayNotEnoughEnergyBottle(){
		this.windowType = WINDOWTYPE_NOTENOUGHENERGYCAN;
		notEnoughEnergyCanWindow.SetActiveRecursively(true);
		notEnoughEnergyTankWindow.SetActiveRecursively(false);
	}
}
