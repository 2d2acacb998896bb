/*
 * Runs the exit button on the pause screen. A press over the collider named "BtnPauseExit" shows
 * the clicked sprite, and any release restores the idle sprite. A release over that same collider
 * also plays the click sound if sound is on and starts PlaySoundAndGame. Input comes from the
 * mouse or from a single touch, depending on GameSettingsScript.touchMode. The coroutine waits
 * briefly, restores normal time, and then either unpauses and loads the main menu or shows an exit
 * ad instead.
 */
using UnityEngine;
using System;
using System.Diagnostics;
using System.Collections;

public class ExitPauseButtonScript : MonoBehaviour
{
  public Sprite spriteStateClicked;
  public Sprite spriteStateIdle;
  public Camera camera;
  public PauseButtonScript pauseButton;

  public GameObject fullGameButtonA;
  public GameObject fullGameButtonB;
  
  // Use this for initialization
  void Start () {

  }
	
  // Update is called once per frame
  void Update () 
  {
    if (!GameSettingsScript.touchMode)
    {
      if(Input.GetMouseButtonDown(0))
      {
        handleEventStarted(Input.mousePosition);
      }
      if(Input.GetMouseButtonUp(0))
      {
        handleEventEnded(Input.mousePosition);
      }
    }
    else
    {
      // Only a single active touch counts, so presses and releases during multi-touch are ignored.
      if(Input.touchCount==1)
      {
        if(Input.GetTouch(0).phase == TouchPhase.Began)
        {
          handleEventStarted(Input.GetTouch(0).position);
        }
      }
      if(Input.touchCount==1)
      {
        if(Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Canceled)
        {
          handleEventEnded(Input.GetTouch(0).position);
        }
      }
    }
  }

  void handleEventStarted(Vector3 eventPosition)
  {
    Ray ray = camera.ScreenPointToRay(eventPosition);
    RaycastHit hit;
    // The raycast returns only the nearest collider, and the button is matched by that collider's
    // name, so another collider in front of the button blocks the press.
    if (Physics.Raycast(ray,out hit))
    {
      if(hit.collider.name.Equals("BtnPauseExit"))
      {
        transform.GetComponent<SpriteRenderer>().sprite = spriteStateClicked;
      }
      else
      {
        //do nothing
      }
    }
    else
    {
      //do nothing
    }
  }
	
  void handleEventEnded(Vector3 eventPosition)
  {
    Ray ray = camera.ScreenPointToRay(eventPosition);
    RaycastHit hit;
    if (Physics.Raycast(ray,out hit))
    {
      // Every release resets the sprite, even off the button, so a press that is dragged away does
      // not leave the clicked sprite showing.
      if(hit.collider.name.Equals("BtnPauseExit")) //quit
      {
        transform.GetComponent<SpriteRenderer>().sprite = spriteStateIdle;
        if(GameControllerScript.isSoundOn())
        {
          audio.Play ();
        }
        StartCoroutine("PlaySoundAndGame");
      }
      else
      {
        transform.GetComponent<SpriteRenderer>().sprite = spriteStateIdle;
      }
		
    }
    else
    {
      transform.GetComponent<SpriteRenderer>().sprite = spriteStateIdle;
    }
  }

  IEnumerator PlaySoundAndGame(){
    Stopwatch stopwatch = new Stopwatch();    
    stopwatch.Start();
    // A Stopwatch measures wall-clock time and a null yield resumes every frame, so the 300 ms
    // wait still ends when the pause has set timeScale to zero.
    while(stopwatch.ElapsedMilliseconds < 300)       
    {
      yield return null;
    }
    if(Time.timeScale < 1.0f)
    {
      Time.timeScale = 1.0f;
      // Runs together with the timeScale reset. For example, a fixedDeltaTime of 0.004 with a
      // slowFactor of 5 becomes 0.02.
      Time.fixedDeltaTime = Time.fixedDeltaTime * MatrixButtonScript.slowFactor;
    }
    stopwatch.Stop();
    if(GameControllerScript.isFullVersion())
    {
      pauseButton.unpauseGame(false);
      Application.LoadLevel("main_menu");
    }
    else if (AdRotator.i.hasCachedAds())
    {
      // On this branch the game is neither unpaused nor changed to another scene here.
      AdRotator.i.showTheAd(AdRotator.IN_GAME_EXIT_BUTTON);
    }
    else
    {
      pauseButton.unpauseGame(false);
      Application.LoadLevel("main_menu");
    }
  }
  
}
