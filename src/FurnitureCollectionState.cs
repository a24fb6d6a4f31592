/*
 * Stores a collection state per furniture item and a collected-furniture total as ints under a
 * furniture prefix. It uses the same pattern as the other collection states: the cache first, and
 * the save store only on a miss. getFurnitureStateByAnimType turns the sorted furniture list of
 * one anim type into a list of states in the same order, which CollectionCompleteState sums.
 */
using UnityEngine;
using System.Collections;

public class FurnitureCollectionState : EL_Singleton<FurnitureCollectionState>, CollectionStateInterface
{
	protected string prefix;
	protected Hashtable idStateHash = new Hashtable();
	
	#region override & implement
    protected override void Initialize() 
	{
        prefix = GameSaveController.FURNCOLLECTIONSTATE_PREFIX;
    }
	#endregion
	
	#region user method
	public ArrayList getFurnitureStateByAnimType(string animType)
	{
		ArrayList list = EL_Singleton<FurnitureDataList>.GetInstance().getFurnitureByAnimType(animType);
		ArrayList furnitureStateList = new ArrayList();
		
		foreach (FurnitureData furnData in list)
		{
			int state = EL_Singleton<FurnitureCollectionState>.GetInstance().loadCollectionState(furnData.id);

			furnitureStateList.Add (state);
		}
		return furnitureStateList;
	}
	
	public int loadCollectedFurnitureNum()
	{
		// The total shares the prefixed key space with individual ids and sits under
		// FURNCOLLECTION_TOTAL.
		return loadCollectionState(GameSaveController.FURNCOLLECTION_TOTAL);
	}
	
	public void saveCollectedFurnitureNum(int total)
	{
		saveCollectionState(GameSaveController.FURNCOLLECTION_TOTAL, total);
	}
	

	public void incrementCollectedFurnitureNum()
	{
		// Read then write through the cache, so the saved total and the cached total stay equal.
		saveCollectedFurnitureNum(loadCollectedFurnitureNum()+1);
	}
	
	#endregion
	
	#region CollectionStateInterface
    public int loadCollectionState(string id) 
	{
		string key = prefix + id;
		// A null result from the indexer means the key has not been loaded yet.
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
		{	
			idStateHash.Add(key, state);		
		}
		else
		{	
			idStateHash[key] = state;		
		}
    }
	#endregion
}
