/*
 * Holds inspector references for one stage entry in the scrolling stage list: locators for
 * character, rank and item icons, the start button, interior and item markers, box objects, a lock
 * icon and text labels. StageScrollController moves entries by their transforms.
 */
using UnityEngine;

public class StageElement : MonoBehaviour
{
	/// ロケーター要素配置
	[SerializeField]
	public	Transform	charaIconLocator;
	[SerializeField]
	public	Transform	rankIconLocator;
	[SerializeField]
	public	Transform	itemIconLocator;
	
	/// ボタン要素
	[SerializeField]
	public	EX2D_Button	startButton;
	
	/// インテリア要素
	[SerializeField]
	public	GameObject	typeInterior;
	[SerializeField]
	public	GameObject	typeItem;
	[SerializeField]
	public	GameObject	boxOpen;
	[SerializeField]
	public	GameObject	boxClose;
	
	[SerializeField]
	public	GameObject	lockIcon;
	
	/// テキスト要素
	[SerializeField]
	public exSpriteFont	stageNoLabel;
	[SerializeField]
	public exSpriteFont	clearRankLabel;
	[SerializeField]
	public exSpriteFont	treasureLabel;
	[SerializeField]
	public exSpriteFont	useEnergyLabel;
	[SerializeField]
	public exSpriteFont	useEnergyValue;
	
	// Use this for initialization
	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
        
	}
}
