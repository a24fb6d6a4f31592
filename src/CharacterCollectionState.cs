/*
 * Tracks a collection state per character, plus a running collected total, each saved as an int
 * under prefix plus id through GameSaveController. An in-memory Hashtable sits in front: a key is
 * read from the save store only on its first load, and each save updates both the store and the
 * cache. The total lives under the CHARCOLLECTION_TOTAL id and is compared with 40 to decide
 * whether everything is collected.
 */
using UnityEngine;
using System.Collections;

public class CharacterCollectionState : EL_Singleton<CharacterCollectionState>, CollectionStateInterface
{
	public const int CHARACTER_TOTALNUM = 40;
	
	protected string prefix;
	protected Hashtable idStateHash = new Hashtable();
	
	#region override & implement
    protected override void Initialize() 
	{
        prefix = GameSaveController.CHARCOLLECTIONSTATE_PREFIX;
    }
	#endregion

	#region user method
	/// <summary>
	/// Scans the characters of one anim type, keeping the last gender-0 entry as male and the last
	/// entry of any other gender as female. It then loads the state of the one matching the
	/// requested gender; any non-zero gender selects the female entry.
	/// </summary>
	public int getCharacterStateByAnimTypeAndGender(string animType, int gender)
	{
		ArrayList list = EL_Singleton<CharacterDataList>.GetInstance().getCharacterListByAnimType(animType);
		
		CharacterData maleChar = null;
		CharacterData femaleChar = null;
		
		foreach (CharacterData charData in list)
		{
			if (charData.gender==0)
			{	maleChar = charData;		}
			else
			{	femaleChar = charData;		}
		}
		
		if(gender == 0)
		{	return loadCollectionState(maleChar.id);		}
		else
		{	return loadCollectionState(femaleChar.id);		}
	}

	public int loadCollectedCharacterNum()
	{
		return loadCollectionState(GameSaveController.CHARCOLLECTION_TOTAL);
	}
	
	public void saveCollectedCharacterNum(int total)
	{
		saveCollectionState(GameSaveController.CHARCOLLECTION_TOTAL, total);
	}
	
	public void incrementCollectedCharacterNum()
	{
		// Read then write: the incremented total goes through saveCollectionState, so the saved
		// value and the cached value stay equal.
		saveCollectedCharacterNum(loadCollectedCharacterNum()+1);
	}
	
	public bool isCollectedAll()
	{
		int num = loadCollectedCharacterNum();
		if (num >= CHARACTER_TOTALNUM)
		{	return true;  		}
		else
		{	return false; 		}
	}
	
	#endregion
	
	#region CollectionStateInterface
    public int loadCollectionState(string id) 
	{
		string key = prefix + id;
		// The Hashtable indexer gives null for a missing key, so null here means not yet loaded.
		if (idStateHash[key]==null)
		{
			int state = EL_Singleton<GameSaveController>.GetInstance().loadInt(key);
			idStateHash.Add(key, state);
			return state;
		}
		return (int)idStateHash[key];
    }

    public void saveCollectionState(string id, int state) 
	{
		string key = prefix + id;
		EL_Singleton<GameSaveController>.GetInstance().saveInt(key, state);
		
		if (idStateHash[key]==null)
		{	idStateHash.Add(key, state);		}
		else
		{	idStateHash[key] = state;		}
    }
	#endregion
}
