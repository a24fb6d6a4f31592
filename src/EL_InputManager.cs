using UnityEngine;

/// <summary>
/// One pointer for the game: the first touch, or the mouse standing in for it.
/// </summary>
public static class EL_InputManager
{
	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	/// <summary>
	/// False when there is no touch and no mouse press, drag or release this frame.
	/// </summary>
	public static bool GetTouch(out Touch oTouch)
	{
		oTouch = new Touch();
		if (Input.touchCount > 0)
		{
			oTouch.position = Input.GetTouch(0).position;
			oTouch.phase = Input.GetTouch(0).phase;
			return true;
		}

		oTouch.position = Input.mousePosition;
		if (Input.GetMouseButtonDown(0))
		{
			oTouch.phase = TouchPhase.Began;
		}
		else if (Input.GetMouseButtonUp(0))
		{
			oTouch.phase = TouchPhase.Ended;
		}
		else if (Input.GetMouseButton(0))
		{
			oTouch.phase = TouchPhase.Moved;
		}
		else
		{
			return false;
		}
		return true;
	}
}
