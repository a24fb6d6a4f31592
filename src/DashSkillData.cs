/*
 * Serializable dash level; runCharacter divides speed by incresePercent.
 */
using UnityEngine;

[System.Serializable]
public class DashSkillData {

	public int level;
	public float incresePercent;
	public int cost;
}
