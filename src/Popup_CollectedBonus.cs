/*
 * Shows a popup with the collected-furniture count and the energy tank maximum before and after a
 * capacity increase. Open disables the result menu's controller, reads the current maximum and
 * then calls incrementTankCapacity, keeping both numbers for AssignLocalizedStrings to put in the
 * labels. With the "Default" animation the popup grows from zero scale over 0.3 seconds and
 * shrinks back on close, and the tweens call OnOpened and OnClosed by name. Close re-enables the
 * result menu, and once the shrink ends OnClosed asks it to play its shuttle animation.
 */
using UnityEngine;
using Miscellaneous;

public class Popup_CollectedBonus : EX2D_GUIController {
	
	public GameUI_Result resultMenu;
	public exSpriteFont interiorGetLabel;
	public exSpriteFont crntHPLabel , prevHPLabel;
	
	private int addedPoint;
	private int crntMax;
	
	
	public override void Open(string animationName){
		DynamicTextureLoader.LoadTexture("GUI_PopupBases");
		DynamicTextureLoader.LoadTexture(EffectController.EFFECTTEXTURE);
		resultMenu.ControllerEnabled=false;
		// Read before incrementTankCapacity is called, so it holds the maximum from before this
		// bonus.
		crntMax = EL_Singleton<EnergyTankStates>.GetInstance().loadEnergyTankMax();
		// The return value is taken as the amount added: a maximum of 100 and a return of 10 show
		// 100 as the previous value and 110 as the current one.
		addedPoint = (EL_Singleton<EnergyTankStates>.GetInstance().incrementTankCapacity());
		base.Open(animationName);
	}
	
	public override void Close(string animationName)
	{
		resultMenu.ControllerEnabled = true;
		base.Close(animationName);
	}
	
	protected override void AssignLocalizedStrings()
	{
		int num = EL_Singleton<FurnitureCollectionState>.GetInstance().loadCollectedFurnitureNum();
		string text = GameString.GetString("GUI_COLLECTION_COLLECTEDMSG3");
		// The collected count fills the placeholder of the localized message format.
		interiorGetLabel.text = string.Format(text,num);
		prevHPLabel.text = crntMax.ToString();
		crntHPLabel.text = (crntMax + addedPoint).ToString();
	}
	
	protected override void PlayOpenAnimation(string animationName)
	{
		base.PlayOpenAnimation(animationName);
		gameObject.transform.localPosition = Vector3.zero;
		// Only "Default" resets the scale and tweens it. Any other name leaves the scale as it is,
		// and no tween calls OnOpened.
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
		Miscellaneous.SoundPool.PlaySE("SE02_GET");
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
		DynamicTextureLoader.LoadTexture("GUI_PopupBases");
		// This runs after the shrink tween finishes, so the shuttle animation starts only once the
		// popup has left the screen.
		resultMenu.displayShuttleAnimation();
		base.OnClosed();
	}

	public override void OnButtonPressed(EX2D_Button iButton){
		switch(iButton.name){
		case "ButtonYes":
		case "ButtonBack":
			this.Close("Default");
			break;
		}
		
	}
}
