/*
 * Shows a tutorial popup about dragging panels and holds back game input until it has been
 * dismissed. checkPopupOpen decides whether the popup applies to the current stage. The static
 * enableInput, reset by disableInputOnGameOver and set by Open and Close, feeds checkEnableInput.
 * Open pauses model animations, disables the game UI and ignores dismiss taps for 2 seconds. Close
 * undoes the pause and the UI lock and marks input as allowed.
 */
using UnityEngine;
using Miscellaneous;

public class Popup_DragPanel : EX2D_GUIController {
	
	public const string DRAGPANEL_STAGEID="Stage002";
	
	public exSpriteFont titleText;
	public exSpriteFont detailText;
	
	private bool closeEnable = true;
	
	/// <summary>
	/// The field is static, so every instance shares it, and disableInputOnGameOver can reset it
	/// without an instance.
	/// </summary>
	private static int enableInput = -1; //-1:無効, 0:有効(未クリア), 1:有効(クリア後)
	
	public override void Open(string animationName){
		EL_Singleton<PauseEventController>.GetInstance().pauseModelAnimations(true);
		closeEnable=false;
		enableInput=0;
		
		// The tween is given no position. Its oncomplete callback, OnCloseEnabled, ends the
		// 2-second span during which RayGuard taps are ignored.
		iTween.MoveTo(
				base.gameObject,
				iTween.Hash(
					"time", 2f,
					"oncomplete", "OnCloseEnabled",
					"oncompletetarget", base.gameObject
				)
			);
		
		GUIManager.GetGameUI().ControllerEnabled = false;
		DynamicTextureLoader.LoadTexture("GUI_PopupBases");
		Miscellaneous.SoundPool.PlaySE("SE00_OK");
		base.Open(animationName);
	}
	private void OnCloseEnabled(){
		closeEnable = true;
	}
	
	public override void Close(string animationName)
	{
		EL_Singleton<PauseEventController>.GetInstance().pauseModelAnimations(false);
		GUIManager.GetGameUI().ControllerEnabled = true;
		
		enableInput=1;
		base.Close(animationName);
	}
	
	protected override void AssignLocalizedStrings()
	{
		this.titleText.text = GameString.GetString("GUI_DRAGPANELTITLE");
		this.detailText.text = GameString.GetString("GUI_DRAGPANELDETAIL");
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
	/// ポップアップを表示する条件だったら true を返す
	/// </summary>
	public bool checkPopupOpen() {

		StageData currentStageData = GameData.currentStageData;
		// データがなければプレイしていない
		if (currentStageData == null) return false;

		// Returns true only when the current stage is DRAGPANEL_STAGEID, it has a next stage, and
		// that next stage's collection state is IS_CLOSED.
		StageData nextStageData = currentStageData.getNextStage();
		// データがなければプレイしていない
		if (nextStageData == null) return false;

		// Shown only right after DRAGPANEL_STAGEID while the next stage is still closed.
		if (currentStageData.id == DRAGPANEL_STAGEID && EL_Singleton<StageCollectionState>.GetInstance().loadCollectionState(nextStageData.id) == StageCollectionState.IS_CLOSED ) {
			return true;
		}

		return false;
	}
		
	
	public bool checkEnableInput() {
		// Input is blocked only while the popup applies and enableInput is -1 or 0. After Close
		// sets it to 1, input is allowed. When checkPopupOpen is false, input is allowed whatever
		// the value.
		if (this.checkPopupOpen() && Popup_DragPanel.enableInput < 1) {
			return false;
		}
		return true;
	}
	
	public static void disableInputOnGameOver(){
		// Setting -1 blocks input again while checkPopupOpen still holds.
		Popup_DragPanel.enableInput = -1;
	}
	
	public override void OnButtonPressed(EX2D_Button iButton){
		switch(iButton.name){
		// Only a tap on RayGuard dismisses the popup, and only after closeEnable is set. The
		// controller is disabled first so a repeated tap does nothing during the close.
		case "RayGuard":
			if(!closeEnable)
				return;
			ControllerEnabled = false;
			Miscellaneous.SoundPool.PlaySE("SE12_GET");
			Close("Default");
			break;
		}
		
	}
}
