/*
 * Drives a step-by-step tutorial whose progress is the static currentLesson, advanced one enum
 * member at a time, with a finished flag and a resume checkpoint kept in PlayerPrefs. Game code
 * calls RequestLesson, and on the next Update the manager sets up the guide cursor, arrow, message
 * window and content panels for the current lesson, then clears the request. Taps on the message
 * area reach OnWindowPressed, which hides or rewrites the message and advances the lesson,
 * sometimes requesting the next setup at once. FinishTutorial saves completion, releases textures
 * and destroys the manager, after which IsCurrent reports false for every lesson.
 */
using UnityEngine;

public class TutorialManager : EL_Singleton<TutorialManager>
{
    /// <summary>
    /// Declaration order is the lesson sequence. SetNext adds one to the value, so inserting or
    /// reordering members changes which step follows which.
    /// </summary>
    public enum Lesson
    {
        L11_MainStart,
        L21_RingSelect,
        L22_StageSelect,
        L31_MessGoal,
        L32_MovePanel,
        L33_MessStamina,
        L33_MessUseItem,
        L34_HealStamina,
        L35_MessDash,
        L36_MessTreasure,
        L41_BackToMenu,
        L51_MenuToSkill,
        L61_MessPoint,
        L62_MessNavi,
        L63_MessStamina,
        L64_MessDash,
        L65_MessAdvice,
        L66_BackToMenu,
        L71_MenuToColl,
        L72_TapUsi,
        L73_MessDesc1,
        L73_MessDesc2,
        L73_MessDesc3,
        L73_MessDesc4,
        L81_MessFinish,
        L82_MessBonus,
        Fin
    }

    /// <summary>
    /// True until the finished flag is saved. Initialize derives it from PlayerPrefs and
    /// SaveTutorialFinish clears it.
    /// </summary>
    public static bool isTutorial = false;

    public static Lesson currentLesson;

    public TutorialMessageWindow messageWindow;

    public GameObject guideCursor;
    public GameObject guideArrow;

    /// <summary>
    /// Panels switched by ShowContents and HideContents; the lessons use indexes 0 to 4.
    /// </summary>
    public GameObject[] contents;

    /// <summary>
    /// Kept active and enabled only while a message is shown, or however GuardTouchEnabled sets it.
    /// </summary>
    public EX2D_Button guard;

    /// <summary>
    /// PlayerPrefs keys. A stored 1 under the first marks the tutorial done, and a stored 1 under
    /// the second resumes it at L51_MenuToSkill.
    /// </summary>
    const string TUTORIAL_FINISHED = "TutorialFinished";
    const string TUTORIAL_CHECKPOINT = "TutorialCheckPoint";

    protected override void Initialize()
    {
        // A missing key reads as 0, so a fresh install starts in tutorial mode.
        isTutorial = (PlayerPrefs.GetInt(TUTORIAL_FINISHED, 0) == 0);
        currentLesson = Lesson.L11_MainStart;

        bool checkpoint = (PlayerPrefs.GetInt(TUTORIAL_CHECKPOINT, 0) == 1);
        // The checkpoint only matters while the tutorial is unfinished. For example, finished=0
        // and checkpoint=1 starts at L51_MenuToSkill and skips the earlier lessons.
        if (isTutorial && checkpoint) {
            currentLesson = Lesson.L51_MenuToSkill;
        }

        requestNextFlag = false;
    }

    private void Start()
    {
        // When the tutorial is already done, the texture atlas is released and the manager
        // destroys itself, so its Update and handlers never run.
        if (isTutorial) {
            DynamicTextureLoader.LoadTexture("GUI_Tutorial");
        } else {
            DynamicTextureLoader.UnloadTexture("GUI_Tutorial");
            GameObject.Destroy(gameObject);
            return;
        }

        // Activating the whole tree first is why the hides below must follow it. Reversing the
        // order would leave the window, guides and contents visible.
        gameObject.SetActiveRecursively(true);
        gameObject.transform.localPosition = Vector3.zero;

        messageWindow.gameObject.SetActiveRecursively(false);
        guideCursor.SetActiveRecursively(false);
        guideArrow.SetActiveRecursively(false);

        for (int i = 0; i < contents.Length; ++i)
        {
            contents[i].SetActiveRecursively(false);
        }

        guard.ButtonEnable = false;
        guard.gameObject.SetActiveRecursively(false);
    }

    public static bool IsTutorial()
    {
        return isTutorial;
    }

