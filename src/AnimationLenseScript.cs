/*
 * Measures the camera's left and right world edges and slides this lens in from one side. The left
 * lens passes the measured edge to the sound, fanpage and background buttons so they align to it.
 * animateOut moves it relative to the assigned camera.
 */
using UnityEngine;
using Holoville.HOTween;

public class AnimationLenseScript : MonoBehaviour 
{
	
	public Camera camera;
	public bool left;
	public bool right;
	private LeftGroupMainMenuScript leftGroupMainMenuScript;

	public float leftBorder;
	public float rightBorder;
	public float dist;

	public SoundButtonScript soundButtonScript;
	public FacebookFanpageButtonScript facebookFanpageButtonScript;
	public AnimationBtnHighPodkladka animationBtnHighPodkladka;

	public float toX = -5.709368f;
	public float toY = -0.08384323f;

	public bool startOnAwake = true;
	
	// Use this for initialization
	void Start ()
	{
		GameControllerScript.saveIsIpad (0);
		// The borders must be computed before the left branch below calls the other buttons'
		// positionItself, since they read leftBorder.
		positionItself ();
		UnityEngine.Debug.Log ("ASPECT RATIO: "+Camera.main.aspect);
		if (GameControllerScript.isIpad ()) 
		{
			gameObject.SetActive(false);
		}

		if (left) 
		{
			// Sets the resting x 2.5 units inside the screen edge. The right lens uses the mirror
			// of this.
			toX = leftBorder + 2.5f;
			soundButtonScript.positionItself();
			facebookFanpageButtonScript.positionItself();
			animationBtnHighPodkladka.positionItself();
		}

		if (right)
		{
			toX = rightBorder - 2.5f;
		}

		if (startOnAwake) {

			TweenParms parms = new TweenParms ();
			parms.Prop ("position", new Vector3 (toX, toY, 0.0f)); 
			parms.Delay (0.0f);
		
			HOTween.To (transform, 1f, parms);
		}
	}

	private void positionItself()
	{
		// The x offset from the main camera is used as the viewport depth when converting viewport
		// x = 0 and x = 1 to world x.
		dist = (transform.position - Camera.main.transform.position).x;
		leftBorder = Camera.main.ViewportToWorldPoint (new Vector3 (0, 0, dist)).x;
		rightBorder = Camera.main.ViewportToWorldPoint (new Vector3 (1, 0, dist)).x;
	}
	
	public void animateOut()
	{
		TweenParms parms = new TweenParms();
		// The target is offset from the assigned camera's x, not from Camera.main, and moves over
		// 2 s.
		parms.Prop("position", new Vector3(camera.transform.position.x+toX, toY, 0.0f)); 
		parms.Delay (0.0f);
		
		HOTween.To(transform, 2f, parms);
	}
	
	// Update is called once per frame
	void Update ()
	{}
}
