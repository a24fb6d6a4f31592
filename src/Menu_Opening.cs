/*
 * Plays the opening sequence as a chain of callbacks. Each message box names the next step as its
 * finish method, timed iTween moves act as delays, and fader midpoints hand over to the next
 * stage. After two messages and a background zoom, a cloud fade swaps the background for an
 * instantiated OpeningController, and two more messages follow. OnOpeningAnimationEnd starts a
 * persona fade whose midpoint closes this menu and opens the title menu. A tap can skip to that
 * end only when the PlayerPrefs flag saved by Close records an earlier play; isSkipped stops the
 * timed steps once the ending has begun.
 */
using UnityEngine;

// オープニング演出
public class Menu_Opening : EX2D_GUIController {

    /// <summary>
    /// PlayerPrefs key that stores 1 once the opening has been closed at least once.
    /// </summary>
    private const string OPENING_PLAYED_ONCE = "OPENING_PLAYED_ONCE";

    public MessagingSystem[] messages;
    public GameObject BackgroundObject;
    public OpeningController openingPrefab;
    private OpeningController openingObject;
    public Camera mainGameCamera;

    /// <summary>
    /// Whichever fader was created last; both fader helpers overwrite it, and OnOpeningEnd and
    /// OnDestroyFader use it.
    /// </summary>
    private GameObject p4Fader;

    // 一度でもオープニングを再生したか
    private int isPlayedOnce = 0;

    /// <summary>
    /// Set when the ending fade begins; it blocks a second skip and the pending cloud fade.
    /// </summary>
    private bool isSkipped = false;

    public override void Open(string animationName) {
        SoundPool.StopBGM();
        SoundPool.PlayBGM("BGM06");
        DynamicTextureLoader.LoadTexture("OpeningEnding");
        base.Open(animationName);
        // The title menu's controller stays disabled while the opening plays, and Close turns it
        // back on.
        GUIManager.GetTitleMenu().ControllerEnabled = false;
        isSkipped = false;
        // Read on each open, before this play sets the flag, so the first run can't be skipped.
        isPlayedOnce = PlayerPrefs.GetInt(OPENING_PLAYED_ONCE, 0);
    }

    public override void Close(string animationName) {
        base.Close(animationName);
        GUIManager.GetTitleMenu().ControllerEnabled = true;
        // Saved at once so the flag persists across launches.
        PlayerPrefs.SetInt(OPENING_PLAYED_ONCE, 1);
        PlayerPrefs.Save();
    }

    protected override void AssignLocalizedStrings() {
        // Each message box has five slots; slots with no text are set to empty strings rather than
        // left as they were.
        messages[0].messageDataList[0] = GameString.GetString("OPENINGSCENE00_00");
        messages[0].messageDataList[1] = GameString.GetString("OPENINGSCENE00_01");
        messages[0].messageDataList[2] = GameString.GetString("OPENINGSCENE00_02");
        messages[0].messageDataList[3] = "";
        messages[0].messageDataList[4] = "";
        messages[1].messageDataList[0] = GameString.GetString("OPENINGSCENE01_00");
        messages[1].messageDataList[1] = GameString.GetString("OPENINGSCENE01_01");
        messages[1].messageDataList[2] = GameString.GetString("OPENINGSCENE01_02");
        messages[1].messageDataList[3] = GameString.GetString("OPENINGSCENE01_03");
        messages[1].messageDataList[4] = GameString.GetString("OPENINGSCENE01_04");
        messages[2].messageDataList[0] = GameString.GetString("OPENINGSCENE02_00");
        messages[2].messageDataList[1] = GameString.GetString("OPENINGSCENE02_01");
        messages[2].messageDataList[2] = "";
        messages[2].messageDataList[3] = "";
        messages[2].messageDataList[4] = "";
        messages[3].messageDataList[0] = GameString.GetString("OPENINGSCENE03_00");
        messages[3].messageDataList[1] = GameString.GetString("OPENINGSCENE03_01");
        messages[3].messageDataList[2] = "";
        messages[3].messageDataList[3] = "";
        messages[3].messageDataList[4] = "";
    }

