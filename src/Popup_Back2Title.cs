/*
 * Asks whether to leave the game for the title. Open turns input off on the pause, game-over and
 * next-stage menus, and Close turns it back on. Yes starts a fader under this popup. At the
 * fader's midpoint, OnFilledFader destroys the game objects, closes the in-game menus and result
 * popup, unloads game textures, switches to menu mode and menu music, and opens the common menu;
 * at its end, DestroyFader removes the fader.
 */
using UnityEngine;
using System;

public class Popup_Back2Title : EX2D_GUIController {
    public exSpriteFont back2titleText;
    public exSpriteFont back2titleConfirmText;
	private int presentPoint;
    /// <summary>
    /// The fader started by DisplayPersonaFader, kept so that OnFilledFader can move it and
    /// DestroyFader can remove it.
    /// </summary>
    private GameObject p4Fader;

    public override void Open(string animationName)
    {
        SoundPool.PlaySE("SE00_OK");

        base.Open(animationName);

        Menu_Pause p = GUIManager.GetMenu("Menu_Pause").GetComponent<Menu_Pause>();
        p.ControllerEnabled = false;

        Menu_GameOver mg = GUIManager.GetMenu("Menu_GameOver").GetComponent<Menu_GameOver>();
        mg.ControllerEnabled = false;

        Menu_NextStage mn = GUIManager.GetMenu("Menu_NextStage").GetComponent<Menu_NextStage>();
        mn.ControllerEnabled = false;
    }

    public override void Close(string animationName) {
        base.Close(animationName);

        Menu_Pause p = GUIManager.GetMenu("Menu_Pause").GetComponent<Menu_Pause>();
        p.ControllerEnabled = true;

        Menu_GameOver mg = GUIManager.GetMenu("Menu_GameOver").GetComponent<Menu_GameOver>();
        mg.ControllerEnabled = true;

        Menu_NextStage mn = GUIManager.GetMenu("Menu_NextStage").GetComponent<Menu_NextStage>();
        mn.ControllerEnabled = true;
    }

    protected override void AssignLocalizedStrings() {
        back2titleText.text = GameString.GetString("GUI_PAUSE_CONFIRMMSG1");
        back2titleConfirmText.text = GameString.GetString("GUI_PAUSE_BACK2TITLECONFIRM");
    }

    protected override void PlayOpenAnimation(string animationName) {
        base.PlayOpenAnimation(animationName);

        this.gameObject.transform.localPosition = Vector3.zero;

        if (animationName.Equals("Default"))
        {
            // Grows from zero to full scale in 0.3 s and calls OnOpened by name when done; with
            // other animation names, OnOpened is not called from here.
            gameObject.transform.localScale = new Vector3(0.0f, 0.0f, 1.0f);
            iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(1.0f, 1.0f, 1.0f), "time", 0.3f, "looptype", iTween.LoopType.none, "easetype", iTween.EaseType.easeInExpo,
			"oncompletetarget", this.gameObject, "oncomplete", "OnOpened"));
        }
    }

    public override void OnOpened()
    {
        base.OnOpened();
    }

    protected override void PlayCloseAnimation(string animationName)
    {
        base.PlayCloseAnimation(animationName);

        if (animationName.Equals("Default"))
        {
            iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(0.0f, 0.0f, 0.0f), "time", 0.3f, "looptype", iTween.LoopType.none, "easetype", iTween.EaseType.easeOutExpo,
                           "oncompletetarget", this.gameObject, "oncomplete", "OnClosed"));
        }
    }

    public override void OnClosed()
    {
        base.OnClosed();
    }

    public override void OnButtonPressed(EX2D_Button iButton)
    {
        switch (iButton.name) {

            case "ButtonYes": {
                    // The fader starts first; then this popup's ControllerEnabled is cleared and
                    // Popup_DragPanel.disableInputOnGameOver is called for the rest of the fade.
                    OnBack2Title();
                    this.ControllerEnabled = false;
                    Popup_DragPanel.disableInputOnGameOver();
                }
                break;

            case "ButtonNo":
            case "ButtonBack": {
                    Close("Default");
                }
                break;
        }
    }

    private void OnBack2Title() {
        DisplayPersonaFader();
    }

    private void DisplayPersonaFader()
    {
        GameObject obj = Instantiate(Resources.Load("Prefabs/GUI/Menu/PersonaFader")) as GameObject;
        obj.transform.parent = this.gameObject.transform;
        obj.transform.localPosition = new Vector3(0, 0, -80);
        this.p4Fader = obj;

        PersonaFader fader = obj.GetComponent<PersonaFader>();
        fader.MiddleCallBackClass = this.gameObject;
        fader.MiddleCallBackMethod = "OnFilledFader";
        fader.FinishCallBackClass = this.gameObject;
        fader.FinishCallBackMethod = "DestroyFader";
        fader.StartFade();
    }

    public void OnFilledFader() {

        // The fader is moved under the common menu before this popup closes, so it outlives the
        // popup and is not shrunk by this popup's scale-to-zero close.
        this.p4Fader.transform.parent = GUIManager.GetCommonMenu().gameObject.transform;

        EL_Singleton<GameManager>.GetInstance().destroyAllGameObjects();

        // Game objects are destroyed before anything closes; the in-game menus and result popup
        // close with the name None, and only this popup uses Default.
        GUIManager.Close("Menu_Pause","None");
        GUIManager.Close("Menu_NextStage","None");
        GUIManager.Close("Menu_GameOver", "None");
        GUIManager.GetPopup("GameUI_Result").Close("None");

        DynamicTextureLoader.UnloadTexture("Game_MainUI");
        DynamicTextureLoader.UnloadTexture("GUI_PopupBases");

        Close("Default");

        SoundPool.StopBGM();
        SoundPool.PlayBGM("BGM01");

        GameManager.SetCurrentMode(GameManager.Mode.Menu);
        
        // Close Result UI
        GUIManager.CloseGameUI();

        GUIManager.OpenCommonMenu();

        // Unused assets are unloaded last, after the textures and game objects are released and
        // the common menu is opened.
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Called by name when the fader finishes; the null check makes repeat calls do nothing.
    /// </summary>
    public void DestroyFader() {
        if (this.p4Fader != null) {
            Destroy(this.p4Fader);
            this.p4Fader = null;
        }
    }
}
