/*
 * Runs the menu shown after a stage ends, offering the next stage, a retry or a return to the
 * title. Opening disables the result popup's controller, pauses model animations and fills in
 * energy figures; closing undoes the first two. Next and Retry record the choice in
 * retryOrNextStage. They then either open Popup_Continue when the tank lacks the target stage's
 * required energy, or deduct that energy and start a PersonaFader. At the fader's midpoint
 * OnFadeMiddle closes this menu, the result popup and the game UI, clears the game objects and
 * loads the chosen stage.
 */
using UnityEngine;

// ステージ終了後の「次へ」「リトライ」「タイトルへ」メニュー
public class Menu_NextStage : EX2D_GUIController {

    /// <summary>
    /// Values for retryOrNextStage; IS_NONE is restored on open, on close and by the back-to-title
    /// choice.
    /// </summary>
    private const int IS_NONE = 0;
    private const int IS_RETRY = 1;
    private const int IS_NEXTSTAGE = 2;

    public exSpriteFont nextText;
    public exSpriteFont retryText;
    public exSpriteFont back2TitleText;
    public exSpriteFont energyCrntText;
    public exSpriteFont energyResText;
    public exSpriteFont nextStageIdLabelText;
    public exSpriteFont nextStageIdText;
    public exSpriteFont nextStageReqEnergyLabelText;
    public exSpriteFont nextStageReqEnergyText;

    /// <summary>
    /// Holds the fader created by DisplayPersonaFader so OnFadeMiddle can reparent it and
    /// OnDestroyP4Fader can destroy it.
    /// </summary>
    private GameObject p4Fader;

    /// <summary>
    /// Written by the Next and Retry buttons before any energy check and read later by
    /// useEnergyCanAndRestart, so it must be set before that method runs.
    /// </summary>
    private int retryOrNextStage = IS_NONE;

    public override void Open(string animationName) {
        retryOrNextStage = IS_NONE;
        DynamicTextureLoader.LoadTexture("GUI_PopupBases");
        SoundPool.PlaySE("SE00_OK");
        base.Open(animationName);
        GUIManager.GetPopup("GameUI_Result").GetComponent<GameUI_Result>().ControllerEnabled = false;
        // Resets the continue popup to game-over mode each time this opens; a Next or Retry that
        // lacks energy switches it to next-stage mode just before opening it.
        GUIManager.GetPopup("Popup_Continue").GetComponent<Popup_Continue>().mode = Popup_Continue.MODE_GAMEOVER;
        EL_Singleton<PauseEventController>.GetInstance().pauseModelAnimations(true);
        // The figures are read once here and are not refreshed while the menu stays open.
        loadEnergyStatus();
        ControllerEnabled = true;
    }

    public override void Close(string animationName) {
        base.Close(animationName);
        GUIManager.GetPopup("GameUI_Result").GetComponent<GameUI_Result>().ControllerEnabled = true;
        EL_Singleton<PauseEventController>.GetInstance().pauseModelAnimations(false);
    }

    protected override void AssignLocalizedStrings() {
        nextText.text = GameString.GetString("GUI_NEXTSTAGE_NEXT");
        retryText.text = GameString.GetString("GUI_NEXTSTAGE_RETRY");
        back2TitleText.text = GameString.GetString("GUI_NEXTSTAGE_BACK2TITLE");
        nextStageIdLabelText.text = GameString.GetString("GUI_NEXTSTAGE_NEXTID");
        nextStageReqEnergyLabelText.text = GameString.GetString("GUI_NEXTSTAGE_REQEN");
    }

    protected override void PlayOpenAnimation(string animationName) {
        base.PlayOpenAnimation(animationName);
        gameObject.transform.localPosition = Vector3.zero;
        if (animationName.Equals("Default")){
            // Grows from zero width and height over 0.3 s; the tween calls OnOpened by name when
            // it ends.
            gameObject.transform.localScale = new Vector3(0,0,1);
            iTween.ScaleTo(gameObject, iTween.Hash(
                                                "scale", new Vector3(1,1,1),
                                                "time", 0.3f,
                                                "looptype", iTween.LoopType.none,
                                                "easetype", iTween.EaseType.easeInExpo,
                                                "oncompletetarget", gameObject,
                                                "oncomplete" , "OnOpened"));
        }
    }

