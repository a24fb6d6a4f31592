using UnityEngine;

/// <summary>
/// Row of furniture master data; type is the furniture's slot in its animal's room.
/// </summary>
[System.Serializable]
public class FurnitureData {

	public string id;
	public string animType;
	public int type;
	public int point;
}
