/*
 * Reads the ads-removed flag from Native once at initialization; getBackLowerUIPos then returns y
 * -370 when ads are removed and -310 otherwise.
 */
using UnityEngine;

public class AdsRemoveStates : EL_Singleton<AdsRemoveStates> 
{
	public const int ADS_NOTREMOVED = 0;
	public const int ADS_REMOVED = 1;
	
	private bool isAdsRemoved;
	

	protected override void Initialize() 
	{
		isAdsRemoved = Native.IsAdsRemoved();
    }
	
	public Vector3 getBackLowerUIPos() 
	{	
		if (isAdsRemoved)
		{	return new Vector3(0, -370f, 0);		}
		else
		{	return new Vector3(0, -310f, 0);		}
    }
}
