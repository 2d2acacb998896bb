/*
 * Registers the object named ApplovinGO for AppLovin callbacks; an ad or video start pauses the
 * game and all audio, and an ad or video end preloads the next interstitial and resumes both.
 */
using UnityEngine;

public class ApplovinScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
		AppLovin.SetUnityAdListener( "ApplovinGO" );
	}
	
	void onAppLovinEventReceived(string ev){
		Debug.Log ("onAppLovinEventReceived: " + ev);
		if (string.Equals (ev, "DISPLAYEDINTER") || string.Equals(ev, "VIDEOBEGAN")){
			AdRotator.i.pauseGameForTheAd();
			AudioListener.pause = true;
		}
		if (string.Equals (ev, "HIDDENINTER") || string.Equals(ev, "VIDEOSTOPPED")){
			AppLovin.PreloadInterstitial();
			AdRotator.i.restartGameAfterTheAd();
			AudioListener.pause = false;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
