/*
 * Contract for any object that can hand back a Unity GameObject as its model.
 */
using UnityEngine;

public interface CharacterInterface {
	GameObject getModel();
}
