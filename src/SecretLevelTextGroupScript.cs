using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using Holoville.HOTween;

/// <summary>
/// This class handles the secret level game text group
/// </summary>
public class SecretLevelTextGroupScript : MonoBehaviour
{
	/// <summary>
	/// The NyanCat cheat text code transform
	/// </summary>
	public Transform secretNyanCatCode;
	
	/// <summary>
	/// The SlowMotionCode cheat text code transform
	/// </summary>
	public Transform secretSlowMotionCode;
	
	/// <summary>
	/// The GrowHubble cheat text code transform
	/// </summary>
	public Transform secretGrowHubbleCode;
	
	/// <summary>
	/// The Matrix button script
	/// </summary>
	MatrixButtonScript matrixButtonScript;
	
	// Use this for initialization
	void Start ()
	{
		//Init the secret level shown flag
		bool secretLevelShown = false;

		// An object named BtnMatrix carrying MatrixButtonScript must exist, or this line throws
		// and the group never sets up.
		matrixButtonScript = GameObject.Find ("BtnMatrix").GetComponent<MatrixButtonScript> ();
		
		// Each mode is checked on its own. If several are on, the later text wins, several codes
		// show, and several close coroutines run.
		if (GameControllerScript.isScaleUpMode()) {
			//slide in the text
			slideInNoEasing ();

			//Set text
			setText ("SECRET LEVEL : BALOON", "SPIN HUBBLE, PUMP HIM BIG!");

			//Set cheat code visibility
			secretGrowHubbleCode.gameObject.SetActive (true);
			
			// Close all after 3 sec
			StartCoroutine (CloseTheGroup ());
		
			// Set object active
			gameObject.SetActive (true);
			secretLevelShown = true;
		}
		
		if (GameControllerScript.isSlowMotionMode()) {
			//slide in the text
			slideInNoEasing ();

			//Set text
			setText ("SECRET LEVEL : INFINITE TIME WARP", "FLY 1500 LIGHT YEARS!");
			
			//Set cheat code visibility
			secretSlowMotionCode.gameObject.SetActive (true);
			
			// Close all after 3 sec
			StartCoroutine (CloseTheGroup ());
		
			// Set object active
			gameObject.SetActive (true);			
			secretLevelShown = true;
		}
		
		if (GameControllerScript.isNyanCatMode()) {
			//slide in the text
			slideInNoEasing ();

			//Set text
			setText ("SECRET LEVEL : NYAN CAT TALES", "JUMP: 40 HIGH, 80 LONG!");
			
			//Set cheat code visibility
			secretNyanCatCode.gameObject.SetActive (true);
			
			// Close all after 3 sec
			StartCoroutine (CloseTheGroup ());
		
			// Set object active
			gameObject.SetActive (true);			
			secretLevelShown = true;
		}
		// With no secret mode active the group stays hidden for the scene.
		if (!secretLevelShown) {
			// Set object not active
			gameObject.SetActive (false);
		}
	}
	
	/// <summary>
	/// Slides the in.
	/// </summary>
	public void slideInNoEasing ()
	{
		// The tween parameters.
		TweenParms tweenParms;
		
		// Set the tween parametrs
		tweenParms = new TweenParms ();
		// The target x depends on this correction. A correction of 0.5 gives -3.719779 + 1.0 =
		// -2.719779, and 2 gives -3.719779 - 0.5 = -4.219779.
		float deltaCorrection = matrixButtonScript.calculateDeltaX ();
		if (deltaCorrection < 0.0f) {
			tweenParms.Prop ("position", new Vector3 (-3.719779f + Mathf.Abs (deltaCorrection - 1.5f), -3.945936f, 9f));
		} else if (deltaCorrection < 1.0f) {
			tweenParms.Prop ("position", new Vector3 (-3.719779f + Mathf.Abs (deltaCorrection - 1.5f), -3.945936f, 9f));		
		} else {
			tweenParms.Prop ("position", new Vector3 (-3.719779f - Mathf.Abs (deltaCorrection - 1.5f), -3.945936f, 9f));
		}
		// Despite the method name, the slide-in eases out with a cubic curve over one second.
		tweenParms.Ease (EaseType.EaseOutCubic);
		tweenParms.Delay (0);
	
		// Run the tween
		HOTween.To (gameObject.transform, 1f, tweenParms);
	}
	
	/// <summary>
	/// Slides the out.
	/// </summary>
	public void slideOut ()
	{
		// The tween parameters.
		TweenParms tweenParms;
		
		// Set the tween parametrs
		tweenParms = new TweenParms ();
		// Sliding out keeps x and pushes z from 9 to 30.
		tweenParms.Prop ("position", new Vector3 (transform.position.x, -3.945936f, 30f));
		tweenParms.Delay (0);
		// The group is deactivated only when the tween finishes, so the exit animation stays
		// visible.
		tweenParms.OnComplete (deactivateGroup);
		
		// Run the tween
		HOTween.To (gameObject.transform, 1f, tweenParms);
		
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	/// <summary>
	/// Sets the text labels and text mash to the labels
	/// </summary>
	/// <param name="title">Title.</param>
	/// <param name="text">Text.</param>
	void setText (string title, string text)
	{
		// Objects tagged SecretLevelTitleText and SecretLevelText with a TextMesh must exist, or
		// these lines throw.
		GameObject.FindGameObjectWithTag ("SecretLevelTitleText").GetComponent<TextMesh> ().text = title;
		GameObject.FindGameObjectWithTag ("SecretLevelText").GetComponent<TextMesh> ().text = text;
	}
	
	/// <summary>
	/// Deactivates the group game object.
	/// </summary>
	void deactivateGroup ()
	{
		// Set object not active
		gameObject.SetActive (false);
	}
	
	/// <summary>
	/// Waits before to call slideOut()
	/// </summary>
	/// <returns>The the group.</returns>
	IEnumerator CloseTheGroup ()
	{
		// Start up the stopwatch
		System.Diagnostics.Stopwatch pressedTime = new System.Diagnostics.Stopwatch ();
		// The 3000 ms wait runs on real time, independent of Time.timeScale.
		pressedTime.Start ();
		
		//wait for a delay
		while (pressedTime.ElapsedMilliseconds < 3000) {
			yield return null;
		}
		//Start the slide animation 
		slideOut ();
		
		pressedTime.Stop ();
	}
}
