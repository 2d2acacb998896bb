/*
 * Each frame this polls either the mouse or a single touch, depending on
 * GameSettingsScript.touchMode, and raycasts the press and release points through the assigned
 * camera against 2D colliders. A press on the object named "BtnAdsPlayWithAds" shows the clicked
 * sprite. Any release restores the idle sprite. A release over that object also plays the attached
 * audio when sound is on, then starts a coroutine that waits about 300 ms, calls
 * GameControllerScript.saveScaleUpMode(0) and loads scene "s1". Press and release are tested
 * independently, so a release over the button acts even if the press began elsewhere.
 */
using UnityEngine;
using System.Collections;

public class BtnAdsPlayWithAdsScript : MonoBehaviour {

	public Sprite spriteStateClicked;
	public Sprite spriteStateIdle;
	public Camera camera;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {

		if (GameSettingsScript.touchMode == false) {

			if (Input.GetMouseButtonDown(0)) {
				handleEventStarted(Input.mousePosition);
			}

			if (Input.GetMouseButtonUp(0)) {

				handleEventEnded(Input.mousePosition);
			}
		} else {
			// Touch input counts only while exactly one finger is down, so with two or more
			// touches neither the press nor the release is handled.
			if (Input.touchCount == 1) { // user is touching the screen with a single touch
				
				Touch touch = Input.GetTouch(0); // get the touch
				
				if (touch.phase == TouchPhase.Began) {

					handleEventStarted(Input.GetTouch(0).position);
				}
			}

			if (Input.touchCount == 1) { // user is touching the screen with a single touch
				
				Touch touch = Input.GetTouch(0); // get the touch
				
				// A touch has one phase per frame, so the Began check and this check never both
				// fire in the same frame.
				if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) {

					handleEventEnded(Input.GetTouch(0).position);
				}
			}
		}
	}

	private void handleEventStarted(Vector3 eventPosition) {

		Ray ray = camera.ScreenPointToRay(eventPosition);
		RaycastHit2D hit = Physics2D.GetRayIntersection(ray);

		// A ray that hits nothing returns a null collider, so a press on empty space leaves the
		// sprite unchanged.
		if(hit.collider != null) {
			
			Debug.Log("Continue pressed " + hit.collider.name);
			
			if(hit.collider.name.Equals("BtnAdsPlayWithAds")) {

				transform.GetComponent<SpriteRenderer>().sprite = spriteStateClicked;
			}
		} 
	}

	private void handleEventEnded(Vector3 eventPosition) {
		
		Ray ray = camera.ScreenPointToRay(eventPosition);
		RaycastHit2D hit = Physics2D.GetRayIntersection(ray);

		if(hit.collider != null) {
			

			if(hit.collider.name.Equals("BtnAdsPlayWithAds")) {

				transform.GetComponent<SpriteRenderer>().sprite = spriteStateIdle;

				if(GameControllerScript.isSoundOn()) {

					audio.Play();
				}

				// The scene load is deferred to the coroutine so the click sound gets about 300 ms
				// before LoadLevel replaces the scene. Each release over the button starts another
				// coroutine, so taps within 300 ms start several.
				StartCoroutine("PlaySoundAndGame");
			} else {

				transform.GetComponent<SpriteRenderer>().sprite = spriteStateIdle;
			}
		}  else {
			
			transform.GetComponent<SpriteRenderer>().sprite = spriteStateIdle;
		}
		
		
		
	}

	IEnumerator PlaySoundAndGame() {

		System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();
		stopwatch.Start();

		// The Stopwatch measures wall-clock time, so Time.timeScale does not affect the wait. It
		// is checked once per yielded frame, so the real wait rounds up to the next frame after
		// 300 ms.
		while(stopwatch.ElapsedMilliseconds < 300) {

			yield return null;
		}

		GameControllerScript.saveScaleUpMode(0);

		Application.LoadLevel("s1");
		
		stopwatch.Stop();
	}
}
