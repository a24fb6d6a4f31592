/*
 * Shows a detail popup for one animal type taken from the payload given to Open. It spawns that
 * type's room prefab, fills the localized labels and marks which of the five furniture items are
 * collected. The male and female models are spawned only when each is collected, and the labels
 * and lock icons follow those two states. Tapping a model's detector plays its happy animation, a
 * horizontal drag turns it in 15-degree steps, and OnClosed releases the models, room and textures
 * before re-enabling the parent collection menu.
 */
using UnityEngine;
using System;
using System.Collections;

public class Popup_AnimalInfo : EX2D_GUIController {

    /// <summary>
    /// Open requires payloadObject to be of this type; the as-cast gives null for anything else,
    /// and reading animalTypeID would then throw.
    /// </summary>
    public class AnimalInfoPayload : UnityEngine.Object {
        public string animalTypeID;
    }

	private Vector3 outerPos = new Vector3(800, 0, 0);
	public Menu_Collection parent;

    public exSpriteFont Title0;
    public exSpriteFont Title1;
    public exSpriteFont SizeLabel;
    public exSpriteFont FoodLabel;
    public exSpriteFont SpecLabel;
    public exSprite[] Furnitures = new exSprite[5];
    /// <summary>
    /// Lock icons for the size, food and spec labels, in that order; Open uses indices 0, 1 and 2.
    /// </summary>
    public exSprite[] lockIcons;

    private string animalTypeID;

    private CharacterWrapper maleWrapper;
    private CharacterWrapper femaleWrapper;
    private string maleID = string.Empty;
    private string femaleID = string.Empty;

    public exSpriteFont furnitureCountLabel;

    private UnityEngine.Object roomPrefab;
    private GameObject roomInstance;
    private FurnitureSet currentSet;

    private string currentAnimalName;


    public string GetCurrentAnimalName() {
        return this.currentAnimalName;
    }

