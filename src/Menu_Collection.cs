/*
 * Runs the collection menu screen. On open it fills the completion ratio and the
 * remaining-to-next-bonus count, then slides the back button in from an offset. Only when that
 * tween finishes does it show the status panel and bonus notice. Animal buttons open an info popup
 * for the ID taken from the button name. The back button slides out and, once that move completes,
 * restores the common menu. While the tap tutorial lesson is current, the back button is locked.
 */
using UnityEngine;

public class Menu_Collection : EX2D_GUIController {
    public GameObject ButtonBack;
    public GameObject collectionStatus;
    public exSpriteFont compRatioValue;
    public exSpriteFont nextBonusValue;
    public exSpriteFont interiorCompLabel;
    public exSpriteFont nextBonusLabel;
    public exSpriteFont restLabel;
    public exSpriteFont unitLabel;
    public ShuttleController shuttleCtrl;
    /// <summary>
    /// This is the back button's resting local position; adding the offset places it 150 units
    /// further left for the slide in and out.
    /// </summary>
    Vector3 ButtonBackPos = new Vector3(-205,435,-10);
    Vector3 ButtonBackOffset = new Vector3(-150,0,0);

    public override void Open(string animationName) {
        base.Open(animationName);
        UpdateCollectionState();
        // The status panel stays hidden until OnOpened runs at the end of the slide-in tween.
        collectionStatus.SetActiveRecursively(false);
    }

    public override void Close(string animationName) {
        shuttleCtrl.HideBonusNotify();
        base.Close(animationName);
    }

    protected override void AssignLocalizedStrings() {
        interiorCompLabel.text = GameString.GetString("GUI_COLLECTION_COMP");
        nextBonusLabel.text = GameString.GetString("GUI_COLLECTION_NEXT");
        restLabel.text = GameString.GetString("GUI_COLLECTION_REST");
        unitLabel.text = GameString.GetString("GUI_COLLECTION_UNIT");
    }

    protected override void PlayOpenAnimation(string animationName) {
        base.PlayOpenAnimation(animationName);
        gameObject.transform.localPosition = Vector3.zero;
        // Only the "Default" animation slides the back button, so only it schedules OnOpened from
        // this method.
        if(animationName.Equals("Default")) {
            ButtonBack.transform.localPosition = ButtonBackPos + ButtonBackOffset;
            iTween.MoveTo(ButtonBack, iTween.Hash(
                "position", ButtonBackPos,
                "islocal", true,
                "time", 0.4f,
                "looptype", iTween.LoopType.none,
                "easetype", iTween.EaseType.easeOutCubic,
                "oncompletetarget", gameObject,
                "oncomplete", "OnOpened" ));
        }
    }

    /// <summary>
    /// Reached through the "oncomplete" message of the slide-in tween, 0.4 seconds after opening.
    /// </summary>
    public override void OnOpened() {
        base.OnOpened();
        collectionStatus.SetActiveRecursively(true);
        if (TutorialManager.IsCurrent(TutorialManager.Lesson.L72_TapUsi)) { TutorialManager.RequestLesson(); }
        if (shuttleCtrl != null) { shuttleCtrl.SetBonusNotifyOnCollection(); }
    }

    protected override void PlayCloseAnimation(string animationName) {
        base.PlayCloseAnimation(animationName);
        // This slides the back button back to its offset position, and OnClosed runs when that
        // move completes.
        iTween.MoveTo(ButtonBack, iTween.Hash(
            "position", ButtonBackPos + ButtonBackOffset,
            "islocal", true,
            "time", 0.4f,
            "looptype", iTween.LoopType.none,
            "easetype", iTween.EaseType.easeOutCubic,
            "oncompletetarget", gameObject,
            "oncomplete", "OnClosed" ));
    }

    public override void OnClosed() {
        base.OnClosed();
        GUIManager.RestoreCommonMenu();
    }

    void UpdateCollectionState() {
        int collectedAmount = EL_Singleton<FurnitureCollectionState>.GetInstance().loadCollectedFurnitureNum();
        int nextEnergyTankRequired = EL_Singleton<SkillItemStates>.GetInstance().loadNextEnergyTankSkillValue().requiredFurnNum;
        // The text reads as "N / 100", for example "37 / 100".
        compRatioValue.text = EL_Singleton<FurnitureCollectionState>.GetInstance().loadCollectedFurnitureNum() + " / 100";
        // This is the count still needed for the next energy tank; for example, 30 required and 22
        // collected shows "8".
        nextBonusValue.text = (nextEnergyTankRequired - collectedAmount).ToString();
    }

    public override void OnButtonPressed(EX2D_Button iButton) {
        if(iButton.name.StartsWith("Animal_")) {
            // The ID is the button name with "Animal_" removed, so "Animal_T000" gives "T000".
            string animalID = iButton.name.Replace("Animal_", string.Empty);
            // During the tap lesson, tapping T000 advances the tutorial, and the popup opens for
            // every animal either way.
            if (TutorialManager.IsCurrent(TutorialManager.Lesson.L72_TapUsi) && animalID == "T000") {
                TutorialManager.HideFingerCursor();
                TutorialManager.SetNext();
            }
            SoundPool.PlaySE("SE00_OK");
            Popup_AnimalInfo.AnimalInfoPayload payload = new Popup_AnimalInfo.AnimalInfoPayload();
            payload.animalTypeID = animalID;
            GUIManager.OpenPopup("Popup_AnimalInfo", "Default", payload);
        } else {
            switch(iButton.name) {
                case "ButtonBack":
                    // While this lesson is current, the back button does nothing, which keeps the
                    // player in the menu.
                    if (TutorialManager.IsCurrent(TutorialManager.Lesson.L72_TapUsi)) { return; }
                    // Controller input is switched off before Close starts the slide-out
                    // animation.
                    ControllerEnabled = false;
                    SoundPool.PlaySE("SE01_CANCEL");
                    Close("Default");
                    break;
            }
        }
    }
}
