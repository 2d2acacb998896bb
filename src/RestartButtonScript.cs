/*
 * Runs the in-game restart button and decides what a restart leads to. Start finds the blue
 * firework particle system and places the button 1.5 units inside the right screen edge; on iPad
 * it also deactivates the object named "LenseR". Update ignores input while the game is paused or
 * after a restart was accepted. A release over "BtnRestart", or the R key in mouse mode, sets
 * wasClicked, restores normal time scale and starts PlaySoundAndGame. After 100 ms that coroutine
 * either pauses for a high score, shows an ad, shows the restart group or reloads scene "s1". A
 * release with stargazersRestart set loads "stargazers_scene" at once instead.
 */
using UnityEngine;
using System.Collections;
using System.Diagnostics;
using System;

public class RestartButtonScript : MonoBehaviour {

    private float initFixedDeltaTime;
    public Camera camera;
    public Transform hubble;
    public Sprite spriteStateClicked;
    public Sprite spriteStateIdle;
    public GameControllerScript gameControllerScript;
    public GameObject restartGroup;
    /// <summary>
    /// Set on the first accepted restart and not cleared here; while it is true Update reads no
    /// input, so one restart can't be triggered twice.
    /// </summary>
    public bool wasClicked = false;
	public bool stargazersRestart = false;
    public float rightBorder;

    private ParticleSystem particleSystemGlowStars;

    // Use this for initialization
    void Start () {

        particleSystemGlowStars = (ParticleSystem)GameObject.Find("CFXM_Firework_BlueRestart").GetComponent("ParticleSystem");

        initFixedDeltaTime = Time.fixedDeltaTime;

        positionItself();

        if (GameControllerScript.isIpad())
        {
            GameObject.Find("LenseR").SetActive(false);

            UnityEngine.Debug.Log("deactivate right lens");
        }
	}

    private void positionItself()
    {
        float z =  (this.transform.position - Camera.main.transform.position).x;
        // Viewport x 1 is the right screen edge, so rightBorder is that edge in world x; with
        // rightBorder 8 the button sits at x 6.5.
        rightBorder = Camera.main.ViewportToWorldPoint(new Vector3(1f, 0, z)).x;
        this.transform.position = new Vector3(rightBorder - 1.5f, this.transform.position.y, this.transform.position.z);
        // The glow stars move with the button so they play on top of it.
        particleSystemGlowStars.transform.position = this.transform.position;
    }

    public void playStarsLoopAnimation(){
        // Plays only when stopped, so repeated calls don't restart a running loop.
        if (particleSystemGlowStars.isStopped)
        {
            particleSystemGlowStars.Play();
        }
    }

