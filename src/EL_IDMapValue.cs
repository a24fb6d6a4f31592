/// <summary>
/// An entry of an EL_IDMap, found by its id.
/// </summary>
public interface EL_IDMapValue<K>
{
	K GetID();
}
