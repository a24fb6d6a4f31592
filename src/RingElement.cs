using UnityEngine;

/// <summary>
/// Holds the per-icon references that RingController fills: stage label, character locator and lock
/// icon.
/// </summary>
public class RingElement : MonoBehaviour {
    
	[SerializeField]
	public exSpriteFont	StageNameLabel;
	
	[SerializeField]
	public GameObject	CharaIconLocator;
	
	[SerializeField]
	public exSprite 	LockIcon;
	
	// Use this for initialization
	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
        
	}
}
