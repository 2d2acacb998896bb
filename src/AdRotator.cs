/*
 * Decides when interstitial ads are due and resumes the game action that asked for one. There is
 * one persistent instance, set in Awake and kept across scene loads. Callers pass a source code to
 * showTheAd. The code is stored in whereFrom, and restartGameAfterTheAd uses it to go to the menu,
 * restart or quit. Gaps between ads grow along a Fibonacci table in minutes, and the next ad
 * network index is cycled and saved in PlayerPrefs.
 */
using UnityEngine;
using System;
using System.Diagnostics;

public class AdRotator : MonoBehaviour
{
	/// <summary>
	/// These are the source codes for showTheAd. restartGameAfterTheAd compares whereFrom against
	/// them.
	/// </summary>
	public static int IN_GAME_EXIT_BUTTON = 0;
	public static int IN_GAME_RESTART_BUTTON = 1;
	public static int IN_GAME_MORE_GAMES = 2;
	public static int MAIN_MENU_EXIT = 3;

	public static AdRotator i;

	/// <summary>
	/// A value of -1 means no ad is pending. restartGameAfterTheAd sets it back to -1.
	/// </summary>
	private int whereFrom = -1;

	private string[] ads = new string[]{"applovin","chartboost"};
	/// <summary>
	/// Index into fib. It starts at 1, so the first gap is fib[1] = 1 minute.
	/// </summary>
	private int adCounter = 1; 

	private float lastAdShownTime;

	private int[] fib;

	private int nextAd;

	private PauseButtonScript pauseButton;
	private RestartButtonScript restartButton;

	// Use this for initialization
	void Start () 
	{
		// Ten entries: 0,1,1,2,3,5,8,13,21,34. adCounter stops at the last index, so after the
		// ninth ad each gap stays 34 minutes.
		fib = fibonacci (10);

		foreach(int i in fibonacci (10))
		{
			UnityEngine.Debug.Log("fib: "+i);
		}

		// Restored from PlayerPrefs so the rotation carries across launches. Awake runs earlier
		// and logs the field's default of 0.
		nextAd = getNextAd ();
		UnityEngine.Debug.Log ("AdRotator Start nextAd: "+nextAd);
	}

	public void resetAdCountersOnPlay()
	{
		UnityEngine.Debug.Log ("AdRotator resetAdCountersOnPlay nextAd: "+nextAd);

		// Restarts the ad timer at the moment play begins, with the shortest gap.
		lastAdShownTime = Time.time;
		adCounter = 1;
	}

	public void initButtonReferences()
	{
		restartButton = GameObject.Find ("BtnRestart").GetComponent<RestartButtonScript>();
		pauseButton = GameObject.Find ("BtnPause").GetComponent<PauseButtonScript>();
	}

	public void destroyButtonReferences()
	{
		restartButton = null;
		pauseButton = null;
	}

	public void pauseGameForTheAd()
	{
		// Only the restart source pauses, and it needs pauseButton from initButtonReferences.
		if (whereFrom == IN_GAME_RESTART_BUTTON && pauseButton != null) 
		{
			/*! PauseButtonScript */
			pauseButton.pauseGame (true);
			AudioListener.pause = true;
			UnityEngine.Debug.Log("AdRotator pauseGameForTheAd");
		}
	}

	public void restartGameAfterTheAd()
	{
		UnityEngine.Debug.Log("AdRotator restartGameAfterTheAd");
		if (whereFrom == IN_GAME_EXIT_BUTTON) 
		{
			pauseButton.unpauseGame(false);
			Application.LoadLevelAsync ("main_menu");
			UnityEngine.Debug.Log("AdRotator restartGameAfterTheAd IN_GAME_EXIT_BUTTON");
		}

		if (whereFrom == IN_GAME_RESTART_BUTTON) 
		{
			restartButton.restartTheGame();
			AudioListener.pause = false;
		}

		if (whereFrom == IN_GAME_MORE_GAMES) 
		{

		}

		if (whereFrom == MAIN_MENU_EXIT) 
		{
			Application.Quit();
		}

		// Clearing the source makes a repeated call do nothing.
		this.whereFrom = -1;
	}

