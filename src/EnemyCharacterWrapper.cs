/*
 * Drives one enemy through a status cycle: hidden, appearing, idle, then either disappearing to be
 * moved or being knocked down for good. Each phase starts an animation whose end callback
 * (OnAppearEnded, OnDisappearEnded, OnDownEnded) carries the cycle on, and Update hides the enemy
 * again after enemyMoveInterval seconds of unpaused time. The enemy carries keyObject with its
 * collider off until OnDownEnded drops it on the panel. GameData's destroyedEnemyNum and
 * currentStageData.enemyNum decide whether hiding goes on and whether a replacement is loaded.
 */
using UnityEngine;

public class EnemyCharacterWrapper : MonoBehaviour, CharacterInterface {
	
	public const string ANIMATIONID_IDLE = "idle";
	public const string ANIMATIONID_APPEAR = "appear";
	public const string ANIMATIONID_DISAPPEAR = "disappear";
	public const string ANIMATIONID_DOWN = "down";
	
	public const int ENEMYSTATUS_APPEAR = 0;
	public const int ENEMYSTATUS_IDLE = 1;
	public const int ENEMYSTATUS_DISAPPEAR = 2;
	public const int ENEMYSTATUS_DOWN = 3;
	
	public GameObject enemyModel;
	
	public GameObject keyPosObject;
	public GameObject keyObject;
	
	private float cumulativeTime;
	private float totalTimeFromInit;
	
	public int panelId;
	public int status = ENEMYSTATUS_DISAPPEAR;
	
	// Use this for initialization
	void Start () {
		totalTimeFromInit = 0f;
	}
	
	// Update is called once per frame
	void Update () {
		if(PauseEventController.isPause){
			return;
		}
		cumulativeTime += Time.deltaTime;
		
		// Hiding repeats only while fewer enemies are destroyed than the stage needs; paused
		// frames add to neither timer because of the early return.
		if(cumulativeTime > getDisappearInterval() && GameData.destroyedEnemyNum < GameData.currentStageData.enemyNum){
			enemyDisappear();
			cumulativeTime = 0f;
		}
		
		totalTimeFromInit += Time.deltaTime;
	}
	
	void OnCollisionEnter(Collision collision){
		CharacterWrapper character = collision.gameObject.GetComponent<CharacterWrapper>();
		//キャラクターに衝突すると、スタン
		if(character != null){
			EL_Singleton<EnemyController>.GetInstance().OnEnemyHitsCharacter(character);
		}
	}
	
	private float getDisappearInterval(){
		return GameData.currentStageData.enemyMoveInterval;
	}
	
	public void enemyAppear(){
		
		//もう倒された場合は出ない
		if(status == ENEMYSTATUS_DOWN){
			return;
		}
		
		// Any item already on the target panel is destroyed and removed from ItemController, so
		// the enemy appears on an empty panel.
		PanelAbstractObject panelObject = EL_Singleton<MazeInitiator>.GetInstance().getOriginalPanelById(panelId).GetComponent<PanelAbstractObject>();
		if(panelObject != null && panelObject.containingItem != null){
			EL_Singleton<EffectController>.GetInstance().destroyItem(panelObject.containingItem.gameObject);
			EL_Singleton<ItemController>.GetInstance().removeItem(panelObject.containingItem);
		}
		collider.enabled = true;
		
		enemyModel.GetComponent<AnimationController>().animate(ANIMATIONID_APPEAR, "OnAppearEnded");
		
		// The key can't be touched while the enemy holds it; only OnDownEnded turns its collider
		// back on.
		keyObject.collider.enabled = false;
		
		status = ENEMYSTATUS_APPEAR;
	}
	
	public void enemyDown(){
		if (enemyModel != null)
		{
			collider.enabled = false;
			rigidbody.isKinematic = true;
			
			// Counted once per enemy here; this count gates Update's hiding, OnDownEnded's
			// replacement and the navi's destroyer toss.
			GameData.destroyedEnemyNum ++;
			
			enemyModel.GetComponent<AnimationController>().animate(ANIMATIONID_DOWN, "OnDownEnded");
			
			keyObject.collider.enabled = false;
			
			status = ENEMYSTATUS_DOWN;
			
			// The tween has no target position and is used only for its oncomplete call 0.2
			// seconds later, which plays the kill sound.
			iTween.MoveTo(gameObject, iTween.Hash("time", 0.2f, "oncompletetarget", gameObject, "oncomplete", "OnEnemyDownMiddle"));
		}
	}
	
	private void OnEnemyDownMiddle(){
		SoundPool.PlaySE("SE16_KILL");
	}
	
	public void enemyDisappear(){
		//もう倒された場合は消えない
		if(status == ENEMYSTATUS_DOWN){
			return;
		}
		collider.enabled = false;
		
		enemyModel.GetComponent<AnimationController>().animate(ANIMATIONID_DISAPPEAR, "OnDisappearEnded");
		
		keyObject.collider.enabled = false;
		
		status = ENEMYSTATUS_DISAPPEAR;
	}
	
	public GameObject getModel(){
		return enemyModel;
	}
	
	public void OnAppearEnded(){
		//もう倒された場合は出ない
		if(GameData.currentEnemyCharacterWrapper.status == EnemyCharacterWrapper.ENEMYSTATUS_DOWN){
			return;
		}
		
		collider.enabled = true;
		rigidbody.isKinematic = false;
		
		enemyModel.GetComponent<AnimationController>().animate(ANIMATIONID_IDLE);
	}
	
	public void OnDownEnded(){
		//出現を消す
		GameObject panel = EL_Singleton<MazeInitiator>.GetInstance().getOriginalPanelById(panelId);
		panel.GetComponent<PanelAbstractObject>().hasEnemy = false;
		// Moves the key onto the panel the enemy sits on (reposition made it the parent), centers
		// it horizontally at its own height, then lets gravity drop it.
		keyObject.transform.parent = this.transform.parent;
		
		keyObject.transform.localPosition = new Vector3(0f, keyObject.transform.localPosition.y, 0f);
		keyObject.collider.enabled = true;

		keyObject.rigidbody.useGravity = true;
		keyObject.rigidbody.isKinematic = false;
		if(GameData.destroyedEnemyNum < GameData.currentStageData.enemyNum){
			//倒すべき敵の数に達していない場合は、次の敵を追加しておく
			iTween.MoveTo(gameObject, iTween.Hash("time", 3f, "oncompletetarget", gameObject, "oncomplete", "loadNextEnemy"));
		}
	}
	
	private void loadNextEnemy(){
		EL_Singleton<EnemyController>.GetInstance().nextEnemyLoad();
		// Reached 3 seconds after OnDownEnded through the tween's oncomplete; nextEnemyLoad has
		// already replaced GameData.currentEnemyCharacterWrapper, so Destroy removes only this old
		// instance.
		Destroy(gameObject);
	}
	
	public void OnDisappearEnded(){
		//もう倒された場合は何もしない
		if(GameData.currentEnemyCharacterWrapper.status == EnemyCharacterWrapper.ENEMYSTATUS_DOWN){
			return;
		}
		
		// Frees the old panel before reposition chooses a new one, so checkedPanel may pick it
		// again.
		GameObject originalPanel = EL_Singleton<MazeInitiator>.GetInstance().getOriginalPanelById(panelId);
		originalPanel.GetComponent<PanelAbstractObject>().hasEnemy = false;
		//次のパネルに移動する
		EL_Singleton<EnemyController>.GetInstance().reposition(false);
	}
	
	public float getTotalTimeSinceInit(){
		return totalTimeFromInit;
	}
}
