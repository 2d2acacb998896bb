using UnityEngine;
using System.Collections;
using System.Diagnostics;
using System;

/// <summary>
/// This class handles the faceboook share highscore button
/// </summary>
public class ShareHighScoreButtonScript : MonoBehaviour
{
	/// <summary>
	/// The sprite state when the button is pressed
	/// </summary>
	public Sprite spriteStateClicked;
	
	/// <summary>
	/// The sprite state when is not pressed
	/// </summary>
	public Sprite spriteStateIdle;
	
	/// <summary>
	/// The camera
	/// </summary>
	public Camera camera;
	
	/// <summary>
	/// The last response string
	/// </summary>
	private string lastResponse = string.Empty;
	
	/// <summary>
	/// The api query string
	/// </summary>
	private string ApiQuery = string.Empty;
	
	/// <summary>
	/// The last response texture
	/// </summary>
	private Texture2D lastResponseTexture;

	/// <summary>
	/// The HS text status for all the tweeter status.
	/// </summary>
	public HsTextSocialStatus hsTextSocialStatus;
	
	/// <summary>
	/// Facebook is initiated.
	/// </summary>
	private bool isInit;

	/// <summary>
	/// Set while a share is under way, so a logged-in press does not start another; reset when the
	/// post answers.
	/// </summary>
	private bool shareClicked; //false when begin

	public GameObject placeholder;

	//----------------------------UNITY METHODS
	void CallFBInit ()
	{
		// Init is asynchronous; isInit becomes true only in OnInitComplete.
		FB.Init (OnInitComplete, OnHideUnity, null);
		
	}
	
	private void OnInitComplete ()
	{
		UnityEngine.Debug.Log ("FB.Init completed: Is user logged in? " + FB.IsLoggedIn);
		isInit = true;
	}
	
	private void OnHideUnity (bool isGameShown)
	{
		UnityEngine.Debug.Log ("Is game showing? " + isGameShown);
	}
	
	//-------------------- UNITY METHODS
	void CallFBLogin ()
	{
		hsTextSocialStatus.GetComponent<TextMesh> ().text = "callfblogin";
		// This asks for email and publish permission, and the outcome arrives in LoginCallback.
		FB.Login ("email,publish_actions", LoginCallback);
	}
	
	void LoginCallback (FBResult result)
	{
		// Any error shows a retry message but leaves the placeholder as it was.
		if (result.Error != null) {
			lastResponse = "Error Response:\n" + result.Error;
			hsTextSocialStatus.GetComponent<TextMesh> ().text = "earth is too far, Try again";
		} else if (!FB.IsLoggedIn) {
			lastResponse = "Login cancelled by Player";
			hsTextSocialStatus.GetComponent<TextMesh> ().text = string.Empty;
			// A cancelled login clears the status and hides the placeholder.
			placeholder.SetActive(false);
		} else {
			hsTextSocialStatus.GetComponent<TextMesh> ().text = "Login was successful";
			lastResponse = "Login was successful!";
			// A successful login shares at once, with no second press.
			StartCoroutine (TakeScreenshot ());

		}
	}
	
	// Use this for initialization
	void Start ()
	{
		hsTextSocialStatus.GetComponent<TextMesh> ().text = string.Empty;
		// The status is cleared before Init, so stale text never shows.
		CallFBInit ();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (!GameSettingsScript.touchMode) {
			// TOUCH EVENT STARTED - Check the button state when left mouse button is pressed
			if (Input.GetMouseButtonDown (0)) {
				handleEventStarted (Input.mousePosition);
			}
		
			// TOUCH EVENT ENDED - Check the button state when left mouse button is released
			if (Input.GetMouseButtonUp (0)) {
				handleEventEnded (Input.mousePosition);
			}
		} else {
			// TOUCH EVENT STARTED - Check the button state when left mouse button is pressed
			if (Input.touchCount == 1) {
				if (Input.GetTouch (0).phase == TouchPhase.Began) {
					handleEventStarted (Input.GetTouch (0).position);
				}
			}
		
			// TOUCH EVENT ENDED - Check the button state when left mouse button is released
			if (Input.touchCount == 1) {
				if (Input.GetTouch (0).phase == TouchPhase.Ended || Input.GetTouch (0).phase == TouchPhase.Canceled) {
					handleEventEnded (Input.GetTouch (0).position);
				}
			}
			
		}
	}
	
	/// <summary>
	/// Handles the event started.
	/// </summary>
	/// <param name="eventPosition">Event position.</param>
	void handleEventStarted (Vector3 eventPosition)
	{
		// Create a ray from the mouse click position for collision test
		Ray ray = camera.ScreenPointToRay (eventPosition);
		
		// Receives the ray hit object
		RaycastHit hit;
		
		// Check if the mouse ray hits the Button Collider
		if (Physics.Raycast (ray, out hit)) {
			// Btn Clicked
			if (hit.collider.name.Equals ("BtnShareHS")) {
				// Set the button sprite clicked state
				transform.GetComponent<SpriteRenderer> ().sprite = spriteStateClicked;
			}
		}
	}
	
