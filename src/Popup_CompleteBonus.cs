/*
 * Shows the energy tank maximum before and after the fixed COLLECTCOMPLETE_TANKCAPACITYREWARD,
 * along with the name of the animal taken from the linked animal-info popup, and saves that reward
 * while opening. Open disables the animal-info popup's controller and fills the value labels from
 * the stored maximum. It then runs the base Open, saves the raised maximum through
 * increaseTankCapacity and refreshes the common menu's shuttle energy gauge. Open and close use
 * the same 0.3-second scale tweens as the other popups, and Close re-enables the animal-info
 * popup.
 */
using UnityEngine;
using Miscellaneous;

public class Popup_CompleteBonus : EX2D_GUIController {
	
	public Popup_AnimalInfo animalInfoPopup;
	public exSpriteFont animalNameValue;
	public exSpriteFont currentValue;
	public exSpriteFont nextValue;
	
	public exSpriteFont completeMessageLabel;
	public exSpriteFont shuttleEnergyLabel;
	
	public override void Open(string animationName){
		DynamicTextureLoader.LoadTexture("GUI_PopupBases");
		animalInfoPopup.ControllerEnabled=false;
		this.animalNameValue.text = animalInfoPopup.GetCurrentAnimalName();
		
		// Both labels are computed before increaseTankCapacity saves. If the save moved above
		// these lines, the "previous" label would already include the reward and the "next" label
		// would show it added twice.
		int prevValue = EL_Singleton<EnergyTankStates>.GetInstance().loadEnergyTankMax();
		int crntValue = EL_Singleton<EnergyTankStates>.GetInstance().loadEnergyTankMax() + EnergyTankStates.COLLECTCOMPLETE_TANKCAPACITYREWARD;
		currentValue.text = prevValue.ToString();
		nextValue.text = crntValue.ToString();
		
		base.Open(animationName);
		// Every call to Open adds the reward to the saved maximum once more. The gauge refresh
		// that follows therefore sees the new value.
		increaseTankCapacity();
		
		//シャトルゲージ更新
		GUIManager.GetCommonMenu().EnergyGroup.GetComponent<ShuttleEnergyGauge>().UpdateCurrentGauge();
	}
	
	public override void Close(string animationName)
	{
		animalInfoPopup.ControllerEnabled = true;
		base.Close(animationName);
	}
	
	protected override void AssignLocalizedStrings()
	{
		completeMessageLabel.text = (GameString.GetString("GUI_COLLECTION_COMPMSG1"));
		shuttleEnergyLabel.text = (GameString.GetString("GUI_COLLECTION_COMPMSG2"));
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
		base.OnClosed();
	}

	public override void OnButtonPressed(EX2D_Button iButton){
		switch(iButton.name){
		case "ButtonYes":
		// A tap on the frame closes the popup just as the yes and back buttons do.
		case "Frame":
		case "ButtonBack":
			this.Close("Default");
			break;
		}
	}
	
	/// <summary>
	/// Reads the stored maximum again at call time and saves it plus the reward. With a stored 100
	/// and a reward of 20, it saves 120.
	/// </summary>
	private void increaseTankCapacity() {
		int crntValue = EL_Singleton<EnergyTankStates>.GetInstance().loadEnergyTankMax()+EnergyTankStates.COLLECTCOMPLETE_TANKCAPACITYREWARD;
		EL_Singleton<EnergyTankStates>.GetInstance().saveEnergyTankMax(crntValue);
	}
}
