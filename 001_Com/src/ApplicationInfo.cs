using UnityEngine;

public static class ApplicationInfo
{
	public const string AppleAppStoreUrl 	= "https://itunes.apple.com/app/id1147029036";
	public const string GooglePlayStoreUrl 	= "market://details?id=com.velmevia.ejenaliemergency";

	public static string version { get { return Application.version; } }
	public static readonly bool IsDebug = false;
	public static bool IsPaidVersion { get { return false; } }

	public static string CurrentPlatform
	{
		get
		{
			string platform = string.Empty;
			#if UNITY_IOS
			platform = "ios";
			#elif UNITY_ANDROID
			platform = "android";
			#endif

			return platform;
		}
	}

	public static void GoToAppStoreLink()
	{
		string url = null;

		if(Application.platform == RuntimePlatform.Android)
		{
			url = GooglePlayStoreUrl;
		}
		else if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			url = AppleAppStoreUrl;
		}

		Application.OpenURL(url);
	}
}
