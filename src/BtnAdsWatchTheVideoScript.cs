/*
 * Each frame this polls either the mouse or a single touch, depending on
 * GameSettingsScript.touchMode, and raycasts press and release points through the assigned camera
 * against 2D colliders. A press on the object named "BtnWatchTheVideo" shows the clicked sprite,
 * and any release restores the idle sprite. A release over that object also plays the attached
 * audio when sound is on and starts a coroutine. That coroutine only waits about 300 ms of
 * wall-clock time and then stops its stopwatch, so no scene change or other action follows the
 * release.
 */
using UnityEngine;
using System.Collections;

public class BtnAdsWatchTheVideoScript : MonoBehaviour {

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
			// Only a single touch is handled, so a press or release made with two or more fingers
			// on screen is ignored.
			if (Input.touchCount == 1) { // user is touching the screen with a single touch
				
				Touch touch = Input.GetTouch(0); // get the touch
				
				if (touch.phase == TouchPhase.Began) {
					
					handleEventStarted(Input.GetTouch(0).position);
				}
			}
			
			if (Input.touchCount == 1) { // user is touching the screen with a single touch
				
				Touch touch = Input.GetTouch(0); // get the touch
				
				// Canceled is treated like Ended, so an interrupted touch still restores the idle
				// sprite. It also triggers the button if the touch was over it.
				if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) {
					
					handleEventEnded(Input.GetTouch(0).position);
				}
			}
		}
	}
	
	private void handleEventStarted(Vector3 eventPosition) {
		
		Ray ray = camera.ScreenPointToRay(eventPosition);
		RaycastHit2D hit = Physics2D.GetRayIntersection(ray);
		
		// When the ray hits no collider, the collider is null and nothing changes on press.
		if(hit.collider != null) {
			
			Debug.Log("Continue pressed " + hit.collider.name);
			
			if(hit.collider.name.Equals("BtnWatchTheVideo")) {
				
				transform.GetComponent<SpriteRenderer>().sprite = spriteStateClicked;
			}
		} 
	}
	
	private void handleEventEnded(Vector3 eventPosition) {
		
		Ray ray = camera.ScreenPointToRay(eventPosition);
		RaycastHit2D hit = Physics2D.GetRayIntersection(ray);
		
		if(hit.collider != null) {
			
			if(hit.collider.name.Equals("BtnWatchTheVideo")) {
				
				transform.GetComponent<SpriteRenderer>().sprite = spriteStateIdle;
				
				if(GameControllerScript.isSoundOn()) {
					
					audio.Play();
				}

				// Each qualifying release starts its own coroutine instance, so quick repeated
				// taps run several overlapping waits.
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
		
		// The wall-clock check runs once per yielded frame, so the coroutine ends on the first
		// frame after 300 ms have passed, whatever Time.timeScale is.
		while(stopwatch.ElapsedMilliseconds < 300) {
			
			yield return null;
		}

		stopwatch.Stop();
	}
}
