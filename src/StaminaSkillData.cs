using UnityEngine;

/// <summary>
/// One level of the stamina skill.
/// </summary>
[System.Serializable]
public class StaminaSkillData {

	public int level;
	/// <summary>
	/// The multiplier applied to the character's base stamina.
	/// </summary>
	public float incresePercent;
	public int cost;
}
