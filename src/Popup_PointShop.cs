/*
 * Tells the player they lack points and offers to buy more. Yes plays the OK sound, disables this
 * popup's controller and opens Popup_BuyPoints on top, without closing this one. No or back play
 * the cancel sound and close. When the 0.3-second shrink tween ends, OnClosed unloads the popup
 * textures and clears Menu_SkillUp's isOpenDialog flag.
 */
using UnityEngine;
using Miscellaneous;

public class Popup_PointShop : EX2D_GUIController {
	
	public exSpriteFont pointText;
	public exSpriteFont pointPurchaseText;
	
	private GameObject p4Fader;
	
	public override void Open(string animationName){
		DynamicTextureLoader.LoadTexture("GUI_PopupBases");
		Miscellaneous.SoundPool.PlaySE("SE00_OK");
		base.Open(animationName);
	}
	
	public override void Close(string animationName)
	{
		base.Close(animationName);
	}
	
	protected override void AssignLocalizedStrings()
	{
		this.pointText.text = 			GameString.GetString("POINT_LACK");
		this.pointPurchaseText.text = 	GameString.GetString("POINT_PURCHASE");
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
		DynamicTextureLoader.UnloadTexture("GUI_PopupBases");
		// The flag is cleared only after the close animation finishes, not in Close, so the
		// skill-up menu still sees a dialog as open during the shrink.
		GUIManager.GetMenu("Menu_SkillUp").GetComponent<Menu_SkillUp>().isOpenDialog = false;
		base.OnClosed();
	}

	public override void OnButtonPressed(EX2D_Button iButton){
		switch(iButton.name){
		case "ButtonYes":
			Miscellaneous.SoundPool.PlaySE("SE00_OK");
			ControllerEnabled = false;
			// This popup stays open with its controller disabled underneath the buy popup. Nothing
			// in this class turns the controller back on.
			GUIManager.OpenPopup("Popup_BuyPoints", "Default");
			
			break;
		case "ButtonNo":
		// The back key is treated the same as No.
		case "ButtonBack":
			Miscellaneous.SoundPool.PlaySE("SE01_CANCEL");
			Close("Default");
			break;
		}
		
	}
}