    protected override void PlayOpenAnimation(string animationName) {
        base.PlayOpenAnimation(animationName);
        gameObject.transform.localPosition = Vector3.zero;
        if (animationName.Equals("Default")){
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
        // The sequence begins only after the scale-up tween finishes, and only the "Default" open
        // animation schedules that call.
        startOpening();
    }

    private void startOpening() {
        // When messages[0] finishes it calls startOpeningMessage2 on this object by name; the
        // other three boxes are hidden first.
        messages[0].finishMethodObject = gameObject;
        messages[0].finishMethodName = "startOpeningMessage2";
        messages[0].enableMessage(1f);
        messages[1].disableMessage();
        messages[2].disableMessage();
        messages[3].disableMessage();
    }

    private void startOpeningMessage2() {
        messages[0].disableMessage();
        messages[1].finishMethodObject = gameObject;
        messages[1].finishMethodName = "startBackgroundZoom";
        messages[1].enableMessage(0.5f);
    }

    private void startBackgroundZoom() {
        // The zoom and the move both run for 3 s, and the separate 2 s timer below fires
        // startFader4Animation while they are still easing.
        iTween.ScaleTo(this.BackgroundObject, iTween.Hash(
                                                "scale", new Vector3(2,2,2),
                                                "time", 3f,
                                                "easetype", iTween.EaseType.easeInOutQuad));
        iTween.MoveTo(this.BackgroundObject, iTween.Hash(
                                                "position", new Vector3(0,-250,0),
                                                "islocal", true,
                                                "easetype", iTween.EaseType.easeInOutQuad,
                                                "time", 3f));
        // 待ち時間として使う
        iTween.MoveTo(gameObject, iTween.Hash(
                                                "time", 2f,
                                                "oncompletetarget", gameObject,
                                                "oncomplete", "startFader4Animation"));
    }

    private void startFader4Animation() {
        // A skip during the 2 s wait has already begun the ending fade, so the cloud fade must not
        // start over it.
        if (isSkipped) {
            return;
        }
        messages[1].disableMessage();
        DisplayCloudFader("startOpeningAnimation", "OnDestroyFader");
        // Re-enabled by OnDestroyFader when the cloud fader finishes.
        ControllerEnabled = false;
    }

    private void startOpeningAnimation() {
        // The background is hidden from here on, so its texture is released at the fade's
        // midpoint, behind the clouds.
        DynamicTextureLoader.UnloadTexture("OpeningEnding");
        openingObject = Instantiate(openingPrefab) as OpeningController;
        openingObject.mainCamera = mainGameCamera;
        openingObject.startOpening();
        this.BackgroundObject.SetActiveRecursively(false);
        // A 15 s timer before the next message, while the opening animation plays.
        iTween.MoveTo(gameObject, iTween.Hash(
                                                "time", 15f,
                                                "oncompletetarget", gameObject,
                                                "oncomplete", "startJijiMessage"));
    }

    private void startJijiMessage() {
        messages[2].finishMethodObject = gameObject;
        messages[2].finishMethodName = "displayJiji2ndMessage";
        messages[2].enableMessage(0.5f);
    }

    private void displayJiji2ndMessage() {
        messages[2].disableMessage();
        // No finish method is set for messages[3] here; the sequence ends through
        // OnOpeningAnimationEnd.
        messages[3].enableMessage(0.5f);
    }

    public void OnOpeningAnimationEnd() {
        // Set before the fade so that startFader4Animation and further taps do nothing.
        isSkipped = true;
        messages[3].disableMessage();
        // OnOpeningEnd runs at the midpoint; OnFinishOpening is called on the title menu's object
        // at the end.
        DisplayPersonaFader("OnOpeningEnd", "OnFinishOpening");
    }

    public void OnOpeningEnd() {
        // Moved under the title menu so the fader stays in the hierarchy after this menu closes
        // and keeps covering the screen while the title menu opens.
        p4Fader.transform.parent = GUIManager.GetTitleMenu().transform;
        p4Fader.transform.localPosition = new Vector3(0,0,-200);
        GUIManager.CloseOpening();
        // The flag is set before OpenTitleMenu runs.
        GUIManager.GetTitleMenu().ManualControlFlag = true;
        GUIManager.OpenTitleMenu();
        // Null when the skip came before the cloud fade's midpoint created the opening object.
        if (openingObject != null) {
            openingObject.destroyAll();
        }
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
        // Released here too, for a skip that came before the cloud fade's midpoint.
        DynamicTextureLoader.UnloadTexture("OpeningEnding");
        base.OnClosed();
    }

    // EX2Dコールバック処理
    public override void OnButtonPressed(EX2D_Button iButton) {
        switch (iButton.name) {
        case "RayGuard":
            // Any tap disables the controller; on a first play this branch doesn't turn it back
            // on.
            ControllerEnabled = false;
            // 二回目以降はスキップできる
            if (isPlayedOnce > 0 && !isSkipped) {
                OnOpeningAnimationEnd();
            }
            break;
        }
    }

    public void DisplayCloudFader(string middleMethod, string finishMethod) {
        // Parented to this menu, with the midpoint and finish callbacks both aimed at this object.
        GameObject go = Instantiate(Resources.Load("Prefabs/GUI/Menu/CloudFader")) as GameObject;
        go.transform.parent = gameObject.transform;
        go.transform.localPosition = new Vector3(0,0,-280);
        p4Fader = go;
        CloudFader cf = go.GetComponent<CloudFader>();
        cf.MiddleCallBackClass = gameObject;
        cf.MiddleCallBackMethod = middleMethod;
        cf.FinishCallBackClass = gameObject;
        cf.FinishCallBackMethod = finishMethod;
        cf.StartFade();
    }

    public void DisplayPersonaFader(string middleMethod, string finishMethod) {
        GameObject go = Instantiate(Resources.Load("Prefabs/GUI/Menu/PersonaFader")) as GameObject;
        go.transform.parent = gameObject.transform;
        go.transform.localPosition = new Vector3(0,0,-280);
        p4Fader = go;
        PersonaFader sf = go.GetComponent<PersonaFader>();
        sf.MiddleCallBackClass = gameObject;
        sf.MiddleCallBackMethod = middleMethod;
        // The finish callback goes to the title menu because this menu has been closed by the time
        // the fade ends.
        sf.FinishCallBackClass = GUIManager.GetTitleMenu().gameObject;
        sf.FinishCallBackMethod = finishMethod;
        sf.StartFade();
    }

    /// <summary>
    /// Finish callback of the cloud fader: it restores taps and removes the fader.
    /// </summary>
    public void OnDestroyFader() {
        ControllerEnabled = true;
        if (p4Fader != null) {
            Destroy(p4Fader);
        }
    }

    /// <summary>
    /// Lets other code check whether the ending fade has begun.
    /// </summary>
    public bool checkIsSkipped() {
        return isSkipped;
    }
}
