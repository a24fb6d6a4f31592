// Stand-in for the device side of the app's own Java helpers, reached through AndroidJavaClass:
// AppHelper answers from this machine, AnalyticsHelper records pages, and InAppBillingHelper is an
// unpaid store: nothing is granted unless a test's own call approves the next purchase.
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace UnityEngine
{
	public class AndroidJavaClass
	{
		private static readonly string[] products = { "adsremover", "energy1", "energy2", "energy3", "energy4", "point1", "point2", "point3", "point4" };
		private static string screenLockMode = "true";
		private static bool approveNext;

		/// <summary>Pages tracked through AnalyticsHelper, and every other call made, with the
		/// store's answer to a purchase.</summary>
		public static readonly List<string> Calls = new List<string>();

		/// <summary>What the host does when the app asks to quit.</summary>
		public static Action OnQuit = delegate { };

		private readonly string className;

		public AndroidJavaClass(string className) { this.className = className; }

		/// <summary>A test's own call: the store's next purchase succeeds.</summary>
		public static void ApproveNextPurchaseForTest() { approveNext = true; }

		private string helper { get { return className.Substring(className.LastIndexOf('.') + 1); } }
		private string bundle { get { return className.Substring(0, Math.Max(0, className.LastIndexOf('.'))); } }

		public void CallStatic(string method, params object[] args)
		{
			Calls.Add(helper + "." + method + (args.Length > 0 ? " " + string.Join(",", args) : string.Empty)
				+ (method == "requestMarket" ? (approveNext ? ": paid" : ": unpaid, nothing granted") : string.Empty));
			if (method == "setScreenLockMode") screenLockMode = (string)args[0];
			else if (method == "quit") OnQuit();
			else if (method == "requestMarket" && approveNext)
			{
				approveNext = false;
				GameObject shop = null;
				foreach (GameObject go in Engine.Objects()) if (go.name == "ItemShop") shop = go;
				if (shop != null) shop.SendMessage("buyItem", bundle + "." + products[Convert.ToInt32(args[0])]);
			}
		}

		public T CallStatic<T>(string method, params object[] args)
		{
			Calls.Add(helper + "." + method);
			object answer = null;
			switch (method)
			{
				case "getApplicationBootTime": answer = Process.GetCurrentProcess().StartTime.ToString(); break;
				case "getScreenLockMode": answer = screenLockMode; break;
				case "isAdsRemoved": answer = 0; break;
				case "getSoundResume": answer = 0; break;
			}
			return answer == null ? default(T) : (T)answer;
		}

		internal static void Reset()
		{
			Calls.Clear();
			approveNext = false;
			screenLockMode = "true";
		}
	}
}
