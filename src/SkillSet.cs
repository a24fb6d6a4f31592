using UnityEngine;

/// <summary>
/// Holds the labels and formats for one skill row; lvFormat is put before values in the skill
/// popup.
/// </summary>
public class SkillSet : MonoBehaviour {

	public exSpriteFont skillNameLabel;
	public exSpriteFont pointLabel;
	public exSpriteFont currentLvLabel;
	public string lvFormat;
	public string lvMaxFormat;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
