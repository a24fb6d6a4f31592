using System.Collections.Generic;

/// <summary>
/// The entries of an inspector array by their ids. Entries whose id is the empty id are left out;
/// a later entry with the same id replaces an earlier one.
/// </summary>
public class EL_IDMap<K, V> where V : EL_IDMapValue<K>
{
	private Dictionary<K, V> mMap = new Dictionary<K, V>();

	public EL_IDMap(V[] iValues, K iEmptyID)
	{
		if (iValues == null)
		{
			return;
		}
		foreach (V value in iValues)
		{
			if (value == null || EqualityComparer<K>.Default.Equals(value.GetID(), iEmptyID))
			{
				continue;
			}
			mMap[value.GetID()] = value;
		}
	}

	public bool ContainsKey(K iID)
	{
		return iID != null && mMap.ContainsKey(iID);
	}

	public V this[K iID]
	{
		get { return mMap[iID]; }
	}

	public Dictionary<K, V>.ValueCollection Values
	{
		get { return mMap.Values; }
	}
}
