/*
 * Drives the pause screen's continue button. Mouse or single-touch input, selected by
 * GameSettingsScript.touchMode, goes to press and release handlers. Each handler raycasts from the
 * camera and matches the collider named BtnPauseContinue. Pressing shows the clicked sprite, and
 * any release restores the idle one. A release on the button plays the click sound if sound is on.
 * A coroutine then waits 300 ms of real time before asking pauseButtonScript to unpause.
 */
using UnityEngine;
using System.Collections;
using System.Diagnostics;

public class ContinuePauseButtonScript : MonoBehaviour {
	public Sprite spriteStateClicked;
	public Sprite spriteStateIdle;
	public GameControllerScript gameControllerScript;
	public PauseButtonScript pauseButtonScript;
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
                // Treating Canceled like Ended keeps the sprite from sticking in the clicked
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
			if(hit.collider.name.Equals("BtnPauseContinue"))
			{
				this.transform.GetComponent<SpriteRenderer>().sprite = spriteStateClicked;
			}
		}
	}

	private void handleEventEnded(Vector3 eventPosition)
	{
		Ray ray = camera.ScreenPointToRay(eventPosition);
		RaycastHit hit;
		// Raycasting again on release means a press dragged off the button does nothing but reset
		// the sprite.
		if (Physics.Raycast (ray,out hit)) 
		{
			if(hit.collider.name.Equals("BtnPauseContinue"))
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
		// Stopwatch measures wall-clock time, so the wait works even if Time.timeScale is 0 while
		// paused.
		while(stopwatch.ElapsedMilliseconds < 300) 
		{
			yield return null;
		}
		pauseButtonScript.unpauseGame(false);
		stopwatch.Stop();
	}
}
