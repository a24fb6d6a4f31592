/*
 * Builds the scenery around a maze for one of three worlds and tears it down again. loadBackground
 * creates a container under the GameManager. It then adds the ground model, the world's textures,
 * the detail model with its house, the start and goal gates and the saku fence, parenting each
 * into that container. So it must run before any other loader or gate method. Layouts are chosen
 * by worldId ("M00", "M01", otherwise the third set) and by MazeLogicInterface.MAX_X (3, 4 or
 * larger). unloadBackground releases every world's textures and destroys the tracked objects; the
 * gates go with the container they are parented to.
 */
using UnityEngine;

public class BackgroundController : EL_Singleton<BackgroundController>
{
	// キー
	public const string BG_FOREST_KEY = "Bg_forest";
	public const string BG_OCEAN_KEY = "Bg_ocean";
	public const string BG_DESERT_KEY = "Bg_desert";
	public const string PANEL_FOREST_KEY = "Panel_forest";
	public const string PANEL_OCEAN_KEY = "Panel_ocean";
	public const string PANEL_DESERT_KEY = "Panel_desert";
	public const string DETAIL_FOREST_KEY = "Detail_forest";
	public const string DETAIL_OCEAN_KEY = "Detail_ocean";
	public const string DETAIL_DESERT_KEY = "Detail_desert";
	public const string HOUSE_FOREST_KEY = "House_forest";
	public const string HOUSE_OCEAN_KEY = "House_ocean";
	public const string HOUSE_DESERT_KEY = "House_desert";
	
	/// <summary>
	/// World position shared by every world's detail model; the house offset below is applied in
	/// the house's local space instead.
	/// </summary>
	public static Vector3 BACKGROUND_DETAIL_POS = new Vector3(1.0f, 0.05f, -0.6f);
	public static Vector3 BACKGROUND_HOUSE_POS = new Vector3(-3.2f, 0.7f, 0.6f);

	// 背景モデルインスタンス
	GameObject backgroundObject;
	// 背景マテリアル
	public Material bgMaterial;
	// 柵インスタンス
	GameObject sakuObject;
	// 背景まわりをおさめたオブジェクト
	GameObject backgroundContainerObject;
	// 背景まわりの詳細モデルオブジェクトのインスタンス
	GameObject backgroundDetailModelObject;
	// startGate用オブジェクト
	GameObject startGateObject;
	// goalGate用オブジェクト
	GameObject goalGateObject;

	// いろいろなプレハブのパス
	private string backgroundModelPrefabsPath = "Prefabs/Objects/Backgrounds/BackgroundBase";
	/// <summary>
	/// Index 0 serves "M00", 1 serves "M01" and 2 any other id; the detail prefab paths below use
	/// the same order.
	/// </summary>
	private string[] sakuPrefabPaths = {
		"Prefabs/Objects/Backgrounds/SakuForest",
		"Prefabs/Objects/Backgrounds/SakuOcean",
		"Prefabs/Objects/Backgrounds/SakuDesert"
	};
	private string backgroundContainerPrefabPath = "Prefabs/Objects/Backgrounds/BackgroundContainer";
	private string[] backgroundDetailModelPrefabPaths = {
		"Prefabs/Objects/Backgrounds/BackgroundDetailForest",
		"Prefabs/Objects/Backgrounds/BackgroundDetailOcean",
		"Prefabs/Objects/Backgrounds/BackgroundDetailDesert"
	};
	private string startGatePrefabPath = "Prefabs/Objects/Backgrounds/StartGate";
	private string goalGatePrefabPath = "Prefabs/Objects/Backgrounds/GoalGate";
	

	/**
	 * リセット・初期化処理
	 */
	protected override void Initialize(){ }
	
	/**
	 * 背景のロード処理
	 */
	public void loadBackground(string worldId){
		// プレハブインスタンス化してオブジェクト生成
		backgroundContainerObject =
			Instantiate(Resources.Load(backgroundContainerPrefabPath)) as GameObject;
		// Setting the parent keeps the world position, so the local position is zeroed right after
		// to put the container at the GameManager's origin.
		backgroundContainerObject.transform.parent = GameManager.GetInstance().transform;	// GameManagerの子へ
		backgroundContainerObject.transform.localPosition = Vector3.zero;
		
		backgroundObject =
			Instantiate(Resources.Load(backgroundModelPrefabsPath)) as GameObject;
		backgroundObject.transform.parent = backgroundContainerObject.transform;
		backgroundObject.transform.localPosition = new Vector3(1.0f, 0.05f, -1.0f);
		backgroundObject.transform.localScale = Vector3.one;
		// bgMaterial comes from the inspector and must be set before this call; its main texture
		// repeats 20 times along each axis.
		bgMaterial.mainTextureScale = Vector2.one * 20.0f;

		// テクスチャのロード
		loadTextures(worldId);
		// 背景の詳細モデルをロード
		loadBgDetailModels(worldId);
		// StartGate、GoalGateをロード
		loadGateModels(worldId);
		// 不要なオブジェクトを削除する
		backgroundObject.GetComponent<BackgroundObject>().initializeBg(GameData.currentMazeData.xPanelNum);
		// 背景に柵をロード
		loadSakuModels(worldId);
	}
	
