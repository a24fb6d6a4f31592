using UnityEngine;

/// <summary>
/// The tutorials' message window.
/// </summary>
public class TutorialMessageWindow : MonoBehaviour
{
	public exSpriteFont messageLabel;

	public void SetText(string text)
	{
		messageLabel.text = text;
	}
}
