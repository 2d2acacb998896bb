/*
 * Handles the full-version purchase button: a press on BtnAdsFullGame shows the clicked sprite,
 * and a release on it plays the click sound and, after 300 ms of real time, buys the
 * "full_version" item through Soomla and saves the full-version flag.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Diagnostics;

public class BtnAdsFullGameScript : MonoBehaviour {

	public Sprite spriteStateClicked;
	public Sprite spriteStateIdle;
	
	private static HBStoreEventsHandler handler;
	
	public Camera camera;


	// Use this for initialization
	void Start () {
		handler = new HBStoreEventsHandler();
	}
	
	// Update is called once per frame
	void Update () {
		if (!GameSettingsScript.touchMode) {
			if (Input.GetMouseButtonDown(0)){
				handleEventStarted(Input.mousePosition);
			}
			if (Input.GetMouseButtonUp(0)){
				handleEventEnded(Input.mousePosition);
			}
		} else {
			// Handle native touch events
			if (Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Began) { 
				handleEventStarted(Input.GetTouch(0).position);
			}
			
			// Handle finger movements based on touch phase.
			if (Input.touchCount == 1 && (Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Canceled)){
				handleEventEnded(Input.GetTouch(0).position);
			}
		}
	}
	
	private void handleEventStarted(Vector3 eventPosition){
		Ray ray = camera.ScreenPointToRay(eventPosition);
		// Hits only 2D colliders through Physics2D.GetRayIntersection, so the button needs a
		// Collider2D; a miss returns a hit with a null collider, which the check below handles.
		RaycastHit2D hit = Physics2D.GetRayIntersection (ray);
		
		if (hit.collider != null) {
			UnityEngine.Debug.Log( "Continue pressed " + hit.collider.name);
			if (hit.collider.name.Equals("BtnAdsFullGame")){
				transform.GetComponent<SpriteRenderer>().sprite = spriteStateClicked;
				
			}
		}
	}
	
	/// <summary>
	/// Every release resets the sprite to idle; only a release over BtnAdsFullGame starts the
	/// purchase, so dragging off the button cancels it.
	/// </summary>
	private void handleEventEnded(Vector3 eventPosition){
		Ray ray = camera.ScreenPointToRay(eventPosition);

		RaycastHit2D hit = Physics2D.GetRayIntersection (ray);
		
		if (hit.collider != null) {
			if (hit.collider.name.Equals("BtnAdsFullGame")){
				transform.GetComponent<SpriteRenderer>().sprite = spriteStateIdle;
				if (GameControllerScript.isSoundOn()){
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
	
	IEnumerator PlaySoundAndGame(){
		Stopwatch stopWatch = new Stopwatch();
		stopWatch.Start();
		
		while (stopWatch.ElapsedMilliseconds < 300) { 
			yield return null; 
		}
		
		Soomla.StoreInventory.BuyItem("full_version");
		// Stores 1 as the full-version flag right after the purchase request.
		GameControllerScript.saveFullVersion(1);
		
		stopWatch.Stop();
	}
}
