/*
 * Handles the close button of an ads or premium panel: pressing BtnCloseGroup shows the clicked
 * sprite, and releasing on it, or pressing Escape while the parent is active, runs
 * PlaySoundAndGame. After 300 ms that coroutine either swaps the panel for pauseGroup during an
 * in-game pause or slides the premium info out and the premium button in.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Diagnostics;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class BtnAdsCloseGroupScript : MonoBehaviour {
	
	public Sprite spriteStateClicked;
	public Sprite spriteStateIdle;
	
	private static HBStoreEventsHandler handler;
	
	public Camera camera;
	
	public AnimationPremiumInfoGroupScript animationPremiumInfoGroupScript;
	public GetPremiumButtonScript getPremiumButtonScript;
	
	public GameObject pauseGroup;
	/// <summary>
	/// Chooses the close target: true returns to pauseGroup, false hands back to the premium slide
	/// animations.
	/// </summary>
	public bool isInGamePause;
	
	public GameObject loadingClockGroup;

	// Use this for initialization
	void Start () {
		handler = new HBStoreEventsHandler();
	}
	
	// Update is called once per frame
	void Update () {
		// All input, Escape included, is ignored while the loading clock is shown.
		if (!loadingClockGroup.active) {
			if (!GameSettingsScript.touchMode) {
				if (Input.GetMouseButtonDown (0)) {
					handleEventStarted (Input.mousePosition);
				}
				if (Input.GetMouseButtonUp (0)) {
					handleEventEnded (Input.mousePosition);
				}
			} else {
				// Handle native touch events
				if (Input.touchCount == 1 && Input.GetTouch (0).phase == TouchPhase.Began) { 
					handleEventStarted (Input.GetTouch (0).position);
				}
			
				// Handle finger movements based on touch phase.
				if (Input.touchCount == 1 && (Input.GetTouch (0).phase == TouchPhase.Ended || Input.GetTouch (0).phase == TouchPhase.Canceled)) {
					handleEventEnded (Input.GetTouch (0).position);
				}
			}
		
			// Escape reacts only while this button's parent panel is active, and unlike a click it
			// plays no sound.
			if (Input.GetKeyDown(KeyCode.Escape) && gameObject.transform.parent.gameObject.active == true)
			{
				StartCoroutine("PlaySoundAndGame");
			} 
		}
	}
	
	private void handleEventStarted(Vector3 eventPosition){
		Ray ray = camera.ScreenPointToRay(eventPosition);
		RaycastHit hit;
		if (Physics.Raycast(ray, out hit) && hit.collider != null){
			UnityEngine.Debug.Log( "Continue pressed " + hit.collider.name);
			if (hit.collider.name.Equals("BtnCloseGroup")){
				transform.GetComponent<SpriteRenderer>().sprite = spriteStateClicked;
			}
		}
	}
	
	/// <summary>
	/// Any release that misses BtnCloseGroup still restores the idle sprite, so a press dragged off
	/// the button cancels without closing.
	/// </summary>
	private void handleEventEnded(Vector3 eventPosition){
		Ray ray = camera.ScreenPointToRay(eventPosition);
		RaycastHit hit;
		if (Physics.Raycast(ray, out hit)){
			if (hit.collider != null){
				if (hit.collider.name.Equals("BtnCloseGroup")){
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
		
		if (isInGamePause){
			gameObject.transform.parent.gameObject.SetActive(false);
			pauseGroup.SetActive(true);
		} else {
			// slideOutGroup deactivates the premium group's parent once its slide ends.
			animationPremiumInfoGroupScript.slideOutGroup();
			getPremiumButtonScript.slideInNoEasing();
		}
		
		stopWatch.Stop();
	}
}
