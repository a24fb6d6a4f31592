/*
 * Holds static build settings read by other classes. The static constructor runs init on first
 * access. In release mode, init sets the save version, turns analytics on and logging off, and
 * picks BundleIdentifier from extendIdentifiers by BundleIndex.
 */
using UnityEngine;

public static class Property
{
	public const int MAX_BUNDLES=4;
	public static bool release=true;
	/// <summary>
	/// Must be 0 to 3 to index extendIdentifiers; the value 1 selects the second entry.
	/// </summary>
	public static int BundleIndex=1;
	public static int LanguageIndex=1;
	public static	string SAVE_VERSION="0";
	public static float timeScale=1.0f;
	public static bool analytics=false;
	public static bool logging=false;
	public static string logfile="animalark.log";
	public static	string BundleIdentifier="jp.brarovik.enanimalark";
	public static SystemLanguage[] supportLanguages={	SystemLanguage.Japanese,
		SystemLanguage.English,
		SystemLanguage.Korean,
		SystemLanguage.Chinese};
	
	public static string[] extendIdentifiers={	"jp.brarovik.animalark",//jp
		"jp.brarovik.enanimalark",//en
		"jp.brarovik.kranimalark",//ko
		"jp.brarovik.cnanimalark"//zn-simple
	};
	static Property(){init ();}
	public static void init()
	{
		if(release)
		{
			SAVE_VERSION="9999";
			analytics =true;
			logging =false;
			BundleIdentifier=extendIdentifiers[Property.BundleIndex];
		}
		else
		{
			// Outside release mode, Unity's global Time.timeScale is set from timeScale to speed
			// up or slow down play.
			Time.timeScale=timeScale;
		}
	}
}
