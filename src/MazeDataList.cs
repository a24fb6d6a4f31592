/*
 * Indexes the maze data array by id, so getData finds an entry with one Hashtable lookup and one
 * array access.
 */
using UnityEngine;
using System.Collections;

public class MazeDataList : EL_Singleton<MazeDataList> {
	private Hashtable idArrayPosHash;
	public MazeData[] dataArray;
	
	// World Id Look up 
	public Hashtable worldIdStructureList = new Hashtable();


    protected override void Initialize() 
	{
        // initialize container.
		initIdArrayPosHash();
        
    }


#region Data Container Methods
	public void initIdArrayPosHash()
	{
		// The index is built only once, so repeated calls do nothing. Duplicate ids would make Add
		// throw, and getData needs an id that is present.
		if (idArrayPosHash==null)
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
    public MazeData getData (string id)
	{
	    int arrayPos = (int)idArrayPosHash[id];
		return dataArray[arrayPos];
	}
#endregion	
	
}
