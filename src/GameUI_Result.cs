/*
 * Runs the stage result screen. It slides in, plays a capsule-opening sequence for the first
 * received capsule id if there is one, then counts the score labels up with named iTween value
 * tweens, pops in a rank badge and counts up the total. After that it shows a bonus popup, plays
 * the shuttle walk sequence, or lets the player leave. Each step starts the next through iTween
 * "oncomplete" strings, so those method names must match exactly. The flags skipEnable,
 * skipExecuted and isBackEnable decide whether a tap skips the counting or leaves the screen.
 * Textures and instances loaded along the way are released in OnClosed, UnloadShuttleAnimResources
 * and DestroyFader.
 */
using System;
using UnityEngine;
using System.Text;

public class GameUI_Result : EX2D_GUIController
{
	/// <summary>
	/// PlayerPrefs key for the review check; checkReviewFlag reads it with default 0 and then
	/// writes 1.
	/// </summary>
	public const string REVIEWFLAG_STATE = "REVIEWFLAG";
	/// <summary>
	/// Open calls checkReviewFlag only when the current stage id equals this value.
	/// </summary>
	public const string REVIEWON_STAGEID = "Stage009";
	
	/// <summary>
	/// Value labels: the drum callbacks write value times progress into them, and SkipResult writes
	/// the final values directly.
	/// </summary>
	public exSpriteFont staminaBonusValueText;
	public exSpriteFont stageClearBonusValueText;
    public exSpriteFont interiorFoundBonusValueText;
    public exSpriteFont capsulGetBonusValueText;
    public exSpriteFont subTotalValueText;
    public exSpriteFont totalValueText;
	
	/// <summary>
	/// Caption labels, filled from GameString in AssignLocalizedStrings.
	/// </summary>
	public exSpriteFont localClearBonus;
	public exSpriteFont localStaminaBonus;
	public exSpriteFont localCapsuleBonus;
	public exSpriteFont localInteriorBonus;
	public exSpriteFont localSubTotal;
	public exSpriteFont localTotal;

    /// <summary>
    /// Created in StartScoreDrum from the prefab for the current rank, parented under resultGroup,
    /// and destroyed in OnClosed.
    /// </summary>
    private GameObject rankBadge = null;
    public GameObject resultGroup;
    
    //Capsule Animation
    private GameObject capsuleObject;
	/// <summary>
	/// "Get" logo made in LoadCapsuleResources; it stays hidden until OnCompleteCapsuleOpen shows
	/// it and plays its animation.
	/// </summary>
	private GameObject capsuleGetLogo;
    public GameObject capsuleGroup;
    public GameObject capsuleItemLocator;
    public GameObject capsuleLabelLocator;
    /// <summary>
    /// Item and label instances for the received capsule, parented under the two locators and
    /// destroyed in DestroyFader.
    /// </summary>
    private GameObject capsuleLabelInst;
    private GameObject capsuleItemInst;
	/// <summary>
	/// Set to "Room_" plus the character's animType only for ids that start with "Room";
	/// DestroyFader unloads that texture and resets the field to empty.
	/// </summary>
	private string capsuleSheetID;
    /// <summary>
    /// Twinkle effect created when the capsule lands and destroyed in DestroyFader.
    /// </summary>
    private GameObject capsuleTwinkles;
	
	//ShuttleAnimation
    public GameObject shuttleAnimGroup;
    public GameObject shuttleAnimLocator;
    public exSpriteFont shuttleAnimLabel;
    /// <summary>
    /// Shuttle sequence objects, created in LoadShuttleAnimResources and destroyed in
    /// UnloadShuttleAnimResources.
    /// </summary>
    private GameObject shuttleAnimBg;
    private GameObject naviObject;
    private GameObject missionCompleteLogo;

    /// <summary>
    /// Stays false until the results are final, whether by skip, by the end of the shuttle
    /// sequence, or because no shuttle plays; until then a Frame/RayGuard tap cannot leave the
    /// screen.
    /// </summary>
    private bool isBackEnable = false;
    
    /// <summary>
    /// Final scores cached from StageClearLogic in StartScoreDrum, so every drum callback and
    /// SkipResult show the same numbers.
    /// </summary>
    private int scrClear;
    private int scrStamina;
    private int scrCapsule;
    private int scrInterior;
    private int scrSubTotal;
    private int scrTotal;
    private int scrRank;
    /// <summary>
    /// skipEnable becomes true when the subtotal tween starts; skipExecuted is set by SkipResult
    /// and makes the later drum steps return at once.
    /// </summary>
    private bool skipEnable = false;
	private bool skipExecuted = false;
	
	/// <summary>
	/// Off-screen local position: the open slide starts here and the close slide ends here.
	/// </summary>
	private Vector3 outerPos = new Vector3(950, 0, 0);
	/// <summary>
	/// Rotation callbacks overwrite only z, so y stays at 180 during the capsule spin.
	/// </summary>
	private Vector3 capsuleEulerAngle = new Vector3(0, 180 , 0);
	private Vector3 itemEulerAngle = new Vector3(0, 0, 0);
	/// <summary>
	/// Holds the newest fader so the middle callbacks can reparent it and DestroyFader can remove
	/// it.
	/// </summary>
	private GameObject p4Fader;

