/*
 * Runs the main menu screen. On wake it unloads unused assets, hides the AppNext ad and calls
 * saveFullVersion with 0. Each frame it starts or stops the menu audio to match the stored sound
 * setting. It also handles the Escape key: it quits at once, or shows the cached exit ad first.
 */
using UnityEngine;

public class AAMainMenuActivityScript : MonoBehaviour {
	
	private bool isSoundOn;

	public bool isLoadingOn;

	private GetPremiumButtonScript getPremiumButtonScript;
	
	public GameObject getPremiumGroup;

	void Awake () {

		Resources.UnloadUnusedAssets ();

		AppNext.hideAd();
		
		GameControllerScript.saveFullVersion(0);
	}
	
	void OnApplicationFocus() {
		FBStartSceneScript.DisableNavUI();		
	}

	// Use this for initialization
	void Start () {
		getPremiumButtonScript =  GameObject.Find("GetPremiumButton").GetComponent<GetPremiumButtonScript>();
		
		isSoundOn = GameControllerScript.isSoundOn();
	}

	public void stopPlayingAudio () {
	
		audio.Stop();
	}
	
	// Update is called once per frame
	void Update () {
		
		isSoundOn = GameControllerScript.isSoundOn();
		
		// The sound setting is re-read every frame, so a change made elsewhere starts or stops the
		// clip on the next frame.
		if (audio.isPlaying) {
			
			if (!isSoundOn) {
				audio.Stop();
			}
			
		} else {
			
			if (isSoundOn) {
				audio.Play();
			}			
		}

		if (Input.GetKeyDown(KeyCode.Escape)) {
		
			// Escape does nothing while the premium group is shown.
			if (getPremiumGroup.active != true) {
				AdRotator.i.destroyButtonReferences();
				
				if (GameControllerScript.isFullVersion()) {	
					
					Application.Quit();
					
				} else if (AdRotator.i.hasCachedAds()) {

					AdRotator.i.showTheAd(AdRotator.MAIN_MENU_EXIT);
					
				} else {
					
					Application.Quit();
				}
			} 					
		}
	}
}
