/*
 * Offers a fixed daily present of points in the shop. Open disables the shop menu's controller and
 * its back key, and Close gives both back. AssignLocalizedStrings sets the point amount and writes
 * it into the confirmation message. Either the yes button or back grants the points through
 * OnPressYes and then closes. OnClosed unloads the popup textures once the shrink tween ends.
 */
using UnityEngine;
using Miscellaneous;
using MiscUI;

public class Popup_DailyBonus : EX2D_GUIController {
	
	public exSpriteFont confirmText;
	
	private int	presentPoint;
	
	public override void Open(string animationName){
		GUIManager.GetMenu("Menu_Shop").GetComponent<Menu_Shop>().ControllerEnabled = false;
		GUIManager.GetMenu("Menu_Shop").GetComponent<Menu_Shop>().BackKeyEnabled = false;
		DynamicTextureLoader.LoadTexture("GUI_PopupBases");
		Miscellaneous.SoundPool.PlaySE("SE00_OK");
		base.Open(animationName);
	}
	
	public override void Close(string animationName)
	{
		GUIManager.GetMenu("Menu_Shop").GetComponent<Menu_Shop>().BackKeyEnabled = true;
		GUIManager.GetMenu("Menu_Shop").GetComponent<Menu_Shop>().ControllerEnabled = true;
		base.Close(animationName);
	}
	
	protected override void AssignLocalizedStrings()
	{
		createDailyPresent();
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
		base.OnClosed();
	}
	
	/// <summary>
	/// presentPoint is set only here, so OnPressYes adds whatever this method last stored, or 0 if
	/// it never ran. The message placeholder receives the text "1000pt".
	/// </summary>
	private void createDailyPresent() {
		this.presentPoint = 1000;
		string text = GameString.GetString("GUI_DAILYPRESENT");
		confirmText.text = string.Format(text,presentPoint + "pt");
	}

	public override void OnButtonPressed(EX2D_Button iButton){
		switch(iButton.name){
		case "ButtonYes":
		case "ButtonBack":
			// The controller is disabled before granting, so a second press during the shrink
			// tween cannot add the points again.
			ControllerEnabled = false;
			OnPressYes();
			Miscellaneous.SoundPool.PlaySE("SE12_GET");
			Close("Default");
			break;
		}
		
	}
	/// <summary>
	/// Adds the points, refreshes the shop counts and the common menu's skill point display, clears
	/// the daily present flag and records a "DlyBnsRcvd" page view.
	/// </summary>
	private void OnPressYes() {
		EL_Singleton<UsableItemStates>.GetInstance().addPoint(presentPoint);
		GUIManager.GetMenu("Menu_Shop").GetComponent<Menu_Shop>().UpdateCountStatus();
		GUIManager.GetCommonMenu().UpdateSkillPoint();
		DailyPresent.SetDailyPresentFlag(false);
		Native.TrackPageView("DlyBnsRcvd");
	}
}
