/*
 * Drives a rotating stage-selection ring. LoadContents builds one icon per stage of the selected
 * world around a circle and turns the ring so the current stage sits at angle zero.
 * LoadStageStatus then fills rank sprites and labels for that stage's five sub-stages. Touches
 * from the base controller turn the ring by drag (RingRotate) or by a flick that starts an
 * inertial spin, decayed in OnUpdateSub and snapped to the nearest stage by FinishInertialRotate.
 * currentContentID is the selection index shared by all these paths. LateUpdate places and sizes
 * the icons from it every frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// リングでのステージ選択画面を制御しています。
/// </summary>
[System.Serializable]
public class RingController : EX2D_GUIController
{
	/// <summary>
	/// Holds the stage count of the most recently loaded world, kept in a static field.
	/// </summary>
	static public int lastStagesCount = 1;
	
	//========================================================
	//					インスペクタ紐付け要素
	//========================================================
	[SerializeField]
	public	GameObject			worldInfoLocator;				/// ワールド情報表示用ロケーター
	
	[SerializeField]
	public	exSpriteFont		animalNameLabel;				/// 動物名ラベル
	
	[SerializeField]
	public	exSpriteFont		clearLabel;						/// 獲得ランクラベル
	
	[SerializeField]
	public	GameObject			orangeRing;						/// オレンジリングオブジェクト
	
	[SerializeField]
	public	GameObject			ringCenterPos;					/// リング中央座標
	
	[SerializeField]
	public	GameObject			ringSelectedPos;				/// 選択ステージ座標
	
	[SerializeField]
	public	GameObject			ringCenter;
	
	[SerializeField]
	public	GameObject[]		ringIconLocator = new GameObject[14];			/// ステージロケーター
	
	[SerializeField]
	public exSprite[]			clearBack = new exSprite[5];	/// ランク表示用背景達
	
	/// <summary>
	/// These rank arrays, clearBack and stageNoLabels are indexed 0 to 4 by LoadStageStatus, one
	/// slot per sub-stage.
	/// </summary>
	[SerializeField]
	public exSprite[]			clearStatusC = new exSprite[5];	/// ランク表示用(C)スプライト達
	[SerializeField]
	public exSprite[]			clearStatusB = new exSprite[5];	/// ランク表示用(B)スプライト達
	[SerializeField]
	public exSprite[]			clearStatusA = new exSprite[5];	/// ランク表示用(A)スプライト達
	[SerializeField]
	public exSprite[]			clearStatusS = new exSprite[5];	/// ランク表示用(S)スプライト達
	
	[SerializeField]
	public exSpriteFont[]		stageNoLabels = new exSpriteFont[5];	/// ステージ番号ラベル達
	
	/// ワールドアイコン
	private	GameObject			worldIcon;
	
	// 各ステージの情報 StageStructureDataの配列
	private	ArrayList			stageList;
	
	//========================================================
	//					クラスプロパティ
	//========================================================
	public static int	lastContentID;
	/// <summary>
	/// Compared with the selected world on each load; a different world resets the starting stage
	/// to 0 and is stored here.
	/// </summary>
	public static int	lastSelectedWorld;
	
	//========================================================
	//					メンバ変数
	//========================================================
	/// ゲームオブジェクト
	private List<GameObject>	ringList = new List<GameObject>();
	private List<GameObject>	interiorList = new List<GameObject>();
	
	/// ステージのカウント
	private int 				stageCount = -1;
	/// ステージあたりのラジアン
	private float				ringRadianPerStage;
	/// ステージあたりの角度
	private float				ringDegreePerStage;
	/// ステージ数
	private int					ringCount;
	/// 現在のコンテンツID
	private int 				currentContentID = -1;
	/// 現在の角度
	private	float 				ringCurrentDegree;
	/// 停止ステージアイコンのサイズ
	private Vector3				ringIconSmall = new Vector3(0.6f, 0.6f, 1.0f);
	/// 選択ステージアイコンのサイズ
	private Vector3				ringIconLarge = new Vector3(1.0f, 1.0f, 1.0f);
	
	/// オレンジリングの位置
	private	Vector3				orangeRingDefault		= new Vector3(110.0f, 50.0f, -50.0f);
	/// オレンジリングの位置（リング回転中
	private Vector3				orangeRingRotate		= new Vector3(110.0f, 50.0f, -0.1f);
	
	/// <summary>
	/// True only while a touch that began on ButtonStage is held. OnTouchEnded requires it before
	/// opening the stage popup.
	/// </summary>
	private	bool				buttonStagePressed = false;
	
	public	Menu_StageSelect	parent;
	private bool				isSwipeDetectorBegan = false;
	private bool				isSwipeExecuted = false;
	private Vector3				detectBeganPos;
	private	Vector3				inertialBasePos;
	private string				loadedCharaTexture;
	
	private	bool				isLastIncrease	= false;
	/// <summary>
	/// Degrees added to the ring angle on each update during an inertial spin, decayed toward zero
	/// in OnUpdateSub.
	/// </summary>
	private	float				inertialDeg		= 0.0f;
	private	bool				isInertialScroll = false;
	/// <summary>
	/// Seconds accumulated over frames with touch movement since the press. A release before 0.15 s
	/// can count as a flick.
	/// </summary>
	private float				inertialThreshold = 0.0f;
	private float				startDeg = 0.0f;
	/// <summary>
	/// True makes the inertial spin lower the ring angle, matching a finger moved down the screen.
	/// </summary>
	private bool				inertialDirection = true;
	
	/// <summary>
	/// リングとすべてのステージ状態を読み込む
	/// </summary>
	public void LoadContents()
	{
		// コントローラを有効化
		this.ControllerEnabled = true;
		
		/// 現在の選択中ワールドを取得
		int selectedWorld = GUIManager.GetSelectedWorldID();
		// The ring tutorial forces world 0 and stage 0. lastContentID is reset as well, because
		// the step further down copies it into currentContentID.
		if(TutorialManager.IsCurrent(TutorialManager.Lesson.L21_RingSelect))
		{
			selectedWorld = 0;
			currentContentID = 0;
			lastContentID = 0;
			TutorialManager.RequestLesson();
		}
		
		// Loaded per world here and unloaded in UnloadContents under the name kept here.
		loadedCharaTexture = "Chara_M" + string.Format("{0:D2}", selectedWorld);
		DynamicTextureLoader.LoadTexture(loadedCharaTexture);
		
		/// オレンジリング位置
		orangeRing.transform.localPosition = orangeRingDefault;
		
		/// ワールド添景アイコン
		Object prefabWorldIcon = Resources.Load("Prefabs/Icons/Ring/RingWorld_M" + string.Format("{0:D2}", selectedWorld));
		this.worldIcon = (GameObject)Object.Instantiate(prefabWorldIcon);
		this.worldIcon.transform.parent = this.worldInfoLocator.transform;
		this.worldIcon.transform.localPosition = Vector3.zero;
		
		// リングを作る
		this.stageList = EL_Singleton<StageStructureDataList>.GetInstance().loadWorldStructure("M" + string.Format("{0:D2}", selectedWorld));
		
		// 生成するステージの数
		this.stageCount = this.stageList.Count;
		// Published for other classes before any icon is built.
		RingController.lastStagesCount = this.stageCount;
		
		currentContentID = RingController.lastContentID;
		
		if(selectedWorld != lastSelectedWorld)
		{
			/// 違うワールドを選んでいた場合は、最初のコンテンツを表示
			currentContentID = 0;
			lastSelectedWorld = selectedWorld;
		}
		
		// オブジェクトの生成位置
		float createRadius = Mathf.Abs(ringCenterPos.transform.position.x - ringSelectedPos.transform.position.x);
		
		// ステージあたりの角度
		ringDegreePerStage = 360.0f / stageCount;
		// ステージあたりのラジアン
		ringRadianPerStage = 2 * Mathf.PI / stageCount;
		
		// ロケーター座標生成
		for (int i = 0; i < stageCount; i++)
		{
			float radian = ringRadianPerStage * i;
			
			// The negated angle places locators clockwise from the positive x axis. With 4 stages
			// and radius 300, stage 1 sits at (0, -300).
			ringIconLocator[i].transform.localPosition =
				new Vector3(createRadius * Mathf.Cos(-radian), createRadius * Mathf.Sin(-radian), -20.0f);
		}
		
		// Rotating the ring counter-clockwise by stage i's angle brings that locator back to angle
		// zero. Stage 2 of 8 gives 90 degrees.
		ringCurrentDegree = ringDegreePerStage * currentContentID;
		ringCenterPos.transform.localRotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, ringCurrentDegree));
		
		/// リングアイコンプレハブ
		Object ringIconPrefab = Resources.Load("Prefabs/Icons/Ring/RingIcon_M" + string.Format("{0:D2}", selectedWorld));
		
		for (int i = 0; i < stageCount; i++)
		{
			StageStructureData sStruct = stageList[i] as StageStructureData;
			
			GameObject element = (GameObject)Object.Instantiate(ringIconPrefab);
			
			/// リング要素コンポーネント参照
			RingElement sRingElement = element.GetComponent<RingElement>();
			
			/// 未クリアフラグ
			bool isUnclear = true;
			
			/// アンロック状態
			int stageState = EL_Singleton<StageCollectionState>.GetInstance().loadCollectionState(sStruct.stageIds[0]);
			// Only the first sub-stage's state decides whether the ring icon shows its lock and
			// whether the character is drawn black.
			if(stageState >= StageCollectionState.IS_OPEN)
			{
				/// アンロック済み
				sRingElement.LockIcon.enabled = false;
				isUnclear = false;
			}
			else
			{
				/// ロック中
				sRingElement.LockIcon.enabled = true;
			}

			// インターフェースオブジェクトの生成
			string charaID = sStruct.charId;
			
			// 生成
			GameObject lastInterior = (GameObject)Object.Instantiate(
				Resources.Load("Prefabs/Icons/Chara/Large/" + charaID));
			
			// 生成位置
			lastInterior.transform.parent = sRingElement.CharaIconLocator.transform;
			lastInterior.transform.localPosition = Vector3.zero;
			lastInterior.transform.localScale = new Vector3(1.25f, 1.25f, 1.0f);
			
			// 位置調整
			IconPositionAdjuster sIPA = lastInterior.GetComponent<IconPositionAdjuster>();
			// Adjusts only if the prefab has an IconPositionAdjuster.
			if(sIPA != null) sIPA.AdjustPosition("STAGE");
			
			/// 未読状態の場合は黒くする
			if(isUnclear == true)
			{
				exSprite sprite = lastInterior.GetComponent<exSprite>();
				sprite.color = Color.black;
			}

			
			/// ステージ数ラベル
			string stageName = sStruct.id.Replace("Struct", string.Empty);
			
			int stageNo = -1;
			// The id without "Struct" is read as a zero-based number, so Struct04 shows "Stage
			// 05". If parsing fails, TryParse leaves 0 and the label reads "Stage 01".
			int.TryParse(stageName, out stageNo);
			
			sRingElement.StageNameLabel.text = "Stage " + string.Format("{0:D2}", stageNo + 1);
			
			/// インターフェース位置
			element.transform.parent = ringIconLocator[i].transform;
			
			// 選択中ステージの場合
			if(this.currentContentID == i)
			{
				// The selected icon gets full size and local z -100, the same placement LateUpdate
				// applies each frame.
				element.transform.localScale = ringIconLarge;
				element.transform.localPosition = new Vector3(0.0f, 0.0f, -100.0f);
			}
			else
			{
				element.transform.localScale = ringIconSmall;
				element.transform.localPosition = Vector3.zero;
			}
			
			// リングの回転を打ち消す遅延回転
			element.AddComponent<RingRotationAdjuster>();
			RingRotationAdjuster sRRA = element.GetComponent<RingRotationAdjuster>();
			sRRA.parentObject = ringCenterPos.transform;
			
			this.ringList.Add(element);
		}
		
		// ステージ状態を読み込みはじめる
		OnRingMoveFinished();
		this.LoadStageStatus();
			
	}
	
	/// <summary>
	/// リングとすべてのステージ情報を解放
	/// </summary>
	public void UnloadContents()
	{
		// コントローラを無効化
		this.ControllerEnabled = false;
		
		/// ワールドアイコン
		if(this.worldIcon != null)
		{
			// Nulled so a repeated unload skips the destroy.
			Object.Destroy(this.worldIcon);
			this.worldIcon = null;
		}
		
		/// リングアイテム
		foreach(GameObject o in ringList)
		{
			Object.Destroy(o);
		}
		ringList.Clear();
		
		/// テクスチャアンロード
		DynamicTextureLoader.UnloadTexture(loadedCharaTexture);
		// Called after the character texture is released and the icons are destroyed, so their
		// assets can be freed.
		Resources.UnloadUnusedAssets();
	}
	
	/// <summary>
	/// リングを再描画する
	/// </summary>
	public void ReloadContents()
	{
		// Unloading first keeps icons from being duplicated. It also releases the old texture name
		// before LoadContents overwrites loadedCharaTexture.
		this.UnloadContents();
		this.LoadContents();
	}
	
	/// <summary>
	/// ロード
	/// </summary>
	public void LoadStageStatus()
	{
		// 現在の選択中ステージ情報を作る
		StageStructureData sStructure = stageList[this.currentContentID] as StageStructureData;
		
		/// 最初のステージが解放済みか
		bool isEnabled = false;
		
		for (int j = 0; j < 5; j++)
		{
			/// 現在のステージ名（数値）
			string stageName = sStructure.id.Replace("Struct", string.Empty);
			
			int stageNo = -1;
			int.TryParse(stageName, out stageNo);
			// Made one-based for the labels, so Struct04 gives "5-1" to "5-5".
			stageNo++;
			
			bool isLit = true;
			
			// アンロック状態
			int stageState = EL_Singleton<StageCollectionState>.GetInstance().loadCollectionState(sStructure.stageIds[j]);
			if(stageState >= StageCollectionState.IS_OPEN)
			{
				/// アンロック済み
				isLit = true;
				// The animal name is shown only when sub-stage 0 is open; otherwise the label
				// reads "????".
				if(j == 0) isEnabled = true;
			}
			else
			{
				/// ロック中
				isLit = false;
			}
			
			/// ランク
			int rank = EL_Singleton<StageRankScores>.GetInstance().detectRank(sStructure.stageIds[j]);
			
			// Locked sub-stages show no rank sprite at all; RANK_NONE also shows none.
			if(!isLit)
			{
				// A locked sub-stage shows no rank sprite whatever its stored rank.
				clearStatusC[j].enabled = false;
				clearStatusB[j].enabled = false;
				clearStatusA[j].enabled = false;
				clearStatusS[j].enabled = false;
			}
			else
			{
				clearStatusC[j].enabled = rank == StageRankScores.RANK_C;
				clearStatusB[j].enabled = rank == StageRankScores.RANK_B;
				clearStatusA[j].enabled = rank == StageRankScores.RANK_A;
				clearStatusS[j].enabled = rank == StageRankScores.RANK_S;
			}
			
			/// ステージ番号
			stageNoLabels[j].text = string.Format("{0}-{1}", stageNo, j + 1);
		}
		
		/// 動物名ラベル
		animalNameLabel.text = isEnabled ?
			GameString.GetString(EL_Singleton<CharacterDataList>.GetInstance().getData(sStructure.charId).getLocalizedNameKey()) : "????";
		
		clearLabel.text = GameString.GetString("GUI_STAGE_CLEAR_RANK");
	}
	
	/// <summary>
	/// 現在表示しているステージ情報を解放
	/// </summary>
	public void UnloadStageStatus()
	{
		// OnRingMoveFinished runs this before every status reload.
		foreach(GameObject o in this.interiorList)
		{
			Object.Destroy(o);
		}
		this.interiorList.Clear();
	}
	
	/// <summary>
	/// タッチしている間の処理
	/// </summary>
	protected override bool OnTouchBegan()
	{
		if(isInertialScroll)
		{
			// A new touch halts a running spin and snaps to the nearest stage before anything
			// else.
			FinishInertialRotate();
		}
		
		// フラグを初期化
		this.isSwipeDetectorBegan = false;
		this.isSwipeExecuted = false;
		
		this.buttonStagePressed = false;
		
		// タッチ位置を取得
		Vector3 touchPosition;
		if (Input.touchCount > 0)
		{
			touchPosition = Input.GetTouch(0).position;
		}
		else
		{
			touchPosition = Input.mousePosition;
		}
		
		// タッチした位置からRayを飛ばす
		Ray ray = GUICamera.ScreenPointToRay(touchPosition);
		// Rayが当たったオブジェクトを入れる箱
		RaycastHit hit;
		
		if (Physics.Raycast(ray, out hit, 1000.0f, GUILayerMask.value))
		{
			// 当たったオブジェクトからGameObjectを取得
			GameObject targetObject = hit.collider.gameObject;
			if (targetObject != null)
			{
				// 回転スクロールゾーンをタッチした場合
				if(targetObject.name == "SwipeDetector" || targetObject.name == "ButtonStage")
				{
					// Only SwipeDetector and ButtonStage arm dragging. detectBeganPos moves with
					// each rotation step, while inertialBasePos stays at the press for measuring
					// the flick.
					this.isSwipeDetectorBegan = true;
					
					/// 入力情報取得
					if (Input.touchCount > 0)
					{
						this.detectBeganPos = Input.GetTouch(0).position;
						this.inertialBasePos = this.detectBeganPos;
					}
					else
					{
						this.detectBeganPos = Input.mousePosition;
						this.inertialBasePos = this.detectBeganPos;
					}
					
					this.isInertialScroll = false;
					inertialDirection = false;
					inertialThreshold = 0.0f;
					
					this.buttonStagePressed = targetObject.name == "ButtonStage";
				}
			}
		}
		
		return true;
	}
	
	/// <summary>
	/// ドラッグ中の処理
	/// </summary>
	protected override bool OnTouchMoved()
	{
		// Counts time only while movement events arrive, not time held still.
		inertialThreshold += Time.deltaTime;
		
		/// サムネールスクロール
		if (this.isSwipeDetectorBegan && !this.isSwipeExecuted)
		{
			/// 入力情報取得
			Vector3 detectPos;
			if (Input.touchCount > 0)
			{
				detectPos = Input.GetTouch(0).position;
			}
			else
			{
				detectPos = Input.mousePosition;
			}
			
			// Each step uses movement since the previous step, so only the vertical part since the
			// last step turns the ring.
			Vector3 detectMove = this.detectBeganPos - detectPos;
			
			// 指を移動させた距離が設定した値より大きければスワイプを検知する
			if(detectMove.magnitude > 1.0f)
			{
				// リングを回転させる
				this.RingRotate(detectMove.y);
				/// タッチされた位置を記憶
				this.detectBeganPos = detectPos;
			}
		}
		return true;
	}
	
	/// <summary>
	/// タッチ終了時の処理
	/// </summary>
	protected override bool OnTouchEnded()
	{
		/// スクロールが存在していた場合はリターン
		if(this.isSwipeExecuted == true)
		{
			this.isSwipeDetectorBegan = false;
			this.isSwipeExecuted = false;
			return false;
		}
		
		Vector3 currentPos;
		
		if (Input.touchCount > 0)
		{
			currentPos = Input.GetTouch(0).position;
		}
		else
		{
			currentPos = Input.mousePosition;
		}
		
		// Measured from the press position, unlike the per-step drag difference.
		Vector3 diff = this.inertialBasePos - currentPos;
		
		
		// A flick is a ring touch released more than 125 pixels from the press within 0.15 seconds
		// of move time; its start speed grows with both, for example 200 px after 0.1 s gives 400.
		if(this.isSwipeDetectorBegan && diff.magnitude > 125.0f && inertialThreshold < 0.15f)
		{
			if(this.isInertialScroll == false)
			{
				// A positive value means the finger moved down the screen, which turns the ring
				// toward lower angles.
				this.StartInertialRotate(diff.y * inertialThreshold * 20);
			}
		}
		else
		{
			// Any release that is not a flick snaps the ring to the nearest stage.
			FinishInertialRotate();
		}
		
		
		// タッチした位置からRayを飛ばす
		Ray ray = GUICamera.ScreenPointToRay(currentPos);
		// Rayが当たったオブジェクトを入れる箱
		RaycastHit hit;
		// Rayの長さ
		int rayLength = 1000;

		if (Physics.Raycast(ray, out hit, rayLength, GUILayerMask.value))
		{
			// 当たったオブジェクトからGameObjectを取得
			GameObject targetObject = hit.collider.gameObject;
			if (targetObject != null)
			{
				// ステージボタン上でタッチを離した場合
				if(targetObject.name == "ButtonStage"
				   && this.buttonStagePressed
					&& diff.magnitude < 20.0f)
				{
					/// ポップアップ起動時にカレントコンテンツIDをペイロードで渡す
					Popup_StageSelect.StageSelectPayload payload = new Popup_StageSelect.StageSelectPayload();
					
					// Passes the stage under the selected position, which is the same index that
					// LoadStageStatus shows.
					payload.stageID = this.currentContentID;
					
					if(TutorialManager.IsCurrent(TutorialManager.Lesson.L21_RingSelect))
					{
						TutorialManager.HideFingerCursor();
						TutorialManager.SetNext();
					}
					
					GUIManager.OpenPopup("Popup_StageSelect", "Default", payload);
				}
			}
		}
		
		this.buttonStagePressed = false;
		
		this.isSwipeDetectorBegan = false;
		this.isSwipeExecuted = false;
		
		return true;
	}
	
	/// <summary>
	/// リングが移動し終わった時に呼ばれる
	/// </summary>
	public void	OnRingMoveFinished()
	{
		/// ステージ情報を読み込む
		this.UnloadStageStatus();
		this.LoadStageStatus();
	}
	
	/// <summary>
	/// リングを回転させる
	/// </summary>
	/// <param name="diff">入力の移動量（ピクセル）</param>
	private void RingRotate(float diff)
	{
		/// チュートリアル時は回転できない
		if(TutorialManager.IsCurrent(TutorialManager.Lesson.L21_RingSelect))
		{
			return;
		}
		
		if(!this.ControllerEnabled)
		{
			return;
		}
		
		Vector3 velocity = this.ringCenterPos.transform.localEulerAngles;
		
		// Each 6 pixels of vertical movement turn the ring 1 degree, so dragging down 30 pixels
		// lowers the angle by 5 degrees.
		float moveVelocity = diff / 6.0f;

		velocity.z -= moveVelocity;
		
		this.ringCenterPos.transform.localRotation = Quaternion.Euler (velocity);
		
		// The ring stays at the dragged angle. Only the selection index moves, and a new index
		// reloads the status panel at once.
		int nearestIndex = this.GetNearestIndex(velocity.z);
		
		if(nearestIndex < 0)
		{
			// Folds -1 and stageCount back into range. With 8 stages, 350 degrees gives 7.78,
			// which rounds to 8 and wraps to 0.
			nearestIndex = stageCount + nearestIndex;
		}
		else if(nearestIndex >= stageCount)
		{
			nearestIndex %= stageCount;
		}
		
		if(this.currentContentID != nearestIndex)
		{
			this.currentContentID = nearestIndex;
			
			this.OnRingMoveFinished();
		}
	}
	
	private void StartInertialRotate(float startDiff)
	{
		/// チュートリアル時は回転できない
		if(TutorialManager.IsCurrent(TutorialManager.Lesson.L21_RingSelect))
		{
			return;
		}
		
		// A spin already running is not restarted or sped up.
		if(this.isInertialScroll == true) return;
		
		this.isInertialScroll = true;
		
		/// オレンジリングの位置を調整（回転中
		orangeRing.transform.localPosition = orangeRingRotate;
		
		// Every icon shrinks to the small size over 0.1 s while the spin starts.
		for(int i = 0; i < stageCount; i++)
		{
			/// アイコンの位置を合わせる
			iTween.ScaleTo(ringList[i],
				iTween.Hash(
					"scale"			, ringIconSmall
					, "time"		, 0.1f
					, "looptype"	, iTween.LoopType.none
					, "easetype"	, iTween.EaseType.easeOutCubic
				));
		}
		
		startDeg = Mathf.Abs(startDiff);
		// Example: a start value of 400 gives a first step of 80 degrees per update.
		inertialDeg =  Mathf.Abs(startDiff / 5.0f);
		
		inertialDirection = startDiff > 0;
	}
	
	private void FinishInertialRotate()
	{
		Vector3 velocity = this.ringCenterPos.transform.localEulerAngles;
		
		float missing = velocity.z;
		
		// With 8 stages at 100 degrees, 100/45 = 2.22 rounds to index 2 and the ring is set to
		// exactly 90 degrees.
		int nearestIndex = this.GetNearestIndex(missing);
		
		if(nearestIndex < 0)
		{
			nearestIndex = stageCount + nearestIndex;
		}
		else if(nearestIndex >= stageCount)
		{
			nearestIndex %= stageCount;
		}
		currentContentID = nearestIndex;
		
		ringCurrentDegree = currentContentID * ringDegreePerStage;
		velocity.z = ringCurrentDegree;
		
		OnRingMoveFinished();
		
		this.ringCenterPos.transform.localRotation = Quaternion.Euler (velocity);
		
		/// オレンジリングの位置を調整（回転完了
		orangeRing.transform.localPosition = orangeRingDefault;
		
		isInertialScroll = false;
		inertialDirection = false;
		inertialThreshold = 0.0f;
	}
	
	private	int GetNearestIndex(float currentDegree)
	{
		// Rounds the angle in stage units to the nearest integer, with an exact half rounding
		// down. The result can be -1 for negative angles or stageCount near 360, so every caller
		// folds it back into range.
		float currentIndex = currentDegree / ringDegreePerStage;
		int floorIndex = Mathf.FloorToInt(currentIndex);
		
		bool isNear = false;
		
		if(currentIndex - floorIndex > 0.5f)
		{
			isNear = true;
		}
		else
		{
			isNear = false;
		}
		
		return (isNear ? Mathf.CeilToInt(currentIndex) : Mathf.FloorToInt(currentIndex));
	}
	
	/// <summary>
	/// スクロール終了後に線形補完を行う
	/// </summary>
	protected override void OnUpdateSub()
	{
		if(isInertialScroll)
		{
			/// 慣性スクロール移動
			this.inertialDeg = Mathf.Lerp(this.inertialDeg, 0.0f, Time.deltaTime * 18.0f);
			
			Vector3 velocity = this.ringCenterPos.transform.localEulerAngles;
			
			int oldNearestIndex = this.GetNearestIndex(velocity.z);
			
			if(oldNearestIndex < 0)
			{
				oldNearestIndex = stageCount + oldNearestIndex;
			}
			else if(oldNearestIndex >= stageCount)
			{
				oldNearestIndex %= stageCount;
			}
			
			velocity.z += inertialDirection ? -inertialDeg : inertialDeg;
			
			/// 回転の更新
			ringCenterPos.transform.localRotation = Quaternion.Euler(velocity);
			
			// Once the step is negligible, the ring snaps to the nearest stage and the selection
			// is updated.
			if(inertialDeg < 0.1f)
			{
				isInertialScroll = false;
				FinishInertialRotate();
			}
		}
	}
	
	/// <summary>
	/// Runs after the updates each frame, so these assignments decide icon placement. It needs
	/// ringList to hold stageCount icons.
	/// </summary>
	private void LateUpdate()
	{
		if(ControllerEnabled)
		{
			for(int i = 0; i < stageCount; i++)
			{
				ringList[i].transform.localPosition =
					(i == this.currentContentID) ? new Vector3(0.0f, 0.0f, -100.0f) : Vector3.zero;
				
				if(isInertialScroll)
				{
					// During a spin, the icon nearest the current angle is enlarged instead of the
					// stored selection. The status panel still shows currentContentID until the
					// snap.
					int nearestIndex = this.GetNearestIndex(ringCenterPos.transform.localEulerAngles.z);
					
					if(nearestIndex < 0)
					{
						nearestIndex = stageCount + nearestIndex;
					}
					else if(nearestIndex >= stageCount)
					{
						nearestIndex %= stageCount;
					}
					ringList[i].transform.localScale =
						(i == nearestIndex) ? ringIconLarge : ringIconSmall;
				}
				else
				{
					ringList[i].transform.localScale =
						(i == this.currentContentID) ? ringIconLarge : ringIconSmall;
				}
			}
		}
	}
}
