/*
 * Drives the continue button on the high-score screen. Update sends mouse or single-touch input,
 * as GameSettingsScript.touchMode chooses, to a press handler and a release handler. Each handler
 * raycasts from the camera and acts only on the collider named BtnContinueHS. Pressing shows the
 * clicked sprite, and any release restores the idle one. A release on the button plays the click
 * sound and may first unlock a secret level. It then starts a coroutine that waits 300 ms before
 * unpausing and loading scene s1.
 */
using UnityEngine;
using System.Collections;
using System.Diagnostics;

public class ContinueHighScoreButtonScript : MonoBehaviour {
	public Sprite spriteStateClicked;
	public Sprite spriteStateIdle;
	public Camera camera;
	public GameControllerScript gameControllerScript;

	public Transform secretLevel;

	/// <summary>
	/// Set by the first release that unlocks a level. In normal mode the next release continues,
	/// and in other modes it resets the mode to normal.
	/// </summary>
	private bool secretLevelShown = false;
	public HsTextSocialStatus hsTextSocialStatus;
	public GameObject placeholder;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if (!GameSettingsScript.touchMode)
		{	
			if(Input.GetMouseButtonDown(0))
			{
				handleEventStarted (Input.mousePosition);
			}
			
			//Touch Mouse
			if(Input.GetMouseButtonUp(0))
			{
				handleEventEnded (Input.mousePosition);
			}
		}
		else
		{
			//Touch Started
			if(Input.touchCount == 1)
			{
				if(Input.GetTouch(0).phase == TouchPhase.Began)
				{
					handleEventStarted (Input.GetTouch(0).position);
				}
			}
			
			//Touch Ended
			if(Input.touchCount == 1)
			{
				// A cancelled touch counts as a release, so the sprite never stays in the clicked
				// state.
				if(Input.GetTouch(0).phase == TouchPhase.Ended ||
				   Input.GetTouch(0).phase == TouchPhase.Canceled)	
				{
					handleEventEnded (Input.GetTouch(0).position);
				}
			}
		}
	}
	private void handleEventStarted(Vector3 eventPosition)
	{
		Ray ray = camera.ScreenPointToRay(eventPosition);
		RaycastHit hit;
		if (Physics.Raycast (ray,out hit)) 
		{
			if(hit.collider.name.Equals("BtnContinueHS"))
			{
				this.transform.GetComponent<SpriteRenderer>().sprite = spriteStateClicked;
			}
		}
	}

	private void handleEventEnded(Vector3 eventPosition)
	{
		Ray ray = camera.ScreenPointToRay(eventPosition);
		RaycastHit hit;
		if (Physics.Raycast (ray,out hit)) 
		{
			// The release raycasts again, so lifting off the button only resets the sprite.
			if(hit.collider.name.Equals("BtnContinueHS"))
			{
				this.transform.GetComponent<SpriteRenderer>().sprite = spriteStateIdle;
				if(GameControllerScript.isSoundOn())
				{
					audio.Play ();
				}

				if(GameControllerScript.isNormalMode())
				{
					// Trace: the first release that unlocks shows the panel without playing. On
					// the second release, the unlocked tier is already marked, so either a higher
					// tier unlocks and play starts, or nothing unlocks and the else branch plays.
					if(checkSecretLevel())
					{
						if(secretLevelShown)
						{
							LogoBubblesGroupScript.setNormalMode();
							StartCoroutine("PlaySoundAndGame");
						}
						secretLevelShown = true;
					}
					else
					{
						LogoBubblesGroupScript.setNormalMode();
						StartCoroutine("PlaySoundAndGame");
					}
				}
				else
				{
					if(secretLevelShown)
					{
						LogoBubblesGroupScript.setNormalMode();
					}
					StartCoroutine("PlaySoundAndGame");
				}
			}
			else
			{
				this.transform.GetComponent<SpriteRenderer>().sprite = spriteStateIdle;
			}
		}
		else
		{
			this.transform.GetComponent<SpriteRenderer>().sprite = spriteStateIdle;
		}
	}



	private bool checkSecretLevel()
	{
		bool result = false;
		if(GameControllerScript.isNormalMode())
		{
			// The check on result allows at most one unlock per call, lowest tier first. With a
			// high score of 160 and nothing shown, this call unlocks the 100 tier and a later call
			// unlocks the 150 tier.
			if(GameControllerScript.getHighScore() >= 100 && !GameControllerScript.wasGrowHubbleShown() && !result)
			{
				secretLevel.gameObject.SetActive(true);
				GameControllerScript.saveGrowHubbleShown(1);
				LogoBubblesGroupScript.setHubbleGrowMode();
				Achievements.saveSecretLevelBaloonUnlocked(1);
				result = true;
			}
			if(GameControllerScript.getHighScore() >= 150 && !GameControllerScript.wasNyanCatShown() && !result)
			{
				secretLevel.gameObject.SetActive(true);
				GameControllerScript.saveNyanCatShown(1);
				LogoBubblesGroupScript.setNyanCatMode();
				Achievements.saveSecretLevelNyanCatUnlocked(1);
				result = true;
			}
			if(GameControllerScript.getHighScore() >= 200 && !GameControllerScript.wasSlowMotionShown() && !result)
			{
				secretLevel.gameObject.SetActive(true);
				GameControllerScript.saveSlowMotionShown(1);
				LogoBubblesGroupScript.setSlowMotionMode();
				Achievements.saveSecretLevelTimeWarpUnlocked(1);
				result = true;
			}
		}
		if(result)
		{
			hsTextSocialStatus.GetComponent<TextMesh>().text = "PLAY UNLOCKED ->";
			placeholder.SetActive(true);
		}

		return result;
	}

	
	IEnumerator PlaySoundAndGame() 
	{
		// Create new stopwatch.
		Stopwatch stopwatch = new Stopwatch();
		
		// Begin timing.
		stopwatch.Start();
		// Stopwatch counts wall-clock time, so the wait does not depend on Time.timeScale.
		// Yielding each frame gives the click sound time to play.
		while(stopwatch.ElapsedMilliseconds < 300) 
		{
			yield return null;
		}
		gameControllerScript.unPauseGameForHighScore();
		Application.LoadLevel("s1"); 
		stopwatch.Stop();
	}
}
