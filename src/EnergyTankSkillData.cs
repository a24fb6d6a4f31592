using UnityEngine;

/// <summary>
/// One level of the energy tank: the capacity it adds and the furniture it takes to reach it.
/// </summary>
[System.Serializable]
public class EnergyTankSkillData {

	public int level;
	public int addingEnergy;
	public int requiredFurnNum;
}
