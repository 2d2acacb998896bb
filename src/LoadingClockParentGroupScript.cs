/*
 * Drives a loading overlay: showLoadingClock writes a status line, hides the thanks texts,
 * activates the object and sets spinning, which LoadingClockGroupScript polls to rotate. Result
 * methods rewrite the status, show or hide the thanks texts and start a timed close that calls
 * hideLoadingClock. When assigned, mainMenuActivityScript has isLoadingOn kept in step with
 * showing and hiding.
 */
using UnityEngine;
using System.Collections;
using Facebook.MiniJSON;

public class LoadingClockParentGroupScript : MonoBehaviour {
	public bool spinning;
	public AAMainMenuActivityScript mainMenuActivityScript;
	public HSTextScrip hsTextScript;
	public GameObject thanksText;
	public GameObject haveFunText;
	private bool restartGame;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void showThankYouMessageThenClose() {
		hsTextScript.GetComponent<TextMesh>().text = "TELESCOPE STATUS : SUCCESS";
		thanksText.SetActive(true);
		haveFunText.SetActive(true);
		// The delay is in milliseconds, so 4*1000 keeps the message up for four seconds.
		StartCoroutine(CloseLoadingGroup(4*1000));
	}

	public void showNotAvailableMessageThenClose() {
		hsTextScript.GetComponent<TextMesh>().text = "TELESCOPE STATUS : PRESS INFO";
		thanksText.SetActive(true);
		thanksText.GetComponent<TextMesh>().text = "FEATURE AVAILABLE IN MOBILE VERSIONS";
		haveFunText.SetActive(false);
		StartCoroutine(CloseLoadingGroup(2*1000));
	}

	
	/// <summary>
	/// Stores the flag before delegating because it is read only when the close coroutine finishes;
	/// nothing here resets it, so it stays set for later closes.
	/// </summary>
	public void showThankYouMessageThenClose(bool restartGame) {
		this.restartGame = restartGame;
		showThankYouMessageThenClose ();
	}

	
	/// <summary>
	/// Measures real elapsed time with a Stopwatch rather than Time, so the wait is not scaled by
	/// Time.timeScale; it yields every frame until timeWait milliseconds pass.
	/// </summary>
	IEnumerator CloseLoadingGroup(int timeWait) {
		
		System.Diagnostics.Stopwatch watch = new System.Diagnostics.Stopwatch();
		
		watch.Start();
		
		while (watch.ElapsedMilliseconds < timeWait) {
			yield return null;
		}
		
		hideLoadingClock ();
		watch.Stop();

		if (restartGame) {
			// The restart button is looked up by name at close time, after the group has been
			// hidden.
			GameObject.Find("BtnRestart").GetComponent<RestartButtonScript>().restartTheGame();
		}

	}

	
	public void showNoInternetMessage() {
		hsTextScript.GetComponent<TextMesh>().text = "TELESCOPE STATUS : NO CONNECTION";
		hideThanksText ();
	}

	private void hideThanksText() {
		thanksText.SetActive (false);
		haveFunText.SetActive (false);
	}
	
	public void showLoadingClock(string text) {
		hsTextScript.GetComponent<TextMesh>().text = text;
		if (mainMenuActivityScript != null) {
			mainMenuActivityScript.isLoadingOn = true;
		}
		hideThanksText ();
		gameObject.SetActive(true);
		startSpinning();
	}

	public void showLoadingClock() {
		hsTextScript.GetComponent<TextMesh>().text = "TELESCOPE STATUS : CONNECTING WITH EARTH ...";
		if (mainMenuActivityScript != null) {
			mainMenuActivityScript.isLoadingOn = true;
		}
		hideThanksText ();
		gameObject.SetActive(true);
		startSpinning();
	}

	public void hideLoadingClock() {
		if (mainMenuActivityScript != null) {
			mainMenuActivityScript.isLoadingOn = false;
		}
		gameObject.SetActive(false);
		stopSpinning();
	}
	
	public void startSpinning() {
		spinning = true;
	}
	
	public void stopSpinning() {
		spinning = false;
	}
	
}
