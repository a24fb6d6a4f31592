/*
 * Stores a collected state per item as an int under an item prefix through GameSaveController,
 * with an in-memory Hashtable in front. Reads hit the save store only the first time a key is
 * requested; each save writes the store and then updates the cache, so later reads match the last
 * save.
 */
using UnityEngine;
using System.Collections;

public class ItemCollectedState : EL_Singleton<ItemCollectedState>, CollectionStateInterface
{
	protected string prefix;
	protected Hashtable idStateHash = new Hashtable();


    protected override void Initialize() 
	{
		prefix = GameSaveController.ITEMCOLLECTEDSTATE_PREFIX;
    }
	
	
	#region Collection State Interface
	public int loadCollectionState (string id)
	{
		string key = prefix + id;
		if (idStateHash[key]==null)
		{
			int state = EL_Singleton<GameSaveController>.GetInstance().loadInt(key);
			idStateHash.Add(key, state);
			return state;
		}
		return (int)idStateHash[key];
	}
		
	public void saveCollectionState (string id, int state)
	{
		string key = prefix+id;
		EL_Singleton<GameSaveController>.GetInstance().saveInt(key, state);
		
		if (idStateHash[key]==null)
		{	idStateHash.Add (key, state);	}
		else
		{	idStateHash[key] = state;		}
	}
	#endregion
}
