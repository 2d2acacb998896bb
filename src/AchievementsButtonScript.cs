/*
 * Turns taps or clicks on the 2D achievements button into a pressed and released sprite state and
 * then opens achievements. Update routes mouse or single-touch input to handleEventStarted and
 * handleEventEnded, which raycast from the camera and react only to the collider named
 * BtnAchievements. A release over the button plays a sound, then either shows the loading clock
 * and starts a short delayed coroutine, or, in demo mode, shows a not-available message. The
 * platform coroutines check connectivity and sign the user in to the social platform before
 * showing achievements, and they persist the sign-in choice through GameControllerScript.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Diagnostics;
using GooglePlayGames;
using Debug=UnityEngine.Debug;

public class AchievementsButtonScript : MonoBehaviour {

	public Camera camera;

	public Sprite spriteStateClicked;
	public Sprite spriteStateIdle;
	public Sprite spriteWait;

	public LoadingClockParentGroupScript loadingClockGroup;
	public AAMainMenuActivityScript mainMenuActivityScript;

	public GameObject achievementManager;
	private bool isLogin;

	// Use this for initialization
	void Start () {

	}

	// Update is called once per frame
	void Update () {
		// While the main menu's loading state is on, all input is ignored, so the button cannot be
		// pressed behind the loading overlay.
		if (!mainMenuActivityScript.isLoadingOn) {
			if(!GameSettingsScript.touchMode)
			{
				if (Input.GetMouseButtonDown (0)) 
				{
					handleEventStarted (Input.mousePosition);
				}
				if (Input.GetMouseButtonUp (0)) 
				{
					handleEventEnded (Input.mousePosition);
				}
			}
			else
			{
				// Only exactly one touch counts, so a second finger on the screen keeps the button
				// from being pressed or released.
				if (Input.touchCount == 1)
				{
					if (Input.GetTouch (0).phase == TouchPhase.Began)
					{
						handleEventStarted (Input.GetTouch(0).position);
					}
				}

				if (Input.touchCount == 1)
				{
					// Canceled counts as a release, so the sprite does not stay in the pressed
					// state when the system takes over the touch.
					if (Input.GetTouch (0).phase == TouchPhase.Ended || Input.GetTouch (0).phase == TouchPhase.Canceled)
					{
						handleEventEnded (Input.GetTouch(0).position);
					}
				}
			}
		}
	}

	void handleEventStarted(Vector3 eventPosition)
	{
		// The screen point becomes a world ray, and Physics2D.GetRayIntersection returns the first
		// 2D collider along it, with a null collider when nothing is hit.
		Ray ray = camera.ScreenPointToRay (eventPosition);
		RaycastHit2D hit = Physics2D.GetRayIntersection (ray); 

		if (hit.collider != null) 
		{
			// The button is matched by its GameObject name, so renaming that object in the scene
			// stops it from responding.
			if (hit.collider.name.Equals ("BtnAchievements")) 
			{
				transform.GetComponent<SpriteRenderer> ().sprite = spriteStateClicked;
			}
		}
	}

	void handleEventEnded(Vector3 eventPosition)
	{
		Ray ray = camera.ScreenPointToRay (eventPosition);

		RaycastHit2D hit = Physics2D.GetRayIntersection (ray); 

		if (hit.collider != null) 
		{
			if (hit.collider.name.Equals ("BtnAchievements")) 
			{
				transform.GetComponent<SpriteRenderer> ().sprite = spriteStateIdle;

				if (GameControllerScript.isSoundOn())
				{
					// This needs an AudioSource on the same GameObject.
					audio.Play ();
				}

				// Demo mode shows only the not-available message.
				if (!GameSettingsScript.demoMode)
				{
					loadingClockGroup.showLoadingClock ();
				
					// The coroutine is started by its name as a string, so the name has to match
					// the method exactly, which the compiler cannot check.
					StartCoroutine ("OpenAchievementsFacebook");
				}

				if (GameSettingsScript.demoMode) {
					// The clock group is made active before the message call, whereas the non-demo
					// path calls showLoadingClock without activating it here.
					loadingClockGroup.gameObject.SetActive (true);
					loadingClockGroup.showNotAvailableMessageThenClose ();
				}

			}
			else
			{
				// Releasing over any other collider resets the pressed sprite.
				transform.GetComponent<SpriteRenderer>().sprite = spriteStateIdle;
			}
		}
		else
		{
			// A release over empty space also returns the sprite to idle.
			transform.GetComponent<SpriteRenderer>().sprite = spriteStateIdle;
		}
	}

	/// <summary>
	/// Waits 300 ms of real time, checked once per frame, then sets showAchievementsGui on the
	/// AchievementManager singleton. Stopwatch is not slowed by Time.timeScale. The loading clock
	/// is left for other code to hide.
	/// </summary>
	IEnumerator OpenAchievementsFacebook()
	{
		Stopwatch stopwatch = new Stopwatch();
		stopwatch.Start();
		
		while (stopwatch.ElapsedMilliseconds < 300)
		{
			yield return null;
		}
		
		AchievementManager.i.showAchievementsGui = true;

		stopwatch.Stop();
		
	}

	/// <summary>
	/// After a 300 ms wait, checks connectivity and then either shows a no-internet message or
	/// opens the achievements UI, signing in first if needed. Every path hides the loading clock.
	/// </summary>
	IEnumerator OpenAchievementsIos()
	{
		Stopwatch stopwatchBegin = new Stopwatch();
		stopwatchBegin.Start();
		
		while (stopwatchBegin.ElapsedMilliseconds < 300)
		{
			yield return null;
		}
		
		stopwatchBegin.Stop();

		// The check is a blocking web request, so this coroutine step can take up to its 5000 ms
		// timeout.
		if (!CheckForInternetConnection())
		{
			Debug.Log("NO INTERNET");
			
			Stopwatch stopwatchEnd = new Stopwatch();
			
			loadingClockGroup.showNoInternetMessage();
			
			stopwatchEnd.Start();
			
			// Keeps the no-internet message up for 500 ms before hiding the clock and ending the
			// coroutine.
			while (stopwatchEnd.ElapsedMilliseconds < 500)
			{
				yield return null;
			}
			
			stopwatchEnd.Stop();

			loadingClockGroup.hideLoadingClock();
			
			yield break;
		}
		
		Debug.Log("INTERNET");

		bool wasAuthenticating = false;
		
		if (Social.localUser.authenticated)
		{
			Social.Active.ShowAchievementsUI ();
			loadingClockGroup.hideLoadingClock ();
			Debug.Log("SOCIAL START LEADERBOARD AUTHENTICATED");
		} 
		else
		{
			// The callback can run after the coroutine has finished. Success stores logged-in as 1
			// and the opt-out flag as 0, and failure stores the opt-out flag as 1. Both outcomes
			// hide the clock.
			Social.localUser.Authenticate ((bool success) =>
			{
				if(success)
				{
					isLogin = true;
					wasAuthenticating = true;
					Social.Active.ShowAchievementsUI();
					GameControllerScript.saveSocialLoggedIn(1);
					GameControllerScript.saveDontWantSocialLoggedIn(0);
				}
				else
				{
					GameControllerScript.saveDontWantSocialLoggedIn(1);
				}
				loadingClockGroup.hideLoadingClock ();
				Debug.Log("SOCIAL Authenticate Callback success: "+success);
			});
		}
		
		Stopwatch stopwatch = new Stopwatch();
		stopwatch.Start();
		
		while (stopwatch.ElapsedMilliseconds < 300)
		{
			yield return null;
		}
		
		stopwatch.Stop();
		
	}
	
	/// <summary>
	/// Follows the same steps as the iOS coroutine, but checks sign-in and opens the UI through
	/// PlayGamesPlatform, so Social.Active must be that type.
	/// </summary>
	IEnumerator OpenAchievementsAndroid()
	{
		Stopwatch stopwatchBegin = new Stopwatch();
		stopwatchBegin.Start();
		
		while (stopwatchBegin.ElapsedMilliseconds < 300)
		{
			yield return null;
		}
		
		stopwatchBegin.Stop();
		
		if (!CheckForInternetConnection())
		{
			Debug.Log("NO INTERNET");
			
			Stopwatch stopwatchEnd = new Stopwatch();
			
			loadingClockGroup.showNoInternetMessage();
			
			stopwatchEnd.Start();
			
			while (stopwatchEnd.ElapsedMilliseconds < 500)
			{
				yield return null;
			}
			
			stopwatchEnd.Stop();
			
			loadingClockGroup.hideLoadingClock();
			
			yield break;
		}
		
		Debug.Log("INTERNET");
		
		bool wasAuthenticating = false;
		
		if ((Social.Active as PlayGamesPlatform).IsAuthenticated ())
		{
			(Social.Active as PlayGamesPlatform).ShowAchievementsUI ();
			loadingClockGroup.hideLoadingClock ();
			Debug.Log("SOCIAL START LEADERBOARD AUTHENTICATED");
		} 
		else
		{
			Social.localUser.Authenticate ((bool success) =>
			{
				if(success)
				{
					isLogin = true;
					wasAuthenticating = true;
					(Social.Active as PlayGamesPlatform).ShowAchievementsUI ();
					GameControllerScript.saveSocialLoggedIn(1);
					GameControllerScript.saveDontWantSocialLoggedIn(0);
				}
				else
				{
					GameControllerScript.saveDontWantSocialLoggedIn(1);
				}
				loadingClockGroup.hideLoadingClock ();
				Debug.Log("SOCIAL Authenticate Callback success: "+success);
			});
		}
		
		Stopwatch stopwatch = new Stopwatch();
		stopwatch.Start();
		
		while (stopwatch.ElapsedMilliseconds < 300)
		{
			yield return null;
		}
		
		stopwatch.Stop();
		
	}

	// check internet connection
	public static bool CheckForInternetConnection()
	{
		// Any response within 5000 ms gives true. Any exception gives false, including a timeout,
		// a failed lookup, or the WebException that GetResponse throws for an HTTP error status.
		var request = (System.Net.HttpWebRequest)System.Net.WebRequest.Create("http://google.com");
		request.Timeout = 5000;
		
		try
		{
			// The response is disposed at once, since only whether it arrived matters.
			using (request.GetResponse())
				return true;
		}
		catch
		{
			return false;
		}
	}
	/*internet connection check*/
	public static bool IsConnected(string hostedURL="http://www.google.com"){
		try{
			string HtmlText = GetHtmlFromUri(hostedURL);
			if(HtmlText == string.Empty)
				return false;
			else
				return true;
		}catch(System.IO.IOException){
			return false;
		}
	}

	public static string GetHtmlFromUri(string resource)
	{
		string html = string.Empty;
		var req = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(resource);
		using (System.Net.HttpWebResponse resp = (System.Net.HttpWebResponse)req.GetResponse())
		{
			// Status codes 200 through 298 count as success. Otherwise the body is not read and
			// the empty string is returned.
			bool isSuccess = (int)resp.StatusCode < 299 && (int)resp.StatusCode >= 200;
			if (isSuccess)
			{
				using (System.IO.StreamReader reader = new System.IO.StreamReader(resp.GetResponseStream()))
				{
					html = reader.ReadToEnd();
				}
			}
		}
		return html;
	}

}