    public override void Open(string animationName)
    {
        // The parent collection menu loses input from here until OnClosed, after its cleanup,
        // gives it back.
        this.parent.ControllerEnabled = false;

        DynamicTextureLoader.LoadTexture("GUI_Collection");

        base.Open(animationName);

        AnimalInfoPayload payload = this.payloadObject as AnimalInfoPayload;
        this.animalTypeID = payload.animalTypeID;

        // Load model and data start
        ArrayList stateArray = EL_Singleton<FurnitureCollectionState>.GetInstance().getFurnitureStateByAnimType(animalTypeID);

        // The prefab path is built from the type ID, so T03 would load Prefabs/Room/Room_T03; the
        // instance is made a child of this popup, so it moves with the slide animation.
        this.roomPrefab = Resources.Load(string.Format("Prefabs/Room/Room_{0}", animalTypeID));
        this.roomInstance = Instantiate(roomPrefab) as GameObject;
        this.roomInstance.transform.parent = this.gameObject.transform;
        this.roomInstance.transform.localPosition = new Vector3(-3.5f, 39, -10);
        this.roomInstance.transform.localScale = new Vector3(1.2f, 1.23f, 1.0f);

        string name = GameString.GetString(string.Format("TYPE_NAME_{0}", this.animalTypeID));
        this.currentAnimalName = name;

        // GUI_COLLECTION_FORMAT is used as a string.Format pattern with the animal name as
        // argument {0}, and Title1 is cleared.
        string format = GameString.GetString("GUI_COLLECTION_FORMAT");
        this.Title0.text = string.Format(format, name);
        this.Title1.text = string.Empty;

        this.SizeLabel.text = GameString.GetString(string.Format("TYPE_SIZE_{0}", this.animalTypeID));
        this.FoodLabel.text = GameString.GetString(string.Format("TYPE_FOOD_{0}", this.animalTypeID));
        this.SpecLabel.text = GameString.GetString(string.Format("TYPE_SPEC_{0}", this.animalTypeID));

        // The room prefab must carry a FurnitureSet. It also supplies the model positions and
        // scales used below, and OnClosed unloads the texture loaded here.
        FurnitureSet set = this.roomInstance.GetComponent<FurnitureSet>();
        this.currentSet = set;
        set.LoadTexture();

        // stateArray must hold at least five int states. Index i toggles Furnitures[i] and
        // FurnitureSet.Type i and adds to the count; for example, GET, other, GET, GET, other
        // shows 3.
        int openedFurnitureCount = 0;
        for (int index = 0; index < 5; index++) {
            // COLLECTIONSTATE_GET means unlocked; any other value counts as locked.
            bool stateOpened = (int)stateArray[index] == CollectionStateConstant.COLLECTIONSTATE_GET;
            this.Furnitures[index].enabled = stateOpened;
            set.SetState((FurnitureSet.Type)index, stateOpened);
            if (stateOpened) openedFurnitureCount ++;
        }

        this.furnitureCountLabel.text = openedFurnitureCount.ToString();

        // Gender 0 is read as male and 1 as female. Male unlocks the size label, female unlocks
        // food, and spec needs both, with each lock icon showing exactly when its label is hidden.
        bool statMale = EL_Singleton<CharacterCollectionState>.GetInstance().getCharacterStateByAnimTypeAndGender(animalTypeID, 0) == CollectionStateConstant.COLLECTIONSTATE_GET;
        bool statFemale = EL_Singleton<CharacterCollectionState>.GetInstance().getCharacterStateByAnimTypeAndGender(animalTypeID, 1) == CollectionStateConstant.COLLECTIONSTATE_GET;

        this.SizeLabel.enabled = statMale;
        this.lockIcons[0].enabled = !statMale;

        this.FoodLabel.enabled = statFemale;
        this.lockIcons[1].enabled = !statFemale;

        this.SpecLabel.enabled = (statMale  == true && statFemale == true);
        this.lockIcons[2].enabled = (statMale == false || statFemale == false);

        // The type ID becomes a number by deleting every T, so T03 gives 03 and then 3. If parsing
        // fails, TryParse leaves 0, and the IDs below become C000 and C001.
        string copiedAnimalTypeID = animalTypeID.Replace("T", string.Empty);
        int extractAnimalNumber = -1;
        int.TryParse(copiedAnimalTypeID, out extractAnimalNumber);

        //Load Male Model
        if(statMale)
        {
            GameObject malePocket = new GameObject("MaleModel");
            malePocket.AddComponent<CharacterWrapper>();
            CharacterWrapper maleScript = malePocket.GetComponent<CharacterWrapper>();
            this.maleWrapper = maleScript;

            // The male character ID is twice the animal number, zero-padded to three digits:
            // animal 3 gives C006, and the female below takes the next odd number, C007.
            string maleCharID = string.Format("C{0:D3}", extractAnimalNumber*2);
            this.maleID = maleCharID;
            EL_Singleton<MainCharacterController>.GetInstance().loadCharacter(maleCharID, maleScript);
            malePocket.layer = 8;
            
            // Child object's layer should be setted after above initialization
            Transform[] maleObjs = malePocket.GetComponentsInChildren<Transform>();
            foreach (Transform t in maleObjs) {
                t.gameObject.layer = 8;
            }

            // The model is parented only after loading and the layer pass, then placed at the male
            // position and scale that the room's FurnitureSet provides.
            malePocket.transform.parent = this.gameObject.transform;
            malePocket.transform.localPosition = set.malePosition;
            malePocket.transform.localScale = set.maleScale;
        }

        //Load Female Model
        if (statFemale)
        {
            GameObject femalePocket = new GameObject("FemaleModel");
            femalePocket.AddComponent<CharacterWrapper>();
            CharacterWrapper femaleScript = femalePocket.GetComponent<CharacterWrapper>();
            this.femaleWrapper = femaleScript;

            string femaleCharID = string.Format("C{0:D3}", extractAnimalNumber*2+1);
            this.femaleID = femaleCharID;
            EL_Singleton<MainCharacterController>.GetInstance().loadCharacter(femaleCharID, femaleScript);
            femalePocket.layer = 8;

            // Child object's layer should be setted after above initialization
            Transform[] femaleObjs = femalePocket.GetComponentsInChildren<Transform>();
            foreach (Transform t in femaleObjs) {
                t.gameObject.layer = 8;
            }

            femalePocket.transform.parent = this.gameObject.transform;
            femalePocket.transform.localPosition = set.femalePosition;
            femalePocket.transform.localScale = set.femaleScale;
        }
    }