	public override void Open(string animationName)
	{
		// Runs before base.Open so "Clone" objects left from an earlier result screen are gone
		// before anything new is built.
		this.clearCapsuleIcons();
		
		//update GUI manager 
		GUIManager.GetGameUI().ControllerEnabled = false;
		
		//Load optional components.
		DynamicTextureLoader.LoadTexture("GUI_Localize00");
		DynamicTextureLoader.LoadTexture("GUI_Result");
		DynamicTextureLoader.LoadTexture("Frame_M00");
		DynamicTextureLoader.LoadTexture("LOGOALL");
		
		
		//super call
		base.Open(animationName);
		
		//initialize instance variables.
		this.isBackEnable = false;
		// The local flag and the base back key both stay off until the sequence finishes.
		this.BackKeyEnabled = false;
		
		//Reset score texts.
		staminaBonusValueText.text = "0";
		stageClearBonusValueText.text = "0";
		interiorFoundBonusValueText.text = "0";
		capsulGetBonusValueText.text = "0";
		subTotalValueText.text = "0";
        totalValueText.text = "0";

		//Reset animation transform position
		capsuleGroup.transform.localPosition = new Vector3(950, 0, 0);
		resultGroup.transform.localPosition = new Vector3(950, 0, 0);
		shuttleAnimGroup.transform.localPosition = new Vector3(950, 0, 0);
		
		capsuleGroup.SetActiveRecursively(false);
		resultGroup.SetActiveRecursively(false);
		shuttleAnimGroup.SetActiveRecursively(false);

		// The review flag is touched only on this one stage.
		if (GameData.currentStageData.id == REVIEWON_STAGEID)
		{
			this.checkReviewFlag();
		}
	}

	public override void Close(string animationName)
	{
		//super call
		base.Close(animationName);
	}
	
	protected override void AssignLocalizedStrings()
	{
		localClearBonus.text = GameString.GetString("RESULT_CLEAR_BONUS");
		localStaminaBonus.text = GameString.GetString("RESULT_STAMINA_BONUS");
		localCapsuleBonus.text = GameString.GetString("RESULT_CAPSULE_BONUS");
		localInteriorBonus.text = GameString.GetString("RESULT_INTERIOR_BONUS");
		localSubTotal.text =  GameString.GetString("RESULT_TOTAL");
		localTotal.text = GameString.GetString("RESULT_GET_POINT");
	}
	
	/// <summary>
	/// Puts the root at zero, then for "Default" only moves it to outerPos and slides it back over
	/// 1.4 s. iTween calls OnOpened when the slide ends, so with any other name OnOpened is not
	/// triggered from here.
	/// </summary>
	protected override void PlayOpenAnimation(string animationName)
	{
		//super call
		base.PlayOpenAnimation(animationName);
		
		//update the transform position to default position
		this.gameObject.transform.localPosition = Vector3.zero;
		
		//custom animation per animation name.
		if (animationName.Equals("Default"))
		{
			this.gameObject.transform.localPosition = outerPos;
			iTween.MoveTo(this.gameObject, iTween.Hash(
			"position", Vector3.zero,
			"islocal", true,
			"time", 1.4f,
			"looptype", iTween.LoopType.none,
			"easetype", iTween.EaseType.easeOutCubic,
			"oncompletetarget", this.gameObject,
			"oncomplete", "OnOpened"
			));
		}
	}
	
	/// <summary>
	/// Chooses the first phase by the received capsule list. With one or more ids, the capsule
	/// sequence plays first and the result group arrives later through OnCompleteCapsuleOpen. With
	/// an empty list, the results appear at once.
	/// </summary>
	public override void OnOpened()
	{
		//super call
		base.OnOpened();
		
		if (GameData.recievedCapsulIdList.Count > 0)
		{
			this.capsuleGroup.SetActiveRecursively(true);
			this.resultGroup.SetActiveRecursively(false);
			this.shuttleAnimGroup.SetActiveRecursively(false);
			this.StartCapsuleEffect();
		} else 
		{
			this.resultGroup.transform.localPosition = Vector3.zero;
			this.capsuleGroup.SetActiveRecursively(false);
			this.resultGroup.SetActiveRecursively(true);
			this.shuttleAnimGroup.SetActiveRecursively(false);
			// Both drums start together here, each after a 1.0 s delay, so the four bonus values
			// and the subtotal count up at the same time.
			this.StartScoreDrum();
			this.StartSubTotalDrum();
		}
	}
	
	/// <summary>
	/// Slides the root back to outerPos over 0.4 s; iTween then calls OnClosed.
	/// </summary>
	protected override void PlayCloseAnimation(string animationName)
	{
		//super call
		base.PlayCloseAnimation(animationName);
		
		iTween.MoveTo(this.gameObject, iTween.Hash(
		"position", outerPos,
		"islocal", true,
		"time", 0.4f,
		"looptype", iTween.LoopType.none,
		"easetype", iTween.EaseType.easeOutCubic,
		"oncompletetarget", this.gameObject,
		"oncomplete", "OnClosed"
		));
	}
	
	/// <summary>
	/// Releases the capsule objects, the rank badge and the textures from Open and
	/// OnCompleteCapsuleAppear, and only then calls base.OnClosed.
	/// </summary>
	public override void OnClosed()
	{
		this.clearCapsuleIcons();
		
		if(this.capsuleObject != null)
		{
			Destroy(this.capsuleObject);
			this.capsuleObject = null;
		}
		
		if(this.capsuleGetLogo != null)
		{
			Destroy(this.capsuleGetLogo);
			this.capsuleGetLogo = null;
		}

		Destroy(rankBadge);
        rankBadge = null;
		
		//unload before called game ui.
		DynamicTextureLoader.UnloadTexture("Frame_M00");
		// Loaded in OnCompleteCapsuleAppear, so it was loaded only if a capsule was shown.
		DynamicTextureLoader.UnloadTexture(EffectController.EFFECTTEXTURE);
		DynamicTextureLoader.UnloadTexture("GUI_Result");
		DynamicTextureLoader.UnloadTexture("LOGOALL");
		
		//super call
		base.OnClosed();
	}
	
	/// <summary>
	/// Builds the capsule under capsuleGroup at scale 300 and puts its whole hierarchy on layer 8,
	/// then places the "Get" logo below it.
	/// </summary>
	private void LoadCapsuleResources()
	{
		this.capsuleObject = Instantiate(Resources.Load("Prefabs/Objects/Items/Capsul")) as GameObject;
		this.capsuleObject.transform.parent = capsuleGroup.transform;
		this.capsuleObject.transform.localPosition = new Vector3(0, 130, -100);
		this.capsuleObject.transform.localScale = new Vector3(300, 300, 1);
		
		Util.setLayerRecursively(this.capsuleObject, 8);
		
		this.capsuleGetLogo = Instantiate(Resources.Load("Prefabs/Result/Get")) as GameObject;
		this.capsuleGetLogo.transform.parent = capsuleGroup.transform;
		this.capsuleGetLogo.transform.localPosition = new Vector3(0, -235, -260);
	}
	
