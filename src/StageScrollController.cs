/*
 * Scrolls a vertical list of StageElement entries and starts a stage when one is chosen. Update
 * runs CheckTouch, which reads the first touch or, without touches, the left mouse button. Drags
 * shift every entry by the vertical input within bounds set by the first and last entries, and a
 * quick release starts a decaying slide. OnButtonPressed ignores presses that ended a drag, reads
 * stage ids from the button payload and spawns a PersonaFader. The fader's midpoint calls
 * OnFilledFader, which hides the menu, frees the list and loads the stage, and its end calls the
 * parent's CloseRequest.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ステージ選択シーンのステージ一覧を制御します
/// </summary>
public class StageScrollController : MonoBehaviour
{
	/// レイヤーマスク
	public LayerMask		ScrollLayer;
	/// カメラ
	public Camera			UICamera;
	/// 親
	public Menu_StageSelect	parent;
	
	
	/// フェードプレハブ
	private	const	string	FADER_PATH		= "Prefabs/GUI/Menu/PersonaFader";
	
	/// ー＞フェードプレハブ
	public	GameObject	PersonaFaderPrefab;
	/// scrollオブジェクトのプレハブ
	public	GameObject	ScrollElementPrefab;
	
	/// scroll要素
	private List<StageElement>	scrollElements = new List<StageElement>();
	
	/// ソフトクリップ
	public exSoftClip				Clip;
	
	//================================================
	/// スクロール開始位置
	private Vector3			scrollStartPos	= Vector2.zero;
	
	/// <summary>
	/// Update does nothing while this is false; UnloadElements clears it.
	/// </summary>
	private bool			controllerEnabled;
	
	/// 現在クリックされて動いていたら true
	private bool 			isScrollStarted;
	/// <summary>
	/// Set when a drag past the 5-pixel threshold is released, and cleared on the next press. While
	/// set, OnButtonPressed ignores buttons, so releasing a drag over a button starts nothing.
	/// </summary>
	private bool			isScrollEnded;
	private bool			isTouched;
	
	private Vector3			prevInputPosition;
	private Vector3			flickStartPos;

	/// 選択されたステージ情報
	private string			selectedStruct = string.Empty;
	private string			selectedStage = string.Empty;
	
	/// <summary>
	/// Vertical step applied on each update of the inertial slide. It starts at the full flick
	/// distance.
	/// </summary>
	private float			inertialY;
	private bool			isInertialScroll = false;
	/// <summary>
	/// Seconds accumulated over frames with movement since the press. Inertia needs less than 0.15
	/// s.
	/// </summary>
	private float inertialThreshold = 0.0f;
	
	/// 要素を破棄
	public void UnloadElements()
	{
		this.controllerEnabled = false;
		
		foreach(StageElement o in scrollElements)
		{
			Object.Destroy(o.gameObject);
		}
		scrollElements.Clear();
		
		/// テクスチャアンロード
		DynamicTextureLoader.UnloadTexture("Frame_M" + string.Format("{0:D2}", GUIManager.GetSelectedWorldID()));
		
		Resources.UnloadUnusedAssets();
	}

	// Use this for initialization
	void Start () {
        
	}
	
	// Update is called once per frame
	void Update() {
		if(!controllerEnabled)
		{
			return;
		}
		
		this.CheckTouch();
	}
	
	/// <summary>
	/// 移動中の処理
	/// </summary>
	private void	CheckTouch()
	{
		Vector3 touchPos = Vector3.zero;
		
		TouchPhase phase = TouchPhase.Stationary;

		if (Input.touchCount > 0)
		{
			touchPos = Input.GetTouch(0).position;
			phase = Input.GetTouch(0).phase;
		}
		else
		{
			// Mouse down and up map to Began and Ended. While the button is held, any change from
			// prevInputPosition maps to Moved, and prevInputPosition advances only when a drag
			// step is applied.
			if (Input.GetMouseButtonDown(0))
			{
				phase = TouchPhase.Began;
				
				this.prevInputPosition = Input.mousePosition;
				
				isTouched = true;
			}
			
			if (Input.GetMouseButtonUp (0))
			{
				phase = TouchPhase.Ended;
				
				isTouched = false;
			}
			
			if(this.isTouched == true
				&& prevInputPosition != Input.mousePosition)
			{
				phase = TouchPhase.Moved;
			}
			
			touchPos = Input.mousePosition;
		}
		
		/// タッチ開始
		if (phase == TouchPhase.Began)
		{
			Ray ray = UICamera.ScreenPointToRay(touchPos);
			RaycastHit hit;

			// Only ScrollArea or an object with an EX2D_Button sets the drag origin. The ended
			// flag and inertia reset on every press, hit or not.
			if (Physics.Raycast(ray, out hit, 1000.0f, this.ScrollLayer.value))
			{
				EX2D_Button button = hit.collider.gameObject.GetComponent<EX2D_Button>();
				
				/// スクロールゾーン上をタッチした場合
				if(hit.collider.gameObject.name == "ScrollArea" || button != null)
				{
					/// リストのドラッグを始めようとしてるよ
					isScrollStarted = false;
					
					scrollStartPos = touchPos;
					
					flickStartPos = touchPos;
					prevInputPosition = touchPos;
				}
			}
			
			/// 移動が始まっていない
			isScrollEnded = false;
			isInertialScroll = false;
			inertialThreshold = 0.0f;
		}
		/// ドラッグ中
		else if (phase == TouchPhase.Moved)
		{
			
			inertialThreshold += Time.deltaTime;
			
			Ray ray = UICamera.ScreenPointToRay(touchPos);
			RaycastHit hit;

			if (Physics.Raycast(ray, out hit, 1000.0f, this.ScrollLayer.value))
			{
				EX2D_Button button = hit.collider.gameObject.GetComponent<EX2D_Button>();
				
				/// スクロールゾーン上をタッチした場合
				if(hit.collider.gameObject.name == "ScrollArea" || button != null)
				{
					Vector3 diff = this.scrollStartPos - touchPos;
					
					// Movement since the last applied step. A positive value means the finger
					// moved down, and the entries move down by the same amount.
					float moveVelocity = diff.y;
					
					/// 閾値以上移動していたら
					if(Mathf.Abs(moveVelocity) > 5.0f
						&& isScrollStarted == false)
					{
						isScrollStarted = true;
					}
					
					/// 動いていたら移動量を入力分引く
					StageElement sElemTop = this.scrollElements[0];
					StageElement sElemBottom = this.scrollElements[this.scrollElements.Count - 1];
					
					Vector3 topPos = sElemTop.gameObject.transform.localPosition;
					Vector3 bottomPos = sElemBottom.gameObject.transform.localPosition;
					
					float resultTop = topPos.y - moveVelocity;
					float resultBottom = bottomPos.y - moveVelocity;
					
					// A step that would put the top entry below y 260 or the bottom entry above y
					// -40 is dropped, not clamped. A top at 262 with a 5-unit downward step would
					// reach 257, so nothing moves.
					if(resultTop < 260.0f || resultBottom > -40.0f)
					{
						moveVelocity = 0;
					}
					
					foreach (StageElement e in this.scrollElements)
					{
						Vector3 pos = e.gameObject.transform.localPosition;
						pos.y -= moveVelocity;
						
						e.transform.localPosition = pos;
					}
					
					/// 初期地点の更新
					this.scrollStartPos = touchPos;
					
					prevInputPosition = touchPos;
				}
			}
		}
		/// ドラッグ終了
		else if (phase == TouchPhase.Ended)
		{
			// ドラッグが終了した
			if(this.isScrollStarted && !this.isScrollEnded)
			{
				this.isScrollEnded = true;
			}
			
			// Measured from the press to the last applied drag position. More than 10 pixels
			// within 0.15 s of movement starts a slide at that full vertical distance.
			Vector3 inertialMagnitude = flickStartPos - this.prevInputPosition;
			
			if(inertialMagnitude.magnitude > 10.0f && inertialThreshold < 0.15f)
			{
				isInertialScroll = true;
				inertialY = inertialMagnitude.y;
			}
			
			/// 移動を終了したので止める
			this.isScrollStarted = false;
			this.scrollStartPos = Vector2.zero;
		}
		
		#region 慣性スクロール処理
		if(isInertialScroll)
		{
			/// 慣性スクロール移動
			this.inertialY = Mathf.Lerp(this.inertialY, 0.0f, Time.deltaTime * 9.0f);
			
			StageElement sElemTop = this.scrollElements[0];
			StageElement sElemBottom = this.scrollElements[this.scrollElements.Count - 1];
			
			Vector3 topPos = sElemTop.gameObject.transform.localPosition;
			Vector3 bottomPos = sElemBottom.gameObject.transform.localPosition;
			
			float resultTop = topPos.y - inertialY;
			float resultBottom = bottomPos.y - inertialY;
			
			if(resultTop < 260.0f || resultBottom > -40.0f)
			{
				// At a bound the slide ends, and this frame's step becomes zero before the loop
				// below applies it.
				inertialY = 0;
				isInertialScroll = false;
			}
			
			foreach (StageElement e in this.scrollElements)
			{
				Vector3 pos = e.gameObject.transform.localPosition;
				
				pos.y -= inertialY;
				
				e.transform.localPosition = pos;
			}
		}
		#endregion
	}
	
	/// <summary>
	/// ステージボタンが押されると発火
	/// </summary>
	public void OnButtonPressed(EX2D_Button iButton)
	{
		if(isScrollEnded == true)
		{
			// The release that ended a drag over a button does not select it.
			return;
		}
		// 選択情報を初期化
		selectedStruct = string.Empty;
		selectedStage = string.Empty;
		
		// ステージのボタンを押した場合：iButton.AliasNameには"STAGE_"で始まる値が入る
		string sNameCull = iButton.AliasName.Replace("STAGE_", string.Empty);
		
		int stageID = -1;
		
		bool result = int.TryParse(sNameCull, out stageID);
		
		if(result == true && stageID >= 0)
		{
			// The button's PayloadObject must be a StageButtonPayload; its ids are kept for
			// OnFilledFader.
			StageButtonPayload payload = iButton.PayloadObject as StageButtonPayload;
			this.selectedStruct = payload.structID;
			this.selectedStage = payload.stageID;

			// フェーダーを作って発火させる
			GameObject fader = (GameObject)GameObject.Instantiate(Resources.Load(FADER_PATH));
			
			fader.transform.parent = parent.gameObject.transform;
			// Placed under the menu object at local z -200.
			fader.transform.localPosition = new Vector3(0.0f, 0.0f, -200.0f);
			
			PersonaFader comp = fader.GetComponent<PersonaFader>();
			// The midpoint message returns here while the screen is covered, and the end message
			// asks the parent to close. Both message strings are left unset.
			comp.MiddleCallBackClass		= this.gameObject;
			comp.MiddleCallBackMethod		= "OnFilledFader";
			comp.FinishCallBackClass		= parent.gameObject;
			comp.FinishCallBackMethod		= "CloseRequest";

			comp.StartFade();
		}
	}

	/// <summary>
	/// フェードの中間にeventから呼ばれる
	/// </summary>
	public void OnFilledFader()
	{
		// The menu is hidden and the list freed before the mode switch and stage load.
		this.parent.Hide();
		UnloadElements();
		
		GameManager.SetCurrentMode(GameManager.Mode.Game);
	
		/// ゲームマネージャにステージ移動を宣言する
		EL_Singleton<GameManager>.GetInstance().loadInitialStage(this.selectedStruct, this.selectedStage);
		
		/// 共通Menuを閉じる（次の画面に切り替える
		GUIManager.CloseCommonMenu();
	}
	
	#region --- class StageButtonPayload ---
	/// <summary>
	/// ボタンにくっつけるデータ
	/// </summary>
	public class StageButtonPayload : Object
	{
		/// <summary>
		/// Passed unchanged to GameManager.loadInitialStage as the structure and stage ids.
		/// </summary>
		public	string	structID;
		public	string	stageID;
		
		public StageButtonPayload(string strID, string stgID)
		{
			structID = strID;
			stageID = stgID;
		}
	}
	#endregion
}
