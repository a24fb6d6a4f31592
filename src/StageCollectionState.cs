/*
 * Stores each stage's state (closed, open or finished) as an int under a stage prefix, with the
 * usual cache in front of GameSaveController. When Stage000 is first loaded with a closed state,
 * it is reported as open. openNextStageOf opens the stage that follows a given one in
 * StageDataList order.
 */
using UnityEngine;
using System.Collections;



public class StageCollectionState : EL_Singleton<StageCollectionState>, CollectionStateInterface
{
	public const int IS_CLOSED 	= 0;
	public const int IS_OPEN 		= 1;
	public const int IS_FINISHED 	= 2;
	
	protected string prefix;
	protected Hashtable idStateHash = new Hashtable();
	
    protected override void Initialize() 
	{
        prefix = GameSaveController.STGCOLLECTIONSTATE_PREFIX;
    }
	
	#region CollectionStateInterface
    public int loadCollectionState(string id) 
	{
		string key = prefix + id;
		if (idStateHash[key]==null)
		{
			int state = EL_Singleton<GameSaveController>.GetInstance().loadInt(key);
			// Only the loaded value changes: the open state goes into the cache but is not written
			// to the save store.
			if (id == "Stage000" && state == IS_CLOSED)
			{	state = IS_OPEN;		}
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


	#region Specific Stage Collection State Method
    /// <summary>
    /// Only a closed next stage is opened, so an open or finished one keeps its state. The last
    /// stage has no next stage, so nothing happens for it.
    /// </summary>
    public void openNextStageOf (string id)
	{
		StageData nextStage = EL_Singleton<StageDataList>.GetInstance().getNextStage(id);
		if (nextStage!=null)
		{
			int nextStageState = loadCollectionState (nextStage.id);
			if (nextStageState==IS_CLOSED)
			{	saveCollectionState (nextStage.id, IS_OPEN);		}
		}
		else
		{		return;		}
	}    
	#endregion
}
