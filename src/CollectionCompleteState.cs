/*
 * Decides whether the collection tied to one anim type is complete, and records that as one of the
 * completion codes in CollectionStateConstant. The total sums the male and female character states
 * with every furniture state for that anim type. The stored code moves only forward: from not
 * completed to complete-not-opened, then to complete-opened. Each step is saved only when the
 * current stored code is the one before it.
 */
using UnityEngine;
using System.Collections;

public class CollectionCompleteState : EL_Singleton<CollectionCompleteState>, CollectionStateInterface
{
	protected string prefix;
	protected Hashtable idStateHash = new Hashtable();
	private const int MAX_COLLECTION_TOTAL = 7;
	
	#region override & implement
    protected override void Initialize() 
	{
        prefix = GameSaveController.COLLECTIONCOMPLETESTATE_PREFIX;
    }
	#endregion

	#region user method
	public bool isCollectionCompleted(string animType)
	{
		int total = getCollectionCompleteTotal(animType);
		// The sum must equal 7 exactly; a larger sum does not count as complete.
		if (total == MAX_COLLECTION_TOTAL)
		{
			return true;
		}
		else
		{
			return false;
		}
	}
	
	public int getCollectionCompleteTotal(string animType)
	{
		int total = 0;
		
		int maleCharState = EL_Singleton<CharacterCollectionState>.GetInstance().getCharacterStateByAnimTypeAndGender(animType, 0);
		int femaleCharState = EL_Singleton<CharacterCollectionState>.GetInstance().getCharacterStateByAnimTypeAndGender(animType, 1);
		
		total += maleCharState;
		total += femaleCharState;
		
		
		ArrayList stateList = EL_Singleton<FurnitureCollectionState>.GetInstance().getFurnitureStateByAnimType(animType);
		
		foreach (int state in stateList)
		{
			total += state;
		}
		
		return total;
	}
	

	/// <summary>
	/// First step: once the sum reaches 7, saves complete-not-opened if the stored code is still
	/// not completed. Any other stored code is left unchanged, so repeated calls do nothing after
	/// the first step.
	/// </summary>
	public void checkAndSaveCompleteNotOpenedState(string animType)
	{
		int charAnimState = loadCollectionState(animType);
		bool isCompleted = isCollectionCompleted(animType);
		if (charAnimState==CollectionStateConstant.COLLECTIONCOMPLETESTATE_NOTCOMPLETED && isCompleted)
		{
			saveCollectionState(animType, CollectionStateConstant.COLLECTIONCOMPLETESTATE_COMPLETENOTOPENED);
		}
	}
	
	/// <summary>
	/// Second step: returns true only when the stored code was complete-not-opened and has now been
	/// saved as complete-opened.
	/// </summary>
	public bool checkAndSaveCompleteOpenedState(string animType)
	{
		int charAnimState = loadCollectionState(animType);
		bool isCompleted = isCollectionCompleted(animType);
		if (charAnimState==CollectionStateConstant.COLLECTIONCOMPLETESTATE_COMPLETENOTOPENED && isCompleted)
		{
			saveCollectionState(animType, CollectionStateConstant.COLLECTIONCOMPLETESTATE_COMPLETEOPENED);
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// Same test as checkAndSaveCompleteOpenedState but without saving, so it reports an anim type
	/// that is waiting in complete-not-opened.
	/// </summary>
	public bool checkCompleteOpenedState(string animType)
	{
		int charAnimState = loadCollectionState(animType);
		bool isCompleted = isCollectionCompleted(animType);
		if (charAnimState==CollectionStateConstant.COLLECTIONCOMPLETESTATE_COMPLETENOTOPENED && isCompleted)
		{
			return true;
		}
		
		return false;
	}
	
	public bool hasCompleted()
	{
		for (int i=0; i<20; i++)
		{
			// D3 pads the index to three digits, so i=7 probes T007; the range covered is T000 to
			// T019.
			string animType = "T"+i.ToString("D3");
			if (checkCompleteOpenedState(animType))
			{	return true;		}
		}
		
		return false;
	}
	
	/// <summary>
	/// Returns the first index from 0 to 19 whose anim type is waiting in complete-not-opened, or
	/// -1 when none is.
	/// </summary>
	public int hasCompletedStateIndex()
	{
		for (int i=0; i<20; i++)
		{
			string animType = "T"+i.ToString("D3");
			if (checkCompleteOpenedState(animType))
			{	return i;		}
		}
		
		return -1;
	}
	#endregion
	
	#region CollectionStateInterface
    public int loadCollectionState(string id) 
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