    private void Update()
    {
        if (!gameControllerScript.isGamePaused && !wasClicked)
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

                // GetKey is true on every frame the key is held, but wasClicked, set below, stops
                // Update after the first accepted frame.
                if (Input.GetKey("r"))
                {
                    if (gameControllerScript.isGamePaused || gameControllerScript.isHighScoreVisible)
                    {
                        return;
                    }

                    transform.GetComponent<SpriteRenderer>().sprite = spriteStateIdle;
                    if (GameControllerScript.isSoundOn())
                    {
                        audio.Play();
                    }
                    wasClicked = true;

                    // Leaving slow motion: timeScale returns to 1 and fixedDeltaTime is multiplied
                    // by MatrixButtonScript.slowFactor; the timeScale check keeps the step from
                    // being rescaled when already at normal speed.
                    if (Time.timeScale < 1)
                    {
                        Time.timeScale = 1;
                        Time.fixedDeltaTime *= MatrixButtonScript.slowFactor;
                    }
                            
                    StartCoroutine("PlaySoundAndGame");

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
    }

    void handleEventStarted(Vector3 eventPosition)
    {
        Ray ray = camera.ScreenPointToRay(eventPosition);

        RaycastHit hit;
        if (Physics.Raycast(ray, out hit))
            if (hit.collider.name.Equals("BtnRestart"))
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
            if (hit.collider.name.Equals("BtnRestart"))
            {
                // A release while paused or with the high score showing returns before wasClicked
                // is set, so later releases are still handled.
                if (gameControllerScript.isGamePaused || gameControllerScript.isHighScoreVisible)
                {
                    return;
                }

                transform.GetComponent<SpriteRenderer>().sprite = spriteStateIdle;
                if (GameControllerScript.isSoundOn())
                {
                    audio.Play();
                }
                wasClicked = true;
                if (Time.timeScale < 1)
                {
                    Time.timeScale = 1;
                    Time.fixedDeltaTime *= MatrixButtonScript.slowFactor;
                }
                if (!stargazersRestart)
                {
                    StartCoroutine("PlaySoundAndGame");
                }
                else
                {
                    // Hides the restart group, unpauses, resets game state and loads its own scene
                    // at once, skipping the delay and the ad and counter logic.
                    restartGroup.SetActive(false);
                    gameControllerScript.unpauseGameForRestartScreen();
                    gameControllerScript.restartGame();
                    Application.LoadLevel("stargazers_scene");
                }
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

    /// <summary>
    /// Performs the same teardown as the stargazers path but reloads "s1"; it is public and not
    /// called from this class.
    /// </summary>
    public void restartTheGame() {
        restartGroup.SetActive(false);
        gameControllerScript.unpauseGameForRestartScreen();
        gameControllerScript.restartGame();
        Application.LoadLevel("s1");
    }


    public void unpauseTheGame() {
        gameControllerScript.unpauseGameForRestartScreen();
    }

    /// <summary>
    /// Waits 100 ms of real time so the click sound can start; the checks below run in order, and
    /// only the first matching branch acts.
    /// </summary>
    private IEnumerator PlaySoundAndGame()
    {
        var stopwatch = new Stopwatch();
        stopwatch.Start();
        while (stopwatch.ElapsedMilliseconds < 100)
            yield return null;

        // A high score counts only in normal mode: the game pauses for the high score view, and
        // the distance, cast down to int, is saved.
        if (GameControllerScript.shouldSaveHighScore((int)hubble.GetComponent<HubbleScriptC>().totalDistance) && GameControllerScript.isNormalMode())
        {
            gameControllerScript.pauseGameForHighScore();
            GameControllerScript.saveHighScore((int)hubble.GetComponent<HubbleScriptC>().totalDistance);

        }
        else if (GameControllerScript.isSlowMotionMode())
        {
            // Slow-motion mode never reaches the ad or restart-screen logic; it either pauses for
            // an infinite time-warp high score or counts the restart and reloads.
            if (GameControllerScript.isInfiniteTimeWarpHS((int)hubble.GetComponent<HubbleScriptC>().totalDistance))
            {
                gameControllerScript.pauseGameForHighScore();
            }
            else
            {
                GameControllerScript.saveRestartCounter(GameControllerScript.getRestartCounter() + 1);
                Application.LoadLevel("s1");
            }

        }
        else if(!GameControllerScript.isFullVersion()){

			// Ads are tried first, and when one is shown no scene load happens here.
			if(AdRotator.i.isTimeToShowTheAd() && AdRotator.i.hasCachedAds()){
				AdRotator.i.showTheAd(AdRotator.IN_GAME_RESTART_BUTTON);
			} else if (GameControllerScript.getRestartCounter() >= GameControllerScript.RESTART_COUNTS_BEFORE_AD_CTA) {
				//POC: ads counter goes first, then cta
	            GameControllerScript.saveRestartCounter(0);
	            // Once the counter reaches RESTART_COUNTS_BEFORE_AD_CTA it resets to 0, and the
	            // game pauses behind the restart group instead of reloading.
	            gameControllerScript.pauseGameForRestartScreen();
	            restartGroup.SetActive(true);
        	} else {
        		// Below the threshold each restart adds one; a counter at the threshold minus 1
        		// becomes equal to it, so the next restart shows the restart group.
        		GameControllerScript.saveRestartCounter(GameControllerScript.getRestartCounter() + 1);
				Application.LoadLevel("s1");
        	}
        }
        else
        {
            // Full-version restarts that match no branch above reload "s1" directly.
            Application.LoadLevel("s1");
        }
        stopwatch.Stop();
    }

    void OnMouseDown() {
    }
}