	/// <summary>
	/// The capsule starts at x 550 and moves to x 0 over 0.6 s. In the same 0.6 s a linear ValueTo
	/// turns its z angle from 0 to -360, one full turn. OnCompleteCapsuleAppear runs when it
	/// arrives.
	/// </summary>
	public void StartCapsuleEffect ()
	{
		this.LoadCapsuleResources();
		
		this.capsuleGroup.transform.localPosition = Vector3.zero;
		
		this.capsuleGetLogo.SetActiveRecursively(false);
		this.capsuleItemLocator.SetActiveRecursively(false);
		this.capsuleItemLocator.SetActiveRecursively(false);
		// Reset on each run because the rotation callback writes only z.
		capsuleEulerAngle = new Vector3(0, 180, 0);
		capsuleObject.transform.localPosition = new Vector3(550, 130, -100);
		
		//Start DownTime effect.
		iTween.MoveTo(this.capsuleObject, iTween.Hash(
		"position", new Vector3(0, 130, -100),
		"islocal", true,
		"time", 0.6f,
		"looptype", iTween.LoopType.none,
		"easetype", iTween.EaseType.easeOutSine,
		"oncomplete", "OnCompleteCapsuleAppear",
		"oncompletetarget", this.gameObject
		));

		iTween.ValueTo(this.capsuleObject, iTween.Hash(
		"from", 0d,
		"to", -360.0f,
		"time", 0.6f,
		"easetype", iTween.EaseType.linear,
		"onupdate", "OnCapsuleRotateChanged",
		"onupdatetarget", this.gameObject
		));
	}
	
	/// <summary>
	/// iTween calls this every frame of the spin; at half time val is -180, giving Euler(0, 180,
	/// -180).
	/// </summary>
	public void OnCapsuleRotateChanged(float val) {
		capsuleEulerAngle.z = val;
		capsuleObject.transform.localRotation = Quaternion.Euler(capsuleEulerAngle);
	}
	
	/// <summary>
	/// Replaces the flown-in capsule with the chest-open prefab, plays its animation and sound,
	/// then brings in the item for the first received id.
	/// </summary>
	public void OnCompleteCapsuleAppear ()
	{
		
		DynamicTextureLoader.LoadTexture(EffectController.EFFECTTEXTURE);
		
		capsuleTwinkles = Instantiate(Resources.Load("Prefabs/Result/Cap/CapsuleTwincles")) as GameObject;
		capsuleTwinkles.transform.parent = capsuleGroup.transform;
		capsuleTwinkles.transform.localPosition = Vector3.zero;
		
		
		if (this.capsuleObject != null)
		{
			// The flying capsule is destroyed before the field is reused, so only the chest
			// remains under capsuleGroup.
			Destroy(this.capsuleObject);
		}
		
		capsuleObject = Instantiate(Resources.Load("Prefabs/Result/ChestOpen")) as GameObject;
		capsuleObject.transform.parent = capsuleGroup.transform;
		capsuleObject.transform.localPosition = new Vector3(0, 130, -100);
		capsuleObject.GetComponent<Animation>().Play("chest_open");
		
		SoundPool.PlaySE("SE05_OPEN");
		
		capsuleItemLocator.SetActiveRecursively(true);
		// Only the first entry of the list is shown, even when more were received.
		string receivedId = (string)GameData.recievedCapsulIdList[0];
		bool isInterior = false;
		
		// An id starting with "Room" counts as interior: the label becomes "Interior" and a
		// texture sheet picked by the character's animType is loaded, so an animType of "A" loads
		// "Room_A".
		if (receivedId.StartsWith("Room"))
		{
			isInterior = true;
			string animation_type = GameData.currentCharacterData.animType;
			capsuleSheetID = "Room_" + animation_type;
			DynamicTextureLoader.LoadTexture(capsuleSheetID);
		}
		
		// string does not implement IFormattable, so ":D3" has no effect and the path is
		// "Prefabs/Result/Cap/" followed by the id unchanged.
		capsuleItemInst = Instantiate(Resources.Load(string.Format("Prefabs/Result/Cap/{0:D3}", receivedId))) as GameObject;
		capsuleItemInst.transform.parent = capsuleItemLocator.transform;
		capsuleItemInst.transform.localPosition = Vector3.zero;
		
		string labelName = isInterior ? "Interior" : "Item";
		capsuleLabelInst = Instantiate(Resources.Load("Prefabs/Result/Cap/" + labelName)) as GameObject;
		capsuleLabelInst.transform.parent = capsuleLabelLocator.transform;
		capsuleLabelInst.transform.localPosition = Vector3.zero;
		
		// The item starts at scale 0. After 1.2 s it grows to 1 over 1 s while the ValueTo below
		// spins it 0 to 360; the label slides in from x 650 after 1.4 s. Only the scale tween
		// calls OnCompleteCapsuleOpen.
		capsuleItemLocator.transform.localScale = new Vector3(0f, 0f, 1);
		
		iTween.ScaleTo(capsuleItemLocator, iTween.Hash(
		"scale", new Vector3(1f, 1f, 1f),
		"time", 1f,
		"delay", 1.2f,
		"looptype", iTween.LoopType.none,
		"easetype", iTween.EaseType.easeOutBack,
		"oncomplete", "OnCompleteCapsuleOpen",
		"oncompletetarget", this.gameObject
		));
		
		capsuleLabelLocator.SetActiveRecursively(true);
		capsuleLabelLocator.transform.localPosition = new Vector3(650, -100, -250);
		
		iTween.MoveTo(capsuleLabelLocator, iTween.Hash(
		"position", new Vector3(0, -100, -250),
		"islocal", true,
		"time", 0.5f,
		"delay", 1.4f,
		"looptype", iTween.LoopType.none,
		"easetype", iTween.EaseType.easeOutExpo
		));
		
		// Reset because OnCapsuleRotateValueChanged writes only z.
		itemEulerAngle = Vector3.zero;
		iTween.ValueTo(capsuleItemLocator, iTween.Hash(
		"from", 0,
		"to", 360.0f,
		"time", 1.0f,
		"delay", 1.2f,
		"easetype", iTween.EaseType.easeOutExpo,
		"onupdate", "OnCapsuleRotateValueChanged",
		"onupdatetarget", this.gameObject
		));
	}
	