    public override void OnOpened() {
        base.OnOpened();
    }

    protected override void PlayCloseAnimation(string animationName) {
        base.PlayCloseAnimation(animationName);
        if (animationName.Equals("Default")){
            iTween.ScaleTo(gameObject, iTween.Hash(
                                                "scale", new Vector3(0,0,0),
                                                "time", 0.3f,
                                                "looptype", iTween.LoopType.none,
                                                "easetype", iTween.EaseType.easeOutExpo,
                                                "oncompletetarget", gameObject,
                                                "oncomplete" , "OnClosed"));
        }
    }

    public override void OnClosed() {
        retryOrNextStage = IS_NONE;
        // Pairs the popup texture load in Open.
        DynamicTextureLoader.UnloadTexture("GUI_PopupBases");
        base.OnClosed();
    }

    // EX2Dコールバック処理
    public override void OnButtonPressed(EX2D_Button iButton) {
        switch (iButton.name) {
        case "ButtonNext":
            SoundPool.PlaySE("SE00_OK");
            retryOrNextStage = IS_NEXTSTAGE;
            displayPopupWindowOrRestartGame();
            // Disabled after the check so that no second choice can be made while the fader or
            // popup is up.
            ControllerEnabled = false;
            break;

        case "ButtonRetry":
            SoundPool.PlaySE("SE00_OK");
            retryOrNextStage = IS_RETRY;
            displayPopupWindowOrRestartGame();
            ControllerEnabled = false;
            break;

        case "ButtonBack2Title":
            retryOrNextStage = IS_NONE;
            SoundPool.PlaySE("SE00_OK");
            GUIManager.OpenPopup("Popup_Back2Title", "Default");
            ControllerEnabled = false;
            break;
        }
    }

