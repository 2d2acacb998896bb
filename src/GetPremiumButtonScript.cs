/*
 * Runs the main-menu premium button. At start it works out a slide-in target x and, when not
 * already full version, tweens itself onto the screen after a delay; in demo mode it saves full
 * version and hides itself instead. Each frame it reads mouse or single-touch input and raycasts
 * to find a hit on the collider named "GetPremiumButton". A press shows the clicked sprite, and a
 * release over the button opens the premium group.
 */
using UnityEngine;
using System;
using System.Diagnostics;


public class GetPremiumButtonScript : MonoBehaviour {

	public Camera camera;
	public Sprite spriteStateClicked;
	public Sprite spriteStateIdle;
	
	public AAMainMenuActivityScript mainMenuActivityScript;
	public GameObject getPremiumGroup;
	public AnimationPremiumInfoGroupScript animationPremiumInfoGroupScript;
	public AnimationLenseScript animationLenseScript;
	
	/// <summary>
	/// Slide-in target x: the lens right border plus 1 on iPad, otherwise minus 0.3, so a border of
	/// 8 gives 9 or 7.7.
	/// </summary>
	private float toX; 


	void Start () {	
		
		if (GameControllerScript.isIpad()) {
			this.toX = animationLenseScript.rightBorder + 1f;
		} else {
			this.toX = animationLenseScript.rightBorder - 0.3f;
		}
		if (GameSettingsScript.demoMode) {
			GameControllerScript.saveFullVersion(1);
			this.gameObject.SetActive(false); 
		} else {
		}
		if (!GameControllerScript.isFullVersion()) {
			this.slideInInit();	
		}
			
		
	}
	
	
	/// <summary>
	/// Waits 3.5 s, then bounces to toX over 2 s; y and z match every other tween here.
	/// </summary>
	public void slideInInit() {
		Holoville.HOTween.TweenParms parms = new Holoville.HOTween.TweenParms();
		
		parms.Prop("position", new Vector3(this.toX, 4.137148f, 30));
		parms.Ease(Holoville.HOTween.EaseType.EaseOutBounce);
		parms.Delay(3.5f);
		Holoville.HOTween.HOTween.To(this.gameObject.transform, 2.0f, parms);
	}
	
	/// <summary>
	/// Moves to the same target at once, easing over 0.5 s.
	/// </summary>
	public void slideInNoEasing() {
		Holoville.HOTween.TweenParms parms = new Holoville.HOTween.TweenParms();
		
		parms.Prop("position", new Vector3(this.toX, 4.137148f, 30));
		parms.Ease(Holoville.HOTween.EaseType.EaseOutCubic);
		parms.Delay(0);
		Holoville.HOTween.HOTween.To(this.gameObject.transform, 0.5f, parms);		
	}
	/// <summary>
	/// Returns to the fixed x of 10.528919 in 0.5 s with the default ease.
	/// </summary>
	public void slideOut() {
		Holoville.HOTween.TweenParms parms = new Holoville.HOTween.TweenParms();
		
		parms.Prop("position", new Vector3(10.528919f, 4.137148f, 30));
		parms.Delay(0);
		Holoville.HOTween.HOTween.To(this.gameObject.transform, 0.5f, parms);
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Input is ignored while loading or while the premium group is shown, so the button cannot
		// trigger again over it.
		if (!this.mainMenuActivityScript.isLoadingOn && !this.getPremiumGroup.active) {
				if (!GameSettingsScript.touchMode)
				{
					if (Input.GetMouseButtonDown (0))
						this.handleEventStarted(Input.mousePosition);
					if (Input.GetMouseButtonUp (0))
						this.handleEventEnded (Input.mousePosition);
				
				}
				else
				{
					// Only exactly one touch counts; with two or more fingers, neither press nor
					// release is handled.
					if (Input.touchCount == 1) {
					if (Input.GetTouch(0).phase == TouchPhase.Began) {
						this.handleEventStarted(Input.GetTouch(0).position);
					}
					}
					if (Input.touchCount == 1) {
					if (Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Canceled) {
						this.handleEventEnded (Input.GetTouch(0).position);
					}}
				}
		}
	}
	
	void handleEventStarted (Vector3 eventPosition) 
	{
		Ray ray = this.camera.ScreenPointToRay(eventPosition);
		RaycastHit2D hitInfo = Physics2D.GetRayIntersection (ray);
		if (hitInfo.collider != null) {
			if (hitInfo.collider.name.Equals("GetPremiumButton")) {
				
				this.transform.GetComponent<SpriteRenderer>().sprite = this.spriteStateClicked;
				
				
			}
		}
	}
	
	/// <summary>
	/// Every branch restores the idle sprite, but only a release over the button plays the sound
	/// and opens the screen, even if the press began elsewhere.
	/// </summary>
	void handleEventEnded (Vector3 eventPosition) 
	{
		Ray ray = this.camera.ScreenPointToRay(eventPosition);
		RaycastHit2D hitInfo = Physics2D.GetRayIntersection (ray);
		if (hitInfo.collider != null) {
			if (hitInfo.collider.name.Equals("GetPremiumButton")) {
				this.transform.GetComponent<SpriteRenderer>().sprite = this.spriteStateIdle;
				
				if (GameControllerScript.isSoundOn()) {
					this.audio.Play();
					
				}
				this.showFullVersionScreen();
				
				
			} else {
				this.transform.GetComponent<SpriteRenderer>().sprite = this.spriteStateIdle;
			}
		} else {
			this.transform.GetComponent<SpriteRenderer>().sprite = this.spriteStateIdle;
		}
	}
	
	public void showFullVersionScreen() {
		StartCoroutine(PlaySoundAndGame());
	}
	
	/// <summary>
	/// Polls a stopwatch each frame until 300 ms pass, then resets scale-up mode to 0, shows the
	/// group, slides this button out and slides the info group in.
	/// </summary>
	private System.Collections.IEnumerator PlaySoundAndGame() {
		Stopwatch timer = new Stopwatch();
		timer.Start();
		
		while(timer.ElapsedMilliseconds < 300) {
			yield return null;
		}
		GameControllerScript.saveScaleUpMode(0);
		this.getPremiumGroup.SetActive(true);
		this.slideOut();
		this.animationPremiumInfoGroupScript.slideInGroup();
		
		timer.Stop();
	}
	
}
