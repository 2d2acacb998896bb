/*
 * Receives callRestartGameAfterTheAd from the web page when an AppNext ad closes, loads the next
 * interstitial at once, and resumes the game through AdRotator after 300 ms of real time.
 */
using UnityEngine;
using System.Collections;
using System.Diagnostics;

public class BrowserCommunication : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void callRestartGameAfterTheAd(){
		AnimationGlassBubbleScript.PrintFbStatusToCanvas("callRestartGameAfterTheAd ");
		AppNext.createInterstitialAd();

		StartCoroutine("Play");
	}
	
	private IEnumerator Play(){
		Stopwatch stopWatch = new Stopwatch();
		stopWatch.Start();
		
		while (stopWatch.ElapsedMilliseconds < 300) { 
			yield return null; 
		}
		
		AdRotator.i.restartGameAfterTheAd();
		
		stopWatch.Stop();
	}
}