	/// <summary>
	/// Per-frame spin of the item locator; at val 90 the rotation is Euler(0, 0, 90).
	/// </summary>
	public void OnCapsuleRotateValueChanged(float val) {
		itemEulerAngle.z = val;
		capsuleItemLocator.transform.localRotation = Quaternion.Euler(itemEulerAngle);
	}
	
	/// <summary>
	/// Hands over from capsule to results. After 1.5 s, capsuleGroup slides to x -950 while
	/// resultGroup slides from x 950 to 0 over the same 1.1 s, so one replaces the other. The
	/// result group's arrival starts the drums.
	/// </summary>
	public void OnCompleteCapsuleOpen()
	{
		iTween.MoveTo(capsuleGroup, iTween.Hash(
		"position", new Vector3(-950, 0, 0),
		"islocal", true,
		"time", 1.1f,
		"delay", 1.5f,
		"looptype", iTween.LoopType.none,
		"easetype", iTween.EaseType.easeOutSine
		));
		
		resultGroup.SetActiveRecursively(true);
		resultGroup.transform.localPosition = new Vector3(950, 0, 0);
		iTween.MoveTo(resultGroup, iTween.Hash(
		"position", Vector3.zero,
		"islocal", true,
		"time", 1.1f,
		"delay", 1.5f,
		"looptype", iTween.LoopType.none,
		"easetype", iTween.EaseType.easeOutSine,
		"oncomplete", "OnCompleteResultIn",
		"oncompletetarget", this.gameObject
		));
		
		// The logo animation plays at once, during the 1.5 s before the groups move.
		capsuleGetLogo.SetActiveRecursively(true);
		capsuleGetLogo.GetComponent<Animation>().Play("Take 001");
	}
	
	/// <summary>
	/// Same drum start as the capsule-free path in OnOpened, reached once the result group has slid
	/// in.
	/// </summary>
	public void OnCompleteResultIn ()
	{
		StartScoreDrum();
		StartSubTotalDrum();
	}
	
	/// <summary>
	/// Same handoff as the capsule step: the results leave to x -950 while the shuttle group comes
	/// in from x 1050, both after 1.5 s over 1.1 s. Resources load first so the group carries them
	/// in, and StartShuttleAnimEffect runs on arrival.
	/// </summary>
	private void OnCompleteResultGroup ()
    {
        iTween.MoveTo(resultGroup, iTween.Hash(
		"position", new Vector3(-950, 0, 0),
		"islocal", true,
		"time", 1.1f,
		"delay", 1.5f,
		"looptype", iTween.LoopType.none,
		"easetype", iTween.EaseType.easeOutSine
			)); 

        this.InitializeShuttleAnimEffect();

        shuttleAnimGroup.transform.localPosition = new Vector3(1050, 0, 0);

        iTween.MoveTo(shuttleAnimGroup, iTween.Hash(
		"position", Vector3.zero,
		"islocal", true,
		"time", 1.1f,
		"delay", 1.5f,
		"looptype", iTween.LoopType.none,
		"easetype", iTween.EaseType.easeOutSine,
		"oncomplete", "StartShuttleAnimEffect",
		"oncompletetarget", this.gameObject
		));
    }

    /// <summary>
    /// Loads first, then activates, so the objects just parented under the locator become active
    /// with the group.
    /// </summary>
    private void InitializeShuttleAnimEffect()
    {
        this.LoadShuttleAnimResources();
        this.shuttleAnimGroup.SetActiveRecursively(true);
    }

    /// <summary>
    /// Sets the character walking and moves it over 3 s to a fixed local position;
    /// OnCompleteShuttleAnimationWalk follows.
    /// </summary>
    private void StartShuttleAnimEffect()
    {
		GameData.currentCharacterWrapper.walk();
		
		iTween.MoveTo(GameData.currentCharacterWrapper.gameObject, iTween.Hash(
		"position", new Vector3(38.7f, -346.5f, 60.0f),
		"islocal", true,
		"time", 3.0f,
		"easetype", iTween.EaseType.linear,
		"oncomplete", "OnCompleteShuttleAnimationWalk",
		"oncompletetarget", this.gameObject
		));
    }

    /// <summary>
    /// Puts the background, a sleeping navi character and the main character under
    /// shuttleAnimLocator, all on layer 8 so they render with this UI.
    /// </summary>
    private void LoadShuttleAnimResources()
    {
		DynamicTextureLoader.LoadTexture("ShuttleAnimation");
		
		shuttleAnimBg = Instantiate(Resources.Load("Prefabs/ShuttleAnimationBackground")) as GameObject;
		shuttleAnimBg.transform.parent = shuttleAnimLocator.transform;
		shuttleAnimBg.transform.localPosition = new Vector3(-30, -120, 175);
		
        // Set before Instantiate, so any code that runs while the navi prefab is created already
        // sees it true.
        NaviCharacterWrapper.isLoaded4ShuttleAnimation = true;
        naviObject = Instantiate(Resources.Load("Prefabs/Objects/Characters/NaviCharacter")) as GameObject;
        naviObject.transform.parent = shuttleAnimLocator.transform;
        naviObject.transform.localPosition = new Vector3(-172.9f, 20, 100);
        naviObject.transform.localRotation = Quaternion.Euler(new Vector3(345, 0, 0));
		naviObject.transform.localScale = new Vector3(180f, 180f, 180f);
		
		Util.setLayerRecursively(naviObject, 8);
		
		naviObject.GetComponent<NaviCharacterWrapper>().sleep();
		
		// The lines below take GameData.currentCharacterWrapper, move it under the locator at
		// lower left, scale it to 200 and face it with y 270.
		EL_Singleton<MainCharacterController>.GetInstance().loadCharacterForShuttleAnim(GameData.currentCharacterData.id);
		GameData.currentCharacterWrapper.transform.parent = shuttleAnimLocator.transform;
        GameData.currentCharacterWrapper.transform.localPosition = new Vector3(-280.67f, -661.5f, 60f);
		GameData.currentCharacterWrapper.transform.localScale = new Vector3(200f, 200f, 200f);
        GameData.currentCharacterWrapper.transform.localRotation = Quaternion.Euler(new Vector3(0, 270f, 0));
		
		Util.setLayerRecursively(GameData.currentCharacterWrapper.gameObject, 8);
    }

