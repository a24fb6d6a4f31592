/*
 * Singleton that builds the playable character from its CharacterDataList entry and adjusts its
 * travel time. loadCharacter instantiates the model prefab, applies per-character and shared
 * textures through KazariDetector, scales the model by animal type, attaches an
 * AnimationController and parents the model under the CharacterWrapper. It then loads eight clips
 * under type-specific names and starts idle. The loaded CharacterData becomes
 * GameData.currentCharacterData, and the speed methods rewrite its speed field and push it to the
 * current route's move spline and to this object's rotate spline.
 */
using UnityEngine;

public class MainCharacterController : EL_Singleton<MainCharacterController> {
	
	//Resoucesから直接アニメーションを入れることはできないので一度アニメーションだけをロードして入れる
	public const string RESOURCEPATH_MODEL = "Models/Characters/Prefabs/";
	public const string RESOURCEPATH_MATERIAL = "Models/Characters/Materials/";
	/// <summary>
	/// Every character gets the texture at RESOURCEPATH_TEXTURECOMMON as its shared texture.
	/// </summary>
	public const string RESOURCEPATH_MATERIALCOMMON = RESOURCEPATH_MATERIAL+"Tex_C043";
	public const string RESOURCEPATH_TEXTURE = "Textures/Characters/";
	public const string RESOURCEPATH_TEXTURECOMMON = RESOURCEPATH_TEXTURE+"Tex_C043";
	public const string RESOURCEPATH_ANIMATION_BASE = "Models/Animations/";
	public const string RESOURCENAME_ANIMATION_COLLIDE = "collide";
	public const string RESOURCENAME_ANIMATION_DOWN = "down";
	public const string RESOURCENAME_ANIMATION_ENJOY = "enjoy";
	public const string RESOURCENAME_ANIMATION_FALL = "fall";
	public const string RESOURCENAME_ANIMATION_IDLE = "idle";
	public const string RESOURCENAME_ANIMATION_WALK0 = "walk0";
	public const string RESOURCENAME_ANIMATION_WALK1 = "walk1";
	public const string RESOURCENAME_ANIMATION_ITEMGET = "itemget";
	public const float INITIAL_SCALE = 1.5f;
	
	public CharacterWrapper mainCharacterPrefab;
	
	private Animation charAnim;
	
	protected override void Initialize(){

	}
	
	// Use this for initialization
	public void Start () {
	}
	
	public void loadCharacter(string charId){
		// Both one-argument loaders replace GameData.currentCharacterWrapper with a fresh
		// instance; only this one adds the shadow.
		GameData.currentCharacterWrapper = Instantiate(mainCharacterPrefab) as CharacterWrapper;
		loadCharacter(charId, GameData.currentCharacterWrapper);
		
		EL_Singleton<EffectController>.GetInstance().generateShadowOnCharacter();
	}
	
