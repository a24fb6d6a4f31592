using UnityEngine;

/// <summary>
/// A scene object that the rest of the game reaches through GetInstance(). Awake registers the
/// instance and runs Initialize once; GetInstance() is null when the scene holds none or it was
/// destroyed.
/// </summary>
public class EL_Singleton<T> : MonoBehaviour where T : EL_Singleton<T>
{
	private static T sInstance;
	private bool mInitialized = false;

	public static T GetInstance()
	{
		if (sInstance == null)
		{
			return null;
		}
		return sInstance;
	}

	protected void Awake()
	{
		sInstance = (T)this;
		if (!mInitialized)
		{
			mInitialized = true;
			Initialize();
		}
	}

	protected virtual void Initialize()
	{
	}
}
