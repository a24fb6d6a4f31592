/*
 * Shows a paged help screen of seven prefabs, "Prefabs/Help/Help0" to "Help6", that wrap around at
 * both ends. Opening slides the back button in, and when that slide ends OnOpened builds three
 * pages: the current one under ContentLocator[1], the next under [2] and the previous under [0]. A
 * button press or a horizontal swipe updates currentContentID and tweens two pages one slot over.
 * When that tween completes, all three pages are rebuilt around the new ID. The back button
 * destroys the pages and closes the screen, after which the texture is released and the title menu
 * restored.
 */
using UnityEngine;
using System.Collections.Generic;

public class Menu_Help : EX2D_GUIController {

    /// <summary>
    /// Resting local position of the back button; with ButtonBackOffset added it starts and ends
    /// off to the left, at (-355, 435, -10).
    /// </summary>
    private Vector3 ButtonBackPos = new Vector3(-205,435,-10);
    private Vector3 ButtonBackOffset = new Vector3(-150,0,0);

	public GameObject ButtonBack;
	public GameObject ButtonRight;
	public GameObject ButtonLeft;
	
	/// <summary>
	/// Three slots: index 0 holds the previous page, 1 the visible page and 2 the next page;
	/// MovePrev and MoveNext tween pages to these slots' world positions.
	/// </summary>
	public GameObject[] ContentLocator = new GameObject[3];
	
	public exSpriteFont PageNumber;
	
	/// <summary>
	/// Zero-based page shown, kept in 0..HELP_MAX-1 by the wrapping in IncreaseID and DecreaseID.
	/// </summary>
	private int currentContentID = 0;
	
	/// <summary>
	/// LoadContents fills this in the fixed order current, next, previous; MovePrev and MoveNext
	/// index by that order, and an empty list means no pages are loaded.
	/// </summary>
	private List<GameObject> scrollElements = new List<GameObject>();
	
	private const int HELP_MAX = 7;

    /// <summary>
    /// Set when a touch begins on the swipe detector; cleared once a swipe fires or the touch ends.
    /// </summary>
    private bool isSwipeDetectorBegan = false;

    /// <summary>
    /// Keeps one touch to a single page turn: after the first swipe, further movement is ignored
    /// until the next touch begins.
    /// </summary>
    private bool isSwipeExecuted = false;

    private Vector3 detectBeganPos = new Vector3();
	
	public override void Open(string animationName) {
		// Hidden until OnOpened has loaded the pages and set its text.
		PageNumber.enabled = false;
        DynamicTextureLoader.LoadTexture("GUI_Help0");
		base.Open (animationName);
	}
	
	public override void Close(string animationName) {
		base.Close (animationName);
	}


    protected override void AssignLocalizedStrings() {
    }

    // オープンアニメーションを再生する
    protected override void PlayOpenAnimation(string animationName) {
        base.PlayOpenAnimation(animationName);
        gameObject.transform.localPosition = Vector3.zero;
        // Only the "Default" animation slides the back button and schedules OnOpened, which the
        // tween calls by name on this object after 0.4 s.
        if (animationName.Equals("Default")){
            ButtonBack.transform.localPosition = ButtonBackPos + ButtonBackOffset;
            iTween.MoveTo(ButtonBack, iTween.Hash(
                                                "position", ButtonBackPos,
                                                "islocal", true,
                                                "time", 0.4f,
                                                "looptype", iTween.LoopType.none,
                                                "easetype", iTween.EaseType.easeOutCubic,
                                                "oncompletetarget", gameObject, 
                                                "oncomplete" , "OnOpened"));            
        }
    }

    // オープンして、演出済んだ後呼ばれる
    public override void OnOpened() {
        base.OnOpened();
        LoadContents();
        PageNumber.enabled = true;
    }

    protected override void PlayCloseAnimation(string animationName) {
        base.PlayCloseAnimation(animationName);
        if (animationName.Equals("Default")){
            iTween.MoveTo(ButtonBack, iTween.Hash(
                                                "position", ButtonBackPos + ButtonBackOffset,
                                                "islocal", true,
                                                "time", 0.4f,
                                                "looptype", iTween.LoopType.none,
                                                "easetype", iTween.EaseType.easeOutCubic,
                                                "oncompletetarget", gameObject, 
                                                "oncomplete" , "OnClosed"));
        }
    }

