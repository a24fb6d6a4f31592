/*
 * Flying navi that drifts back and forth above the board and throws items onto it on a timer.
 * Update spins the propeller and, unless isLoaded4ShuttleAnimation is set, keeps the 20-second
 * left/right tween going and runs the toss timer. A toss plays the toss animation with the new
 * item held small in itemHolder; OnTossEnd hands the item to ItemController.addItem2Panel and
 * allows the next toss.
 */
using UnityEngine;

public class NaviCharacterWrapper : MonoBehaviour ,CharacterInterface {
	
	/// <summary>
	/// Static, so it affects every navi: when set, Start skips placement and Update only spins the
	/// propeller.
	/// </summary>
	public static bool isLoaded4ShuttleAnimation = false;
	
	private const string JIJI_IDLE = "jiji_idle";
	private const string JIJI_SLEEP = "jiji_sleep";
	private const string JIJI_TOSS = "jiji_toss";
	private const string JIJI_TOUCH = "jiji_touch";
	
	private const float MOTIONTIME = 20f;
	
	private const int MOTION_RIGHT = 0;
	private const int MOTION_LEFT = 1;
	private const int MOTION_TOSS = 2;
	
	private const float TOSSING_THUNDERITEM_INTERVAL = 1.0f;
	
	private int crntMotion;
	private bool isAnimating;
		
	private float cumulativeTime;
	
	public GameObject model;
	public GameObject propeller;
	public GameObject itemHolder;
	public GameObject[] items;
	public GameObject destroyEnemyItem;
	
	private GameObject tossedItemObject;
	
	private bool isTossingItem;
	
	private bool isTutorialToss;
	
	// Use this for initialization
	void Start () {
		
		//視線合わせ用
		if(isLoaded4ShuttleAnimation){
			return;
		}		
		
		transform.position = new Vector3(0f, 0f, 2f);
		transform.localRotation = Quaternion.Euler(new Vector3(40f, 0f, 0f));
		cumulativeTime = 0f;
		
		//落アイ推奨のため
		if(TutorialManager.IsTutorial()){
			isTutorialToss = true;
			
		}else{
			isTutorialToss = false;
		}
	}
	
	// Update is called once per frame
	void Update () {	
		
		//視線合わせ用
		propeller.transform.Rotate(Vector3.up * Time.deltaTime * -200f);
		// The propeller turn above runs before this return, so it keeps spinning at 200 degrees
		// per second in shuttle mode.
		if(isLoaded4ShuttleAnimation){
			return;
		}
		
		moveLeftRight();
		
		tossItem();
	}
	
	private void moveLeftRight(){
		// crntMotion starts at 0 (MOTION_RIGHT), so the first tween heads to x 3; isAnimating
		// blocks a new tween until OnMotionFinished flips direction.
		if(crntMotion == MOTION_RIGHT && !isAnimating){
			iTween.MoveTo(gameObject, iTween.Hash("position", getMovingPosition(), "time", MOTIONTIME, "easetype", iTween.EaseType.linear, "oncompletetarget", gameObject, "oncomplete", "OnMotionFinished"));
		
			isAnimating = true;
		}else if(crntMotion == MOTION_LEFT && !isAnimating){			
			iTween.MoveTo(gameObject, iTween.Hash("position", getMovingPosition(), "time", MOTIONTIME, "easetype", iTween.EaseType.linear, "oncompletetarget", gameObject, "oncomplete", "OnMotionFinished"));
			
			isAnimating = true;
		}
	}
	
	private void tossItem(){
		//バッグがなくなったら動物は退場
		if(!isAble2Toss()){
			return;
		}
		
		//チュートリアルではパネルに置くまで次のアイテムをだしてはいけない
		if(TutorialManager.IsTutorial() && isTossedTutorialItem()){
			return;
		}
		
		// Time builds up only while tossing is allowed, so pauses and a full board freeze the
		// countdown.
		cumulativeTime += Time.deltaTime;
		
		// The destroyer toss is checked first and needs only 1 second; the regular toss of
		// items[0] waits for getTossingIntervalByNaviLevel, 3 seconds in the tutorial.
		// isTossingItem keeps a new toss from starting before OnTossEnd.
		if(need2TossDestroyerObject() && cumulativeTime > TOSSING_THUNDERITEM_INTERVAL && !isTossingItem){
			model.GetComponent<AnimationController>().animate(JIJI_TOSS, "OnTossEnd");

			tossedItemObject = Instantiate(destroyEnemyItem) as GameObject;
			
			//ナビが常に投げる判定領域オブジェへの参照を持つ
			GameData.destroyerObject = tossedItemObject.GetComponent<DestroyerObject>();

			setupTossedItem();
			
			cumulativeTime = 0f;
			isTossingItem = true;
		}else if(cumulativeTime > getTossingIntervalByNaviLevel() && !isTossingItem){
			model.GetComponent<AnimationController>().animate(JIJI_TOSS, "OnTossEnd");

			tossedItemObject = Instantiate(items[0]) as GameObject;

			setupTossedItem();
			
			cumulativeTime = 0f;
			isTossingItem = true;
		}
	}
	
