/*
 * Singleton that creates, places and removes the stage's enemy, keeping the current one in
 * GameData.currentEnemyCharacterWrapper. A new enemy starts hidden and inactive, is given the key
 * and is parented to a random free panel; a smoke effect follows, and OnSmokeAnimationEnd
 * reactivates it and starts its appear animation. The enemy wrapper calls back into reposition
 * after hiding and into nextEnemyLoad after being downed. A stage with enemyNum 0 gets no enemy,
 * and setInitialPosition opens the goal gate at once.
 */
using UnityEngine;
using System.Collections;

public class EnemyController : EL_Singleton<EnemyController> {
	
	public const string ENEMYTEXTURE_MAIN = "Chiteijin";
	public const string ENEMYTEXTURE_GROUND = "Chiteijin_Ground";
	
	public EnemyCharacterWrapper enemyCharacterWrapperPrefab;
	
	protected override void Initialize(){

	}
	
	public void loadEnemyText(){
		DynamicTextureLoader.LoadTexture(ENEMYTEXTURE_MAIN);
		DynamicTextureLoader.LoadTexture(ENEMYTEXTURE_GROUND);
	}
	
	public void unloadEnemyText(){
		DynamicTextureLoader.UnloadTexture(ENEMYTEXTURE_MAIN);
		DynamicTextureLoader.UnloadTexture(ENEMYTEXTURE_GROUND);
	}
	
	public void setInitialPosition(){		
		// The key is initialized before the enemy check, so it is set up on stages without enemies
		// too.
		EL_Singleton<KeyController>.GetInstance().initKey();
		
		if(GameData.currentStageData.enemyNum == 0){
			unloadEnemyText();
			EL_Singleton<BackgroundController>.GetInstance().openGoalGate();
			return;
		}

		loadEnemyText();
		initialEnemyLoad();		
	}
	
	public void reposition(bool isInitialPos){
		if(GameData.currentStageData.enemyNum == 0){
			return;
		}
		
		//一見ランダムに見えるように、パネルをずらす
		PanelAbstractObject panelObject = checkedPanel(isInitialPos);
		if(panelObject == null){
			//現れるパネルがない場合は表示しない
			return;
		}
		panelObject.hasEnemy = true;
		
		GameData.currentEnemyCharacterWrapper.panelId = panelObject.id;
		
		// After parenting, localPosition is panel-relative: the enemy is centered on the panel,
		// then raised 0.1 units.
		GameData.currentEnemyCharacterWrapper.transform.parent = panelObject.transform;
		GameData.currentEnemyCharacterWrapper.transform.localPosition = Vector3.zero;
		GameData.currentEnemyCharacterWrapper.transform.localPosition += Vector3.up * 0.1f;
		
		// Moving does not show the enemy; OnSmokeAnimationEnd reactivates it.
		EL_Singleton<EffectController>.GetInstance().smoke(3f);
	}

	public void OnSmokeAnimationEnd(){
		GameData.currentEnemyCharacterWrapper.gameObject.SetActiveRecursively(true);

		// A downed enemy is reactivated but not made to appear again.
		if(GameData.currentEnemyCharacterWrapper.status != EnemyCharacterWrapper.ENEMYSTATUS_DOWN){
			GameData.currentEnemyCharacterWrapper.enemyAppear();
		}
	}
	
	public void nextEnemyLoad(){
		if(GameData.currentStageData.enemyNum == 0){
			return;
		}
		
		instantiateEnemy(false);
	}
	
	public void initialEnemyLoad(){
		if(GameData.currentStageData.enemyNum == 0){
			return;
		}
		
		instantiateEnemy(true);
	}
	
	private void instantiateEnemy(bool isInitialPos){
		GameData.currentEnemyCharacterWrapper = Instantiate(enemyCharacterWrapperPrefab) as EnemyCharacterWrapper;
		
		GameData.currentEnemyCharacterWrapper.status = EnemyCharacterWrapper.ENEMYSTATUS_DISAPPEAR;
		
		EL_Singleton<KeyController>.GetInstance().setupKeyObject();
		EL_Singleton<KeyController>.GetInstance().attachKeyObjectToEnemy(GameData.currentEnemyCharacterWrapper);
		
		// Stays inactive until OnSmokeAnimationEnd, so the key is attached while nothing is
		// visible.
		GameData.currentEnemyCharacterWrapper.gameObject.SetActiveRecursively(false);
		reposition(isInitialPos);
	}
	
	private PanelAbstractObject checkedPanel(bool isInitialAppear){
		ArrayList availablePanelIdList = EL_Singleton<MazeInitiator>.GetInstance().getActivePanelList();
		PanelAbstractObject panelObject = null;

		// Makes at most 10 random draws from the active panel ids, and repeats are allowed. A
		// panel is rejected if it has the character, an enemy or a key item, if it holds any item
		// on the first placement, or if its id is 0 during TutorialManagerPhase2's tutorial. After
		// 10 rejections it returns null, and reposition leaves the enemy unplaced.
		for(int idx =0;idx<10;idx++){
			int index = Random.Range(0, availablePanelIdList.Count);
			int id = (int)availablePanelIdList[index];
			
			panelObject = EL_Singleton<MazeInitiator>.GetInstance().getOriginalPanelById(id).GetComponent<PanelAbstractObject>();
			
			bool hasKeyOnPanel = false;
			if(panelObject.containingItem != null && panelObject.containingItem.GetComponent<KeyObject>() != null){
				hasKeyOnPanel = true;
			}

			if(!panelObject.hasCharacter
				&& !panelObject.hasEnemy
				&& !hasKeyOnPanel
			){
				if(isInitialAppear && panelObject.containingItem != null){
					continue;
				}
				
				if(TutorialManagerPhase2.IsTutorial() && id == 0){
					continue;
				}
				
				return panelObject;
			}
		}
		
		return null;
	}
	
	public void OnEnemyHitsCharacter(CharacterWrapper character){
		character.down();
		
		EL_Singleton<EffectController>.GetInstance().collide();
		
		SoundPool.PlaySE("SE19_HITTITEI");
	}
	
	public void unloadEnemy(){
		if(GameData.currentEnemyCharacterWrapper != null){
			Destroy(GameData.currentEnemyCharacterWrapper.gameObject);
			unloadEnemyText();
		}
	}

}