    /// <summary>
    /// Returns false outside the tutorial even if currentLesson still matches, so callers can test
    /// a lesson without checking IsTutorial first.
    /// </summary>
    public static bool IsCurrent(Lesson phaseNo)
    {
        if (!isTutorial) {
            return false;
        }

        return (currentLesson == phaseNo);
    }

    public static Lesson GetCurrentLesson()
    {
        return currentLesson;
    }

    /// <summary>
    /// Only moves the state; the UI for the new lesson appears after RequestLesson and the next
    /// Update.
    /// </summary>
    public static void SetNext()
    {
        currentLesson = currentLesson + 1;
    }

    /// <summary>
    /// Jumps straight to a lesson. Like SetNext, it does not set up the UI by itself.
    /// </summary>
    public static void SetLesson(Lesson le)
    {
        currentLesson = le;
    }

    /// <summary>
    /// メッセージウィンドウの設定
    /// </summary>
    public static void SetMessageText(string text)
    {
        GetInstance().messageWindow.SetText(text);
    }

    public static void ShowMessage()
    {
        // Starts flat at scale (0,0,1) so the window grows to full size over 0.25 seconds. The
        // guard is shown and enabled for as long as the message is up.
        GetInstance().messageWindow.gameObject.transform.localScale = new Vector3(0, 0, 1);
        GetInstance().messageWindow.gameObject.SetActiveRecursively(true);
        iTween.ScaleTo(GetInstance().messageWindow.gameObject, iTween.Hash("scale",     new Vector3(  1,  1, 1),
                                                                      "time",         0.25f,
                                                                      "looptype",     iTween.LoopType.none,
                                                                      "easetype",     iTween.EaseType.easeInExpo));

        GetInstance().guard.gameObject.SetActiveRecursively(true);
        GetInstance().guard.ButtonEnable = true;
    }

    public static void HideMessage()
    {
        // The window stays active while it shrinks, and iTween then calls OnHideCompleted on this
        // object by name to deactivate it. Meanwhile the guard is turned off at once and SE00_OK
        // plays.
        iTween.ScaleTo(GetInstance().messageWindow.gameObject, iTween.Hash("scale",     new Vector3(  0,  0, 1),
                                                                      "time",         0.25f,
                                                                      "looptype",     iTween.LoopType.none,
                                                                      "easetype",     iTween.EaseType.easeInExpo,
                                                                      "oncompletetarget",   GetInstance().gameObject,
                                                                      "oncomplete",         "OnHideCompleted"));

        GetInstance().guard.ButtonEnable = false;
        GetInstance().guard.gameObject.SetActiveRecursively(false);

        SoundPool.PlaySE("SE00_OK");
    }

    public static void OnHideCompleted()
    {
        GetInstance().messageWindow.gameObject.SetActiveRecursively(false);
    }

    public static void HideFingerCursor()
    {
        GetInstance().guideCursor.SetActiveRecursively(false);
    }

    /// <summary>
    /// コンテンツの表示
    /// </summary>
    public static void ShowContents(int index)
    {
        // An index at or beyond the length of contents is ignored rather than read.
        if (GetInstance().contents.Length <= index)
        {
            return;
        }

        GetInstance().contents[index].SetActiveRecursively(true);
    }

    /// <summary>
    /// コンテンツの非表示
    /// </summary>
    public static void HideContents(int index)
    {
        // Same range rule as ShowContents.
        if (GetInstance().contents.Length <= index)
        {
            return;
        }

        GetInstance().contents[index].SetActiveRecursively(false);
    }

    /// <summary>
    /// One-shot request read by Update. Several RequestLesson calls before the next frame still
    /// produce a single setup pass.
    /// </summary>
    private static bool requestNextFlag;

    public static void RequestLesson()
    {
        requestNextFlag = true;
    }

