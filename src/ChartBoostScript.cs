using UnityEngine;

/// <summary>
/// Receives interstitial ad callbacks and pauses or restarts the game around them.
/// </summary>
public class ChartBoostScript : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnEnable()
	{
		Debug.Log("AdRotator CB OnEnable");
		// Both full-version checks have empty bodies, so enabling this has no effect beyond
		// logging.
		if(!GameControllerScript.isFullVersion())
		{
		}
		
		if(!GameControllerScript.isFullVersion())
		{
		}
	}
	
	///Custom ad callbacks
	
	public void didFailToLoadMoreAppsEvent()
	{
		//Fires when a chartboost more app fails to load.
	}
	
	public void didFailToLoadInterstitialEvent(string ev)
	{
		//Fires when a chartboost interstitial fails to load.
	}
	
	public void didCacheMoreAppsEvent()
	{
		Debug.Log("AdRotator CB didCacheMoreAppsEvent ");
		//Fires when a chartboost more apps cache succeeds. 
	}
	
	/// <summary>
	/// A click restarts the game just as a close does, so either ending leaves the ad flow.
	/// </summary>
	public void didClickInterstitialEvent(string ev)
	{
		Debug.Log("AdRotator CB didClickInterstitialEvent "+ev);
		//Fires when a chartboost interstitial ad has been clicked.

		AdRotator.i.restartGameAfterTheAd();
	}
	
	public void didCloseInterstitialEvent(string ev)
	{
		Debug.Log("AdRotator CB  didCloseInterstitialEvent "+ev);
		//Fires when a chartboost interstitial ad is dismissed.

		AdRotator.i.restartGameAfterTheAd();
	}
	
	public void didCacheInterstitialEvent(string ev)
	{
		Debug.Log("AdRotator CB didCacheInterstitialEvent "+ev);
		//Fires when a chartboost interstitial ad cache succeeds.
	}
	
	/// <summary>
	/// The game is paused once the interstitial is shown, so play does not continue behind it.
	/// </summary>
	public void didShowInterstitialEvent(string ev)
	{
		Debug.Log("AdRotator CB  didShowInterstitialEvent "+ev);
		//Fires when a chartboost interstitial ad successfully loads.

		//pause the game
		AdRotator.i.pauseGameForTheAd();
	}
	
	void OnDisable()
	{
		Debug.Log("AdRotator CB OnDisable");
	}
}
