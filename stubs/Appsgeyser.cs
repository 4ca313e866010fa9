// Stand-in for the Java side of OSHookBridge, the Appsgeyser ad SDK and its player bridge (an ad service,
// not rebuilt): AndroidJavaClass hands each static call to the class here of the same full name.
using UnityEngine;

namespace com.appsgeyser.sdk
{
	public static class AppsgeyserSDK
	{
		public static string apiKey;
		public static int banners;

		public static bool sendApiKey (string key)
		{
			apiKey = key;
			return StringUtils.isNotNullOrEmptyString (key);
		}

		public static void makeBanner ()
		{
			banners++;
			Debug.Log ("Appsgeyser: full-screen banner " + banners);
		}
	}

	public static class StringUtils
	{
		public static bool isNotNullOrEmptyString (string s)
		{
			return !string.IsNullOrEmpty (s);
		}
	}
}

namespace com.appsgeyser.player
{
	public static class Bridge
	{
		// Sends the message to the active object of that name.
		public static void SendUnityMessage (string objectName, string methodName, string text)
		{
			GameObject.Find (objectName).SendMessage (methodName, text);
		}
	}
}
