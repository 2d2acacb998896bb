/*
 * Handles a pause-menu rate button. Mouse or single-touch input is checked every frame, and each
 * press or release is hit-tested against the 3D collider named "BtnPauseRate". A press shows the
 * clicked sprite. A release over the button restores the idle sprite, plays the click sound when
 * sound is on, and starts a coroutine that waits 300 ms of real time. Releases anywhere else also
 * restore the idle sprite.
 */
using UnityEngine;
using System.Collections;
using System.Diagnostics;

public class RatePauseButtonScript : MonoBehaviour
{
    public Sprite spriteStateClicked;
    public Sprite spriteStateIdle;
    public Camera camera;
    /// <summary>
    /// Static, so all instances share one handler, and each Start replaces it with a new one.
    /// </summary>
    private static HBStoreEventsHandler handler;

    // Use this for initialization
    void Start()
    {
        handler = new HBStoreEventsHandler();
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
        // Physics.Raycast only finds 3D colliders; a press on any other named collider leaves the
        // sprite unchanged.
        if (Physics.Raycast(ray, out hit))
            if (hit.collider.name.Equals("BtnPauseRate"))
            {
                transform.GetComponent<SpriteRenderer>().sprite = spriteStateClicked;
            }
    }

    void handleEventEnded(Vector3 eventPosition)
    {
        Ray ray = camera.ScreenPointToRay(eventPosition);

        RaycastHit hit;
        if (Physics.Raycast(ray, out hit))
        {
            if (hit.collider.name.Equals("BtnPauseRate"))
            {
                transform.GetComponent<SpriteRenderer>().sprite = spriteStateIdle;
                if (GameControllerScript.isSoundOn())
                {
                    audio.Play();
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

    private IEnumerator PlaySoundAndGame()
    {        
        var stopwatch = new Stopwatch();
        stopwatch.Start();
        while (stopwatch.ElapsedMilliseconds < 300)
            yield return null;

        stopwatch.Stop();
    }

    void OnHideUnity(bool isGameShown)
    {
        // Logs the visibility flag it is passed.
        UnityEngine.Debug.Log("Is game showing? " + isGameShown);
    }
}
