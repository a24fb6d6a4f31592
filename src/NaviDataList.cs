/*
 * Indexes the navi skill data array by each entry's level, so getData turns a level into an array
 * slot with one Hashtable lookup.
 */
using UnityEngine;
using System.Collections;

public class NaviDataList : EL_Singleton<NaviDataList> {
	private Hashtable idArrayPosHash;
	public NaviData[] dataArray;

    protected override void Initialize()
	{
        // initialize container.
		initIdArrayPosHash();
        
    }


#region Data Container Methods
	public void initIdArrayPosHash()
	{
		// The index is built only once. Duplicate levels would make Add throw, and getData needs a
		// level that is present.
		if (idArrayPosHash==null)
		{
			idArrayPosHash = new Hashtable();
		    	
			for (int i=0; i < dataArray.Length; i++ )
			{
			    idArrayPosHash.Add(dataArray[i].level, i);
			}
		}
	}
	
	public Hashtable getIdArrayPosHash()
	{
		return idArrayPosHash;
	}
		
    public NaviData getData(int id)
	{
	    int arrayPos = (int)idArrayPosHash[id];
		return dataArray[arrayPos];
	}	
#endregion
	
}
