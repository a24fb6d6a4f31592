using UnityEngine;

/// <summary>
/// The enemy lessons of Stage005, on the pattern of TutorialManager: RequestLesson shows the
/// current lesson's message on the next Update, and OnWindowPressed moves the lesson forward.
/// </summary>
public class TutorialManagerPhase2 : EL_Singleton<TutorialManagerPhase2>
{
    /// <summary>
    /// Declaration order matters, because SetNext advances by adding 1 to the enum value.
    /// </summary>
    public enum Lesson2
    {
        L91_AppearEnemy,
        L92_DefeatEnemy,
        Fin
    }

    public static bool isTutorial = false;

    public static Lesson2 currentLesson;

    public TutorialMessageWindow messageWindow;

    public EX2D_Button guard;

    const string TUTORIAL_FINISHED = "Tutorial2Finished";

    private static bool requestNextFlag;

    protected override void Initialize()
    {
        // A missing key reads as 0, so a fresh install plays these lessons too.
        isTutorial = (PlayerPrefs.GetInt(TUTORIAL_FINISHED, 0) == 0);
        currentLesson = Lesson2.L91_AppearEnemy;
        requestNextFlag = false;
    }

    private void Start()
    {
        // Once the lessons are finished this object is not needed any more.
        if (!isTutorial) {
            GameObject.Destroy(gameObject);
            return;
        }

        messageWindow.gameObject.SetActiveRecursively(false);
        guard.ButtonEnable = false;
        guard.gameObject.SetActiveRecursively(false);
    }

    public static bool IsTutorial()
    {
        return isTutorial;
    }

    public static bool IsCurrent(Lesson2 phaseNo)
    {
        if (!isTutorial) {
            return false;
        }

        return (currentLesson == phaseNo);
    }

    /// <summary>
    /// Outside the tutorial this is Fin, whatever value currentLesson still holds.
    /// </summary>
    public static Lesson2 GetCurrentLesson()
    {
        if (!isTutorial) {
            return Lesson2.Fin;
        }

        return currentLesson;
    }

    public static void SetNext()
    {
        currentLesson = currentLesson + 1;
    }

    public void loadTexture()
    {
        DynamicTextureLoader.LoadTexture("GUI_Tutorial");
    }

    /// <summary>
    /// The lesson's message is shown on the next Update, not during this call.
    /// </summary>
    public static void RequestLesson()
    {
        requestNextFlag = true;
    }

    private void Update()
    {
        if (!requestNextFlag) {
            return;
        }

        switch (currentLesson)
        {
            case Lesson2.L91_AppearEnemy:
            PauseEventController.GetInstance().pauseModelAnimations(true);
            ShowMessage(GameString.GetString("TUTORIAL_MSG17"));
            break;

            case Lesson2.L92_DefeatEnemy:
            ShowMessage(GameString.GetString("TUTORIAL_MSG18"));
            break;
        }

        requestNextFlag = false;
    }

    private void ShowMessage(string text)
    {
        messageWindow.SetText(text);
        messageWindow.gameObject.transform.localScale = new Vector3(0, 0, 1);
        messageWindow.gameObject.SetActiveRecursively(true);
        iTween.ScaleTo(messageWindow.gameObject, iTween.Hash("scale",     new Vector3(  1,  1, 1),
                                                          "time",         0.25f,
                                                          "looptype",     iTween.LoopType.none,
                                                          "easetype",     iTween.EaseType.easeInExpo));

        // Taps go to the lesson while its message is showing.
        guard.gameObject.SetActiveRecursively(true);
        guard.ButtonEnable = true;
    }

    private void HideMessage()
    {
        messageWindow.gameObject.SetActiveRecursively(false);
        guard.ButtonEnable = false;
        guard.gameObject.SetActiveRecursively(false);

        SoundPool.PlaySE("SE00_OK");
    }

    public void FinishTutorial()
    {
        isTutorial = false;
        PlayerPrefs.SetInt(TUTORIAL_FINISHED, 1);
        PlayerPrefs.Save();

        DynamicTextureLoader.UnloadTexture("GUI_Tutorial");

        if (gameObject != null) {
            GameObject.Destroy(gameObject);
        }
    }

    public void OnWindowPressed(EX2D_Button iButton)
    {
        // Only taps from the window's tap area or the guard move the lesson on.
        if (iButton.name != "TapArea" && iButton.name != "TapGuard") {
            return;
        }

        switch (currentLesson)
        {
            case Lesson2.L91_AppearEnemy:
            PauseEventController.GetInstance().pauseModelAnimations(false);
            HideMessage();
            SetNext();
            break;

            case Lesson2.L92_DefeatEnemy:
            PauseEventController.GetInstance().pauseModelAnimations(false);
            HideMessage();
            FinishTutorial();
            break;
        }
    }
}