	void Awake ()
	{
		UnityEngine.Debug.Log ("AdRotator Awake nextAd: "+nextAd);
		/*! make the static reference to the AdRotator object */
		if (!i)
		{
			i=this;
			DontDestroyOnLoad (this.gameObject);
		} 
		else
		{
			Destroy (this.gameObject);
		}

		if(!GameControllerScript.isFullVersion())
		{
			/*! AppLovin for INTERSTITIALS */
			AppLovin.InitializeSdk ();
			AppLovin.PreloadInterstitial ();
		}
	}

	public bool hasCachedAds()
	{
		if(GameSettingsScript.isFB)
		{
			return true;
		}

		return false;
	}

	public bool isTimeToShowTheAd()
	{
		UnityEngine.Debug.Log ("AdRotator isTimeToShowTheAd "+Time.time+" fib [adCounter] "+fib [adCounter]*60+" lastAdShownTime: "+lastAdShownTime);

		// Time.time is in seconds. Example: after a reset at t=100, the first ad is due at 160
		// (fib[1]=1), the next 60 s later (fib[2]=1), then 120 s later (fib[3]=2).
		if (Time.time >= fib [adCounter]*60 + lastAdShownTime) 
		{
			lastAdShownTime = Time.time;

			// Capped at index 9, so every later gap is 34*60 = 2040 s.
			adCounter = Math.Min (adCounter + 1, fib.Length - 1);
			UnityEngine.Debug.Log("AdRotator IS TIME TRUE");
			return true;
		}
		UnityEngine.Debug.Log("AdRotator IS TIME FALSE");

		return false;
	}

	public bool showMoreGames(int WHERE_FROM)
	{
		if(GameSettingsScript.isFB)
		{
			AppNext.showInterstitialAd();
			return true;
		}

		return false;
	}

	public bool isAdVisible()
	{
		return false;
	}

	public void showTheAd(int WHERE_FROM)
	{
		this.whereFrom = WHERE_FROM;
		UnityEngine.Debug.Log ("AdRotator showTheAd ad to show: "+ads[nextAd]+" nextAd: "+nextAd);

		bool shows = false;
		if (GameSettingsScript.isFB) 
		{
			AppNext.showInterstitialAd();
			shows = true;
		}

		if(string.Equals(ads[nextAd],"chartboost"))
		{
			
		}

		if(string.Equals(ads[nextAd],"applovin"))
		{
		
		}

		// With two networks the index goes 0,1,0,1, and it is saved after each call.
		nextAd++;
		if(nextAd >= ads.Length)
		{
			nextAd = 0;
		}

		saveNextAd (nextAd);
		UnityEngine.Debug.Log ("AdRotator showTheAd nextAd to show: "+nextAd);


		// When isFB is false, hasCachedAds is also false, so control goes straight to
		// restartGameAfterTheAd and the game resumes without an ad.
		if (!shows) 
		{
			if (this.hasCachedAds()) {
				showTheAd (WHERE_FROM);
			}
			else
			{
				restartGameAfterTheAd();
			}
		}


	}

	// Update is called once per frame
	void Update () 
	{}

	public bool randomBoolean()
	{
		// Random.value lies in [0,1], so this is true about half the time.
		if (UnityEngine.Random.value >= 0.5)
		{
			return true;
		}

		return false;
	}

	public static int[] fibonacci(int limit)
	{
		// limit must be at least 2, because indices 0 and 1 are written without a check.
		// Array.Resize fills the new slots with zeros before the loop sets them.
		int[] temp = new int[1];
		
		Array.Resize (ref temp, limit);
		
		temp [0] = 0;
		temp [1] = 1;
		
		for (int i = 2; i < limit; ++i) {
			temp [i] = temp [i - 1] + temp [i - 2];
		}
		
		return temp;
	}

	public static void saveNextAd(int nextAd)
	{
		PlayerPrefs.SetInt ("next_ad", nextAd);
	}

	public static int getNextAd()
	{
		return PlayerPrefs.GetInt ("next_ad", 0);
	}
}
