/*
 * Watches mouse or single-touch input and raycasts from the camera; releasing over the collider
 * named "button_app_store" plays the click sound when sound is on, then after 300 ms of real time
 * opens GameSettingsScript.linkAppStore.
 */
using System;
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using System.Diagnostics;

public class AppStoreButtonScript : MonoBehaviour {
	
	public Camera camera;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// touchMode picks mouse buttons or touch phases; touch input is read only while exactly
		// one finger is down.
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
		RaycastHit hit;
		if (Physics.Raycast(ray, out hit)){
			if (hit.collider.name.Equals("button_app_store")){
			}
		}
	}

	private void handleEventEnded(Vector3 eventPosition){
		Ray ray = camera.ScreenPointToRay(eventPosition);
		RaycastHit hit;
		if (Physics.Raycast(ray, out hit)){
			if (hit.collider.name.Equals("button_app_store")){
				if (GameControllerScript.isSoundOn() && audio != null){
					audio.Play();
				}
				// Started by name, so it can be stopped with StopCoroutine("PlaySoundAndGame");
				// the 300 ms wait lets the click sound start before the store link opens.
				StartCoroutine("PlaySoundAndGame");
			}
		}
	}
	
	IEnumerator PlaySoundAndGame(){
		Stopwatch stopWatch = new Stopwatch();
		stopWatch.Start();
		
		while (stopWatch.ElapsedMilliseconds < 300) { 
			yield return null; 
		}
		
		Application.OpenURL(GameSettingsScript.linkAppStore);
		
		UnityEngine.Debug.Log("AppStoreClick");
		
		stopWatch.Stop();
	}
	
}