    public override void Close(string animationName) {
        base.Close(animationName);
    }

    protected override void AssignLocalizedStrings()
    {

    }

    protected override void PlayOpenAnimation(string animationName)
    {
        base.PlayOpenAnimation(animationName);

        // Position is reset to zero first. For Default, the popup then jumps to outerPos, 800
        // units right, and slides back to zero in 0.4 s, calling OnOpened by name on arrival;
        // other names leave it at zero and never call OnOpened from here.
        this.gameObject.transform.localPosition = Vector3.zero;

        if (animationName.Equals("Default"))
        {
            this.gameObject.transform.localPosition = outerPos;
            iTween.MoveTo(this.gameObject, iTween.Hash("position", Vector3.zero, "islocal", true, "time", 0.4f, "looptype", iTween.LoopType.none, "easetype", iTween.EaseType.easeOutCubic,
                                                       "oncompletetarget", this.gameObject, "oncomplete", "OnOpened"));
        }
    }

    public override void OnOpened()
    {
        base.OnOpened();

        bool	bonus;
        // When checkAndSaveCompleteOpenedState returns true for this type, the bonus popup opens
        // and the parent's shuttle bonus notice is hidden.
        bonus = EL_Singleton<CollectionCompleteState> . GetInstance().checkAndSaveCompleteOpenedState(this.animalTypeID);
        if( bonus == true )
        {
            GUIManager.OpenPopup("Popup_CompleteBonus", "Default");
            this.parent.shuttleCtrl.HideBonusNotify();
        }

        if (TutorialManager.IsCurrent (TutorialManager.Lesson.L73_MessDesc1)) {
            TutorialManager.RequestLesson ();
        }
    }

    protected override void PlayCloseAnimation(string animationName)
    {
        base.PlayCloseAnimation(animationName);

        // Slides back to outerPos in 0.4 s whatever animationName is, calling OnClosed by name on
        // arrival.
        iTween.MoveTo(this.gameObject, iTween.Hash("position", outerPos, "islocal", true, "time", 0.4f, "looptype", iTween.LoopType.none, "easetype", iTween.EaseType.easeOutCubic,
                                                   "oncompletetarget", this.gameObject, "oncomplete", "OnClosed"));
    }

    public override void OnClosed()
    {
        // Undoes Open: unloads whichever models were loaded, the FurnitureSet texture, the room
        // instance and the GUI_Collection texture, then unloads unused assets. currentSet is
        // dereferenced, so Open must have run first.
        this.maleID = string.Empty;
        this.femaleID = string.Empty;

        if (this.maleWrapper != null) {
            this.maleWrapper.unloadCharacter();
        }
        if (this.femaleWrapper != null)
        {
            this.femaleWrapper.unloadCharacter();
        }
        this.maleWrapper = null;
        this.femaleWrapper = null;

        this.currentSet.UnloadTexture();
        this.currentSet = null;
        Destroy(this.roomInstance);
        this.roomInstance = null;
        this.roomPrefab = null;

        DynamicTextureLoader.UnloadTexture("GUI_Collection");

        Resources.UnloadUnusedAssets();

        this.parent.ControllerEnabled = true;

        base.OnClosed();
    }

