/*
 * Reads the package name from the current Android activity through UnityPlayer, or
 * Application.identifier elsewhere, and opens the store page for it with a market: URI.
 */
using UnityEngine;

public class PlatformTools
{
	public static AndroidJavaObject Current()
	{
		if(Application.platform==RuntimePlatform.Android)
		{
			return new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
		}
		else
		{
			return null;
		}
	}

	public static string getPackageName()
	{
		var current=Current();
		return current==null?Application.identifier:current.Call<string>("getPackageName");
	}
	
	public static void OnRateUs()
    {
		Application.OpenURL ("market://details?id=" + getPackageName());  
    }

}
