/*
 * Runs a timed intro: the object bounces up to tweenScale, pulses once with a random pop sound,
 * and, unless the screen was clicked, shrinks to nothing and fires bigBubble. A Stopwatch
 * coroutine fires the bubble again at tweenDelay + 6 s and, 1.5 s later, hides the constellations
 * and calls loadErrorInfo, which pops rebootInfoGroup and starts the Update fade to red. The first
 * click sets wasClick and warps the object away, which also ends in loadErrorInfo.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using System.Diagnostics;
using System;

public class AnimationStargazerHubbleScript : MonoBehaviour {
	
	
	public Camera camera;
	/// <summary>
	/// Set by the first click; once true, later clicks do nothing and animatePopOut no longer
	/// shrinks or fires.
	/// </summary>
	private bool wasClick;

	// audio
	public AudioClip audioPop1;
	public AudioClip audioPop2;
	public AudioClip audioPop3;
	public AudioClip audioPop4;

	public AnimationGlassBubbleScript rebootInfoGroup;
	public BigBubblesStargazersScript bigBubble;
	public AnimationLenseScript lenseLeft;
	public AnimationLenseScript lenseRight;
	public Transform background;
	public Transform bgStars1;
	public Transform bgStars2;
	public Transform bgStars3;

	public GameObject starsConstelations;

	// annimation of bubble delay
	public float tweenDelay = 2f; // tween delay is longer for the stargazers as the bg animation is and the sfx for HUBBLE
	public float tweenTime = 1f;
	public float tweenScale = 0.7f;
	/// <summary>
	/// Fade progress from 0 to 1; it starts at 1, so Update does nothing until loadErrorInfo resets
	/// it to 0.
	/// </summary>
	private float tFade = 1;
	private float fadeInDuration = 2.5f;
	private float fadeOutDuration = 0.2f;
	
	Color whiteColor = new Color(1,1,1);
	Color redColor = new Color(1,0.2f,0.2f);
	Color redColorAlpha0 = new Color(1,0.2f,0.2f, 0);

	
	// Use this for initialization
	void Start () {
		TweenParms parms = new TweenParms();
		parms.Prop("localScale", new Vector3(tweenScale, tweenScale, tweenScale));
		parms.Ease(EaseType.EaseOutBounce);
		parms.Delay(tweenDelay);
		parms.OnComplete(animatePopNoDelay);
		
		HOTween.To(gameObject.transform, tweenTime, parms);

		StartCoroutine(FireBubble());
	}

	/// <summary>
	/// Stopwatch counts real milliseconds, not time scaled by Time.timeScale; with tweenDelay 2 the
	/// bubble fires at 8000 ms and the scene switches at 9500 ms.
	/// </summary>
	IEnumerator FireBubble(){
		Stopwatch stopWatch = new Stopwatch();
		stopWatch.Start();
		
		while (stopWatch.ElapsedMilliseconds < (tweenDelay * 1000 + 6000)) { 
			yield return null; 
		}

		fireBubbleToHitHubble();
		
		while (stopWatch.ElapsedMilliseconds < (tweenDelay * 1000 + 6000 + 1500)) { 
			yield return null; 
		}

		starsConstelations.SetActive(false);
		
		loadErrorInfo();
		
		stopWatch.Stop();
	}
	
	public void fireBubbleToHitHubble(){
		
		bigBubble.shootBubble();
		rigidbody2D.gravityScale = 1f;

	}
	
	public void warpOutTheScreen(){
		// slide bubble away and make it smaller
		TweenParms parms = new TweenParms();
		// Target is 10 units left of the current x and 6 above the parent's y, shrinking to 0.05
		// over 1.5 s with a cubic ease-out.
		parms.Prop("position", new Vector3((transform.position.x - 10f), transform.parent.position.y + 6f, 0f));
		parms.Prop("localScale", new Vector3(0.05f, 0.05f, 0.05f));
		parms.Ease(EaseType.EaseOutCubic);
		
		// show the error info after it moved
		parms.OnComplete(loadErrorInfo);
		
		HOTween.To(gameObject.transform, 1.5f, parms);
		
		
	}
	
	IEnumerator PlaySoundAndGame(){
		Stopwatch stopWatch = new Stopwatch();
		stopWatch.Start();
		
		while (stopWatch.ElapsedMilliseconds < 1500) { 
			yield return null; 
		}
		
		loadMainMenu();
		
		stopWatch.Stop();
	}
	
	IEnumerator RemoveHubble(){
		Stopwatch stopWatch = new Stopwatch();
		stopWatch.Start();
		
		while (stopWatch.ElapsedMilliseconds < tweenDelay * 1000 + 6000) { 
			yield return null; 
		}
		 
		if (!wasClick){
			wasClick = true;
			warpOutTheScreen();
		}
		
		stopWatch.Stop();
	}

	void loadErrorInfo(){
		rebootInfoGroup.animatePopNoDelay(0.6f);
		tFade = 0f;
	}
	
	void setWasClickedTrue(){
		wasClick = true;
	}
	
	void loadMainMenu(){
		Application.LoadLevel("main_menu");
	}
	
	public void animatePopNoDelay(){
		TweenParms parms = new TweenParms();
		// Grows x and y to tweenScale + 0.5 (1.2 with the default 0.7) while z stays at
		// tweenScale; the pop sound plays as the tween starts.
		parms.Prop("localScale", new Vector3(tweenScale + 0.5f, tweenScale + 0.5f, tweenScale));
		parms.OnPlay(playBubbleSound);
		parms.OnComplete(animatePopOut);
		HOTween.To(gameObject.transform, 1, parms);
	}
	
	public void animatePopOut(){
		if (!wasClick){
			TweenParms parms = new TweenParms();
			// With the default tweenScale of 0.7, x and y shrink to 0, so the object vanishes
			// before the bubble fires.
			parms.Prop("localScale", new Vector3(tweenScale - 0.7f, tweenScale - 0.7f, tweenScale));
			parms.OnComplete(fireBubbleToHitHubble);
			HOTween.To(gameObject.transform, 1, parms);
		}
	}
	
	void playBubbleSound() {
		if (GameControllerScript.isSoundOn()) {
			int index = UnityEngine.Random.Range(0, 4);
			AudioClip clip = audioPop1;
			
			if (index == 0) { clip = audioPop1; }
			else if (index == 1) { clip = audioPop2; }
			else if (index == 2) { clip = audioPop3; }
			else if (index == 3) { clip = audioPop4; }

			if (audio != null) {
				audio.clip = clip;
				audio.Play();
			}
		}
	}

	// Update is called once per frame
	void Update () {
		
		if (tFade < 1){
			// The background tints from white toward red while the star layers tint toward
			// transparent red and fade out; with fadeInDuration 2.5, tFade reaches 1 after about
			// 2.5 s of frames.
			Color lerpedColor = Color.Lerp(whiteColor, redColor, tFade);
			Color lerpedColor2 = Color.Lerp(whiteColor, redColorAlpha0, tFade);
			background.GetComponent<SpriteRenderer>().color = lerpedColor;
			bgStars1.GetComponent<SpriteRenderer>().color = lerpedColor2;
			bgStars2.GetComponent<SpriteRenderer>().color = lerpedColor2;
			bgStars3.GetComponent<SpriteRenderer>().color = lerpedColor2;
			tFade += Time.deltaTime / fadeInDuration;
		}

		if (Input.GetMouseButtonDown(0)){
			UnityEngine.Debug.Log( "MOUSE CLICK 1000" );
			if (!wasClick){
				wasClick = true;
				warpOutTheScreen();
			}
			
			Ray ray = camera.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			if (Physics.Raycast(ray, out hit)){
			}
		}

	}

}
