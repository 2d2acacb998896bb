// Stand-in for the AppLovin ad SDK (AppLovin): the SDK starts and preloads, but no interstitial
// ever loads, so no ad is shown and no ad event reaches the listener.
using UnityEngine;

public static class AppLovin
{
	static string listenerName;

	/// <summary>Names the GameObject that would receive ad events; none are ever sent.</summary>
	public static void SetUnityAdListener (string gameObjectName)
	{
		listenerName = gameObjectName;
	}

	public static void InitializeSdk ()
	{
	}

	public static void PreloadInterstitial ()
	{
		Debug.Log ("AppLovin: no interstitial available (listener " + (listenerName ?? "none") + ")");
	}
}
