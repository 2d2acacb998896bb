/*
 * Opens the store link held in GameSettingsScript.linkPlayStore when a release lands on the 3D
 * collider named "button_google_play". Update reads the mouse or a single touch every frame, with
 * no loading or overlay gate. On release, the click sound plays when sound is on and an
 * AudioSource exists. A coroutine then waits 300 ms of real time before opening the link and
 * logging the click.
 */
using UnityEngine;
using System.Collections;
using System.Diagnostics;

public class PlayStoreButtonScript : MonoBehaviour
{
    public Camera camera;

    // Use this for initialization
    private void Start()
    {

    }

    private void Update()
    {
        if (!GameSettingsScript.touchMode)
        {
            if (Input.GetMouseButtonDown(0))
            {
                handleEventStarted(Input.mousePosition);
            }

            if (Input.GetMouseButtonUp(0))
            {
                handleEventEnded(Input.mousePosition);
            }
        }
        else
        {
            if (Input.touchCount == 1)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    handleEventStarted(Input.GetTouch(0).position);
                }
            }

            if (Input.touchCount == 1)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Canceled || Input.GetTouch(0).phase == TouchPhase.Ended)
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
        // Physics.Raycast tests 3D colliders only, so the button needs a 3D collider rather than a
        // 2D one.
        if (Physics.Raycast(ray, out hit))
        {
            if (hit.collider.name.Equals("button_google_play"))
            {
            }
        }
    }

    void handleEventEnded(Vector3 eventPosition)
    {
        Ray ray = camera.ScreenPointToRay(eventPosition);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit))
        {			
            if (hit.collider.name.Equals("button_google_play"))
            {
                // The AudioSource is null-checked, so the button still opens the link without one
                // attached.
                if (GameControllerScript.isSoundOn() && audio != null)
                {
                    audio.Play();
                }
                // Started by string name; the link opens only after the delay, so the click sound
                // can start first.
                StartCoroutine("PlaySoundAndGame");
            }
            else
            {
            }
        }
        else
        {
        }
    }

    private IEnumerator PlaySoundAndGame()
    {
       
        var stopwatch = new Stopwatch();
        stopwatch.Start();
        while (stopwatch.ElapsedMilliseconds < 300)
            yield return null;

        Application.OpenURL(GameSettingsScript.linkPlayStore);

        UnityEngine.Debug.Log("AppStoreClick");
       
        stopwatch.Stop();
        
    }
}
