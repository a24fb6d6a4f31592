using UnityEngine;

/// <summary>
/// The player's wallet and stock: points and energy cans saved under GameSaveController's keys,
/// and the capsule rewards, kept through UsableItemController's own load and save.
/// </summary>
public class UsableItemStates : EL_Singleton<UsableItemStates>
{
	protected override void Initialize()
	{
	}

	//Point===================
	/// <summary>
	/// Also refreshes GameData.pointNum, which callers read right after.
	/// </summary>
	public int loadPoint()
	{
		GameData.pointNum = EL_Singleton<GameSaveController>.GetInstance().loadInt(GameSaveController.POINTNUM);
		return GameData.pointNum;
	}

	public void savePoint(int num)
	{
		GameData.pointNum = num;
		EL_Singleton<GameSaveController>.GetInstance().saveInt(GameSaveController.POINTNUM, num);
	}

	public void addPoint(int num)
	{
		savePoint(loadPoint() + num);
	}

	//Energy Can===================
	public int loadEnergyCan()
	{
		return EL_Singleton<GameSaveController>.GetInstance().loadInt(GameSaveController.ENERGYCANNUM);
	}

	public void saveEnergyCan(int num)
	{
		EL_Singleton<GameSaveController>.GetInstance().saveInt(GameSaveController.ENERGYCANNUM, num);
	}

	public void addEnergyCan(int num)
	{
		saveEnergyCan(loadEnergyCan() + num);
	}

	/// <summary>
	/// Uses one can; the count never goes below 0.
	/// </summary>
	public void decrementEnergyCan()
	{
		saveEnergyCan(Mathf.Max(loadEnergyCan() - 1, 0));
	}

	//Capsule rewards===================
	public void incrementHealingBig()
	{
		UsableItemController items = EL_Singleton<UsableItemController>.GetInstance();
		items.saveUsableHealingNum(items.loadUsableHealingNum() + 1);
	}

	public void saveHealingBig(int num)
	{
		EL_Singleton<UsableItemController>.GetInstance().saveUsableHealingNum(num);
	}

	public void incrementDestroyer()
	{
		UsableItemController items = EL_Singleton<UsableItemController>.GetInstance();
		items.saveUsableDestroyNum(items.loadUsableDestroyNum() + 1);
	}

	public void incrementVaccume()
	{
		UsableItemController items = EL_Singleton<UsableItemController>.GetInstance();
		items.saveUsableVaccumeNum(items.loadUsableVaccumeNum() + 1);
	}
}
