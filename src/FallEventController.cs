using UnityEngine;

/// <summary>
/// A character walking into an empty slot drops through it and falls; panel input is blocked
/// until the fall ends.
/// </summary>
public class FallEventController : EL_Singleton<FallEventController>
{
	public const float FALL_DEPTH = 3.0f;
	public const float FALL_TIME = 1.0f;

	private bool isFalling = false;

	protected override void Initialize()
	{
		isFalling = false;
	}

	public void startFallEvent()
	{
		isFalling = true;
		CharacterWrapper character = GameData.currentCharacterWrapper;
		iTween.MoveTo(character.gameObject, iTween.Hash("position", character.transform.position - Vector3.up * FALL_DEPTH, "time", FALL_TIME, "easetype", iTween.EaseType.easeInCubic));
		character.fall();
	}

	public bool getIsFalling()
	{
		return isFalling;
	}

	public void resetIsFalling()
	{
		isFalling = false;
	}
}