	public void loadCharacter(string charId, CharacterWrapper characterWrapper){
		
		CharacterData data = EL_Singleton<CharacterDataList>.GetInstance().getData(charId);
		
		// This is the catalog's own instance, not a copy, so later speed changes write into the
		// CharacterDataList entry.
		GameData.currentCharacterData = data;
		
		//キャラクター設定、レイアウト
		GameObject characterModel = (GameObject)Instantiate(Resources.Load(RESOURCEPATH_MODEL+data.model));
		
		//キャラクタ毎に存在するテクスチャ指定
		characterWrapper.texture = (Texture)Resources.Load(RESOURCEPATH_TEXTURE+data.texture1, typeof(Texture));
		// The model prefab must carry a KazariDetector; each texture is also stored on the wrapper
		// before it is handed to the detector.
		KazariDetector kDetector = characterModel.GetComponent<KazariDetector>();
		kDetector.setMainTexture(characterWrapper.texture);
		
		//全キャラ共有で存在するテクスチャ指定
		characterWrapper.textureCommon = (Texture)Resources.Load(RESOURCEPATH_TEXTURECOMMON, typeof(Texture));
		kDetector.setCommonTexture(characterWrapper.textureCommon);
		
		// Scale is 1.5 by default and 1 for ANIMALTYPE_HEBI and ANIMALTYPE_KUJIRA.
		characterModel.transform.localScale = Vector3.one * getScaleByAnimalType(data.animType);
		
		//アニメーションはスクリプトからアタッチ
		characterModel.AddComponent( typeof(AnimationController) );
		characterModel.GetComponent<AnimationController>().animationObject = characterModel;
		characterModel.GetComponent<AnimationController>().animationEndedMethodObject = characterWrapper.gameObject;
		
		characterWrapper.setModel(characterModel);
		
		characterModel.transform.parent = characterWrapper.transform;
		
		characterModel.transform.localPosition = Vector3.zero;
		
		characterModel.GetComponent<KazariDetector>().setKazari(data.gender);
		
		// charAnim must be set before the loads below, since loadAnimationFromCharacter adds every
		// clip to it.
		charAnim = characterModel.GetComponent<Animation>();
		
		//動物によってアニメカーブが異なるので、パスのアルファベットをすり替えて取り込む
		characterWrapper.collideAnimName = getAnimationClipByAnimalType(data.animType, RESOURCENAME_ANIMATION_COLLIDE);
		characterWrapper.downAnimName = getAnimationClipByAnimalType(data.animType, RESOURCENAME_ANIMATION_DOWN);
		characterWrapper.enjoyAnimName = getAnimationClipByAnimalType(data.animType, RESOURCENAME_ANIMATION_ENJOY);
		characterWrapper.fallAnimName = getAnimationClipByAnimalType(data.animType, RESOURCENAME_ANIMATION_FALL);
		characterWrapper.idleAnimName = getAnimationClipByAnimalType(data.animType, RESOURCENAME_ANIMATION_IDLE);
		characterWrapper.walk0AnimName = getAnimationClipByAnimalType(data.animType, RESOURCENAME_ANIMATION_WALK0);
		characterWrapper.walk1AnimName = getAnimationClipByAnimalType(data.animType, RESOURCENAME_ANIMATION_WALK1);
		characterWrapper.itemgetAnimName = getAnimationClipByAnimalType(data.animType, RESOURCENAME_ANIMATION_ITEMGET);
		
		loadAnimationFromCharacter(characterWrapper.collideAnimName,WrapMode.Once);
		loadAnimationFromCharacter(characterWrapper.downAnimName,WrapMode.Once);
		loadAnimationFromCharacter(characterWrapper.enjoyAnimName,WrapMode.Loop);
		loadAnimationFromCharacter(characterWrapper.fallAnimName, WrapMode.Once);
		AnimationClip idleClip = loadAnimationFromCharacter(characterWrapper.idleAnimName, WrapMode.Loop);
		loadAnimationFromCharacter(characterWrapper.walk0AnimName, WrapMode.Loop);
		loadAnimationFromCharacter(characterWrapper.walk1AnimName, WrapMode.Loop);		
		loadAnimationFromCharacter(characterWrapper.itemgetAnimName, WrapMode.Once);
		
		// idleClip is the only clip kept from the loads, so it becomes the default clip and its
		// loop plays first.
		charAnim.clip = idleClip;
		charAnim.Play();
	}
	
	private string getAnimationClipByAnimalType(string type, string defaultClipName){
		// For the eight listed types the type code is prefixed: T002 with idle gives T002_idle,
		// loaded from Models/Animations/T002_idle; any other type, such as T000, uses plain idle
		// and shares that clip.
		if(type == CharacterData.ANIMALTYPE_HEBI){
			return CharacterData.ANIMALTYPE_HEBI+"_"+defaultClipName;
		}else if(type == CharacterData.ANIMALTYPE_ZOU){
			return CharacterData.ANIMALTYPE_ZOU+"_"+defaultClipName;
		}else if(type == CharacterData.ANIMALTYPE_KIRIN){
			return CharacterData.ANIMALTYPE_KIRIN+"_"+defaultClipName;
		}else if(type == CharacterData.ANIMALTYPE_TREE){
			return CharacterData.ANIMALTYPE_TREE+"_"+defaultClipName;
		}else if(type == CharacterData.ANIMALTYPE_HANA){
			return CharacterData.ANIMALTYPE_HANA+"_"+defaultClipName;
		}else if(type == CharacterData.ANIMALTYPE_SABO){
			return CharacterData.ANIMALTYPE_SABO+"_"+defaultClipName;
		}else if(type == CharacterData.ANIMALTYPE_KUJIRA){
			return CharacterData.ANIMALTYPE_KUJIRA+"_"+defaultClipName;
		}else if(type == CharacterData.ANIMALTYPE_SAKANA){
			return CharacterData.ANIMALTYPE_SAKANA+"_"+defaultClipName;
		}
		
		return defaultClipName;
	}
	
