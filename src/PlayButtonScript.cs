/*
 * Drives the main menu play button. Each frame Update reads the primary mouse button or a single
 * touch, but only while the menu isn't loading and the remove-ads group is hidden. A press that
 * ray-hits the collider named "BtnPlay" shows the clicked sprite, and the release decides what
 * follows. If LogoBubblesGroupScript.setLevelParams returns true, a non-full version in Nyan Cat
 * or slow-motion mode is reset to normal mode and sent to the full version screen. Otherwise
 * Hubble is shot and scene "s1" loads after 2000 ms. A plain play loads it after 300 ms.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Diagnostics;
using System.Collections;

public class PlayButtonScript : MonoBehaviour
{
    public Camera camera;
    public Sprite spriteStateClicked;
    public Sprite spriteStateIdle;
    public AAMainMenuActivityScript mainMenuActivityScript;
    public GameObject removeTheAdsGroup;
    private GameObject logoGroup;
    public LogoBubblesGroupScript logoBubblesGroupScript;
    public AudioClip secretLevelAudio;
    public HubbleMainMenuScript hubbleScript;
    public GetPremiumButtonScript getPremiumButtonScript;
    public LoadingClockParentGroupScript loadingClockGroup;

    // Use this for initialization
    private void Start()
    {
        logoGroup = GameObject.Find("LogoGroup");
    }

    private void Update()
    {
        if (!mainMenuActivityScript.isLoadingOn)
        {
            if (!removeTheAdsGroup.active)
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
                    // Only single-finger input counts: with two or more touches neither start nor
                    // end is handled, so a pinch leaves the sprite as it was.
                    if (Input.touchCount == 1)
                    {
                        if (Input.GetTouch(0).phase == TouchPhase.Began)
                        {
                            handleEventStarted(Input.GetTouch(0).position);
                        }
                    }

                    if (Input.touchCount == 1)
                    {
                        // Canceled is treated like Ended, so an interrupted touch still restores
                        // the idle sprite.
                        if (Input.GetTouch(0).phase == TouchPhase.Canceled || Input.GetTouch(0).phase == TouchPhase.Ended)
                        {
                            handleEventEnded(Input.GetTouch(0).position);
                        }
                    }
                }
            }
        }
    }

    void handleEventStarted(Vector3 eventPosition)
    {
        Ray ray = camera.ScreenPointToRay(eventPosition);

        // GetRayIntersection tests 2D colliders along the camera ray; with no hit the collider is
        // null, which is checked before its name is read.
        RaycastHit2D hit = Physics2D.GetRayIntersection(ray);
        if (hit.collider != null)
            if (hit.collider.name.Equals("BtnPlay"))
            {
                // The sprite changed is this object's own renderer, not the hit collider's.
                transform.GetComponent<SpriteRenderer>().sprite = spriteStateClicked;
            }
    }

    void handleEventEnded(Vector3 eventPosition)
    {
        Ray ray = camera.ScreenPointToRay(eventPosition);

        RaycastHit2D hit = Physics2D.GetRayIntersection(ray);
        if (hit.collider != null)
        {
            if (hit.collider.name.Equals("BtnPlay"))
            {
                transform.GetComponent<SpriteRenderer>().sprite = spriteStateIdle;
                // A true result takes the branch that swaps in secretLevelAudio and waits 2000 ms;
                // false takes the 300 ms path to the same scene load.
                if (logoBubblesGroupScript.setLevelParams())
                {
                    bool showPlayScene = true;

                    // Non-full versions can't start Nyan Cat or slow-motion mode: the mode goes
                    // back to normal and the full version screen opens instead of a scene load.
                    if(!GameControllerScript.isFullVersion()){
                        if(GameControllerScript.isNyanCatMode() || GameControllerScript.isSlowMotionMode()){
                            LogoBubblesGroupScript.setNormalMode();
                            showPlayScene = false;
                        }
                    }

                    if (showPlayScene)
                    {
                        // The clip is swapped before the shared audio.Play below, so only this
                        // path plays secretLevelAudio; other paths play whatever clip the
                        // AudioSource already holds.
                        audio.clip = secretLevelAudio;
                        hubbleScript.shootHubble(eventPosition);
                        StartCoroutine(PlaySoundAndGame(2000));
                    }
                    else
                    {
                        getPremiumButtonScript.showFullVersionScreen();
                    }
                }
                else
                {
                    StartCoroutine(PlaySoundAndGame(300));
                }

                // The sound plays on every release over BtnPlay, including the path that opens the
                // full version screen.
                if (GameControllerScript.isSoundOn())
                {
                    audio.Play();
                }

                // Ad counters reset on every release over BtnPlay, whichever branch ran.
                AdRotator.i.resetAdCountersOnPlay();
            }
            else
            {
                // A release over any other collider resets the sprite.
                transform.GetComponent<SpriteRenderer>().sprite = spriteStateIdle;
            }
        }
        else
        {
            // A release that hits nothing also returns the sprite to idle, so dragging off the
            // button cancels the clicked look.
            transform.GetComponent<SpriteRenderer>().sprite = spriteStateIdle;
        }
    }

    private IEnumerator PlaySoundAndOpenRemoveAdsView()
    {
        var stopwatch = new Stopwatch();
        stopwatch.Start();
        while (stopwatch.ElapsedMilliseconds < 300)
            yield return null;
        removeTheAdsGroup.gameObject.SetActive(true);
        stopwatch.Stop();
    }

    /// <summary>
    /// Waits on a wall-clock Stopwatch, yielding one frame per loop, so Time.timeScale has no
    /// effect; with millisWait 2000 the load starts on the first frame after two real seconds.
    /// </summary>
    private IEnumerator PlaySoundAndGame(int millisWait)
    {
        var stopwatch = new Stopwatch();
        stopwatch.Start();
        while (stopwatch.ElapsedMilliseconds < millisWait)
            yield return null;

        // The loading clock and the audio stop come after the wait, so the press sound and Hubble
        // shot get the full delay before the level load replaces the scene.
        loadingClockGroup.showLoadingClock(Strings.LOADING_CLOCK_PLAY_BUTTON_CLICKED);

        mainMenuActivityScript.stopPlayingAudio();

        stopwatch.Stop();

        Application.LoadLevel("s1");
    }
}
