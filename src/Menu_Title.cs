/*
 * Runs the title screen: opening restarts the title music, and the buttons start a fader that
 * hands over to the common menu, slide Help or Option upward before opening that menu, open an
 * external site, or quit. Help and Option hand off through iTween completion callbacks named by
 * string, and MoveToDefault with RestoreDefaults undoes the slide. ManualControlFlag keeps input
 * off after opening until OnFinishBackFader or OnFinishOpening reaches RestoreControll.
 */
using UnityEngine;

public class Menu_Title : EX2D_GUIController {
    private const string FADER_PATH = "Prefabs/GUI/Menu/PersonaFader";

    public GameObject logo;
    public GameObject arch;
    public GameObject buttonPlay;
    public GameObject buttonHelp;
    public GameObject buttonOption;
    public GameObject backCloud;

    public exSpriteFont LabelHelp;
    public exSpriteFont LabelOption;

    public bool ManualControlFlag;

    /// <summary>
    /// Slide-up targets for the chosen button and the cloud; each keeps its own z, -30 for the
    /// button and -5 for the cloud.
    /// </summary>
    private Vector3 buttonUpperPos = new Vector3(0.0f, 425f, -30f);
    private Vector3 cloudUpperPos = new Vector3(0.0f, 380f, -5f);

    /// <summary>
    /// Resting spots that MoveToDefault slides the Help and Option buttons and the cloud back to.
    /// </summary>
    private Vector3 helpPos = new Vector3(0f, -240f, -30f);
    private Vector3 optionPos = new Vector3(0f, -320f, -30f);
    private Vector3 cloudPos = new Vector3(0f, -95f, -5f);

    public override void Open(string animationName)
    {
        // StopBGM runs before PlayBGM so whatever track was playing ends before BGM00 is
        // requested.
        SoundPool.StopBGM();
        SoundPool.PlayBGM("BGM00");

        base.Open(animationName);
    }

    public override void Close(string animationName)
    {
        base.Close(animationName);
    }

    protected override void AssignLocalizedStrings()
    {
        LabelHelp.text = GameString.GetString("GUI_COMMON_HELP");
        LabelOption.text = GameString.GetString("GUI_COMMON_OPTION");
    }

    protected override void PlayOpenAnimation(string animationName)
    {
        base.PlayOpenAnimation(animationName);

        this.gameObject.transform.localPosition = Vector3.zero;

        if (animationName.Equals("Default")) {
        }

        // Nothing is tweened here, so OnOpened runs at once instead of from an iTween callback.
        OnOpened();
    }

    public override void OnOpened()
    {
        base.OnOpened();

        // With ManualControlFlag set, input stays off until RestoreControll runs from
        // OnFinishBackFader or OnFinishOpening.
        if (ManualControlFlag) {
            ControllerEnabled = false;
        }
    }

    protected override void PlayCloseAnimation(string animationName)
    {
        base.PlayCloseAnimation(animationName);

        OnClosed();
    }

    public override void OnClosed()
    {
        base.OnClosed();
    }

    public override void OnButtonPressed(EX2D_Button iButton)
    {
        switch (iButton.name) {
            case "ButtonPlay": {
                // ControllerEnabled stays false for the whole fade. The fader is parented to the
                // common menu at z -500, not to this screen, and at its midpoint it calls
                // OnFilledFader on this object by name.
                this.ControllerEnabled = false;

				Menu_Common common = GUIManager.GetCommonMenu ();

				GameObject obj = Instantiate(Resources.Load(FADER_PATH)) as GameObject;
				obj.transform.parent = common.gameObject.transform;
				obj.transform.localPosition = new Vector3(0, 0, -500);
				
				PersonaFader fader = obj.GetComponent<PersonaFader>();
				fader.MiddleCallBackClass = this.gameObject;
				fader.MiddleCallBackMethod = "OnFilledFader";
				fader.StartFade();
            }
                break;

            case "ButtonMoreGames": {
                    Native.goDeveloperSite();
                }
                break;

            case "ButtonOption": {
                    PrepareOption();
                }
                break;

            case "ButtonHelp": {
                    PrepareHelp();
                }
                break;

            // Quitting needs ControllerEnabled, so Back does nothing after Play, OpenHelp or
            // OpenOption has cleared it.
            case "ButtonBack": {
                    if (!ControllerEnabled) return;
                    Native.applicationQuit();
                }
                break;

            default:
                break;
        }
    }

    public void OnFilledFader() {
        SoundPool.StopBGM();
        SoundPool.PlayBGM("BGM01");
        Close ("Default");
        GUIManager.OpenCommonMenu();
    }

