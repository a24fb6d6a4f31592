/*
 * Indexes stage structure data by id. During the same pass, initIdArrayPosHash builds two more
 * lookups: each world id to the list of its structures in array order, and each stage id to the id
 * of the first structure that lists it.
 */
using UnityEngine;
using System.Collections;

public class StageStructureDataList : EL_Singleton<StageStructureDataList> {

	private Hashtable idArrayPosHash;
	public StageStructureData[] dataArray;
	
	// World Id Look up 
	public Hashtable worldIdStructureList = new Hashtable();
	/// <summary>
	/// Maps a stage id to a structure id; the first structure in array order that lists the stage
	/// is kept.
	/// </summary>
	public Hashtable stageIdStructIdTable = new Hashtable();


    protected override void Initialize() 
	{
        // initialize container.
		initIdArrayPosHash();      
    }


#region Data Container Methods
	public void initIdArrayPosHash()
	{
		if (idArrayPosHash==null)
		{
			idArrayPosHash = new Hashtable();
		    	
			for (int i=0; i < dataArray.Length; i++ )
			{
			    idArrayPosHash.Add(dataArray[i].id, i);
				// Structures join their world's list in array order.
				constructWorldStructure(dataArray[i].worldId, dataArray[i]);
				
				for (int k=0; k < dataArray[i].stageIds.Length; k++)
				{
					constructStageIdStructIdTable(dataArray[i].stageIds[k], dataArray[i].id);
				}
			}
		}
	}
	public Hashtable getIdArrayPosHash()
	{
		return idArrayPosHash;
	}
    public StageStructureData getData (string id)
	{
	    int arrayPos = (int)idArrayPosHash[id];
		return dataArray[arrayPos];
	}
	
	public ArrayList loadWorldStructure (string worldId)
	{
		// Returns null for a world id that has no structures.
		return (ArrayList)worldIdStructureList[worldId];
	}
	
	private void constructWorldStructure (string worldId, StageStructureData structData)
	{
		if (worldIdStructureList[worldId]==null)
		{
			ArrayList list = new ArrayList();
			list.Add (structData);
			worldIdStructureList.Add (worldId, list);
		}
		else
		{
			((ArrayList)(worldIdStructureList[worldId])).Add(structData);
		}
	}
	
	private void constructStageIdStructIdTable(string stageId, string structId)
	{
		// A later structure listing the same stage is skipped, so duplicate stage ids across
		// structures leave the first mapping in place.
		if(!stageIdStructIdTable.ContainsKey(stageId))
		{
			stageIdStructIdTable[stageId] = structId;
		}
	}
	
	public string getStructureByStageId (string id)
	{
		// Returns null when no structure lists the stage.
		return (string)stageIdStructIdTable[id];
	}
	
	#endregion
	
}
