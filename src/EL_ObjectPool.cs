using UnityEngine;

/// <summary>
/// A singleton that makes copies of prefabs: Generate instantiates one at a place.
/// </summary>
public class EL_ObjectPool<T> : EL_Singleton<T> where T : EL_ObjectPool<T>
{
	protected override void Initialize()
	{
	}

	/// <summary>
	/// A new copy of the prefab; null when there is no prefab.
	/// </summary>
	public static GameObject Generate(GameObject prefab, Vector3 position, Quaternion rotation)
	{
		if (prefab == null)
		{
			return null;
		}
		return Object.Instantiate(prefab, position, rotation) as GameObject;
	}
}