    /// <summary>
    /// Equal energy counts as enough: a tank of 3 against a stage needing 3 returns true.
    /// </summary>
    public bool hasEnoughEnergy(StageData crntStageData) {
        int energy = EL_Singleton<EnergyTankStates>.GetInstance().loadCurrentEnergyTankStates();
        if (energy >= crntStageData.requiredEnergy) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// True when at least one energy can is owned.
    /// </summary>
    public bool hasEnergyCan() {
        int cans = EL_Singleton<UsableItemStates>.GetInstance().loadEnergyCan();
        if (cans > 0) {
            return true;
        }
        return false;
    }

    // エネルギーが足りなければポップアップを出し、足りればゲームを再開する
    private void displayPopupWindowOrRestartGame() {
        // Not enough energy opens the continue popup in mode 2; which message it shows depends on
        // whether the player owns at least one energy can. Only with enough energy does the stage
        // restart straight away. Next checks the energy of the stage that it starts.
        StageData stageData = retryOrNextStage == IS_NEXTSTAGE ? EL_Singleton<StageDataList>.GetInstance().getNextStage(GameData.currentStageData.id) : GameData.currentStageData;
        if (!hasEnoughEnergy(stageData) && hasEnergyCan()) {
            GUIManager.GetPopup("Popup_Continue").GetComponent<Popup_Continue>().mode = Popup_Continue.MODE_NEXTSTAGE;
            GUIManager.OpenPopup("Popup_Continue", "Default");
            GUIManager.GetPopup("Popup_Continue").GetComponent<Popup_Continue>().displayNotEnoughEnergyTank();
        } else if (!hasEnoughEnergy(stageData) && !hasEnergyCan()) {
            GUIManager.GetPopup("Popup_Continue").GetComponent<Popup_Continue>().mode = Popup_Continue.MODE_NEXTSTAGE;
            GUIManager.OpenPopup("Popup_Continue", "Default");
            GUIManager.GetPopup("Popup_Continue").GetComponent<Popup_Continue>().displayNotEnoughEnergyBottle();
        } else {
            useEnergyCanAndRestart();
        }
    }

    public void useEnergyCanAndRestart() {
        // For Next, the current stage and its structure advance first, so the deduction below and
        // the stage loaded at the fade's midpoint both use the new stage.
        if (retryOrNextStage == IS_NEXTSTAGE) {
            GameData.currentStageData = EL_Singleton<StageDataList>.GetInstance().getNextStage(GameData.currentStageData.id);
            GameData.currentStageStructure = EL_Singleton<StageStructureDataList>.GetInstance().getData(GameData.currentStageData.getStructId());
        }
        StageData stageData = GameData.currentStageData;
        int energy = EL_Singleton<EnergyTankStates>.GetInstance().loadCurrentEnergyTankStates();
        // Example: a tank of 10 and a stage needing 4 saves 6.
        energy -= stageData.requiredEnergy;
        EL_Singleton<EnergyTankStates>.GetInstance().saveCurrentEnergyTankState(energy);
        // The fader calls OnFadeMiddle on this object at its midpoint and its finish callback on
        // the GUIManager's object.
        DisplayPersonaFader("OnFadeMiddle", EL_Singleton<GUIManager>.GetInstance().gameObject, "OnDestroyFader");
    }

    // フェードの途中で呼ばれる
    private void OnFadeMiddle() {
        // The fader is a child of this menu; moving it under the GUIManager first keeps it in the
        // hierarchy while this menu is closed below.
        p4Fader.transform.parent = EL_Singleton<GUIManager>.GetInstance().transform;
        // "None" skips the scale-down tween in PlayCloseAnimation, so the closes in this class
        // don't animate behind the fader.
        Close("None");
        GUIManager.GetPopup("GameUI_Result").Close("None");
        GUIManager.GetGameUI().Close("None");
        // The previous stage's objects are destroyed before UnloadUnusedAssets so their assets can
        // be freed before the next stage loads.
        EL_Singleton<GameManager>.GetInstance().destroyAllGameObjects();
        Resources.UnloadUnusedAssets();
        DynamicTextureLoader.LoadTexture("Game_MainUI");
        Popup_StageSelect.PlayMapBGM();
        // Uses the stage and structure set in useEnergyCanAndRestart, so Retry reloads the same
        // stage and Next loads the following one.
        EL_Singleton<GameManager>.GetInstance().loadInitialStage(GameData.currentStageStructure.id, GameData.currentStageData.id);
    }

    private void loadEnergyStatus() {
        int current = EL_Singleton<EnergyTankStates>.GetInstance().loadCurrentEnergyTankStates();
        // Example: 5 in the tank against 8 required gives -3, which is shown as 0 in red.
        int rest = current - GameData.currentStageData.requiredEnergy;
        energyCrntText.text = current.ToString();
        if (rest < 0) {
            rest = 0;
            energyResText.topColor = Color.red;
            energyResText.botColor = Color.red;
        } else {
            // Both branches set the colour because the text object is reused across opens and
            // would otherwise stay red.
            energyResText.topColor = new Color(0.45882353f, 0.29803923f, 0.13725491f, 1f);
            energyResText.botColor = new Color(0.45882353f, 0.29803923f, 0.13725491f, 1f);
        }
        energyResText.text = rest.ToString();
        // The next-stage labels describe the stage after the current one, whichever button is
        // pressed later.
        StageData nextStage = EL_Singleton<StageDataList>.GetInstance().getNextStage(GameData.currentStageData.id);
        nextStageIdText.text = nextStage.getStageName();
        nextStageReqEnergyText.text = nextStage.requiredEnergy.ToString();
    }

    private void DisplayPersonaFader(string middleMethodName, GameObject finishMethodObject, string finishMethodName) {
        GameObject go = Instantiate(Resources.Load("Prefabs/GUI/Menu/PersonaFader")) as GameObject;
        go.transform.parent = gameObject.transform;
        go.transform.localPosition = new Vector3(0,0,-280);
        p4Fader = go;
        PersonaFader sf = go.GetComponent<PersonaFader>();
        sf.MiddleCallBackClass = gameObject;
        sf.MiddleCallBackMethod = middleMethodName;
        sf.FinishCallBackClass = finishMethodObject;
        sf.FinishCallBackMethod = finishMethodName;
        sf.StartFade();
    }

    public void OnDestroyP4Fader() {
        // Null when no fader has been created, or when Unity reports it as already destroyed.
        if (p4Fader != null) {
            Destroy(p4Fader);
        }
    }
}