    private void Update()
    {
        // With no request pending nothing changes, so lesson UI is applied once per request, not
        // every frame.
        if (!requestNextFlag) {
            return;
        }

        // Lessons without a case here, such as L73_MessDesc2 to L73_MessDesc4 and Fin, only have
        // the request cleared.
        switch (currentLesson)
        {
            case Lesson.L11_MainStart:
            GetInstance().guideCursor.transform.localPosition = new Vector3(150, 170, -30);
            GetInstance().guideCursor.SetActiveRecursively(true);
            GetInstance().messageWindow.gameObject.SetActiveRecursively(false);
            break;

            case Lesson.L21_RingSelect:
            GetInstance().guideCursor.transform.localPosition = new Vector3(-13, 82, -30);
            GetInstance().guideCursor.SetActiveRecursively(true);
            GetInstance().messageWindow.gameObject.SetActiveRecursively(false);
            break;

            case Lesson.L22_StageSelect:
            GetInstance().guideCursor.transform.localPosition = new Vector3(-140, 260, -30);
            GetInstance().guideCursor.SetActiveRecursively(true);
            GetInstance().messageWindow.gameObject.SetActiveRecursively(false);
            break;

            case Lesson.L31_MessGoal:
            // The goal message freezes model animations and locks input until it is tapped;
            // L32_MovePanel unlocks input again.
            PauseEventController.GetInstance().pauseModelAnimations(true);
            InputManager.GetInstance().isInputLocked = true;
            GetInstance().guideCursor.SetActiveRecursively(false);
            GetInstance().messageWindow.gameObject.transform.localPosition = new Vector3(0, 207, 0);
            SetMessageText(GameString.GetString("TUTORIAL_MSG1"));
            ShowMessage();
            ShowContents(0);
            break;

            case Lesson.L32_MovePanel:
            InputManager.GetInstance().isInputLocked = false;
            GetInstance().guideCursor.SetActiveRecursively(false);
            ShowContents(1);
            break;

            case Lesson.L33_MessStamina:
            PauseEventController.GetInstance().pauseModelAnimations(true);
            GetInstance().guideCursor.SetActiveRecursively(false);
            GetInstance().messageWindow.gameObject.transform.localPosition = new Vector3(0, -245, 0);
            SetMessageText(GameString.GetString("TUTORIAL_MSG2"));
            ShowMessage();
            ShowContents(2);
            break;

            case Lesson.L33_MessUseItem:
            PauseEventController.GetInstance().pauseModelAnimations(true);
            GetInstance().guideCursor.SetActiveRecursively(false);
            GetInstance().messageWindow.gameObject.transform.localPosition = new Vector3(0, -245, 0);
            SetMessageText(GameString.GetString("TUTORIAL_MSG19"));
            ShowMessage();
            ShowContents(4);
            break;

            case Lesson.L34_HealStamina:
            GetInstance().guideCursor.SetActiveRecursively(false);
            GetInstance().messageWindow.gameObject.transform.localPosition = new Vector3(0, 330, 0);
            SetMessageText(GameString.GetString("TUTORIAL_MSG3"));
            ShowMessage();
            break;

            case Lesson.L35_MessDash:
            // The cursor position follows the saved hand setting: true places it at x 196, false
            // at x -233, both at y 175.
            Vector3 cursorPos = GameSaveController.GetHandDominance() ? new Vector3(196, 175, -30) : new Vector3(-233, 175, -30);
            GetInstance().guideCursor.transform.localPosition = cursorPos;
            GetInstance().guideCursor.SetActiveRecursively(true);
            GetInstance().messageWindow.gameObject.transform.localPosition = new Vector3(0, 330, 0);
            SetMessageText(GameString.GetString("TUTORIAL_MSG4"));
            ShowMessage();
            break;

            case Lesson.L36_MessTreasure:
            GetInstance().guideCursor.SetActiveRecursively(false);
            GetInstance().messageWindow.gameObject.transform.localPosition = new Vector3(0, 330, 0);
            SetMessageText(GameString.GetString("TUTORIAL_MSG5"));
            ShowMessage();
            break;

            case Lesson.L41_BackToMenu:
            GetInstance().guideCursor.transform.localPosition = new Vector3(0, 0, -30);
            GetInstance().guideCursor.SetActiveRecursively(true);
            GetInstance().messageWindow.gameObject.SetActiveRecursively(false);
            break;

            case Lesson.L51_MenuToSkill:
            GetInstance().guideCursor.transform.localPosition = new Vector3(95, 45, -30);
            GetInstance().guideCursor.SetActiveRecursively(true);
            GetInstance().messageWindow.gameObject.SetActiveRecursively(false);
            break;

            case Lesson.L61_MessPoint:
            GetInstance().guideCursor.SetActiveRecursively(false);
            GetInstance().messageWindow.gameObject.transform.localPosition = new Vector3(0, -80, 0);
            SetMessageText(GameString.GetString("TUTORIAL_MSG6"));
            ShowMessage();
            break;

            case Lesson.L62_MessNavi:
            // L62 to L64 keep the L61 window open and step the arrow along y 240 at x -140, 0 and
            // 140, while OnWindowPressed swaps the text.
            GetInstance().guideArrow.SetActiveRecursively(true);
            GetInstance().guideArrow.transform.localPosition = new Vector3(-140, 240, -30);
            GetInstance().guideArrow.SetActiveRecursively(true);
            break;

            case Lesson.L63_MessStamina:
            GetInstance().guideArrow.SetActiveRecursively(true);
            GetInstance().guideArrow.transform.localPosition = new Vector3(   0, 240, -30);
            GetInstance().guideArrow.SetActiveRecursively(true);
            break;

            case Lesson.L64_MessDash:
            GetInstance().guideArrow.SetActiveRecursively(true);
            GetInstance().guideArrow.transform.localPosition = new Vector3(140, 240, -30);
            GetInstance().guideArrow.SetActiveRecursively(true);
            break;

            case Lesson.L65_MessAdvice:
            GetInstance().guideArrow.SetActiveRecursively(false);
            break;

            case Lesson.L66_BackToMenu:
            GetInstance().guideCursor.transform.localPosition = new Vector3(-240, 465, -30);
            GetInstance().guideCursor.SetActiveRecursively(true);
            GetInstance().messageWindow.gameObject.SetActiveRecursively(false);
            break;

            case Lesson.L71_MenuToColl:
            GetInstance().guideCursor.transform.localPosition = new Vector3(150, -310, -30);
            GetInstance().guideCursor.SetActiveRecursively(true);
            GetInstance().messageWindow.gameObject.SetActiveRecursively(false);
            break;

            case Lesson.L72_TapUsi:
            GetInstance().guideCursor.transform.localPosition = new Vector3(-126, -164, -30);
            GetInstance().guideCursor.SetActiveRecursively(true);
            GetInstance().messageWindow.gameObject.SetActiveRecursively(false);
            break;

            case Lesson.L73_MessDesc1:
            GetInstance().guideCursor.SetActiveRecursively(false);
            GetInstance().messageWindow.gameObject.transform.localPosition = new Vector3(0, -260, 0);
            SetMessageText(GameString.GetString("TUTORIAL_MSG11"));
            ShowMessage();
            break;

            case Lesson.L81_MessFinish:
            GetInstance().guideCursor.SetActiveRecursively(false);
            GetInstance().messageWindow.gameObject.transform.localPosition = new Vector3(0, -260, 0);
            SetMessageText(GameString.GetString("TUTORIAL_MSG15"));
            ShowMessage();
            break;

            case Lesson.L82_MessBonus:
            // The popup atlas is loaded before contents[3] is shown.
            DynamicTextureLoader.LoadTexture("GUI_PopupBases");
            ShowContents(3);
            SoundPool.PlaySE("SE02_GET");
            break;
        }


        // Cleared after the switch so the same lesson is not set up again on the next frame.
        requestNextFlag = false;
    }

