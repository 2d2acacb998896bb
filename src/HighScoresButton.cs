/*
 * Handles the menu's high-scores button. While no loading overlay or remove-ads group is showing,
 * it raycasts each press and release through the camera to the 2D collider named BtnHighScores and
 * swaps the sprite between clicked and idle. A release on the button plays its sound if sound is
 * on. Outside demo mode it then shows the loading clock and starts OpenHSFacebook, which later
 * sets HighScoresFB.showGui so that component fetches and draws the scores. OpenHSIos and
 * OpenHSAndroid instead check connectivity with a blocking HTTP request and sign in through Social
 * before opening the platform leaderboard.
 */
using UnityEngine;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Net;
using UnityEngine.SocialPlatforms;

public class HighScoresButton : MonoBehaviour {

	public Camera camera;
		public Sprite spriteStateClicked;
		public Sprite spriteStateIdle;
		public Sprite spriteWait;
		
		public LoadingClockParentGroupScript loadingClockGroup;
		
		public AAMainMenuActivityScript mainMenuActivityScript;
        private bool isLogin;
        public GameObject removeTheAdsGroup;
		
		public HighScoresFB highScoresFB;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if(!mainMenuActivityScript.isLoadingOn && !removeTheAdsGroup.active){
			// touchMode picks the input source. In touch mode a phase is read only when exactly
			// one touch exists, so with two fingers down neither press nor release is handled.
			if(!GameSettingsScript.touchMode){
				if (Input.GetMouseButtonDown (0)) {
					handleEventStarted (Input.mousePosition);
				}
				if (Input.GetMouseButtonUp (0)) {
					handleEventEnded(Input.mousePosition);
				}
			}else{
			// single touch
				if (Input.touchCount == 1)
				{
					// handle touch began
					if (Input.GetTouch(0).phase == TouchPhase.Began)
					{
						handleEventStarted(Input.GetTouch(0).position);
					}
				}
				
				if (Input.touchCount == 1)
				{
					// handle touch ended
					if (Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Canceled)
					{
						handleEventEnded(Input.GetTouch(0).position);
					}
				}
			}
	}
	}
	
	private void handleEventStarted(Vector3 eventPosition){
		Ray vRay = camera.ScreenPointToRay(eventPosition);
		RaycastHit2D hit = Physics2D.GetRayIntersection(vRay);
		if (hit.collider != null) {
			if (hit.collider.name.Equals ("BtnHighScores")) {
					transform.GetComponent<SpriteRenderer>().sprite = spriteStateClicked;
			} 
		}
	}
	
	/// <summary>
	/// Every release resets the sprite to idle, so a press that slides off the button ends idle
	/// without opening anything.
	/// </summary>
	private void handleEventEnded(Vector3 eventPosition){
		Ray vRay = camera.ScreenPointToRay(eventPosition);
		RaycastHit2D hit = Physics2D.GetRayIntersection(vRay);
		if (hit.collider != null) {
			if (hit.collider.name.Equals ("BtnHighScores")) {
				transform.GetComponent<SpriteRenderer>().sprite = spriteStateIdle;
				if(GameControllerScript.isSoundOn()){
					audio.Play();
				}
				// Demo mode shows only the not-available message below.
				if(!GameSettingsScript.demoMode){
					loadingClockGroup.showLoadingClock ();
					StartCoroutine ("OpenHSFacebook");
				}	
				// Demo mode activates the clock group's object directly instead of calling
				// showLoadingClock, then shows the not-available message.
				if(GameSettingsScript.demoMode){
						loadingClockGroup.gameObject.SetActive(true);
						loadingClockGroup.showNotAvailableMessageThenClose();
				}
			} else {
					transform.GetComponent<SpriteRenderer>().sprite = spriteStateIdle;
			}
		} else {
			transform.GetComponent<SpriteRenderer>().sprite = spriteStateIdle;
		}
	}

	/// <summary>
	/// Yields frame by frame for about 300 ms of real time, letting the clock and idle sprite draw
	/// before the window is requested. HighScoresFB.Update starts the fetch once it sees showGui.
	/// </summary>
	private IEnumerator OpenHSFacebook(){
		Stopwatch stopwatch = new Stopwatch();
		stopwatch.Start();
		while(stopwatch.ElapsedMilliseconds < 300){
				yield return null;
		}
		highScoresFB.showGui = true;
		stopwatch.Stop();
	}
	
	private IEnumerator OpenHSIos(){
		Stopwatch stopwatchBegin = new Stopwatch();
		stopwatchBegin.Start();
		while(stopwatchBegin.ElapsedMilliseconds < 300){
				yield return null;
		}
		stopwatchBegin.Stop();
		// The connectivity check blocks for up to its 5000 ms timeout. On failure the no-internet
		// message stays for about 500 ms before the clock is hidden.
		if(!CheckForInternetConnection()){
				UnityEngine.Debug.Log("NO INTERNET");
				Stopwatch stopwatchEnd = new Stopwatch();
				loadingClockGroup.showNoInternetMessage();
				stopwatchEnd.Start();
				while(stopwatchEnd.ElapsedMilliseconds < 500){
						yield return null;
				}
				stopwatchEnd.Stop();
				loadingClockGroup.hideLoadingClock();
		}else{
				UnityEngine.Debug.Log("INTERNET");
				bool wasAuthenticating = false;
				// Signed-in users get the leaderboard at once. Otherwise Authenticate completes
				// later, and its callback opens the leaderboard, saves the sign-in flags and hides
				// the clock, so the 300 ms wait below can end before the callback runs.
				if (Social.localUser.authenticated) {
						Social.Active.ShowLeaderboardUI();
						loadingClockGroup.hideLoadingClock();
						UnityEngine.Debug.Log("SOCIAL START LEADERBOARD AUTHENTICATED");
				}else{
						Social.localUser.Authenticate((bool success) => {
								if(success){
										isLogin = true;
									wasAuthenticating = true;
										Social.Active.ShowLeaderboardUI();
										GameControllerScript.saveSocialLoggedIn(1);
										GameControllerScript.saveDontWantSocialLoggedIn(0);
								}else{
										GameControllerScript.saveDontWantSocialLoggedIn(1);		
								}
								loadingClockGroup.hideLoadingClock();
								UnityEngine.Debug.Log("SOCIAL Authenticate Callback success: " + success);
						});
				}
				Stopwatch stopwatch = new Stopwatch();
				stopwatch.Start();
				while(stopwatch.ElapsedMilliseconds < 300){
						yield return null;
				}
				stopwatch.Stop();
		}
	}
	
	private IEnumerator OpenHSAndroid(){
		Stopwatch stopwatchBegin = new Stopwatch();
		stopwatchBegin.Start();
		while(stopwatchBegin.ElapsedMilliseconds < 300){
				yield return null;
		}
		stopwatchBegin.Stop();
		if(!CheckForInternetConnection()){
				UnityEngine.Debug.Log("NO INTERNET");
				Stopwatch stopwatchEnd = new Stopwatch();
				loadingClockGroup.showNoInternetMessage();
				stopwatchEnd.Start();
				while(stopwatchEnd.ElapsedMilliseconds < 500){
						yield return null;
				}
				stopwatchEnd.Stop();
				loadingClockGroup.hideLoadingClock();
		}else{
				UnityEngine.Debug.Log("INTERNET");
				bool wasAuthenticating = false;
				// The cast throws unless Social.Active is a PlayGamesPlatform, so that platform
				// must already be active when this coroutine runs.
				GooglePlayGames.PlayGamesPlatform playGamesPlatform = (GooglePlayGames.PlayGamesPlatform)Social.Active;
				if (playGamesPlatform.IsAuthenticated()) {
						playGamesPlatform.ShowLeaderboardUI();
						loadingClockGroup.hideLoadingClock();
						UnityEngine.Debug.Log("SOCIAL START LEADERBOARD AUTHENTICATED");
				}else{
						Social.localUser.Authenticate((bool success) => {
								if(success){
										isLogin = true;
									wasAuthenticating = true;
									((GooglePlayGames.PlayGamesPlatform)Social.Active).ShowLeaderboardUI();
										GameControllerScript.saveSocialLoggedIn(1);
										GameControllerScript.saveDontWantSocialLoggedIn(0);
								}else{
										GameControllerScript.saveDontWantSocialLoggedIn(1);		
								}
								loadingClockGroup.hideLoadingClock();
								UnityEngine.Debug.Log("SOCIAL Authenticate Callback success: " + success);
						});
				}
				Stopwatch stopwatch = new Stopwatch();
				stopwatch.Start();
				while(stopwatch.ElapsedMilliseconds < 300){
						yield return null;
				}
				stopwatch.Stop();
		}
	}
	
	/// <summary>
	/// Returns true when a GET to a fixed host gives any response within 5000 ms. Any exception
	/// gives false, including an HTTP error status, which GetResponse raises as WebException.
	/// </summary>
	public static bool CheckForInternetConnection()
     {
         HttpWebRequest request = (HttpWebRequest) HttpWebRequest.Create("http://google.com");
         request.Timeout = 5000;
         try
         {     
             using(((HttpWebResponse) request.GetResponse()))
             {
                 return true;
             }
         }
         catch
         {
             return false;
         }
     }
	
	/// <summary>
	/// Returns true only for a non-empty body. An empty body, IOException or WebException gives
	/// false, and any other exception propagates to the caller.
	/// </summary>
	public static bool IsConnected(string hostedURL = "http://www.google.com") 
	{ 
	   try 
	   { 
		  string html = GetHtmlFromUri(hostedURL); 
		  if (html == string.Empty) 
		  { 
			 return false; 
		  } 
		  else 
		  { 
			 return true;
		  } 
	   } 
	   catch (IOException) 
	   { 
	   } 
	   catch (WebException) 
	   { 
	   } 
	   return false; 
	} 
	
	public static string GetHtmlFromUri(string resource) 
	{  
		string html = string.Empty;
		HttpWebRequest req = (HttpWebRequest)WebRequest.Create(resource);
		using (HttpWebResponse resp = (HttpWebResponse)req.GetResponse())
		{
			// Accepts 200 to 298 inclusive, so a status of 299 or above leaves html empty.
			bool isSuccess = (int)resp.StatusCode < 299 && (int)resp.StatusCode >= 200; // Is success      
			if (isSuccess)
			{
				using (StreamReader reader = new StreamReader(resp.GetResponseStream()))
				{
					html = reader.ReadToEnd();
				}
			}
		}
		return html;
	} 
}
