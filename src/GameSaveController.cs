/*
 * Stores settings and progress in Unity PlayerPrefs under fixed string keys. saveInt and saveFloat
 * write the value and flush to disk at once, while the system-setting setters only set the value,
 * so it is persisted on the next PlayerPrefs save or when the app quits. Loads fall back to 0 or a
 * given default when a key is missing.
 */
using UnityEngine;

public class GameSaveController : EL_Singleton<GameSaveController>
{
	public const string CHARCOLLECTIONSTATE_PREFIX = "CHARCOLLECTION_";

	public const string FURNCOLLECTIONSTATE_PREFIX = "FURNCOLLECTION_";

	public const string STGCOLLECTIONSTATE_PREFIX = "STGCOLLECTION_";

	public const string COLLECTIONCOMPLETESTATE_PREFIX = "COLLECTIONCOMPLETE_";

	public const string FURNCOLLECTION_TOTAL = "FURNCOLLECTION_TOTAL";

	public const string ITEMCOLLECTEDSTATE_PREFIX = "ITEMCOLLECTEDSTATE_PREFIX";

	public const string CHARCOLLECTION_TOTAL = "CHARCOLLECTION_TOTAL";

    public const string ENERGYCANNUM = "ENERGYCANNUM";
	public const string POINTNUM = "POINTNUM";

	public const string USABLEITEM_HEALING = "USABLEITEM_HEALING"; 
	public const string USABLEITEM_DESTROY = "USABLEITEM_DESTROY"; 
	public const string USABLEITEM_VACCUME = "USABLEITEM_VACCUME";

    public const string ENERGYTANK_CURRENT = "ENERGYTANK_CURRENT";
    public const string ENERGYTANK_MAX = "ENERGYTANK_MAX";

	private const string SYSTEM_USE_BGM = "SystemUseBGM";
	private const string SYSTEM_USE_SE = "SystemUseSE";
	private const string SYSTEM_USE_VIBE = "SystemUseVibe";
	private const string SYSTEM_HAND_DOMINANCE = "SystemHandDominance";

	protected override void Initialize()
	{

    }

	public void saveInt(string id, int num)
	{
		PlayerPrefs.SetInt(id, num);
		PlayerPrefs.Save();
	}

	public int loadInt(string id)
	{
		return PlayerPrefs.GetInt(id, 0);
    }

	public int loadInt(string id, int defaultVal)
	{
        return PlayerPrefs.GetInt(id, defaultVal);
	}

	public void saveFloat(string id, float num)
	{
		PlayerPrefs.SetFloat(id, num);
		PlayerPrefs.Save();
	}

	public float loadFloat(string id)
	{
		return PlayerPrefs.GetFloat(id, 0);
    }

	/// <summary>
	/// A missing key reads as 1, so BGM, sound effects, vibration and hand dominance all default to
	/// on until set otherwise.
	/// </summary>
	public static bool GetUseBGM(){
		return PlayerPrefs.GetInt(SYSTEM_USE_BGM, 1) == 1;
	}
	public static bool GetUseSE(){
		return PlayerPrefs.GetInt(SYSTEM_USE_SE, 1) == 1;
	}
	public static bool GetUseVIBE(){
		return PlayerPrefs.GetInt(SYSTEM_USE_VIBE, 1) == 1;
	}

	public static bool GetHandDominance(){
		return PlayerPrefs.GetInt(SYSTEM_HAND_DOMINANCE, 1) == 1;
	}
	/// <summary>
	/// Stores true as 1 and false as 0, matching the == 1 test in the getters.
	/// </summary>
	public static void SetUseBGM(bool flag){
		PlayerPrefs.SetInt(SYSTEM_USE_BGM, flag?1:0);
	}
	public static void SetUseSE(bool flag){
		PlayerPrefs.SetInt(SYSTEM_USE_SE, flag?1:0);
	}
	public static void SetUseVIBE(bool flag){
		PlayerPrefs.SetInt(SYSTEM_USE_VIBE, flag?1:0);
	}
	public static void SetHandDominance(bool flag){
		PlayerPrefs.SetInt(SYSTEM_HAND_DOMINANCE, flag?1:0);
	}

}
