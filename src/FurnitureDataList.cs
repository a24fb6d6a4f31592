/*
 * Indexes the furniture data array by id and, during the same pass, groups the entries by
 * animType. getFurnitureByAnimType copies one group, sorts the copy with FurnitureComparer and
 * returns it as a new ArrayList, so the stored group keeps its array order.
 */
using UnityEngine;
using System.Collections;

public class FurnitureDataList : EL_Singleton<FurnitureDataList> {
	private Hashtable idArrayPosHash;
	public FurnitureData[] dataArray;

	// Animation Type : Furniture Data List Hash
	private Hashtable animTypeFurnListHash;


    protected override void Initialize() 
	{
		// The group table must exist before initIdArrayPosHash runs, because that method fills it.
		animTypeFurnListHash = new Hashtable();
		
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
				createFurnitureListByAnimType(dataArray[i]);				
			}
		}
	}
	public Hashtable getIdArrayPosHash()
	{
		return idArrayPosHash;
	}
    public FurnitureData getData (string id)
	{
	    int arrayPos = (int)idArrayPosHash[id];
		return dataArray[arrayPos];
	}
	#endregion	
	
	private void createFurnitureListByAnimType(FurnitureData data)
	{
		// The first entry for an animType starts a new list; later entries are appended in array
		// order.
		if(!animTypeFurnListHash.Contains(data.animType))
		{
			ArrayList dataList = new ArrayList();
			dataList.Add (data);
			animTypeFurnListHash.Add(data.animType, dataList);
		}
		else
		{
			((ArrayList)(animTypeFurnListHash[data.animType])).Add(data);
		}
	}
	
	public ArrayList getFurnitureByAnimType(string animType)
	{
		// The animType must have at least one furniture entry, because the looked-up group is used
		// directly.
		object[] furnitures = ((ArrayList)(animTypeFurnListHash[animType])).ToArray();
		FurnitureComparer comparer = new FurnitureComparer();
		
		System.Array.Sort(furnitures, comparer);
		
		ArrayList newList = new ArrayList();
		
		foreach (object obj in furnitures)
		{
			newList.Add ((FurnitureData)obj);
		}
		
		return newList;
	}
}
