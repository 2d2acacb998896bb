/*
 * Handles the buy-full-version button for the main menu. It uses the same press-and-release
 * handling on 3D colliders named BtnPauseFullVersion or BtnRestartFullVersion, the same 300 ms
 * real-time delay, and the same pause-versus-purchase split in PlaySoundAndGame. It listens to the
 * store differently: the purchase and cancel handlers are attached once in Start and never
 * removed, and there is no error handler. Input is also not blocked while the loading clock is up.
 * isMainMenu starts as true, so the purchase branch is the default unless the Inspector changes
 * it.
 */
using System;
using System.Collections;
using Soomla;
using Facebook;
using System.Timers;
using System.Diagnostics;
using System.Collections.Generic;
using UnityEngine;



public class FullGameMainMenuButtonScript : MonoBehaviour
{
		public Sprite spriteStateClicked;
		public Sprite spriteStateIdle;
		public Camera camera;
		static HBStoreEventsHandler handler;
		public PauseGroupScript pauseGroupScript;
		public GameObject restartGroup;
		public bool isMainMenu = true;
		public bool isPauseFullButton;
		public LoadingClockParentGroupScript loadingClockGroup;
 


		/// <summary>
		/// Because the handlers are attached here, they run for every purchase or cancel event
		/// raised while this object exists, including purchases started from other buttons.
		/// </summary>
		void Start ()
		{
		
				Events.OnItemPurchased += onItemPurchased;
				Events.OnMarketPurchaseCancelled += onMarketPurchaseCancelled;

				// The iOS offset here is 0.4 units. restartGroup has to be assigned on iOS, since
				// the next line dereferences it.
				if (GameSettingsScript.isIOS && (!isPauseFullButton)) {
				
						transform.position = new Vector3 (transform.position.x, transform.position.y + 0.4f, transform.position.z);
			
						restartGroup.transform.FindChild ("BtnRestoreIOS").gameObject.SetActive (true);
				}
		}

	
	
		void Update ()
		{
				
				if (!GameSettingsScript.touchMode) {
		
						if (Input.GetMouseButtonDown (0)) {
				
								handleEventStarted (Input.mousePosition);
						}
		
						if (Input.GetMouseButtonUp (0)) {
			
								handleEventEnded (Input.mousePosition);
						}
		
				} else {
		
						// Both press and release need exactly one touch; any other touch count is
						// ignored.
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
	 
		void handleEventStarted (Vector3 eventPosition)
		{
	
				Ray ray = camera.ScreenPointToRay (eventPosition);
				RaycastHit hit;
	
	
				if (Physics.Raycast (ray, out hit)) {
	
						if (hit.collider.name.Equals ("BtnPauseFullVersion") || hit.collider.name.Equals ("BtnRestartFullVersion")) {
								transform.GetComponent<SpriteRenderer> ().sprite = spriteStateClicked;
						}
				}
		}
 	
		void handleEventEnded (Vector3 eventPosition)
		{
	
				Ray ray = camera.ScreenPointToRay (eventPosition);
				RaycastHit hit;
	
	
				if (Physics.Raycast (ray, out hit)) {
				
						if (hit.collider.name.Equals ("BtnPauseFullVersion") || hit.collider.name.Equals ("BtnRestartFullVersion")) {
								transform.GetComponent<SpriteRenderer> ().sprite = spriteStateIdle;
								if (GameControllerScript.isSoundOn ()) {
										audio.Play ();
								}
								StartCoroutine ("PlaySoundAndGame");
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
                
				// The stopwatch measures real time, so the wait ends even while Time.timeScale is
				// 0.
				while (myStopwatch.ElapsedMilliseconds < 300L) {
						yield return null;
				}

				if (!isMainMenu && isPauseFullButton) {
						GameObject.Find ("PauseGroup").SetActive (false);
						restartGroup.SetActive (true);
						restartGroup.transform.FindChild ("BtnRestartAdContinue").gameObject.SetActive (false);
						restartGroup.transform.FindChild ("BtnCloseGroup").gameObject.SetActive (true);

				} else {
						// No handlers are attached here; the result arrives through the ones
						// attached in Start.
						loadingClockGroup.showLoadingClock (Strings.LOADING_CLOCK_FULL_GAME_CLICKED);
						StoreInventory.BuyItem ("full_version");
				}

				myStopwatch.Stop ();
		}

		void CallFBInit ()
		{
				FB.Init (OnInitComplete, OnHideUnity, null);
		}
	
		void OnInitComplete ()
		{
				UnityEngine.Debug.Log ("FB.Init completed: Is user logged in? " + FB.IsLoggedIn);
		}
	
		void OnHideUnity (bool isGameShown)
		{
				UnityEngine.Debug.Log ("Is game showing? " + isGameShown);
		}



		public void onItemPurchased (PurchasableVirtualItem pvi)
		{
				UnityEngine.Debug.Log ("SOOMLA BUTTON IAP BUY onItemPurchased : " + pvi.ItemId + " isMainMenu: " + isMainMenu);
		
				// The clock is hidden before either branch runs, so it disappears even for a
				// main-menu pause instance, which matches neither branch.
				if (loadingClockGroup != null) {
						loadingClockGroup.hideLoadingClock ();
				}

				if (isMainMenu && !isPauseFullButton) {
						GameControllerScript.saveFullVersion (1);
						GameObject.Find ("GetPremiumGroup").SetActive (false);
						GameObject.Find ("GetPremiumButton").SetActive (false);
				} else if (!isMainMenu) {
						GameControllerScript.saveFullVersion (1);
						GameObject.Find ("RestartGroup").SetActive (false);
						GameObject.Find ("BtnRestart").GetComponent<RestartButtonScript> ().restartTheGame ();
				}
		}
		
		public void onMarketPurchaseCancelled (PurchasableVirtualItem pvi)
		{
				// The flag is reset to 0 and the clock hidden only when a loading clock is
				// assigned; otherwise the cancel has no effect.
				if (loadingClockGroup != null) {
						GameControllerScript.saveFullVersion (0);
						if (loadingClockGroup != null) {
								loadingClockGroup.hideLoadingClock ();
						}
						UnityEngine.Debug.Log ("SOOMLA BUTTON IAP BUY onMarketPurchaseCancelled");
				}
		}
}