    // クローズして、演出済んだ後呼ばれる
    public override void OnClosed() {
        base.OnClosed();
        // Pairs the texture load in Open; UnloadUnusedAssets then frees assets nothing references
        // any more, such as the page prefabs whose instances UnloadContents destroyed.
        DynamicTextureLoader.UnloadTexture("GUI_Help0");
        Resources.UnloadUnusedAssets();
        GUIManager.RestoreTitleMenu();
    }

    private void LoadContents() {
        int current = currentContentID;
        // With HELP_MAX 7, page 0 gives next 1 and prev -1 + 7 = 6; page 6 gives next (6 + 1) % 7
        // = 0 and prev 5. Modulo is not used for prev because C# % of a negative number stays
        // negative.
        int next = (current + 1) % HELP_MAX;
        int prev = current - 1;
        if (prev < 0){
            prev = HELP_MAX + prev;
        }

        // Each page sits at its locator's origin, so all three rest exactly on their slots before
        // any tween moves them.
        GameObject currentGO = Instantiate(Resources.Load("Prefabs/Help/Help" + current)) as GameObject;
        currentGO.transform.parent = ContentLocator[1].transform;
        currentGO.transform.localPosition = new Vector3(0,0,0);
        scrollElements.Add (currentGO);

        GameObject nextGO = Instantiate(Resources.Load("Prefabs/Help/Help" + next)) as GameObject;
        nextGO.transform.parent = ContentLocator[2].transform;
        nextGO.transform.localPosition = new Vector3(0,0,0);
        scrollElements.Add (nextGO);

        GameObject prevGO = Instantiate(Resources.Load("Prefabs/Help/Help" + prev)) as GameObject;
        prevGO.transform.parent = ContentLocator[0].transform;
        prevGO.transform.localPosition = new Vector3(0,0,0);
        scrollElements.Add (prevGO);

        // Shown one-based: page ID 0 reads "1/7".
        PageNumber.text = (currentContentID + 1) + "/" + (HELP_MAX);
    }

    private void UnloadContents () {
        foreach (GameObject i in scrollElements) {
            // Entries may already be destroyed, which Unity's overloaded null check reports as
            // null.
            if (i != null) {
                Destroy (i);
            }
        }
        scrollElements.Clear ();
    }

    /// <summary>
    /// Called by name when the outgoing page's tween finishes; rebuilding around the new
    /// currentContentID puts fresh pages back on all three slots and replaces the two that were
    /// moved.
    /// </summary>
    private void ReloadContents () {
        UnloadContents ();
        LoadContents ();
    }

    protected override bool OnTouchBegan() {
        isSwipeDetectorBegan = false;
        isSwipeExecuted = false;

        Vector3 screenPos;

        // The first touch takes priority; the mouse position is used only when there is no touch.
        if (Input.touchCount > 0) {
            screenPos = Input.GetTouch(0).position;
        } else {
            screenPos = Input.mousePosition;
        }

        Ray ray = GUICamera.ScreenPointToRay(screenPos);
        RaycastHit hit;
        // Casts up to 1000 units against the GUI layers; only a hit on the object named
        // "HelpSwipeDetector" arms swipe tracking.
        if (Physics.Raycast(ray, out hit, 1000, GUILayerMask.value)) {
            GameObject hitObj = hit.collider.gameObject;
            if (hitObj != null && hitObj.name == "HelpSwipeDetector") {
                isSwipeDetectorBegan = true;
                if (Input.touchCount > 0) {
                    detectBeganPos = Input.GetTouch(0).position;
                } else {
                    detectBeganPos = Input.mousePosition;
                }
            }
        }

        return true;
    }

