/*
 * Bridges the game to Android Java helper classes named by Property.BundleIdentifier plus a class
 * suffix. It calls their static methods for billing, analytics, store and site links, screen-lock
 * and sound settings, ad removal, boot time, quitting and an age check. Each method first checks
 * Property.release, and when it is false it returns at once with a fixed default, so the game runs
 * without the Java side. These defaults are true for screen lock and ad removal, 0 for sound, and
 * DateTime.MinValue for boot time. Values cross the bridge as strings, ints or bools and are
 * converted here.
 */
using System;
using UnityEngine;

public static class Native
{
	private static bool isNativeTimeReceived = false;
	
	public static void ShowIndicator()
	{
		if(!Property.release)
		{
			return;
		}
	}
	
	public static void HideIndicator()
	{
		if(!Property.release)
		{
			return;
		}
	}
	
	public static void CallItemList()
	{
		if(!Property.release)
		{
			return;
		}
		
		AndroidJavaClass jclass = new AndroidJavaClass(Property.BundleIdentifier+".InAppBillingHelper");
		jclass.CallStatic("showItemList");
	}
	
	public static void RequestPurchase(int index)
	{
		if(!Property.release)
		{
			return;
		}
		
		AndroidJavaClass jclass = new AndroidJavaClass(Property.BundleIdentifier+".InAppBillingHelper");
		jclass.CallStatic("requestMarket",index);
	}

	public static void TrackPageView(string page)
	{
		if(!Property.release)
		{
			return;
		}
		
		// Analytics calls need both release mode and Property.analytics to be on.
		if(!Property.analytics)
		{
			return;
		}
		
		AndroidJavaClass jclass = new AndroidJavaClass(Property.BundleIdentifier+".AnalyticsHelper");
		jclass.CallStatic("trackPageView", page);		
	}
	
	public static void TrackLevelCount(int level)
	{
		// Builds a page path such as "/L/3" for level 3; the dance and prize trackers use "/D/"
		// and "/P/" the same way.
		string page = "/L/"+level;
		TrackPageView(page);
	}

	public static void TrackDanceCount(int dance)
	{
		string page = "/D/"+dance;
		TrackPageView(page);
	}

	public static void TrackPrizeCount(int prize)
	{
		string page = "/P/"+prize;
		TrackPageView(page);
	}

	public static void goReview()
	{
		if(!Property.release)
		{
			return;
		}
		
		AndroidJavaClass jclass = new AndroidJavaClass(Property.BundleIdentifier+".AppHelper");
		if(jclass!=null)
		{
			jclass.CallStatic("goReview");
		}
	}

	public static void goDeveloperSite()
	{
		if(!Property.release)
		{
			return;
		}
		
		AndroidJavaClass jclass = new AndroidJavaClass(Property.BundleIdentifier+".AppHelper");
		if(jclass!=null)
		{
			jclass.CallStatic("goRoundTripSite");
		}
	}

	public static bool getScreenLockMode()
	{
		if(!Property.release)
		{
			return true;
		}
		
		bool flag = true;
		AndroidJavaClass jclass = new AndroidJavaClass(Property.BundleIdentifier+".AppHelper");
		if(jclass!=null)
		{
			string check = jclass.CallStatic<string>("getScreenLockMode");
			// Only the exact string "true" yields true; any other text, including "True", yields
			// false.
			flag = check.Equals("true");
		}
		return flag;
	}

	public static void setScreenLockMode(bool flag)
	{
		if(!Property.release)
		{
			return;
		}
		
		AndroidJavaClass jclass = new AndroidJavaClass(Property.BundleIdentifier+".AppHelper");
		if(jclass!=null)
		{
			// The flag is sent as "true" or "false" text, matching how getScreenLockMode reads it
			// back.
			jclass.CallStatic("setScreenLockMode",(flag==true)?"true":"false");
		}
	}
	
	public static int getSoundResume()
	{
		if(!Property.release)
		{
			return 0;
		}
		
		AndroidJavaClass jclass = new AndroidJavaClass(Property.BundleIdentifier+".AppHelper");
		if(jclass!=null)
		{
			int value = jclass.CallStatic<int>("getSoundResume");
			return value;
		}
		return 0;
	}

	public static bool IsAdsRemoved()
	{
		if(!Property.release)
		{
			return true;
		}
		
		AndroidJavaClass jclass = new AndroidJavaClass(Property.BundleIdentifier+".AppHelper");
		if(jclass!=null)
		{
			int flag = jclass.CallStatic<int>("isAdsRemoved");
			// The Java side answers with an int, and only 1 counts as removed.
			return flag==1;
		}
		return false;
	}
		
	public static void SetShopMenuButton(bool flag)
	{
		if(!Property.release)
		{
			return;
		}
		
		AndroidJavaClass jclass = new AndroidJavaClass(Property.BundleIdentifier+".AppHelper");
		// This call passes the bool directly, unlike setScreenLockMode, which sends text.
		jclass.CallStatic("setShopMode",flag);
	}

	public static bool IsNativeTimeReceived()
	{
		// GetApplicationBootTime sets this flag, and it is true after that call in non-release
		// mode.
		return isNativeTimeReceived;
	}
	
	public static System.DateTime GetApplicationBootTime()
	{
		if(!Property.release)
		{
			isNativeTimeReceived = true;
			return System.DateTime.MinValue;
		}
		
		AndroidJavaClass jclass = new AndroidJavaClass(Property.BundleIdentifier+".AppHelper");
		string time = jclass.CallStatic<string>("getApplicationBootTime");
		// The flag is cleared before parsing, so a null, empty or unparseable time leaves it
		// false. Callers can use it to tell a real time from the DateTime.MinValue fallback.
		isNativeTimeReceived = false;
		if (time != null && !time.Equals (string.Empty)) {
			try{
				// DateTime.Parse follows the current culture's formats; on failure, the catch
				// returns DateTime.MinValue.
				System.DateTime nativeTime = System.DateTime.Parse(time);
				isNativeTimeReceived = true;
				return nativeTime;
			}
			catch(Exception e) {
				if(!Property.release){
					Debug.Log(e.Message);
				}
				return System.DateTime.MinValue;
			}
		}
		return System.DateTime.MinValue;
	}
	
	public static bool isIphone4s()
	{
		if(!Property.release)
		{
			return false;
		}
		
		return false;
	}
	
	public static void applicationQuit()
	{
		if(!Property.release)
		{
			return;
		}
		
		AndroidJavaClass jclass = new AndroidJavaClass(Property.BundleIdentifier+".AppHelper");
		jclass.CallStatic("quit");
	}
	
	public static void agecheck()
	{
		if(!Property.release)
		{
			return;
		}
		
		// The age check runs only for bundle index 2.
		if(Property.BundleIndex!=2)
		{
			return;
		}
		
		AndroidJavaClass jclass = new AndroidJavaClass(Property.BundleIdentifier+".AppHelper");
		jclass.CallStatic("agecheck");
	}

}
