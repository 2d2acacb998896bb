/*
 * Turns a press and release on the collider named BtnMoreGames into a request to the ad rotator's
 * more-games screen. A press on it swaps in the clicked sprite. Any release restores the idle
 * sprite, and a release over the button plays the click sound when sound is on and starts a
 * coroutine that calls AdRotator.i.showMoreGames after 300 ms. Input is ignored while the loading
 * clock group is active, and Escape clears isMoreGamesShowing.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Diagnostics;

public class MoreGamesRestartGroupButtonScript : MonoBehaviour {
	
	public Sprite spriteStateClicked;
	public Sprite spriteStateIdle;
	public Camera camera;
	public bool isMoreGamesShowing;
	public GameObject loadingClockGroup;
	

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
		
		if (!loadingClockGroup.active) {
			if (!GameSettingsScript.touchMode) {
				// This is editor
				
				if (Input.GetMouseButtonDown (0)) {
					handleEventStarted (Input.mousePosition);
				}
				
				if (Input.GetMouseButtonUp (0)) {
					handleEventEnded (Input.mousePosition);
				}
			} else {
				// This is mobile phone
				
				if (Input.touchCount == 1) {
					if (Input.GetTouch (0).phase == TouchPhase.Began) {
						handleEventStarted (Input.GetTouch (0).position);
					}
				}
				
				if (Input.touchCount == 1) {
					if (Input.GetTouch (0).phase == TouchPhase.Ended || Input.GetTouch (0).phase == TouchPhase.Canceled) {
						handleEventEnded (Input.GetTouch (0).position);
					}
				}
			}
		}
		if (Input.GetKeyDown(KeyCode.Escape) && isMoreGamesShowing) {
			isMoreGamesShowing = false;
		}
    }
		
	void handleEventStarted(Vector3 eventPosition) {
		Ray ray = this.camera.ScreenPointToRay(eventPosition);
		RaycastHit hit;
		if (Physics.Raycast(ray, out hit)) {
			UnityEngine.Debug.Log("Continue pressed "+hit.collider.name);
			if (hit.collider.name.Equals("BtnMoreGames")) {
				transform.GetComponent<SpriteRenderer>().sprite = spriteStateClicked;
			}
		}
	}
	
	/// <summary>
	/// Every release resets the sprite, so a press that slides off the button still returns it to
	/// idle without acting.
	/// </summary>
	void handleEventEnded(Vector3 eventPosition) {
		Ray ray = this.camera.ScreenPointToRay(eventPosition);
		RaycastHit hit;
		if (Physics.Raycast(ray, out hit)) {
			if (hit.collider.name.Equals("BtnMoreGames")) {
				
				transform.GetComponent<SpriteRenderer>().sprite = spriteStateIdle;
				if (GameControllerScript.isSoundOn()) {
					audio.Play();
				}
				
				StartCoroutine("PlaySoundAndGame");
			} else {
				transform.GetComponent<SpriteRenderer>().sprite = spriteStateIdle;
			}
		} else {
			transform.GetComponent<SpriteRenderer>().sprite = spriteStateIdle;
		}
	}

	IEnumerator PlaySoundAndGame() {

		
		Stopwatch stopwatch = new Stopwatch();
		stopwatch.Start();
		// Stopwatch measures real time and yield null resumes every frame, so the 300 ms wait
		// completes even when Time.timeScale is 0.
		while (stopwatch.ElapsedMilliseconds<300) {
			yield return null;
		}
		// Stores whether the rotator reports the screen as shown.
		isMoreGamesShowing = AdRotator.i.showMoreGames(AdRotator.IN_GAME_MORE_GAMES);
		stopwatch.Stop();
	}
}