	private float getScaleByAnimalType(string type){
		if(type == CharacterData.ANIMALTYPE_HEBI){
			return 1f;
		}
		
		if(type == CharacterData.ANIMALTYPE_KUJIRA){
			return 1f;
		}
		
		return INITIAL_SCALE;
	}
	
	private AnimationClip loadAnimationFromCharacter(string animationName, WrapMode wrapMode){
		// The named clip must exist under Models/Animations/; it is registered on charAnim under
		// the same name the wrapper stores, so plays by that name find it.
		AnimationClip clip = (AnimationClip)Resources.Load(RESOURCEPATH_ANIMATION_BASE+animationName, typeof(AnimationClip));
		clip.wrapMode = wrapMode;		
		charAnim.AddClip(clip, animationName);	
		return clip;		
	}
	
	//リノル用
	public void loadCharacterForShuttleAnim(string charId){
		// Same as loadCharacter(charId) but without the shadow.
		GameData.currentCharacterWrapper = Instantiate(mainCharacterPrefab) as CharacterWrapper;
		loadCharacter(charId, GameData.currentCharacterWrapper);
	}
	
	public void runCharacter(){
		GameData.currentCharacterWrapper.runCharacter();
		
		// Speed is a travel time, so dividing shortens it: speedOriginal 2.0 with incresePercent
		// 1.25 gives 1.6. The division applies to the current value, so a second call without a
		// reset would give 1.28.
		float runMagn = EL_Singleton<SkillItemStates>.GetInstance().loadCurrentDashSkillValue().incresePercent;
		GameData.currentCharacterData.speed /= runMagn;
		
		CharacterMoveOnPanel characterMoveSpline = GameData.currentCharacterWrapper.crntPanel.getCrntRoute().getCharacterMoveOnPanel();
		characterMoveSpline.updateTime(GameData.currentCharacterData.speed);
		
		// The rotate spline is found on this controller's object, while the move spline comes from
		// the current panel's route.
		CharacterRotateOnPanel characterRotateSpline = gameObject.GetComponent<CharacterRotateOnPanel>();
		characterRotateSpline.updateTime(GameData.currentCharacterData.speed);
	}
	
	public void walkCharacter(){
		GameData.currentCharacterWrapper.walk();
		
		resetSpeed();
	}
	
	//速度を上げた場合に、通常スピードにリセット
	public void resetSpeed(){
		if(TutorialManager.IsTutorial()){
			// The tutorial walks at half speed, which means double the travel time, because speed
			// is a time.
			GameData.currentCharacterData.speed = GameData.currentCharacterData.speedOriginal * 2f;
		
		}else{
			GameData.currentCharacterData.speed = GameData.currentCharacterData.speedOriginal;
		}
		
		
		CharacterMoveOnPanel characterMoveSpline = GameData.currentCharacterWrapper.crntPanel.getCrntRoute().getCharacterMoveOnPanel();
		characterMoveSpline.updateTime(GameData.currentCharacterData.speed);
		
		CharacterRotateOnPanel characterRotateSpline = gameObject.GetComponent<CharacterRotateOnPanel>();
		characterRotateSpline.updateTime(GameData.currentCharacterData.speed);
		
		GameData.currentCharacterWrapper.resetWalkAnimationSpeed();
	}
	
	public void resetMoveSpeed(){
		// Restores speedOriginal without the tutorial doubling and updates only the move spline,
		// leaving the rotate spline's time as it was.
		GameData.currentCharacterData.speed = GameData.currentCharacterData.speedOriginal;
		
		CharacterMoveOnPanel characterMoveSpline = GameData.currentCharacterWrapper.crntPanel.getCrntRoute().getCharacterMoveOnPanel();
		characterMoveSpline.updateTime(GameData.currentCharacterData.speed);
		
		GameData.currentCharacterWrapper.resetWalkAnimationSpeed();
	}
}
