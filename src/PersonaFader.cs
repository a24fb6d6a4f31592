/*
 * Plays a two-stage screen transition: four rings and a fill object grow from zero scale in
 * staggered tweens, then a wipe panel slides sideways, and callbacks are sent by name at the
 * midpoint and at the end. StartFade begins the chain. The fill tween's oncomplete calls
 * OnCompleteFill, whose move tween calls OnCompleteOut, which destroys this object. Callback
 * targets, method names and messages are read only when each stage finishes, so they must be set
 * before the stages end.
 */
using UnityEngine;

/// <summary>
/// パーソナの舞台遷移フェードパターンを実装しています
/// </summary>
public class PersonaFader : MonoBehaviour
{
	/// Window感を演出するRing達
	public GameObject Ring0;
	public GameObject Ring1;
	public GameObject Ring2;
	public GameObject Ring3;
	
	/// Window感を演出する八角形の黄緑色
	public GameObject FillCircle;
	/// 演出用、円オブジェクト
	public GameObject Circles;
	/// コールバックを受け取るオブジェクト
	public GameObject MiddleCallBackClass;
	public string MiddleCallBackMethod;
	public string MiddleCallBackMessage;
	public GameObject FinishCallBackClass;
	public string FinishCallBackMethod;
	public string FinishCallBackMessage;


	/// 中途遷移用シーン
	public GameObject	Wipe;

	// Use this for initialization
	void	Awake ()
	{
		// The same texture name is released in OnCompleteOut, just before this object destroys
		// itself.
		DynamicTextureLoader.LoadTexture("GUI_PersonaFader");
	}
	
	void Start ()
	{
	}
	
	void Update()
	{
	}
	
	/// <summary>
	/// Ring0 to Ring3 start at 0, 0.2, 0.4 and 0.5 s and the fill at 0.65 s, each taking 1.2 s to
	/// reach 8x local scale. The fill therefore ends last, at 1.85 s, and only its tween carries
	/// the completion callback.
	/// </summary>
	public void StartFade()
	{
		/// サブ演出用スクリーンは非表示にする
		Wipe.SetActiveRecursively(false);
		
		/// 非表示アニメーション初期化（ここから拡大していく
		Ring0.transform.localScale = new Vector3(0.0f, 0.0f, 1.0f);
		Ring1.transform.localScale = new Vector3(0.0f, 0.0f, 1.0f);
		Ring2.transform.localScale = new Vector3(0.0f, 0.0f, 1.0f);
		Ring3.transform.localScale = new Vector3(0.0f, 0.0f, 1.0f);
		FillCircle.transform.localScale = new Vector3(0.0f, 0.0f, 1.0f);
		
		/// Ring0
		iTween.ScaleTo(Ring0, iTween.Hash(
												  "scale"					, new Vector3(8.0f, 8.0f, 1.0f)
												, "islocal"					, true
												, "time"					, 1.2f
												, "looptype"				, iTween.LoopType.none
												, "easetype"				, iTween.EaseType.easeInExpo
		));
		
		/// Ring1
		iTween.ScaleTo(Ring1, iTween.Hash(
												  "scale"					, new Vector3(8.0f, 8.0f, 1.0f)
												, "islocal"					, true
												, "time"					, 1.2f
												, "delay"					, 0.2f
												, "looptype"				, iTween.LoopType.none
												, "easetype"				, iTween.EaseType.easeInExpo
		));
		
		/// Ring2
		iTween.ScaleTo(Ring2, iTween.Hash(
												  "scale"					, new Vector3(8.0f, 8.0f, 1.0f)
												, "islocal"					, true
												, "time"					, 1.2f
												, "delay"					, 0.4f
												, "looptype"				, iTween.LoopType.none
												, "easetype"				, iTween.EaseType.easeInExpo
		));
		
		/// Ring3
		iTween.ScaleTo(Ring3, iTween.Hash(
												  "scale"					, new Vector3(8.0f, 8.0f, 1.0f)
												, "islocal"					, true
												, "time"					, 1.2f
												, "delay"					, 0.5f
												, "looptype"				, iTween.LoopType.none
												, "easetype"				, iTween.EaseType.easeInExpo
		));
		
		/// FillCircle
		iTween.ScaleTo(FillCircle, iTween.Hash(
												  "scale"					, new Vector3(8.0f, 8.0f, 1.0f)
												, "islocal"					, true
												, "time"					, 1.2f
												, "delay"					, 0.65f
												, "looptype"				, iTween.LoopType.none
												, "easetype"				, iTween.EaseType.easeInExpo
												, "oncompletetarget"		, gameObject
												, "oncomplete"				, "OnCompleteFill"
		));
	}
	
	/// <summary>
	/// Runs when the fill tween ends and the screen is covered. Unused assets are unloaded and a
	/// collection is forced before the middle callback. The callback is skipped if the target is
	/// null or the method name is empty. DontRequireReceiver lets a target without that method pass
	/// silently.
	/// </summary>
	public void OnCompleteFill()
	{
		/// テクスチャメモリを解放
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
		
		if(MiddleCallBackClass != null
				&& !string.IsNullOrEmpty(MiddleCallBackMethod))
		{
			MiddleCallBackClass.SendMessage(MiddleCallBackMethod , MiddleCallBackMessage, SendMessageOptions.DontRequireReceiver);
		}
		
		/// 演出用のリングを隠して、ワイプ要素を表示
		Circles.SetActiveRecursively(false);
		// The wipe is shown only after the ring group is hidden. It then moves 1900 units right of
		// its current local position over 1.5 s, and its completion calls OnCompleteOut.
		Wipe.SetActiveRecursively(true);
		
		/// ワイプを右に押し出してから、本当にシーン移動する
		iTween.MoveTo(Wipe, iTween.Hash(
					  "position"				, this.Wipe.transform.localPosition + new Vector3(1900, 0.0f, 0.0f)
					, "islocal"					, true
					, "time"					, 1.5f
					, "looptype"				, iTween.LoopType.none
					, "easetype"				, iTween.EaseType.easeInCubic
					, "oncompletetarget"		, gameObject
					, "oncomplete"				, "OnCompleteOut"
		));
	}
	
	public void OnCompleteOut()
	{
		/// 完了後に外部クラスにコールバック
		if(FinishCallBackClass != null
				&& !string.IsNullOrEmpty(FinishCallBackMethod))
		{
			FinishCallBackClass.SendMessage(FinishCallBackMethod , FinishCallBackMessage, SendMessageOptions.DontRequireReceiver);
		}
		
		// Released after the finish callback is sent. Destroy takes effect at the end of the
		// frame, so the unload call after it still runs.
		DynamicTextureLoader.UnloadTexture("GUI_PersonaFader");

		/// 自分を消す
		Destroy(gameObject);
		
		Resources.UnloadUnusedAssets();
	}
}
