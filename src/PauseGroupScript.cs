/*
 * On start, hides the full-version button when the full version is unlocked; otherwise it hides
 * the rate button and shows the full-version one. It can be called again to refresh.
 */
using UnityEngine;

public class PauseGroupScript : MonoBehaviour {

	public Transform btnContinue;
	public Transform btnFullVersion;
    public Transform btnRate;
    public Transform btnExit;
	
	// Use this for initialization
	void Start () {
		updateFullVersionButtons();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void updateFullVersionButtons() {
		if (GameControllerScript.isFullVersion()) {
			btnFullVersion.gameObject.SetActive(false);
		} else {
            btnRate.gameObject.SetActive(false);
            btnFullVersion.gameObject.SetActive(true);
		}
	}
}