    protected override bool OnTouchMoved() {
        if (isSwipeDetectorBegan && !isSwipeExecuted) {
            Vector3 screenPos;
            
            if (Input.touchCount > 0) {
                screenPos = Input.GetTouch(0).position;
            } else {
                screenPos = Input.mousePosition;
            }

            // Start minus current, so a finger moving right gives a negative x.
            Vector3 deltaVector = detectBeganPos - screenPos;

            // A move of more than 30 pixels to the right turns back a page, and more than 30 to
            // the left turns forward. For example, starting at x 200 and moving to 240 gives -40
            // and calls DecreaseID; smaller moves do nothing yet.
            if (deltaVector.x < -30) {
                isSwipeDetectorBegan = false;
                this.DecreaseID();
                isSwipeExecuted = true;
            } else if (deltaVector.x > 30) {
                isSwipeDetectorBegan = false;
                isSwipeExecuted = true;
                this.IncreaseID();
            }
        }
        return true;
    }

    protected override bool OnTouchEnded() {
        // Returns false after a touch that turned a page and true otherwise, resetting both flags
        // either way.
        if (isSwipeExecuted) {
            isSwipeDetectorBegan = false;
            isSwipeExecuted = false;
            return false;
        } else {
            isSwipeDetectorBegan = false;
            isSwipeExecuted = false;
            return true;
        }
    }

    // 前にコンテンツをスクロール
    private void DecreaseID() {
        // Guards the indexing in MovePrev before LoadContents has run or after the back button has
        // emptied the list.
        if (scrollElements.Count == 0) {
            return;
        }
        currentContentID = currentContentID - 1;
        if (currentContentID < 0){
            currentContentID = HELP_MAX + currentContentID;
        }
		MovePrev();		
	}
	
	// 次にコンテンツをスクロール
	private void IncreaseID() {
        if (scrollElements.Count == 0) {
            return;
        }
		// Example: page 6 wraps to (6 + 1) % 7 = 0.
		currentContentID = (currentContentID + 1) % HELP_MAX;
		MoveNext();		
	}
	
	private void MovePrev() {
		// Going back, the visible page (index 0) slides to the next slot and the previous page
		// (index 2) slides into view over 0.3 s. Only the first tween triggers ReloadContents.
		iTween.MoveTo(scrollElements[0], iTween.Hash("position",ContentLocator[2].transform.position,
                                                     "time",0.3f, "loopType",iTween.LoopType.none,
												     "easetype",iTween.EaseType.easeOutExpo,
                                                     "oncompletetarget",gameObject,
                                                     "oncomplete","ReloadContents")
		);
		iTween.MoveTo(scrollElements[2], iTween.Hash("position",ContentLocator[1].transform.position,
                                                     "time",0.3f, "loopType",iTween.LoopType.none,
												     "easetype",iTween.EaseType.easeOutExpo)
		);
	}
	
	private	void MoveNext() {
		// Going forward, the visible page slides to the previous slot and the next page (index 1)
		// slides into view; again only the first tween triggers the reload.
		iTween.MoveTo(scrollElements[0], iTween.Hash("position",ContentLocator[0].transform.position,
                                                     "time",0.3f, "loopType",iTween.LoopType.none,
												     "easetype",iTween.EaseType.easeOutExpo,
                                                     "oncompletetarget",gameObject,
                                                     "oncomplete","ReloadContents")
		);
		iTween.MoveTo(scrollElements[1], iTween.Hash("position",ContentLocator[1].transform.position,
                                                     "time",0.3f, "loopType",iTween.LoopType.none, 
												     "easetype",iTween.EaseType.easeOutExpo)
		);
	}


    // EX2Dコールバック処理
    public override void OnButtonPressed(EX2D_Button iButton){

        switch (iButton.name) {
        case "ButtonRight":
            this.IncreaseID();
            break;

        case "ButtonLeft":
            this.DecreaseID();
            break;

        case "ButtonBack":
            // The controller is disabled first so that no further presses reach this menu during
            // the close. Pages are destroyed now, so later swipes find an empty list and return
            // early.
            ControllerEnabled = false;
            UnloadContents();
            SoundPool.PlaySE("SE01_CANCEL");
            Close("Default");
            break;
        }
    }

}