    public override void OnButtonPressed(EX2D_Button iButton)
    {
        switch (iButton.name) {
            case "ButtonBack": {

                // Back is ignored during the three L73 message lessons, so the popup stays open
                // while they run.
                if (TutorialManager.IsCurrent(TutorialManager.Lesson.L73_MessDesc1) ||
                    TutorialManager.IsCurrent(TutorialManager.Lesson.L73_MessDesc2) ||
                    TutorialManager.IsCurrent(TutorialManager.Lesson.L73_MessDesc3))
                    return;

                SoundPool.PlaySE("SE01_CANCEL");
                this.ControllerEnabled = false;
                this.Close("Default");
            }break;

            case "SwipeDetectorM": {
                    // A detector press acts only when OnTouchEnded has marked the touch as a tap,
                    // so a drag that turned a model does not also play the animation.
                    if (this.isDetectorTouched) {
                        ShowAnimalAnimation(true);
                    }
                } break;

            case "SwipeDetectorF": {
                    if (this.isDetectorTouched) {
                        ShowAnimalAnimation(false);
                    }
                } break;

            default:
                break;
        }
    }

    #region Drag Rotate Method
    private bool isDetectorStarted = false;
    private Vector3 swipeStartPos;
    private bool isRotateStarted = false;
    private bool isDetectorTouched = false;
    private bool isRotateTargetMale = false;

    protected override bool OnTouchBegan()
    {
        // Only touches that begin on SwipeDetectorF or SwipeDetectorM start a swipe and choose the
        // target model; every touch clears the tap flag.
        if (this.mBeginInputButton.Equals("SwipeDetectorF") || this.mBeginInputButton.Equals("SwipeDetectorM")) {
            this.isDetectorStarted = true;
            this.swipeStartPos = this.mBeginInputPosition;

            this.isRotateTargetMale = this.mBeginInputButton.Equals("SwipeDetectorM");
        }

        this.isDetectorTouched = false;

        return true;
    }

    protected override bool OnTouchMoved()
    {
        // Only horizontal travel from the last reference point counts. Each time it reaches 3
        // units, the target model turns 15 degrees about y, with leftward movement adding and
        // rightward subtracting, and the reference moves to the current point. Example: a
        // reference at x 100 and input at 96 give -4, so the model turns +15 degrees and the new
        // reference is 96.
        Vector3 diff = this.mPrevInputPosition - this.swipeStartPos;
        
        float moved = diff.x;

        if (Mathf.Abs(moved) >= 3.0f && this.isDetectorStarted) {
            this.isRotateStarted = true;

            if (this.isRotateTargetMale && this.maleWrapper != null) {
                Vector3 rotation = this.maleWrapper.gameObject.transform.localEulerAngles;

                if (moved < 0) rotation.y += 15;
                else rotation.y -= 15;

                this.maleWrapper.gameObject.transform.localRotation = Quaternion.Euler(rotation);
            }

            if (!this.isRotateTargetMale && this.femaleWrapper != null) {
                Vector3 rotation = this.femaleWrapper.gameObject.transform.localEulerAngles;

                if (moved < 0) rotation.y += 15;
                else rotation.y -= 15;

                this.femaleWrapper.gameObject.transform.localRotation = Quaternion.Euler(rotation);
            }

            this.swipeStartPos = this.mPrevInputPosition;
        }

        return true;
    }

    protected override bool OnTouchEnded()
    {
        // A touch counts as a tap when it ends within 3 units horizontally of the reference point
        // and no rotation step happened; the swipe state is then reset for the next touch.
        float diff = Mathf.Abs(this.mPrevInputPosition.x - this.swipeStartPos.x);

        if (diff < 3.0f && !this.isRotateStarted) {
            this.isDetectorTouched = true;
        }

        this.isDetectorStarted = false;
        this.isRotateStarted = false;
        this.swipeStartPos = Vector3.zero;

        return true;
    }
    #endregion

    public void ShowAnimals(bool flag) {
        if (this.maleWrapper != null) {
            this.maleWrapper.gameObject.SetActiveRecursively(flag);
        }

        if (this.femaleWrapper != null) {
            this.femaleWrapper.gameObject.SetActiveRecursively(flag);
        }
    }

    private void ShowAnimalAnimation(bool maleAction) {
        if (maleAction && this.maleWrapper != null) {
            this.maleWrapper.happyToWait();
        }

        if (!maleAction && this.femaleWrapper != null) {
            this.femaleWrapper.happyToWait();
        }
    }
}
