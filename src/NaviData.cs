using UnityEngine;

/// <summary>
/// One level of the navi skill.
/// </summary>
[System.Serializable]
public class NaviData {

	public int level;
	public int cost;
	/// <summary>
	/// Seconds between two tossed items.
	/// </summary>
	public float tossInterval;
	/// <summary>
	/// Percentage of max stamina that a healing item gives back.
	/// </summary>
	public int healItemStrength;
}
