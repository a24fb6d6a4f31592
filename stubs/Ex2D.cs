// Stand-in for the ex2D sprite plug-in: components that hold what is set on them. Nothing is drawn.
using UnityEngine;

public class exSprite : MonoBehaviour
{
	public Color color = Color.white;
	public Vector2 scale = Vector2.one;
	public float width;
	public float height;
}

public class exSpriteFont : MonoBehaviour
{
	public string text = string.Empty;
	public Color topColor = Color.white;
	public Color botColor = Color.white;
	public Camera renderCamera;
	public Vector2 scale = Vector2.one;
	public float width;
}

public class exSoftClip : MonoBehaviour
{
	public float width;
	public float height;
}