	/**
	 * テクスチャのロード
	 */
	private void loadTextures(string worldId) {
		// Ids other than "M00" and "M01", including unknown ones, load the desert texture set.
		if (worldId == "M00")
		{
			DynamicTextureLoader.LoadTexture(BG_FOREST_KEY);
			DynamicTextureLoader.LoadTexture(PANEL_FOREST_KEY);
			DynamicTextureLoader.LoadTexture(DETAIL_FOREST_KEY);
			DynamicTextureLoader.LoadTexture(HOUSE_FOREST_KEY);
		}
		else if (worldId == "M01")
		{
			DynamicTextureLoader.LoadTexture(BG_OCEAN_KEY);
			DynamicTextureLoader.LoadTexture(PANEL_OCEAN_KEY);
			DynamicTextureLoader.LoadTexture(DETAIL_OCEAN_KEY);
			DynamicTextureLoader.LoadTexture(HOUSE_OCEAN_KEY);
		}
		else 
		{
			DynamicTextureLoader.LoadTexture(BG_DESERT_KEY);
			DynamicTextureLoader.LoadTexture(PANEL_DESERT_KEY);
			DynamicTextureLoader.LoadTexture(DETAIL_DESERT_KEY);
			DynamicTextureLoader.LoadTexture(HOUSE_DESERT_KEY);
		}
	}
	
	/// <summary>
	/// Unloads all twelve texture keys whatever world was loaded, so no world id is needed. The
	/// fields are then nulled so a later loadBackground starts from nothing. The gate objects leave
	/// with the container, as they are its children.
	/// </summary>
	public void unloadBackground(){
		// テクスチャのアンロード
		DynamicTextureLoader.UnloadTexture(BG_FOREST_KEY);
		DynamicTextureLoader.UnloadTexture(PANEL_FOREST_KEY);
		DynamicTextureLoader.UnloadTexture(DETAIL_FOREST_KEY);
		DynamicTextureLoader.UnloadTexture(HOUSE_FOREST_KEY);
		DynamicTextureLoader.UnloadTexture(BG_OCEAN_KEY);
		DynamicTextureLoader.UnloadTexture(PANEL_OCEAN_KEY);
		DynamicTextureLoader.UnloadTexture(DETAIL_OCEAN_KEY);
		DynamicTextureLoader.UnloadTexture(HOUSE_OCEAN_KEY);
		DynamicTextureLoader.UnloadTexture(BG_DESERT_KEY);
		DynamicTextureLoader.UnloadTexture(PANEL_DESERT_KEY);
		DynamicTextureLoader.UnloadTexture(DETAIL_DESERT_KEY);
		DynamicTextureLoader.UnloadTexture(HOUSE_DESERT_KEY);
		
		// オブジェクトの解放
		Destroy(backgroundObject);
		Destroy(backgroundDetailModelObject);
		Destroy(sakuObject);
		Destroy(backgroundContainerObject);
		backgroundObject = null;
		backgroundDetailModelObject = null;
		sakuObject = null;
		backgroundContainerObject = null;
	}
	
	/**
	 * 背景の詳細オブジェクトをロードする
	 */
	private void loadBgDetailModels(string worldId){
		// The detail model gets a world position before it has a parent; assigning the parent at
		// the end keeps that world position, unlike the start gate's local offsets.
		if (worldId == "M00") {
			backgroundDetailModelObject = Instantiate(Resources.Load(backgroundDetailModelPrefabPaths[0])) as GameObject;
			backgroundDetailModelObject.transform.position = BACKGROUND_DETAIL_POS;
			// The house offset is local to the house's own parent, not a world position.
			backgroundDetailModelObject.GetComponent<BackgroundDetailObject>().house.transform.localPosition = BACKGROUND_HOUSE_POS;
		} else if (worldId == "M01") {
			backgroundDetailModelObject = Instantiate(Resources.Load(backgroundDetailModelPrefabPaths[1])) as GameObject;
			backgroundDetailModelObject.transform.position = BACKGROUND_DETAIL_POS;
			backgroundDetailModelObject.GetComponent<BackgroundDetailObject>().house.transform.localPosition = BACKGROUND_HOUSE_POS;
		} else {
			backgroundDetailModelObject = Instantiate(Resources.Load(backgroundDetailModelPrefabPaths[2])) as GameObject;
			backgroundDetailModelObject.transform.position = BACKGROUND_DETAIL_POS;
			backgroundDetailModelObject.GetComponent<BackgroundDetailObject>().house.transform.localPosition = BACKGROUND_HOUSE_POS;
		}
		backgroundDetailModelObject.transform.parent = backgroundContainerObject.transform;
	}
	
