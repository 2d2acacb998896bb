/*
 * Turns a sprite into a press-and-release button that opens an external web page after a short
 * delay. Update reads input only while the main menu is not loading and the premium group is
 * hidden. It reads either the mouse or a single touch, depending on GameSettingsScript.touchMode.
 * A press on a 2D collider named FacebookButton shows the clicked sprite. A release always
 * restores the idle sprite, and if it also lands on that collider it plays the click sound and
 * starts PlaySoundAndGame. positionItself is separate and has to be called to place the button
 * next to the lens animation.
 */
using System;
using System.Collections;
using System.Timers;
using System.Diagnostics;
using System.Collections.Generic;
using UnityEngine;
using Soomla;
using Facebook;
using Holoville.HOTween.Plugins;
using Holoville.HOTween;



public class FacebookFanpageButtonScript : MonoBehaviour
{
		public Camera camera;
		public Sprite spriteStateClicked;
		public Sprite spriteStateIdle;
		public AAMainMenuActivityScript mainMenuActivityScript;
		public GameObject getPremiumGroup;
		public AnimationLenseScript animationLenseScript;



		void Start ()
		{

		}

		/// <summary>
		/// Sets x to a fixed offset from animationLenseScript.leftBorder and keeps y and z. The
		/// offset is 2.5 units when GameControllerScript.isIpad() is true and 3.7 otherwise, so a
		/// border of -5 puts the button at -2.5 or -1.3.
		/// </summary>
		public void positionItself ()
		{
		
				if (GameControllerScript.isIpad ()) {

						transform.position = new Vector3 (animationLenseScript.leftBorder + 2.5f, transform.position.y, transform.position.z);
				} else {
			
						transform.position = new Vector3 (animationLenseScript.leftBorder + 3.7f, transform.position.y, transform.position.z);
				}
		}


		void Update ()
		{
		

				if (mainMenuActivityScript.isLoadingOn == false && getPremiumGroup.active == false) {

						if (!GameSettingsScript.touchMode) {
			
								if (Input.GetMouseButtonDown (0)) {
				
										handleEventStarted (Input.mousePosition);
								}
				
								if (Input.GetMouseButtonUp (0)) {

										handleEventEnded (Input.mousePosition);
								}
			
						} else {

								// Both press and release need exactly one touch; with two or more
								// fingers down, neither is handled.
								if (Input.touchCount == 1) {
					
										if (Input.GetTouch (0).phase == TouchPhase.Began) {

												handleEventStarted (Input.GetTouch (0).position);
										}
								}
				
								if (Input.touchCount == 1) {
					
										// Phase can be: Began, Moved, Stationary, Ended, Canceled
										if (Input.GetTouch (0).phase == TouchPhase.Ended || Input.GetTouch (0).phase == TouchPhase.Canceled) {
						
												handleEventEnded (Input.GetTouch (0).position);
									
										}
								}
			
						}
		
				}

		}


		void handleEventStarted (Vector3 eventPosition)
		{
				Ray ray = camera.ScreenPointToRay (eventPosition);
				// GetRayIntersection tests only 2D colliders, so the button needs a 2D collider.
				// Any collider named FacebookButton matches, not just this object's own.
				RaycastHit2D hit = Physics2D.GetRayIntersection (ray);
		
				if (hit.collider != null) {
			
						if (hit.collider.name.Equals ("FacebookButton")) {
								transform.GetComponent<SpriteRenderer> ().sprite = spriteStateClicked;
						}
			
				} 
		}

		void handleEventEnded (Vector3 eventPosition)
		{
				Ray ray = camera.ScreenPointToRay (eventPosition);
		
				RaycastHit2D hit = Physics2D.GetRayIntersection (ray);
		
				if (hit.collider != null) {
			
						if (hit.collider.name.Equals ("FacebookButton")) {
								transform.GetComponent<SpriteRenderer> ().sprite = spriteStateIdle;
								if (GameControllerScript.isSoundOn ()) {
										audio.Play ();
								}
								StartCoroutine (PlaySoundAndGame ());
						} else {
								transform.GetComponent<SpriteRenderer> ().sprite = spriteStateIdle;
						}
			
				} else {
						transform.GetComponent<SpriteRenderer> ().sprite = spriteStateIdle;
				}
		}

		private IEnumerator PlaySoundAndGame ()
		{
			
				Stopwatch myStopwatch = new Stopwatch ();
				myStopwatch.Start ();
                
				// Stopwatch counts real time, so this 300 ms wait still ends when Time.timeScale
				// is 0, where a scaled wait would stall. It gives the click sound started in
				// handleEventEnded time to begin before the page opens.
				while (myStopwatch.ElapsedMilliseconds < 300L) {
						yield return null;
				}

				Application.OpenURL ("https://facebook.com/hubblebubblesgame");

				myStopwatch.Stop ();
		}
}
