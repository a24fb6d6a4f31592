/*
 * Contract for loading and saving an integer state, keyed by a string id.
 */
using UnityEngine;

public interface CollectionStateInterface {
	int loadCollectionState(string id);
	void saveCollectionState(string id, int state);
}
