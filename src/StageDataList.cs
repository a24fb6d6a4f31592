/*
 * Indexes the stage data array by id. The array order is the stage order, which getNextStage
 * relies on.
 */
using UnityEngine;
using System.Collections;

public class StageDataList : EL_Singleton<StageDataList>
{
	private Hashtable idArrayPosHash;
	public StageData[] dataArray;

    protected override void Initialize() 
	{
        // initialize container.
		initIdArrayPosHash();
    }

#region Data Container Methods
	public void initIdArrayPosHash()
	{
		if (idArrayPosHash == null)
		{
			idArrayPosHash = new Hashtable();
		    	
			for (int i=0; i < dataArray.Length; i++ )
			{
			    idArrayPosHash.Add(dataArray[i].id, i);
			}
		}
	}
	public Hashtable getIdArrayPosHash()
	{
		return idArrayPosHash;
	}
    public StageData getData (string id)
	{
	    int arrayPos = (int)idArrayPosHash[id];
		return dataArray[arrayPos];
	}
	
	public StageData getNextStage (string id)
	{
		// The id must be present in the index, because the looked-up slot is unboxed directly.
		int arrayPos = (int)idArrayPosHash[id];
		// With 5 stages, an id at slot 4 gives 4+1 = 5, which is not below the length, so null is
		// returned.
		if (arrayPos+1 < dataArray.Length)
		{
			return dataArray[arrayPos+1];
		}		
		return null;
	}
#endregion	
	
}
