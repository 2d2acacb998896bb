/*
 * Toggles pause on a press and release over the collider named BtnPause, swapping sprites like the
 * other buttons. pauseGame saves the current timeScale and fixedDeltaTime and then zeroes both.
 * unpauseGame restores the saved values, so the game resumes at whatever speed was active when it
 * paused, including the matrix slow-down. Passing true for highScore leaves the pause group's
 * visibility unchanged. Input is ignored while the high score, the restart group or an ad is
 * visible.
 */
using UnityEngine;

public class PauseButtonScript : MonoBehaviour {

	/// <summary>
	/// Until the first pauseGame these stay 0, so an earlier unpauseGame would keep time stopped.
	/// </summary>
	public float lastFixedDeltaTime = 0;
	public float lastTimeScale = 0;
	
	public Camera camera;
	public Transform hubble;
	
	public Sprite spriteStateClicked;
	public Sprite spriteStateIdle;
	
	public GameControllerScript gameControllerScript;
	public GameObject pauseGroup;
	public GameObject restartGroup;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

		// All three conditions must be clear before any press or release is handled.
		if (!gameControllerScript.isHighScoreVisible && !restartGroup.active && !AdRotator.i.isAdVisible()) {
			if (!GameSettingsScript.touchMode) {
				// This is editor
				
				if (Input.GetMouseButtonDown (0)) {
					handleEventStarted (Input.mousePosition);
				}
				
				if (Input.GetMouseButtonUp (0)) {
					handleEventEnded (Input.mousePosition);
				}
			} else {
				// This is mobile phone
				
				if (Input.touchCount == 1) {
					if (Input.GetTouch (0).phase == TouchPhase.Began) {
						handleEventStarted (Input.GetTouch (0).position);
					}
				}
				
				if (Input.touchCount == 1) {
					if (Input.GetTouch (0).phase == TouchPhase.Ended || Input.GetTouch (0).phase == TouchPhase.Canceled) {
						handleEventEnded (Input.GetTouch (0).position);
					}
				}
			}
		}
	}

	void handleEventStarted(Vector3 eventPosition) {
		Ray ray = this.camera.ScreenPointToRay(eventPosition);
		RaycastHit hit;
		if (Physics.Raycast(ray, out hit)) {
			
			if (hit.collider.name.Equals("BtnPause")) {
				transform.GetComponent<SpriteRenderer>().sprite = spriteStateClicked;
			}
		}
	}
	
	void handleEventEnded(Vector3 eventPosition) {
		Ray ray = this.camera.ScreenPointToRay(eventPosition);
		RaycastHit hit;
		if (Physics.Raycast(ray, out hit)) {
			if (hit.collider.name.Equals("BtnPause")) {
				transform.GetComponent<SpriteRenderer>().sprite = spriteStateIdle;
				// The same button both pauses and resumes, chosen by the shared isGamePaused flag.
				if (gameControllerScript.isGamePaused) {
					unpauseGame(false);
				} else {
					pauseGame(false);
				}
			} else {
				transform.GetComponent<SpriteRenderer>().sprite = spriteStateIdle;
			}
		} else {
			transform.GetComponent<SpriteRenderer>().sprite = spriteStateIdle;
		}
	}
	
	public void pauseGame (bool highScore) {

		if (!highScore) {
			pauseGroup.SetActive(true);
		}
		gameControllerScript.isGamePaused = true;

		// Saved before zeroing. A second pauseGame without an unpause in between would save the
		// zeros.
		lastTimeScale = Time.timeScale;
		lastFixedDeltaTime = Time.fixedDeltaTime;

		Time.timeScale = 0f;
		// Zeroing fixedDeltaTime as well as timeScale halts physics stepping along with game time.
		Time.fixedDeltaTime = 0f;
	}

	public void unpauseGame (bool highScore) {
		if (!highScore) {
			pauseGroup.SetActive(false);
		}
		Debug.Log("PauseButtonScript.unpauseGame");
		gameControllerScript.isGamePaused = false;
		
		Time.timeScale = lastTimeScale;
		Time.fixedDeltaTime = lastFixedDeltaTime;
	}

	void OnMouseDown()
	{
	}
}
