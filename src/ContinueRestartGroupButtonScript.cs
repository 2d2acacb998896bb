/*
 * Drives the continue button in the restart group. Mouse or single-touch input, chosen by
 * GameSettingsScript.touchMode, goes to press and release handlers. Each handler raycasts from the
 * camera and matches the collider named BtnRestartAdContinue. Pressing logs the hit and shows the
 * clicked sprite. A release on the button restores the idle sprite and plays the click sound if
 * sound is on. It then starts a coroutine that waits 300 ms before calling
 * restartButtonScript.restartTheGame.
 */
using UnityEngine;
using System.Collections;
using System.Diagnostics;

public class ContinueRestartGroupButtonScript : MonoBehaviour {
	public Sprite spriteStateClicked;
	public Sprite spriteStateIdle;
	public GameControllerScript gameControllerScript;
	public RestartButtonScript restartButtonScript;
	public Camera camera;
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
                // Canceled counts as a release, so the sprite always returns to idle.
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
			// Debug is written as UnityEngine.Debug because System.Diagnostics, imported for
			// Stopwatch, also has a Debug type.
			UnityEngine.Debug.Log("Continue pressed "+hit.collider.name);
			
			if(hit.collider.name.Equals("BtnRestartAdContinue"))
			{
				this.transform.GetComponent<SpriteRenderer>().sprite = spriteStateClicked;
			}
		}
	}

	private void handleEventEnded(Vector3 eventPosition)
	{
		Ray ray = camera.ScreenPointToRay(eventPosition);
		RaycastHit hit;
		// The release raycasts again, so only a release over the button acts. Elsewhere it just
		// resets the sprite.
		if (Physics.Raycast (ray,out hit)) 
		{
			if(hit.collider.name.Equals("BtnRestartAdContinue"))
			{
				this.transform.GetComponent<SpriteRenderer>().sprite = spriteStateIdle;
				if(GameControllerScript.isSoundOn())
				{
					audio.Play ();
				}
				StartCoroutine("PlaySoundAndGame");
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
	
	IEnumerator PlaySoundAndGame() 
	{
		// Create new stopwatch.
		Stopwatch stopwatch = new Stopwatch();
		
		// Begin timing.
		stopwatch.Start();
		// Uses wall-clock time, which is independent of Time.timeScale, and yields each frame so
		// the click sound can play first.
		while(stopwatch.ElapsedMilliseconds < 300) 
		{
			yield return null;
		}
		restartButtonScript.restartTheGame();
		stopwatch.Stop();
	}
}