	/**
	 * スタート／ゴールゲートをロードする
	 */
	private void loadGateModels(string worldId){
		// startGate
		startGateObject = Instantiate(Resources.Load(startGatePrefabPath)) as GameObject;
		// Parenting first makes the start gate offsets below relative to the container.
		startGateObject.transform.parent = backgroundContainerObject.transform;
		// 画面に合わせて移動
		if (worldId == "M00") {
			// MAX_X selects the offset: 3, 4, or any other width; in this branch and the last one,
			// widths 4 and up share one offset.
			if (MazeLogicInterface.MAX_X == 3) {
				startGateObject.transform.localPosition = new Vector3(-0.58f, 0.24f, 0.0f);
			} else if (MazeLogicInterface.MAX_X == 4) {
				startGateObject.transform.localPosition = new Vector3(-0.64f, 0.24f, 0.0f);
			} else {
				startGateObject.transform.localPosition = new Vector3(-0.64f, 0.24f, 0.0f);
			}
		} else if (worldId == "M01") {
			if (MazeLogicInterface.MAX_X == 3) {
				startGateObject.transform.localPosition = new Vector3(-0.58f, 0.24f, 0.06f);
			} else if (MazeLogicInterface.MAX_X == 4) {
				startGateObject.transform.localPosition = new Vector3(-0.61f, 0.24f, 0.1f);
			} else {
				startGateObject.transform.localPosition = new Vector3(-0.63f, 0.24f, 0.07f);
			}
		} else {
			if (MazeLogicInterface.MAX_X == 3) {
				startGateObject.transform.localPosition = new Vector3(-0.58f, 0.24f, 0.0f);
			} else if (MazeLogicInterface.MAX_X == 4) {
				startGateObject.transform.localPosition = new Vector3(-0.64f, 0.24f, 0.0f);
			} else {
				startGateObject.transform.localPosition = new Vector3(-0.64f, 0.24f, 0.0f);
			}
		}
		
		
		// goalGate
		goalGateObject = Instantiate(Resources.Load(goalGatePrefabPath)) as GameObject;
		// The goal gate is placed with world positions, not container-relative ones, moving
		// further out as the maze gets wider.
		goalGateObject.transform.parent = backgroundContainerObject.transform;
		// 画面に合わせて移動
		if (worldId == "M00") {
			// For M00 and M02, only widths above 4 stretch the gate along Z, by 10%; M01 stretches
			// it by 5% at width 3 and above 4.
			if (MazeLogicInterface.MAX_X == 3) {
				goalGateObject.transform.position = new Vector3(2.6f, 0.33f, -2.01f);
			} else if (MazeLogicInterface.MAX_X == 4) {
				goalGateObject.transform.position = new Vector3(3.62f, 0.33f, -3.09f);
			} else {
				goalGateObject.transform.position = new Vector3(4.67f, 0.33f, -4.13f);
				goalGateObject.transform.localScale = new Vector3(1, 1, 1.1f);
			}
		} else if (worldId == "M01") {
			if (MazeLogicInterface.MAX_X == 3) {
				goalGateObject.transform.position = new Vector3(2.58f, 0.33f, -1.94f);
				goalGateObject.transform.localScale = new Vector3(1, 1, 1.05f);
			} else if (MazeLogicInterface.MAX_X == 4) {
				goalGateObject.transform.position = new Vector3(3.65f, 0.33f, -2.98f);
			} else {
				goalGateObject.transform.position = new Vector3(4.67f, 0.33f, -4.13f);
				goalGateObject.transform.localScale = new Vector3(1, 1, 1.05f);
			}
		} else if (worldId == "M02") {
			// Only "M02" is matched here, so for other ids past M01 the goal gate keeps its prefab
			// position and scale while the other parts use the third layout.
			if (MazeLogicInterface.MAX_X == 3) {
				goalGateObject.transform.position = new Vector3(2.57f, 0.33f, -2.02f);
			} else if (MazeLogicInterface.MAX_X == 4) {
				goalGateObject.transform.position = new Vector3(3.62f, 0.33f, -3.09f);
			} else {
				goalGateObject.transform.position = new Vector3(4.67f, 0.33f, -4.13f);
				goalGateObject.transform.localScale = new Vector3(1, 1, 1.1f);
			}
		}
		
		Animation goalAnim = goalGateObject.GetComponent<GoalGateWrapper>().model.GetComponent<Animation>();
		goalAnim[GoalGateWrapper.ANIMATIONTYPE_OPENGOALGATE].speed = -1; //閉じた状態にしておく
		// openGoalGate sets the speed back to 1 before opening; without that, the later open would
		// also run in reverse.
		goalAnim.Play(GoalGateWrapper.ANIMATIONTYPE_OPENGOALGATE);
		
		Animation startAnim = startGateObject.GetComponent<StartGateWrapper>().model.GetComponent<Animation>();
		startAnim.Play(StartGateWrapper.ANIMATIONTYPE_CLOSESTARTGATE); // スタートゲートは閉じた状態にしておく
	}
	