    public void FinishTutorial()
    {
        // Marks completion first, so isTutorial is false and IsCurrent stops matching before the
        // rest of the teardown.
        SaveTutorialFinish(true);

        DynamicTextureLoader.UnloadTexture("GUI_Tutorial");
        DynamicTextureLoader.UnloadTexture("GUI_PopupBases");
        GUIManager.GetCommonMenu().checkForDailyPresentEnable();

        Native.TrackPageView("Ttrl1Fnshd");

        if (gameObject != null) {
            GameObject.Destroy(gameObject);
        }
    }

    private void SaveTutorialFinish(bool flag)
    {
        // A flag of true stores 1 and clears isTutorial. On the next launch Initialize reads that
        // 1 and Start destroys the manager at once.
        isTutorial = !flag;
        PlayerPrefs.SetInt(TUTORIAL_FINISHED, (flag ? 1 : 0));
    }

    /// <summary>
    /// Initialize reads this value at startup, so a changed checkpoint shapes where the next
    /// session begins, not the current one.
    /// </summary>
    public static void SaveTutorialCheckPoint(bool flag)
    {
        PlayerPrefs.SetInt(TUTORIAL_CHECKPOINT, (flag ? 1 : 0));
    }

    public void OnWindowPressed(EX2D_Button iButton)
    {
        // Only presses from buttons named TapArea or TapGuard advance the tutorial; other buttons
        // are ignored.
        if (iButton.name != "TapArea" && iButton.name != "TapGuard") {
            return;
        }

        switch (currentLesson)
        {
            case Lesson.L31_MessGoal:
            PauseEventController.GetInstance().pauseModelAnimations(false);
            HideMessage();
            HideContents(0);
            SetNext();
            // After the goal message the character is placed on the panel at (0, 0), entering from
            // the left.
            MazeInitiator.GetInstance().getCrntPanelByXY(0, 0).GetComponent<PanelAbstractObject>().setCharacterOnPanel(GameData.currentCharacterWrapper.gameObject,
                                                                                                                      PanelAbstractObject.CHARACTERENTERING_FROM_LEFT);
            break;

            case Lesson.L32_MovePanel:
            HideMessage();
            HideContents(1);
            SetNext();
            break;

            case Lesson.L33_MessStamina:
            // The window is not hidden here. RequestLesson plus SetNext makes the next Update
            // handle L33_MessUseItem, which swaps the text to TUTORIAL_MSG19 and shows contents[4]
            // in the same window. The flag is set before SetNext, but Update runs later and sees
            // the advanced lesson.
            HideContents(2);
            RequestLesson();
            SetNext();
            break;

            case Lesson.L33_MessUseItem:
            PauseEventController.GetInstance().pauseModelAnimations(false);
            HideMessage();
            HideContents(4);
            SetNext();
            break;

            case Lesson.L34_HealStamina:
            PauseEventController.GetInstance().pauseModelAnimations(false);
            HideMessage();
            SetNext();
            break;

            case Lesson.L35_MessDash:
            // This step releases only the character pause, unlike the steps around it.
            PauseEventController.GetInstance().pauseOnlyCharacters(false);
            HideMessage();
            HideFingerCursor();
            SetNext();
            break;

            case Lesson.L36_MessTreasure:
            PauseEventController.GetInstance().pauseModelAnimations(false);
            HideMessage();
            SetNext();
            break;

            case Lesson.L61_MessPoint:
            // Worked example: a tap at L61_MessPoint moves to L62_MessNavi and sets TUTORIAL_MSG7
            // in the open window, and the next Update puts the arrow at (-140, 240).
            SetNext();
            RequestLesson();
            SetMessageText(GameString.GetString("TUTORIAL_MSG7"));
            break;

            case Lesson.L62_MessNavi:
            SetNext();
            RequestLesson();
            SetMessageText(GameString.GetString("TUTORIAL_MSG8"));
            break;

            case Lesson.L63_MessStamina:
            SetNext();
            RequestLesson();
            SetMessageText(GameString.GetString("TUTORIAL_MSG9"));
            break;

            case Lesson.L64_MessDash:
            SetNext();
            RequestLesson();
            SetMessageText(GameString.GetString("TUTORIAL_MSG10"));
            break;

            case Lesson.L65_MessAdvice:
            // Closing the advice message also requests L66_BackToMenu, which moves the cursor to
            // (-240, 465).
            HideMessage();
            SetNext();
            RequestLesson();
            break;

            case Lesson.L73_MessDesc1:
            // The L73 steps reuse one open window and change only its text, from TUTORIAL_MSG12
            // through TUTORIAL_MSG14.
            SetNext();
            SetMessageText(GameString.GetString("TUTORIAL_MSG12"));
            break;

            case Lesson.L73_MessDesc2:
            SetNext();
            SetMessageText(GameString.GetString("TUTORIAL_MSG13"));
            break;

            case Lesson.L73_MessDesc3:
            SetNext();
            SetMessageText(GameString.GetString("TUTORIAL_MSG14"));
            break;

            case Lesson.L73_MessDesc4:
            // There is no SetNext here, so the lesson stays at L73_MessDesc4 once the window is
            // closed.
            HideMessage();
            break;

            case Lesson.L81_MessFinish:
            // Advancing to L82_MessBonus and requesting it makes the next Update show contents[3]
            // and play SE02_GET. The effect atlas loaded here is released on the final tap.
            SetNext();
            SetMessageText(GameString.GetString("TUTORIAL_MSG16"));
            DynamicTextureLoader.LoadTexture(EffectController.EFFECTTEXTURE);
            RequestLesson();
            break;

            case Lesson.L82_MessBonus:
            HideMessage();
            HideFingerCursor();
            DynamicTextureLoader.UnloadTexture(EffectController.EFFECTTEXTURE);
            // Grants the tutorial reward, three of one item and two of the other, before
            // FinishTutorial destroys the manager.
            UsableItemStates.GetInstance().saveHealingBig(3);
            UsableItemStates.GetInstance().saveEnergyCan (2);
            FinishTutorial();
            break;
        }
    }

    /// <summary>
    /// Shows and enables the guard, or hides and disables it, without touching the message window.
    /// </summary>
    public static void GuardTouchEnabled(bool enable)
    {
        GetInstance().guard.ButtonEnable = enable;
        GetInstance().guard.gameObject.SetActiveRecursively(enable);
    }
}