	/// <summary>
	/// Handles the event ended.
	/// </summary>
	/// <param name="eventPosition">Event position.</param>
	void handleEventEnded (Vector3 eventPosition)
	{
		// Create a ray from the mouse click position for collision test
		Ray ray = camera.ScreenPointToRay (eventPosition);
		
		// Receives the ray hit object
		RaycastHit hit;
		
		// Check if the mouse ray hits the Button Collider
		if (Physics.Raycast (ray, out hit)) {
			
			// Btn Clicked
			if (hit.collider.name.Equals ("BtnShareHS")){
				// Set the button sprite clicked state
				transform.GetComponent<SpriteRenderer> ().sprite = spriteStateIdle;
				// Play media
				if (GameControllerScript.isSoundOn ()) {
					audio.Play ();
				}

				// Demo mode shows a launch message and never contacts Facebook.
				if(GameSettingsScript.demoMode){
					hsTextSocialStatus.GetComponent<TextMesh> ().text = "Game launch : 16 June 2014";
					placeholder.SetActive(true);
				}else {
					// A logged-in player shares directly; otherwise login runs first and shares
					// from its callback.
					if (FB.IsLoggedIn) {
						if(!shareClicked){
							StartCoroutine (TakeScreenshot ());
						}

					} else {
						hsTextSocialStatus.GetComponent<TextMesh> ().text = "Connecting to Facebook";
						placeholder.SetActive(true);
						CallFBLogin ();
					}
				}
				
			} else {
				// Touched but not selected
				transform.GetComponent<SpriteRenderer> ().sprite = spriteStateIdle;
			}
			
		} else {
			// Touched but not selected
			transform.GetComponent<SpriteRenderer> ().sprite = spriteStateIdle;
		}
	}
	
	
	/// <summary>
	/// Waits and then take a screenshot
	/// </summary>
	/// <returns>The screenshot.</returns>
	IEnumerator TakeScreenshot () {
		// ReadPixels needs the finished frame, so capture waits for end of frame and must run
		// inside a coroutine.
		shareClicked = true;
		yield return new WaitForEndOfFrame ();

		hsTextSocialStatus.GetComponent<TextMesh> ().text = string.Empty;
		
		// Create a texture the size of the screen, RGB24 format
		int width = Screen.width;
		int height = Screen.height;
		
		// The texture is screen-sized, RGB24 and without mipmaps, matching the area read below.
		Texture2D tex = new Texture2D (width, height, TextureFormat.RGB24, false);
		// Read screen contents into the texture
		tex.ReadPixels (new Rect (0, 0, width, height), 0, 0);
		// Apply uploads the read pixels before encoding.
		tex.Apply ();
		// Encode texture into PNG
		byte[] screenshot = tex.EncodeToPNG ();
		Destroy (tex);
		
		hsTextSocialStatus.GetComponent<TextMesh> ().text = "Sharing on Facebook wall...";

		var wwwForm = new WWWForm ();
		// The PNG goes under the form field "image" for the photos endpoint.
		wwwForm.AddBinaryData ("image", screenshot, "InteractiveConsole.png");
		wwwForm.AddField("message","Can you beat my new High Score: "+GameControllerScript.getHighScore()+" in Hubble Bubbles? \n\n Play now for FREE: \nAndroid: "+GameSettingsScript.linkPlayStore+" \niOS : "+GameSettingsScript.linkAppStore+" \nFacebbok : "+GameSettingsScript.linkFacebook+" \n\n Not sure it's worth playing? \n Watch the gameplay video: "+GameSettingsScript.linkYoutubeGameplay);
		// The form posts to the player's own photos, and the result comes back in CallbackPic.
		FB.API ("me/photos", Facebook.HttpMethod.POST, CallbackPic, wwwForm);	
	}

	void CallbackPic (FBResult result)
	{
		UnityEngine.Debug.Log(" LAST RESPONSE: START");
		lastResponseTexture = null;
		// On failure shareClicked is reset, so pressing again retries.
		if (!string.IsNullOrEmpty(result.Error)) {
			lastResponse = "Error Response:\n" + result.Error;
			hsTextSocialStatus.GetComponent<TextMesh> ().text = "Post failed, try again.";
			shareClicked = false;

		} else if (ApiQuery.Contains ("/picture")) {
			lastResponseTexture = result.Texture;
			lastResponse = "Success Response:\n";
		} else {
			lastResponse = "Success Response:\n" + result.Text;
			hsTextSocialStatus.GetComponent<TextMesh> ().text = "Posted on Facebook Wall!";
			shareClicked = false;
		}
	}


	//Play the sound with a delay
	IEnumerator PlaySoundAndGame ()
	{
		// Start up the stopwatch
		System.Diagnostics.Stopwatch pressedTime = new System.Diagnostics.Stopwatch ();
		// The 300 ms wait uses real time, independent of Time.timeScale.
		pressedTime.Start ();
		
		//wait for a delay
		while (pressedTime.ElapsedMilliseconds < 300) {
			yield return null;
		}
		pressedTime.Stop ();
	}



}
