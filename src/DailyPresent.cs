/*
 * Decides on each load whether the daily present is available by comparing the boot time from
 * Native with the last boot time saved in PlayerPrefs. It also keeps a persisted slot flag that
 * the caller clears through SetDailyPresentFlag.
 */
using UnityEngine;
using System;
using System.Globalization;

public static class DailyPresent {
	const string BOOT_SERVER_TIME = "BootServerTime";
	const string DAILY_PRESENT_SLOT = "DailyPresent";
	const string DAILY_PRESENT_FIRST = "DailyPresentFirst";

	static bool sIsDailyPresentSlot = false;
	static bool	sIsDailyPresentEnable = false;

	public static void LoadDailyPresentStatus () {
		// A missing key counts as slot available.
		sIsDailyPresentSlot = PlayerPrefs.GetInt (DAILY_PRESENT_SLOT, 1) == 1;

		var time = Native.GetApplicationBootTime ();
		// MinValue means no boot time was given; availability then depends only on whether native
		// time was received.
		if (time == DateTime.MinValue) {
			if (Native.IsNativeTimeReceived ()) {
				sIsDailyPresentEnable = true;
			} else {
				sIsDailyPresentEnable = false;
			}
		} else {
			var serverTime = PlayerPrefs.GetString (BOOT_SERVER_TIME, string.Empty);
			if (serverTime.Equals (string.Empty)) {
				sIsDailyPresentEnable = true;
				PlayerPrefs.SetString (BOOT_SERVER_TIME, time.ToString (CultureInfo.InvariantCulture));
				PlayerPrefs.SetInt (DAILY_PRESENT_SLOT, 1);
				sIsDailyPresentSlot = true;
			} else {
				var bootDate = DateTime.Parse (serverTime, CultureInfo.InvariantCulture);
				// A new day is opened when any one field of the new date is larger than the saved
				// one; otherwise the enable flag keeps its earlier value.
				if (time.Day > bootDate.Day ||
				    time.Month > bootDate.Month ||
					time.Year > bootDate.Year) {
					sIsDailyPresentEnable = true;
					PlayerPrefs.SetString (BOOT_SERVER_TIME, time.ToString (CultureInfo.InvariantCulture));
					PlayerPrefs.SetInt (DAILY_PRESENT_SLOT, 1);
					sIsDailyPresentSlot = true;
				}
			}
		}

		PlayerPrefs.Save ();
	}

	public static bool GetDailyPresentFlag () {
		return sIsDailyPresentSlot;
	}

	public static bool GetIsDailyPresentEnable () {
		return sIsDailyPresentEnable;
	}

	public static void SetDailyPresentFlag (bool flag) {
		sIsDailyPresentSlot = flag;
		PlayerPrefs.SetInt (DAILY_PRESENT_SLOT, sIsDailyPresentSlot ? 1 : 0);
		PlayerPrefs.Save ();
	}
}