    /// <summary>
    /// Turns the character to y 360 over 1 s. A 0.1 s scale tween that starts at 0.9 s sets z scale
    /// to 1 as the turn ends. OnCompleteShuttleAnimationTurn runs after the turn.
    /// </summary>
    private void OnCompleteShuttleAnimationWalk() {
        iTween.RotateTo(GameData.currentCharacterWrapper.gameObject, iTween.Hash(
			"rotation", new Vector3(0, 360, 0),
			"islocal", true,
			"time", 1f,
			"easetype", iTween.EaseType.linear,
			"oncomplete", "OnCompleteShuttleAnimationTurn",
			"oncompletetarget", this.gameObject
        ));

		iTween.ScaleTo(GameData.currentCharacterWrapper.gameObject, iTween.Hash(
			"scale", new Vector3(200, 200, 1),
			"islocal", true,
			"delay", 0.9,
			"time", 0.1f,
			"easetype", iTween.EaseType.linear
		));
		
    }

    /// <summary>
    /// Starts the happy loop, shows the mission-complete logo at scale 3000 and switches to BGM29.
    /// </summary>
    private void OnCompleteShuttleAnimationTurn()
    {
        GameData.currentCharacterWrapper.happyRepeat();
        missionCompleteLogo = Instantiate(Resources.Load("Models/Logos/MIcomp")) as GameObject;
        missionCompleteLogo.transform.parent = shuttleAnimLocator.transform;
		missionCompleteLogo.transform.localScale = new Vector3(3000f, 3000f, 1f);
		Util.setLayerRecursively(missionCompleteLogo, 8);
        missionCompleteLogo.transform.localPosition = new Vector3(0.0f, -20.0f, 0.0f);
        SoundPool.PlayBGMFromResource("BGM29");
        
        // MoveTo is given only a time, so its oncomplete serves to call OnCompleteShuttleAnimation
        // after 3 s.
        iTween.MoveTo(this.gameObject, iTween.Hash(
		"time", 3f,
		"oncomplete", "OnCompleteShuttleAnimation",
		"oncompletetarget", this.gameObject
        ));

    }

    /// <summary>
    /// Clearing displayShuttleAnimation makes playShuttleAnimation false and changes which branch
    /// OnButtonPressed takes on the next tap.
    /// </summary>
    private void OnCompleteShuttleAnimation()
    {
		this.isBackEnable = true;
        GameData.displayShuttleAnimation = false;
        this.BackKeyEnabled = true;
    }

    /// <summary>
    /// Called by both fader middle callbacks. Each object is null-checked and nulled, so this also
    /// runs when the shuttle sequence never played.
    /// </summary>
    private void UnloadShuttleAnimResources()
    {
		DynamicTextureLoader.UnloadTexture("ShuttleAnimation");

        if (GameData.currentCharacterWrapper != null)
        {
            GameData.currentCharacterWrapper.unloadCharacter();
        }

        if (naviObject != null)
        {
            Destroy(naviObject);
            naviObject = null;
        }
		
		if (this.shuttleAnimBg != null)
		{
			Destroy(this.shuttleAnimBg);
			this.shuttleAnimBg = null;
		}

        if (missionCompleteLogo != null)
        {
            Destroy(missionCompleteLogo);
            missionCompleteLogo = null;
        }
    }

