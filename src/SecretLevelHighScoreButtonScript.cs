using UnityEngine;
using System.Collections;
using System;
using System.Diagnostics;

/// <summary>
/// This class handles the secret level highscore button
/// </summary>
public class SecretLevelHighScoreButtonScript : MonoBehaviour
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
	/// The game controller script
	/// </summary>
	public GameControllerScript gameControllerScript;

	// Use this for initialization
	void Start ()
	{
		// The button starts hidden, so Update and the restart only run after other code activates
		// it.
		gameObject.SetActive (false);
	}
	
	// Update is called once per frame
	void Update ()
	{
		// touchMode chooses the input source. In touch mode only a single finger counts, so
		// multi-touch gestures are ignored.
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
					// A cancelled touch is handled like a release, so the sprite always returns to
					// idle.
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
			if (hit.collider.name.Equals ("BtnSecretLevelHS")) {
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
			if (hit.collider.name.Equals ("BtnSecretLevelHS")) {
				// Set the button sprite clicked state
				transform.GetComponent<SpriteRenderer> ().sprite = spriteStateIdle;
				// Play media
				if (GameControllerScript.isSoundOn ()) {
					// The click sound plays on this object's AudioSource, and the scene load below
					// is delayed so the sound can be heard.
					audio.Play ();
				}
				// The coroutine is started by its name, so renaming PlaySoundAndGame requires
				// changing this string.
				StartCoroutine ("PlaySoundAndGame");
			} else {
				// Releasing over another collider resets the sprite without restarting.
				transform.GetComponent<SpriteRenderer> ().sprite = spriteStateIdle;
			}
			
		} else {
			// Touched but not selected
			transform.GetComponent<SpriteRenderer> ().sprite = spriteStateIdle;
		}
	}

	//Play the sound for the spin with a delay then show the game in the secret level mode button
	IEnumerator PlaySoundAndGame ()
	{
		// Start up the stopwatch
		System.Diagnostics.Stopwatch pressedTime = new System.Diagnostics.Stopwatch ();
		// The Stopwatch measures real time, so the 300 ms wait is unaffected by Time.timeScale,
		// including in slow-motion modes.
		pressedTime.Start ();
		
		//wait for a delay
		while (pressedTime.ElapsedMilliseconds < 300) {
			// The condition is checked once per frame, so the wait ends on the first frame after
			// 300 ms.
			yield return null;
		}
		//Start the game
		gameControllerScript.unPauseGameForHighScore ();
		// The game is unpaused before scene s1 loads. The scene must be included in the build.
		Application.LoadLevel ("s1");

		pressedTime.Stop ();
	}
	
}
