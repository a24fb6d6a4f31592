/*
 * Serves localized strings by ID from the inspector list, using the column for the current
 * language index; Initialize builds the lookup and GetString reads it.
 */
using UnityEngine;
public class GameString : EL_Singleton<GameString> {
	[System.Serializable]
	public class LocalStrings : EL_IDMapValue<string>, System.IComparable<LocalStrings>
	{
		public string	ID;
		public string[]	Strings = new string[4];
		public LocalStrings()
		{
			ID				= string.Empty;
			for (int i = 0; i < 4; ++i)
			{
				Strings[i]	= string.Empty;
			}
		}
		public string GetID()
		{
			return ID;
		}
		public int CompareTo(LocalStrings other)
		{
			return ID.CompareTo(other.ID);
		}
	}
	public float[] characterSpacings;
	public float[] lineSpacings;
	public LocalStrings[] Strings;
	private static	LocalStrings[]	sStrings	= null;
	private static	EL_IDMap<string, LocalStrings>	sStringMap;
	private static	int				sIndex;

	public static void SetIndex(int iIndex) {
		sIndex = iIndex;
	}
	public static int GetIndex() {
		return sIndex;
	}
	public static string GetString(string iID)
	{
		if (!sStringMap.ContainsKey (iID)) {
			return string.Empty;
		}
		var ls = sStringMap [iID];
		// Unknown IDs, or an index past the end of the Strings array, return an empty string.
		if (sIndex >= ls.Strings.Length) {
			return string.Empty;
		}
		// Stored text uses a literal backslash-n for line breaks and <CM> for commas; both are
		// restored here.
		return ls.Strings [sIndex].Replace ("\\n", "\n").Replace ("<CM>", ",");
	}
	
	
	protected override void Initialize ()
	{
		sStrings = Strings;
		sStringMap = new EL_IDMap<string, LocalStrings>(sStrings, string.Empty);
		sIndex = Property.LanguageIndex;
		// Disabling the component stops Unity's per-frame calls; lookups are static and still
		// work.
		enabled = false;
	}
}
