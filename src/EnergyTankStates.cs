/*
 * Keeps the energy tank's maximum capacity and current fill level, both saved through
 * GameSaveController and cached in savedNumHashTable. Start loads the maximum into
 * crntMaxCapacity, the bound that saveCurrentEnergyTankState clamps against, so the maximum needs
 * loading before the current level is saved. Capacity grows in steps taken from the next energy
 * tank skill entry, and each step is gated by the number of furniture items collected.
 */
using UnityEngine;
using System.Collections;

public class EnergyTankStates : EL_Singleton<EnergyTankStates>
{
	public const int TANKCAPACITY_MIN = 5;
	public const int TANKCAPACITY_MAX = 99;
	
	public const int COLLECTCOMPLETE_TANKCAPACITYREWARD = 3;
	
	// S-Key : ENERGYTANK_MAX / S-Value : number of Maximum Energy Tank Capacity
	private int crntMaxCapacity;
	
	/// <summary>
	/// Cache keyed by save key; a key is read from the save store only on its first load.
	/// </summary>
	private Hashtable savedNumHashTable = new Hashtable();
	
    protected override void Initialize() 
	{
        
    }
	
	public void Start()
	{
		loadEnergyTankMax();
	}
	

	public int loadEnergyTankMax () 
	{
		crntMaxCapacity = loadNum(GameSaveController.ENERGYTANK_MAX);
		// A stored 0 is treated as unset and replaced by the minimum, 5, which is then written
		// back.
		if(crntMaxCapacity == 0)
		{
			crntMaxCapacity = TANKCAPACITY_MIN;
			saveEnergyTankMax(crntMaxCapacity);
		}
		
		return crntMaxCapacity;
	}

	public void saveEnergyTankMax(int maxVal)
	{
		// Clamps to 0..99, so a request of 120 saves 99; the cached crntMaxCapacity follows the
		// clamped value.
		int modifiedMaxVal = Mathf.Clamp (maxVal, 0, TANKCAPACITY_MAX);
		saveNum(GameSaveController.ENERGYTANK_MAX, modifiedMaxVal);
		crntMaxCapacity = modifiedMaxVal;
	}

	public int incrementTankCapacity ()
	{
		// Example: with a maximum of 5 and a next skill entry adding 3 whose furniture requirement
		// is met, the maximum becomes 8, the skill level moves to that entry's level, and 3 is
		// returned; otherwise nothing changes and 0 is returned.
		if (isReady2IncrementCapacity())
		{
			EnergyTankSkillData nextSkillData = EL_Singleton<SkillItemStates>.GetInstance().loadNextEnergyTankSkillValue();
			int nextCapacity = loadEnergyTankMax() + nextSkillData.addingEnergy;
			saveEnergyTankMax(nextCapacity);
			EL_Singleton<SkillItemStates>.GetInstance().saveEnergyTankSkillLevel (nextSkillData.level);
			return nextSkillData.addingEnergy;
		}
		else
		{	return 0;		}		
	}
	
	public bool isReady2IncrementCapacity ()
	{
		EnergyTankSkillData nextSkillData = EL_Singleton<SkillItemStates>.GetInstance().loadNextEnergyTankSkillValue();
		int collectedFurnNum = EL_Singleton<FurnitureCollectionState>.GetInstance().loadCollectedFurnitureNum();
		if (nextSkillData.requiredFurnNum <= collectedFurnNum)
		{   
			return true;			
		}
		else
		{	
			return false;			
		}
	}

	public int loadCurrentEnergyTankStates()
	{
		// Loads with -1 as the default, so a stored 0 stays an empty tank. A negative result is
		// replaced by 5, which is saved through the clamp below.
		int num = loadNum(GameSaveController.ENERGYTANK_CURRENT, -1);
		if (num < 0)
		{
			num = TANKCAPACITY_MIN;
			saveCurrentEnergyTankState (num);
		}
		
		return num;
	}
	
	public void saveCurrentEnergyTankState (int num)
	{
		// Clamps to 0..crntMaxCapacity; with a maximum of 8, saving 10 stores 8.
		int modifiedNum = Mathf.Clamp (num, 0, crntMaxCapacity);
		saveNum(GameSaveController.ENERGYTANK_CURRENT, modifiedNum);
	}
	
	public void fillCurrentEnergyTank()
	{
		saveCurrentEnergyTankState(crntMaxCapacity);		
	}
	
	
	private int loadNum (string key)
	{
		if (savedNumHashTable[key]==null)
		{
			int value = EL_Singleton<GameSaveController>.GetInstance().loadInt(key);
			savedNumHashTable.Add (key, value);
			return value;
		}
		
		return (int)savedNumHashTable[key];
	}
	
	/// <summary>
	/// Like loadNum(key), but passes a default to loadInt; once a key is cached, later defaults are
	/// ignored.
	/// </summary>
	private int loadNum (string key, int defaultVal)
	{
		if (savedNumHashTable[key]==null)
		{
			int value = EL_Singleton<GameSaveController>.GetInstance().loadInt(key, defaultVal);
			savedNumHashTable.Add (key, value);
			return value;
		}
		
		return (int)savedNumHashTable[key];
	}
	
	
	private void saveNum (string key, int num)
	{
		EL_Singleton<GameSaveController>.GetInstance().saveInt(key, num);
		
		if (savedNumHashTable[key]==null)
		{	savedNumHashTable.Add(key, num);		}
		else
		{	savedNumHashTable[key] = num;			}
	}
	
	
	public int getCrntMaxCapacity()
	{
		return crntMaxCapacity;
	}
}