    /// <summary>
    /// True only when a shuttle sequence is pending and the game is not over.
    /// </summary>
    private bool playShuttleAnimation()
    {

        if (GameData.displayShuttleAnimation && !GameData.isGameOver)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Resets the skip flags, caches every final score, zeroes the labels and builds the hidden
    /// rank badge. It then starts the "ScoreDrum" tween from 0 to 100 over 1.3 s after 1 s.
    /// </summary>
    public void StartScoreDrum()
    {
        skipEnable = false;
		skipExecuted = false;

        scrClear = StageClearLogic.getStageClearBonus();
        scrStamina = StageClearLogic.getStaminaScore();
        scrCapsule = StageClearLogic.getCapsulCollectedScore();
        scrInterior = StageClearLogic.getInteriorScore();
        scrSubTotal = StageClearLogic.getSubTotalScore();
        scrTotal = StageClearLogic.getTotalScoreWithRank();

        staminaBonusValueText.text = "0";
        stageClearBonusValueText.text = "0";
        interiorFoundBonusValueText.text = "0";
        capsulGetBonusValueText.text = "0";
        subTotalValueText.text = "0";
        totalValueText.text = "0";

        // The badge prefab is picked by rank constant: S, A, B or C.
        scrRank = StageClearLogic.getRanking();
        switch (scrRank)
        {
            case StageRankScores.RANK_S:
                rankBadge = Instantiate(Resources.Load("Prefabs/Result/Rank_S")) as GameObject;
                break;
            case StageRankScores.RANK_A:
                rankBadge = Instantiate(Resources.Load("Prefabs/Result/Rank_A")) as GameObject;
                break;
            case StageRankScores.RANK_B:
                rankBadge = Instantiate(Resources.Load("Prefabs/Result/Rank_B")) as GameObject;
                break;
            case StageRankScores.RANK_C:
                rankBadge = Instantiate(Resources.Load("Prefabs/Result/Rank_C")) as GameObject;
                break;
        }
        // Kept hidden until ShowRankBadge or SkipResult shows it.
        rankBadge.transform.parent = this.resultGroup.transform;
        rankBadge.transform.localPosition = new Vector3(0, 0, -10);
        rankBadge.SetActiveRecursively(false);

        // Named so SkipResult can stop it. It has no oncomplete; the subtotal drum is started
        // separately.
        iTween.ValueTo(this.gameObject, iTween.Hash(
			"name", "ScoreDrum",
			"from", 0,
            "to", 100f,
			"time", 1.3f,
			"delay", 1.0f,
			"onstarttarget", this.gameObject,
			"onupdate", "OnScoreBaseValueChanged",
			"onupdatetarget", this.gameObject
        ));
    }

    /// <summary>
    /// val runs from 0 to 100; with scrClear 333 and val 50, progval is 0.5 and the label shows
    /// floor(166.5) = 166.
    /// </summary>
    public void OnScoreBaseValueChanged(float val)
    {
        float progval = val / 100.0f;
        stageClearBonusValueText.text = Mathf.FloorToInt(scrClear * progval).ToString();
        staminaBonusValueText.text = Mathf.FloorToInt(scrStamina * progval).ToString();
        capsulGetBonusValueText.text = Mathf.FloorToInt(scrCapsule * progval).ToString();
        interiorFoundBonusValueText.text = Mathf.FloorToInt(scrInterior * progval).ToString();
    }

    /// <summary>
    /// Forwards to StartSubTotalDrum, which returns at once after a skip.
    /// </summary>
    public void OnCompleteScoreBase()
    {
        this.StartSubTotalDrum();
    }

    /// <summary>
    /// Counts the subtotal with easeInOutExpo over 1.3 s after 1 s, then continues to the rank
    /// badge; does nothing after a skip.
    /// </summary>
    public void StartSubTotalDrum()
    {
        if (skipExecuted)
		{
			return;
		}
		
		iTween.ValueTo(this.gameObject, iTween.Hash(
			"name", "SubTotalDrum",
			"from" ,0,
			"to", 100f,
			"time", 1.3f,
			"delay", 1.0f,
			"easetype", iTween.EaseType.easeInOutExpo,
			"onstart", "OnSubScoreValueChangedStart",
			"onstarttarget", this.gameObject,
            "onupdate", "OnSubScoreValueChanged",
			"onupdatetarget", this.gameObject,
            "oncomplete", "OnCompleteSubScore",
            "oncompletetarget", this.gameObject
        ));
    }

    /// <summary>
    /// Skipping is allowed only once this tween has started, so taps during the first 1 s delay do
    /// nothing.
    /// </summary>
    public void OnSubScoreValueChangedStart()
    {
        skipEnable = true;
    }

    public void OnSubScoreValueChanged(float val)
    {
        float progval = val / 100f;
        subTotalValueText.text = Mathf.FloorToInt(scrSubTotal * progval).ToString();
    }

    /// <summary>
    /// Chains the badge after the subtotal count.
    /// </summary>
    public void OnCompleteSubScore()
    {
        this.ShowRankBadge();
    }

    /// <summary>
    /// Shows the badge at scale 2 and shrinks it to 1 over 0.25 s, then starts the total drum;
    /// returns early after a skip so SkipResult's badge state stays.
    /// </summary>
    public void ShowRankBadge()
    {
        if (skipExecuted)
		{
			return;
		}
		
        rankBadge.transform.localScale = new Vector3(2f, 2f, 1f);
        rankBadge.SetActiveRecursively(true);

		iTween.ScaleTo(rankBadge, iTween.Hash(
			"name", "RankBadge",
			"scale", new Vector3(1, 1, 1),
			"time", 0.25f,
			"looptype", iTween.LoopType.none,
			"easetype", iTween.EaseType.easeOutCubic,
			"oncomplete", "OnCompleteBadge",
			"oncompletetarget", this.gameObject
		));
    }

    public void OnCompleteBadge()
    {
        this.StartTotalDrum();
    }

    /// <summary>
    /// Counts the total over 1 s after 0.5 s; does nothing after a skip because SkipResult has
    /// already written the total.
    /// </summary>
    public void StartTotalDrum()
    {
		if (this.skipExecuted)
		{
			return;
		}
		
        iTween.ValueTo(this.gameObject, iTween.Hash(
			"name", "TotalDrum",
			"from", 0,
            "to", 100f,
            "time", 1f,
			"delay", 0.5f,
			"easetype", iTween.EaseType.easeInOutExpo,
			"onupdate", "OnTotalValueChanged",
			"onupdatetarget", this.gameObject,
            "oncomplete", "OnCompleteTotal",
            "oncompletetarget", this.gameObject
        ));
    }


    /// <summary>
    /// With scrTotal 1201 and val 25, the label shows floor(300.25) = 300.
    /// </summary>
    public void OnTotalValueChanged(float val)
    {
        float progval = val / 100f;
        totalValueText.text = Mathf.FloorToInt(scrTotal * progval).ToString();
    }

    /// <summary>
    /// Reached from the total tween or straight from SkipResult. It advances the tutorial if the
    /// back-to-menu lesson is current, then shows either the energy-tank popup or the shuttle or
    /// back step.
    /// </summary>
    public void OnCompleteTotal()
    {
        if(TutorialManager.IsCurrent(TutorialManager.Lesson.L41_BackToMenu))
        {
            TutorialManager.RequestLesson();
        }

        // The flag is cleared after opening the popup, and in this branch the shuttle step is not
        // started from here.
        if (GameData.displayEnergyTankIncremented)
        {
            GUIManager.OpenPopup("Popup_CollectedBonus", "Default");
            GameData.displayEnergyTankIncremented = false;
        } else
        {
            this.displayShuttleAnimation();
        }
    }

    /// <summary>
    /// With a shuttle pending, back is enabled later by OnCompleteShuttleAnimation; otherwise it is
    /// enabled at once.
    /// </summary>
    public void displayShuttleAnimation()
    {
        if (this.playShuttleAnimation())
        {
            this.OnCompleteResultGroup();
        }
        else
        {
            this.isBackEnable = true;
        }
    }

	/// <summary>
	/// Jumps to the final state. Each named tween is stopped in its own try block, so a failure on
	/// one still lets the rest stop. It then writes every final value, shows the badge at scale 1,
	/// and calls OnCompleteTotal directly because the stopped total tween will not call it.
	/// </summary>
	private void SkipResult()
	{
		this.skipExecuted = true;
		this.skipEnable = false;

        try
        {
            iTween.StopByName(this.gameObject, "ScoreDrum");
        }
        catch (Exception e)
        {
            if (!Property.release) Debug.Log(e.Message);
        }

        try
        {
            iTween.StopByName(this.gameObject, "SubTotalDrum");
        }
        catch (Exception e)
        {
            if (!Property.release) Debug.Log(e.Message);
        }

        try
        {
            iTween.StopByName(this.rankBadge, "RankBadge");
        }
        catch (Exception e)
        {
            if (!Property.release) Debug.Log(e.Message);
        }

        try
        {
            iTween.StopByName(this.gameObject, "TotalDrum");
        }
        catch (Exception e)
        {
            if (!Property.release) Debug.Log(e.Message);
        }
		
		this.stageClearBonusValueText.text = this.scrClear.ToString();
        this.staminaBonusValueText.text = this.scrStamina.ToString();
        this.capsulGetBonusValueText.text = this.scrCapsule.ToString();
        this.interiorFoundBonusValueText.text = this.scrInterior.ToString();
        this.subTotalValueText.text = this.scrSubTotal.ToString();
        this.totalValueText.text = this.scrTotal.ToString();
		
		this.rankBadge.transform.localScale = new Vector3(1f, 1f, 1f);
		this.rankBadge.SetActiveRecursively(true);
		
		this.OnCompleteTotal();
		
		this.isBackEnable = true;
	}

    /// <summary>
    /// A Frame or RayGuard tap first tries to skip. Skipping needs the subtotal count to have
    /// started, no skip yet, back still disabled and no shuttle pending. Otherwise, once back is
    /// enabled, the tap leaves.
    /// </summary>
    public override void OnButtonPressed(EX2D_Button iButton)
	{
		switch (iButton.name)
		{
		case "Frame":
		case "RayGuard":
			if (this.skipEnable && !this.skipExecuted && !this.isBackEnable && !GameData.displayShuttleAnimation)
			{
				this.SkipResult();
				return ;
			}
			
			if (!this.isBackEnable)
            {
                return;
            }

            // Leaving during any of these lessons hides the finger, moves the tutorial to L51 and
            // saves a checkpoint.
            if (TutorialManager.IsCurrent(TutorialManager.Lesson.L31_MessGoal)
                || TutorialManager.IsCurrent(TutorialManager.Lesson.L32_MovePanel)
                || TutorialManager.IsCurrent(TutorialManager.Lesson.L33_MessStamina)
                || TutorialManager.IsCurrent(TutorialManager.Lesson.L34_HealStamina)
                || TutorialManager.IsCurrent(TutorialManager.Lesson.L35_MessDash)
                || TutorialManager.IsCurrent(TutorialManager.Lesson.L36_MessTreasure)
                || TutorialManager.IsCurrent(TutorialManager.Lesson.L41_BackToMenu))
            {
                TutorialManager.HideFingerCursor();
                TutorialManager.SetLesson(TutorialManager.Lesson.L51_MenuToSkill);
                TutorialManager.SaveTutorialCheckPoint(true);
            }


            // Wraps the ring index: lastContentID 2 with 3 stages becomes 0. The count > 0 check
            // keeps the modulo away from zero.
            if (GameData.currentStageData.isLastOfStageStructure && RingController.lastStagesCount > 0)
            {
                RingController.lastContentID = ((RingController.lastContentID + 1) % RingController.lastStagesCount);
            }

            DynamicTextureLoader.UnloadTexture("Game_MainUI");

			// The ending stage is the last element of StageDataList.dataArray.
			string endingStageId = EL_Singleton<StageDataList>.GetInstance()
				.dataArray[EL_Singleton<StageDataList>.GetInstance().dataArray.Length - 1].id;
			// Checked in order: ending (all collected and on the ending stage), then tutorial,
			// then cloud fader to the menu for the last stage of a structure, then the next-stage
			// menu. If none match, the tap only unloads Game_MainUI.
			if (EL_Singleton<CharacterCollectionState>.GetInstance().isCollectedAll() && GameData.currentStageData.id == endingStageId)
			{
				this.DisplayCloudFader("OnEndingFilledFader", GUIManager.GetMenu("Menu_Ending").gameObject, "DestroyFader");
				this.ControllerEnabled = false;
			} else if (TutorialManager.IsTutorial())
			{
				this.DisplayPersonaFader("OnFilledFader", GUIManager.GetCommonMenu().gameObject, "DestroyFaderFromGameUI");
				this.ControllerEnabled = false;
			} else if (GameData.currentStageData.isLastOfStageStructure && !GameData.displayShuttleAnimation && !GameData.isGameOver)
			{
				this.DisplayCloudFader("OnFilledFader", GUIManager.GetCommonMenu().gameObject, "DestroyFaderFromGameUI");
				this.ControllerEnabled = false;
			} else if (!GameData.displayShuttleAnimation && !GameData.currentStageData.isLastOfStageStructure)
			{
				//NextStage
				GUIManager.GetMenu("Menu_NextStage").Open("Default");
			}
			break;
		// The back button acts only on the last stage of a structure, when no shuttle is pending
		// and the game is not over.
		case "ButtonBack":
			if (GameData.currentStageData.isLastOfStageStructure && !GameData.displayShuttleAnimation && !GameData.isGameOver)
			{
				this.DisplayCloudFader("OnFilledFader", GUIManager.GetCommonMenu().gameObject, "DestroyFaderFromGameUI");
				this.ControllerEnabled = false;
			}
			break;
		default:
			break;
		}
    }

	/// <summary>
	/// Creates a cloud fader under this UI at z -160. It is given two callbacks, the middle one on
	/// this object and the finish one on finishMethodObject, and it is kept in p4Fader.
	/// </summary>
	private void DisplayCloudFader(string middleMethodName, GameObject finishMethodObject, string finishMethodName)
	{
		GameObject prefab = Instantiate(Resources.Load("Prefabs/GUI/Menu/CloudFader")) as GameObject;
		prefab.transform.parent = this.gameObject.transform;
		prefab.transform.localPosition = new Vector3(0, 0, -160);
		this.p4Fader = prefab;
		
		CloudFader fader = prefab.GetComponent<CloudFader>();
		fader.MiddleCallBackClass = this.gameObject;
		fader.MiddleCallBackMethod = middleMethodName;
		fader.FinishCallBackClass = finishMethodObject;
		fader.FinishCallBackMethod = finishMethodName;
		fader.StartFade();
	}
	
	/// <summary>
	/// Same as DisplayCloudFader but with the persona fader prefab at z -280.
	/// </summary>
	private void DisplayPersonaFader(string middleMethodName, GameObject finishMethodObject, string finishMethodName)
	{
		GameObject prefab = Instantiate(Resources.Load("Prefabs/GUI/Menu/PersonaFader")) as GameObject;
		prefab.transform.parent = this.gameObject.transform;
		prefab.transform.localPosition = new Vector3(0, 0, -280);
		this.p4Fader = prefab;
		
		PersonaFader fader = prefab.GetComponent<PersonaFader>();
		fader.MiddleCallBackClass = this.gameObject;
		fader.MiddleCallBackMethod = middleMethodName;
		fader.FinishCallBackClass = finishMethodObject;
		fader.FinishCallBackMethod = finishMethodName;
		fader.StartFade();
	}
	
	/// <summary>
	/// The fader is moved to the common menu first because this UI and the game UI close below.
	/// Then the shuttle objects are released, menu mode is set, the music switches to BGM01 and the
	/// common menu opens.
	/// </summary>
	public void OnFilledFader()
	{
		this.p4Fader.transform.parent = GUIManager.GetCommonMenu().gameObject.transform;
		
		this.UnloadShuttleAnimResources();
		this.Close("Default");
		GameManager.SetCurrentMode(GameManager.Mode.Menu);
		GUIManager.CloseGameUI();
		SoundPool.StopBGM();
		SoundPool.PlayBGM("BGM01");
		GUIManager.OpenCommonMenu();
		Resources.UnloadUnusedAssets();
	}
	
	/// <summary>
	/// Ending variant: the fader moves under Menu_Ending at z -360 and the ending opens instead of
	/// the common menu.
	/// </summary>
	public void OnEndingFilledFader()
	{
		this.p4Fader.transform.parent = GUIManager.GetMenu("Menu_Ending").gameObject.transform;
		this.p4Fader.transform.localPosition = new Vector3(0, 0, -360);
		
		this.UnloadShuttleAnimResources();
		this.Close("Default");
		GameManager.SetCurrentMode(GameManager.Mode.Menu);
		GUIManager.CloseGameUI();
		GUIManager.OpenEnding();
		Resources.UnloadUnusedAssets();
	}

    /// <summary>
    /// Releases the room texture, twinkles, item and label instances and the fader, and resets
    /// capsuleSheetID to empty.
    /// </summary>
    public void DestroyFader()
    {
		if (this.capsuleSheetID != string.Empty)
		{
			DynamicTextureLoader.UnloadTexture(this.capsuleSheetID);
		}
        
        if (this.capsuleTwinkles != null)
        {
            Destroy(this.capsuleTwinkles);
            this.capsuleTwinkles = null;
        }
		
		if (capsuleLabelInst != null)
		{
			Destroy (capsuleLabelInst);
			capsuleLabelInst = null;
		}
		
		if (capsuleItemInst != null)
		{
			Destroy (capsuleItemInst);
			capsuleItemInst = null;
		}
		
		capsuleSheetID = string.Empty;
		
		if (p4Fader != null)
		{
			Destroy(p4Fader);
			p4Fader = null;
		}
    }

	/// <summary>
	/// Destroys every object whose name contains "Clone" under capsuleGroup and the two locators;
	/// Unity adds "(Clone)" to instantiated objects, so the objects placed in the scene are kept.
	/// </summary>
	private void clearCapsuleIcons()
	{
		Transform[] childTransform;
		// GetComponentsInChildren also returns the root's own transform, and the root is kept
		// because its name does not contain "Clone".
		childTransform = capsuleGroup.GetComponentsInChildren<Transform>();
		foreach (Transform t in childTransform)
		{
			if (t == null)
			{
				continue;
			}
			
			if (t.name.Contains("Clone"))
			{
				Destroy(t.gameObject);
			}
		}
		
		childTransform = capsuleItemLocator.GetComponentsInChildren<Transform>();
		foreach (Transform t in childTransform)
		{
			if (t == null)
			{
				continue;
			}
			
			if (t.name.Contains("Clone"))
			{
				Destroy(t.gameObject);
			}
		}
		
		
		childTransform = capsuleLabelLocator.GetComponentsInChildren<Transform>();
		foreach (Transform t in childTransform)
		{
			if (t == null)
			{
				continue;
			}
			
			if (t.name.Contains("Clone"))
			{
				Destroy(t.gameObject);
			}
		}
	}
	
	/// <summary>
	/// The first run on the review stage finds 0 and sets showReviewDialog true. The key is then
	/// saved as 1, so every later run sets it false.
	/// </summary>
	private void checkReviewFlag()
	{
		int state = PlayerPrefs.GetInt(REVIEWFLAG_STATE, 0);
		if (state == 0)
		{
			GameData.showReviewDialog = true;
		} else 
		{
			GameData.showReviewDialog = false;
		}
		
		PlayerPrefs.SetInt(REVIEWFLAG_STATE, 1);
		PlayerPrefs.Save();
	}
}
