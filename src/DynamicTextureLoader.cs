/*
 * Swaps per-language textures into shared materials on demand. Initialize indexes the inspector
 * list by ID and clears every material's texture. LoadTexture loads the path for the current
 * language from Resources, and UnloadTexture clears it again.
 */
using UnityEngine;

public class DynamicTextureLoader : EL_Singleton<DynamicTextureLoader>
{
	[System.Serializable]
	public class DynamicTextureKeyValuePair : EL_IDMapValue<string>, System.IComparable<DynamicTextureKeyValuePair>
	{
		public string	ID;
		/// <summary>
		/// One Resources path per language slot, chosen by the language index read in Initialize.
		/// </summary>
		public string[]	paths = new string[4];
		public Material	materialObject;

		public DynamicTextureKeyValuePair()
		{
			ID				= string.Empty;
			for (int i = 0; i < 4; ++i)
			{
				paths[i]	= string.Empty;
			}
			materialObject	= null;
		}

		public string GetID()
		{
			return ID;
		}

		public int CompareTo(DynamicTextureKeyValuePair other)
		{
			return ID.CompareTo(other.ID);
		}
	}
	public DynamicTextureKeyValuePair[] LocalizeMaterialsList;
	private static DynamicTextureKeyValuePair[] sList	= null;
	private static EL_IDMap<string, DynamicTextureKeyValuePair> sMap;
	private static int sIndex;

	protected override void Initialize ()
	{
		sList = LocalizeMaterialsList;
		sMap = new EL_IDMap<string, DynamicTextureKeyValuePair>(sList, string.Empty);

		// The language index is read only here, so later changes to it are not seen by
		// LoadTexture.
		sIndex = Property.LanguageIndex;

		foreach (var temp in sMap.Values)
		{
			temp.materialObject.mainTexture = null;
		}
	}

	public static void LoadTexture(string key)
	{
		if (!sMap.ContainsKey(key))
		{
			return;
		}
		DynamicTextureKeyValuePair kv = sMap[key];
		// Unknown keys, and indices past the end of the paths array, leave the material untouched.
		if (sIndex >= kv.paths.Length)
		{
			return;
		}
		
		string path = kv.paths[sIndex];
		if(kv.materialObject != null){
			kv.materialObject.mainTexture = (Texture2D)Resources.Load(path, typeof(Texture2D));
		}
	}

	public static void UnloadTexture(string key)
	{
		if (key == null || key == string.Empty || !sMap.ContainsKey(key))
		{
			return;
		}

		DynamicTextureKeyValuePair kv = sMap[key];
		if (kv.materialObject)
		{
			kv.materialObject.mainTexture = null;
		}
	}
}