    /// <summary>
    /// Hides everything but the Help button, then slides that button and the cloud up over 0.5 s;
    /// only the button's tween names OpenHelp as its completion callback.
    /// </summary>
    private void PrepareHelp() {
        logo.SetActiveRecursively(false);
        arch.SetActiveRecursively(false);
        buttonPlay.SetActiveRecursively(false);
        buttonOption.SetActiveRecursively(false);

        iTween.MoveTo(buttonHelp, iTween.Hash("position", buttonUpperPos, "islocal", true, "time", 0.5f, "looptype", iTween.LoopType.none, "easetype", iTween.EaseType.easeOutCubic, "oncompletetarget", this.gameObject, "oncomplete", "OpenHelp"));
        iTween.MoveTo(backCloud, iTween.Hash("position", cloudUpperPos, "islocal", true, "time", 0.5f, "looptype", iTween.LoopType.none, "easetype", iTween.EaseType.easeOutCubic));
    }

    public void OpenHelp() {
        ControllerEnabled = false;
        GUIManager.Open("Menu_Help","Default");
    }

    private void PrepareOption() {
        logo.SetActiveRecursively(false);
        arch.SetActiveRecursively(false);
        buttonPlay.SetActiveRecursively(false);
        buttonHelp.SetActiveRecursively(false);

        iTween.MoveTo(buttonOption, iTween.Hash("position", buttonUpperPos, "islocal", true, "time", 0.5f, "looptype", iTween.LoopType.none, "easetype", iTween.EaseType.easeOutCubic, "oncompletetarget", this.gameObject, "oncomplete", "OpenOption"));
        iTween.MoveTo(backCloud, iTween.Hash("position", cloudUpperPos, "islocal", true, "time", 0.5f, "looptype", iTween.LoopType.none, "easetype", iTween.EaseType.easeOutCubic));
    }

    public void OpenOption()
    {
        ControllerEnabled = false;
        GUIManager.Open("Menu_Option", "Default");
    }

    /// <summary>
    /// Both button tweens call RestoreDefaults on completion, so it runs twice; it only re-enables
    /// objects and input, so the second run changes nothing.
    /// </summary>
    public void MoveToDefault() {
        iTween.MoveTo(buttonHelp, iTween.Hash("position", helpPos, "islocal", true, "time", 0.5f, "looptype", iTween.LoopType.none, "easetype", iTween.EaseType.easeOutCubic, "oncompletetarget", this.gameObject, "oncomplete", "RestoreDefaults"));
        iTween.MoveTo(buttonOption, iTween.Hash("position", optionPos, "islocal", true, "time", 0.5f, "looptype", iTween.LoopType.none, "easetype", iTween.EaseType.easeOutCubic, "oncompletetarget", this.gameObject, "oncomplete", "RestoreDefaults"));
        iTween.MoveTo(backCloud, iTween.Hash("position", cloudPos, "islocal", true, "time", 0.5f, "looptype", iTween.LoopType.none, "easetype", iTween.EaseType.easeOutCubic));
    }

    public void RestoreDefaults() {
        logo.SetActiveRecursively(true);
        arch.SetActiveRecursively(true);
        buttonPlay.SetActiveRecursively(true);
        buttonHelp.SetActiveRecursively(true);
        buttonOption.SetActiveRecursively(true);
        backCloud.SetActiveRecursively(true);

        ControllerEnabled = true;
    }

    /// <summary>
    /// The common menu's fader is destroyed only when IsBackToTitle returns true; RestoreControll
    /// runs either way.
    /// </summary>
    public void OnFinishBackFader() {
		bool flag = GUIManager.GetCommonMenu().IsBackToTitle();
        if (flag) {
            GUIManager.GetCommonMenu().DestroyFader();
        }
        RestoreControll();
    }

    public void OnFinishOpening() {
        Menu_Opening Opening = GUIManager.GetMenu("Menu_Opening").GetComponent<Menu_Opening>();
        Opening.OnDestroyFader();
        RestoreControll();
    }

	/// <summary>
	/// Unlike OnFinishOpening, this only makes Menu_Ending drop its fader and leaves input as it
	/// is.
	/// </summary>
	public void OnFinishEnding() {
		Menu_Ending Ending = GUIManager.GetMenu ("Menu_Ending").GetComponent<Menu_Ending> ();
		Ending.OnDestroyFader ();
	}

    /// <summary>
    /// Acts once: it clears ManualControlFlag while re-enabling input, so later finish callbacks
    /// change nothing.
    /// </summary>
    private void RestoreControll() {
        if (ManualControlFlag) {
            ManualControlFlag = false;
            ControllerEnabled = true;
        }
    }
}