	/**
	 * ゴールゲートの開扉処理
	 */
	public void openGoalGate()
	{
		// goalGateObject exists only after loadBackground. The speed is reset on the clip state
		// here, before the wrapper starts the clip, because loadGateModels left it at -1.
		Animation goalAnim = goalGateObject.GetComponent<GoalGateWrapper>().model.GetComponent<Animation>();
		goalAnim[GoalGateWrapper.ANIMATIONTYPE_OPENGOALGATE].speed = 1; //元の再生速度に戻す
		goalGateObject.GetComponent<GoalGateWrapper>().openGate();
	}
	
	/**
	 * スタートゲートの開扉処理(mazeStartEvent用)
	 */
	public void openStartGate()
	{
		// Plays the normal opening clip with an end callback; startGateObject is set only by
		// loadBackground.
		startGateObject.GetComponent<StartGateWrapper>().openGate();
	}
	
	/**
	 * スタートゲートの開扉処理(goOutButton用)
	 */
	public void openStartGateImmediately()
	{
		// Uses a separate instant-open clip and passes no end callback.
		startGateObject.GetComponent<StartGateWrapper>().openGateImmediately();
	}
	
	/**
	 * スタートゲートの閉扉処理
	 */
	public void closeStartGate()
	{
		// Replays the same close clip that loadGateModels uses to show the gate shut at load.
		startGateObject.GetComponent<StartGateWrapper>().closeGate();
	}

	/**
	 * 柵モデルをロードする
	 */
	private void loadSakuModels(string worldId){
		// With no parent yet, localPosition is a world position here; parenting below keeps it, so
		// these values are world coordinates.
		if (worldId == "M00") {
			sakuObject = Instantiate(Resources.Load(sakuPrefabPaths[0])) as GameObject;
			if (MazeLogicInterface.MAX_X == 3) {
				sakuObject.transform.localPosition = new Vector3(1.0f, 0.05f, -1.0f);
			} else if (MazeLogicInterface.MAX_X == 4) {
				sakuObject.transform.localPosition = new Vector3(0.95f, 0.05f, -1.0f);
			} else {
				sakuObject.transform.localPosition = new Vector3(0.95f, 0.05f, -1.0f);
			}
		} else if (worldId == "M01") {
			sakuObject = Instantiate(Resources.Load(sakuPrefabPaths[1])) as GameObject;
			if (MazeLogicInterface.MAX_X == 3) {
				sakuObject.transform.localPosition = new Vector3(2.07f, 0.28f, -1.99f);
			} else if (MazeLogicInterface.MAX_X == 4) {
				sakuObject.transform.localPosition = new Vector3(2.05f, 0.28f, -1.99f);
			} else {
				sakuObject.transform.localPosition = new Vector3(2.01f, 0.28f, -1.99f);
			}
		} else {
			sakuObject = Instantiate(Resources.Load(sakuPrefabPaths[2])) as GameObject;
			if (MazeLogicInterface.MAX_X == 3) {
				sakuObject.transform.localPosition = new Vector3(1.0f, 0.05f, -1.0f);
			} else if (MazeLogicInterface.MAX_X == 4) {
				sakuObject.transform.localPosition = new Vector3(0.96f, 0.05f, -1.0f);
			} else {
				sakuObject.transform.localPosition = new Vector3(0.94f, 0.05f, -1.0f);
			}
		}
		
		// Scale is set after parenting, so the 2.5% widening on X and Z is relative to the
		// container's scale.
		sakuObject.transform.parent = backgroundContainerObject.transform;
		sakuObject.transform.localScale = new Vector3(1.025f, 1.0f, 1.025f);
		// SakuWrapper destroys the two unused size variants: width 3 keeps the small saku, 4 the
		// middle, any other the big one, the same split BackgroundObject applies to the ground.
		switch (MazeLogicInterface.MAX_X) {
		case 3:
			sakuObject.GetComponent<SakuWrapper>().displaySakuSmall();
			break;
		case 4:
			sakuObject.GetComponent<SakuWrapper>().displaySakuMiddle();
			break;
		default:
			sakuObject.GetComponent<SakuWrapper>().displaySakuBig();
			break;	
		}
	}
} // end class
