/*
 * Holds the player's level in four skills: energy tank, navi, stamina and dash. Each level is
 * saved as an int under its own key and cached in savedNumHashTable. Every skill has the same set
 * of calls: load the level, save it clamped to 0 and the length of that skill's data array,
 * increment it, and fetch the data entry for the current or next level. The maximums are static
 * fields filled in Start, so any save before Start clamps to 0. Navi, stamina and dash increments
 * also report the new level through Native.TrackPageView.
 */
using UnityEngine;
using System.Collections;

public class SkillItemStates : EL_Singleton<SkillItemStates>
{
	public const string ENERGYTANKSKILL_PREFIX = "EnergyTankSkill";
	public const string NAVISKILL_PREFIX = "NaviSkill";
	public const string STAMINASKILL_PREFIX = "StaminaSkill";
	public const string DASHSKILL_PREFIX = "DashSkill";
	
	public const int DEFAULTSKILL_LEVEL = 1;
	
	/// <summary>
	/// These stay 0 until Start copies in the data list lengths.
	/// </summary>
	public static int ENERGYTANKSKILL_MAX;
	public static int NAVISKILL_MAX;
	public static int STAMINASKILL_MAX;
	public static int DASHSKILL_MAX;
	
	private Hashtable savedNumHashTable = new Hashtable();

    protected override void Initialize() 
	{
        
    }
	
	public void Start()
	{
		// Each maximum is the entry count of its data list; with 10 energy tank entries, levels
		// range from 0 to 10.
		ENERGYTANKSKILL_MAX = EL_Singleton<EnergyTankSkillDataList>.GetInstance().dataArray.Length;
		NAVISKILL_MAX = EL_Singleton<NaviDataList>.GetInstance().dataArray.Length;
		STAMINASKILL_MAX = EL_Singleton<StaminaSkillDataList>.GetInstance().dataArray.Length;
		DASHSKILL_MAX = EL_Singleton<DashSkillDataList>.GetInstance().dataArray.Length;
	}
	

	//Energy Tank Skill===================
	public int loadEnergyTankSkillLevel ()
	{
		return loadNum (ENERGYTANKSKILL_PREFIX);
	}

	public void saveEnergyTankSkillLevel (int level)
	{
		// With 10 entries, saving 12 stores 10.
		level = Mathf.Clamp (level, 0, ENERGYTANKSKILL_MAX);
		saveNum (ENERGYTANKSKILL_PREFIX, level);		
	}
	
	public void incrementEnergyTankSkillLevel()
	{
		// At the maximum, the +1 is clamped away and the level stays where it is.
		saveEnergyTankSkillLevel(loadEnergyTankSkillLevel()+1);
	}
	
	public EnergyTankSkillData loadCurrentEnergyTankSkillValue ()
	{
		int skillLevel =  loadEnergyTankSkillLevel ();
		// getData looks up the entry whose level field equals the saved level, not an array
		// position.
		return EL_Singleton<EnergyTankSkillDataList>.GetInstance().getData (skillLevel);
	}
	
	public EnergyTankSkillData loadNextEnergyTankSkillValue ()
	{
		// The next level is capped at the maximum, so at the top level the same level is looked up
		// again.
		int skillLevel = Mathf.Clamp (loadEnergyTankSkillLevel ()+1, 0, ENERGYTANKSKILL_MAX);
		return EL_Singleton<EnergyTankSkillDataList>.GetInstance().getData (skillLevel);
	}	
	//Energy Tank Skill===================



	//Navi Skill===================
	public int loadNaviSkillLevel ()
	{
		return loadNum (NAVISKILL_PREFIX);
	}

	public void saveNaviSkillLevel (int level)
	{
		level = Mathf.Clamp (level, 0, NAVISKILL_MAX);
		saveNum (NAVISKILL_PREFIX, level);		
	}
	
	public void incrementNaviSkillLevel()
	{
		// The tracked name uses the value before clamping; moving from level 2 sends SklNvLvl3.
		int nextNaviLevel = loadNaviSkillLevel()+1;
		saveNaviSkillLevel(nextNaviLevel);
		Native.TrackPageView("SklNvLvl"+nextNaviLevel );
	}
	
	public NaviData loadCurrentNaviSkillValue ()
	{
		int naviLevel =  loadNaviSkillLevel ();
		return EL_Singleton<NaviDataList>.GetInstance().getData (naviLevel);
	}
	
	public NaviData loadNextNaviSkillValue ()
	{
		int naviLevel = Mathf.Clamp (loadNaviSkillLevel ()+1, 0, NAVISKILL_MAX);
		return EL_Singleton<NaviDataList>.GetInstance().getData (naviLevel);
	}	
	//Navi Skill===================


	//Stamina Skill===================
	public int loadStaminaSkillLevel ()
	{
		return loadNum (STAMINASKILL_PREFIX);
	}

	public void saveStaminaSkillLevel (int level)
	{
		level = Mathf.Clamp (level, 0, STAMINASKILL_MAX);
		saveNum (STAMINASKILL_PREFIX, level);		
	}
	
	public void incrementStaminaSkillLevel()
	{
		// As with navi, the tracked value is the incremented level before clamping.
		int nextStaminaLevel = loadStaminaSkillLevel()+1;
		
		saveStaminaSkillLevel( nextStaminaLevel );
		
		Native.TrackPageView("SklStmnLvl"+nextStaminaLevel );
	}
	
	public StaminaSkillData loadCurrentStaminaSkillValue ()
	{
		int staminaLevel =  loadStaminaSkillLevel ();
		return EL_Singleton<StaminaSkillDataList>.GetInstance().getData (staminaLevel);
	}
	
	public StaminaSkillData loadNextStaminaSkillValue ()
	{
		int staminaLevel = Mathf.Clamp (loadStaminaSkillLevel ()+1, 0, STAMINASKILL_MAX);
		return EL_Singleton<StaminaSkillDataList>.GetInstance().getData (staminaLevel);
	}	
	//Stamina Skill===================


	//Dash Skill===================
	public int loadDashSkillLevel ()
	{
		return loadNum (DASHSKILL_PREFIX);
	}

	public void saveDashSkillLevel (int level)
	{
		level = Mathf.Clamp (level, 0, DASHSKILL_MAX);
		saveNum (DASHSKILL_PREFIX, level);		
	}
	
	public void incrementDashSkillLevel()
	{
		// As with navi, the tracked value is the incremented level before clamping.
		int nextDashLevel = loadDashSkillLevel()+1;
		
		saveDashSkillLevel( nextDashLevel );
		
		Native.TrackPageView("SklDshLvl"+nextDashLevel );
	}
	
	public DashSkillData loadCurrentDashSkillValue ()
	{
		int dashLevel =  loadDashSkillLevel ();
		return EL_Singleton<DashSkillDataList>.GetInstance().getData (dashLevel);
	}
	
	public DashSkillData loadNextDashSkillValue ()
	{
		int dashLevel = Mathf.Clamp (loadDashSkillLevel ()+1, 0, DASHSKILL_MAX);
		return EL_Singleton<DashSkillDataList>.GetInstance().getData (dashLevel);
	}	
	//Dash Skill===================
	
	private int loadNum (string key)
	{
		if (savedNumHashTable[key]==null)
		{
			// Passes DEFAULTSKILL_LEVEL, which is 1, as loadInt's default. The result is cached on
			// first read, so later reads skip the save store.
			int value = EL_Singleton<GameSaveController>.GetInstance().loadInt(key, DEFAULTSKILL_LEVEL);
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
}
