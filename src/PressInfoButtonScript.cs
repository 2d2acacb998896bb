/*
 * Slides a press-info button into view and opens a press web page when a release lands on it.
 * Start derives the target x from the lens script's right border. Only in demo mode does it keep
 * the object active and start the delayed bounce slide-in; otherwise the object is deactivated, so
 * Update never runs. The three slide methods tween the transform's position with HOTween, and only
 * x changes, since y and z are the same constants in each. Update takes mouse or single-touch
 * input unless loading is on or the premium group is shown.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using System.Diagnostics;


public class PressInfoButtonScript : MonoBehaviour
{
    public Camera camera;
    public Sprite spriteStateClicked;
    public Sprite spriteStateIdle;
    public AAMainMenuActivityScript mainMenuActivityScript;
    public GameObject getPremiumGroup;
    public AnimationPremiumInfoGroupScript animationPremiumInfoGroupScript;
    public AnimationLenseScript animationLenseScript;

    private float toX;

    // Use this for initialization
    private void Start()
    {		
		// Example: with a right border of 8, the button stops at x 9 on iPad and at x 7.7
		// elsewhere.
		if (GameControllerScript.isIpad()) {
			toX = animationLenseScript.rightBorder + 1f;
		} else {
			toX = animationLenseScript.rightBorder - 0.3f;
		}

		if (GameSettingsScript.demoMode) {
			gameObject.SetActive (true);
			slideInInit ();
		} else {
			gameObject.SetActive (false);
		}
    }

    public void slideInInit()
    {
        var parms = new TweenParms();
        parms.Prop("position", new Vector3(toX, 4.137148f, 30f));
        parms.Ease(EaseType.EaseOutBounce);
        // Waits 3.5 s, then bounces in over 2 s.
        parms.Delay(3.5f);

        HOTween.To(this.gameObject.transform, 2f, parms);
    }

    public void slideInNoEasing()
    {
        var parms = new TweenParms();
        parms.Prop("position", new Vector3(toX, 4.137148f, 30f));
        // Eases out cubically over 0.5 s with no delay, a shorter, non-bouncing counterpart of
        // slideInInit.
        parms.Ease(EaseType.EaseOutCubic);
        parms.Delay(0f);

        HOTween.To(this.gameObject.transform, 0.5f, parms);
    }

    public void slideOut()
    {
        var parms = new TweenParms();
        // Moves to a fixed x that doesn't depend on toX, and sets no ease here.
        parms.Prop("position", new Vector3(10.528919f, 4.137148f, 30f));
        parms.Delay(0f);

        HOTween.To(this.gameObject.transform, 0.5f, parms);
    }

    private void Update()
    {                
        if (!mainMenuActivityScript.isLoadingOn)
        {
            // Input is ignored while the premium group is showing, so taps on that overlay don't
            // reach this button.
            if (!getPremiumGroup.active)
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
        }
    }

    void handleEventStarted(Vector3 eventPosition)
    {
        Ray ray = camera.ScreenPointToRay(eventPosition);

        RaycastHit2D hit = Physics2D.GetRayIntersection(ray);
        if (hit.collider != null)
            if (hit.collider.name.Equals("PressInfoButton"))
            {
                transform.GetComponent<SpriteRenderer>().sprite = spriteStateClicked;
            }
    }

    void handleEventEnded(Vector3 eventPosition)
    {
        Ray ray = camera.ScreenPointToRay(eventPosition);

        RaycastHit2D hit = Physics2D.GetRayIntersection(ray);
        if (hit.collider != null)
        {
            if (hit.collider.name.Equals("PressInfoButton"))
            {
                transform.GetComponent<SpriteRenderer>().sprite = spriteStateIdle;

                if (GameControllerScript.isSoundOn())
                {
                    audio.Play();
                }
                // The page opens from the coroutine after its delay, so the click sound starts
                // first.
                StartCoroutine(PlaySoundAndGame());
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
        // After the 300 ms real-time wait, scale-up mode is saved as 0 before the page opens.
        GameControllerScript.saveScaleUpMode(0);
        Application.OpenURL("http://press-site.example/press/");
        stopwatch.Stop();
    }
}
