using System.Collections;

/// <summary>
/// Orders furniture rows by type.
/// </summary>
public class FurnitureComparer : IComparer {

	public int Compare(object x, object y){
		return ((FurnitureData)x).type.CompareTo(((FurnitureData)y).type);
	}
}
