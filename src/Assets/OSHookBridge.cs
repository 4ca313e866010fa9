using UnityEngine;

public class OSHookBridge {
	
	/// <summary>
	/// The Java method is called with a fixed literal, so the result never depends on any caller
	/// input.
	/// </summary>
	public static bool ReturnBool(){
		AndroidJavaClass playerUnityActivity = new AndroidJavaClass ("com.appsgeyser.sdk.StringUtils");
		return playerUnityActivity.CallStatic<bool>("isNotNullOrEmptyString","sdfsd");
	}

	/// <summary>
	/// Passes all three strings unchanged to a static Java method. Null or empty values are not
	/// checked here.
	/// </summary>
	public static void SendUnityMessage (string objectName, string methodName, string parametrText) {
		
		AndroidJavaClass playerUnityActivity = new AndroidJavaClass ("com.appsgeyser.player.Bridge");		
		playerUnityActivity.CallStatic("SendUnityMessage",objectName,methodName,parametrText);		
	}

	/* Sends your Appsgeyser API key to the Appsgeyser SDK. */
	public static bool SendApiKey ( string apiKey ) {
		//calling method from the Android Appsgeyser API
		AndroidJavaClass playerUnityActivity = new AndroidJavaClass ("com.appsgeyser.sdk.AppsgeyserSDK");  
		return playerUnityActivity.CallStatic<bool>("sendApiKey", apiKey);
	}

	/* Shows full-screen banner. */
	public static void ShowFullScreenBanner() {
		AndroidJavaClass playerUnityActivity = new AndroidJavaClass ("com.appsgeyser.sdk.AppsgeyserSDK");  
		playerUnityActivity.CallStatic("makeBanner");
	}
	
	/// <summary>
	/// Any exception from the banner call is swallowed so the game keeps running. The error is
	/// logged only on Android, so failures elsewhere stay silent.
	/// </summary>
	public static void TryToShowBanner(){
		//Контролируемый вызов метода показа баннера - в случае ошибки игра не упадет.
		try {
			OSHookBridge.ShowFullScreenBanner();
		} catch {
			if (Application.platform == RuntimePlatform.Android)
				Debug.LogError("ShowFullScreenBanner failed");
		}
	}
}