	public void OnTossUpCompleted(){
		EL_Singleton<ItemController>.GetInstance().addItem2Panel(tossedItemObject.GetComponent<ItemAbstractObject>());
	}
	
	private bool need2TossDestroyerObject(){
		// Another destroyer is thrown only once GameData.destroyerObject reads null again, an
		// enemy is loaded and fewer enemies are destroyed than enemyNum.
		if(GameData.destroyerObject == null && GameData.currentEnemyCharacterWrapper != null && GameData.destroyedEnemyNum < GameData.currentStageData.enemyNum){
			return true;
		}
		return false;
	}
	
	private void setupTossedItem(){
		tossedItemObject.transform.parent = itemHolder.transform;
		tossedItemObject.rigidbody.isKinematic = true;
		tossedItemObject.rigidbody.useGravity = false;
		tossedItemObject.transform.localPosition = Vector3.zero;
		// Held at a tenth of normal scale, kinematic and without gravity, so it rides along with
		// the navi until handed off.
		tossedItemObject.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
		
		SoundPool.PlaySE("SE07_TOSS");
	}
	
	//バッグにない時はアニメーションを停止
	private bool isAble2Toss(){
		//getAllItems()はカギなどの見えなくなるものも含んでいる
		int maxItemNum = EL_Singleton<MazeInitiator>.GetInstance().getActivePanelList().Count;
		// The board counts as full when the item count reaches the number of active panels; the
		// game must also be running and unpaused.
		if(EL_Singleton<ItemController>.GetInstance().getAllItems().Count < maxItemNum && !GameData.isStageFinished && !GameData.isGameOver && !PauseEventController.isPause){
			return true;
		}
		
		return false;
	}
	
	private bool isTossedTutorialItem(){
		// Looks only at the panel with id 4; once it holds an item, tutorial tossing stops and
		// isTutorialToss is cleared, so the interval switches to the navi data's tossInterval.
		PanelAbstractObject panelObject = EL_Singleton<MazeInitiator>.GetInstance().getOriginalPanelById(4).GetComponent<PanelAbstractObject>();
		if(panelObject.containingItem == null){
			return false;
		}
		
		
		isTutorialToss = false;
		return true;
	}
	
	public void sleep(){
		model.GetComponent<AnimationController>().animate(JIJI_SLEEP);
		
		//飛び回る
		iTween.RotateAdd(gameObject, iTween.Hash("amount", new Vector3(0f, -360f, 0f), "looptype", iTween.LoopType.loop, "easetype", iTween.EaseType.linear, "time",30f));
	}
	
	protected void OnTossEnd(){
		model.GetComponent<AnimationController>().animate(JIJI_IDLE);
		
		// The held item goes to the board before isTossingItem is cleared and the timer may start
		// the next toss.
		OnTossUpCompleted();
		isTossingItem = false;
	}
	
	private float getTossingIntervalByNaviLevel(){
		if(isTutorialToss){
			return 3.0f;
		}
		
		return GameData.currentNaviData.tossInterval;
	}

	private Vector3 getMovingPosition(){
		if(crntMotion == MOTION_RIGHT){
			// Targets alternate between x 3 and x 0 at z 2, Start's position; any other motion
			// value gives the origin.
			return new Vector3(3f, 0f, 2f);
		}else if(crntMotion == MOTION_LEFT){
			return new Vector3(0f, 0f, 2f);
		}
		return Vector3.zero;
	}
	
	private void OnMotionFinished(){
		switch(crntMotion){
		case MOTION_RIGHT:
			crntMotion = MOTION_LEFT;
			break;
		case MOTION_LEFT:
			crntMotion = MOTION_RIGHT;
			break;
		default:
			break;
		}
		
		isAnimating = false;
	}
	
	public void unloadNaviCharacter(){
		// Destroys whatever navi GameData holds, not necessarily this component's own object.
		if(GameData.currentNaviCharacterWrapper != null){
			Destroy(GameData.currentNaviCharacterWrapper.gameObject);
		}
	}
	
	public GameObject getModel(){
		return model;
	}
}
