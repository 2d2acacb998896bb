/*
 * Slides this button background to a spot beside the left screen edge, which AnimationLenseScript
 * measures. The lens calls positionItself only after it has computed leftBorder.
 */
using UnityEngine;
using Holoville.HOTween;

public class AnimationBtnHighPodkladka : MonoBehaviour {

	public AnimationLenseScript animationLenseScript;

	public float toX = -10.27994f;
	public float toY = -0.8825358f;

	// Use this for initialization
	void Start ()
	{}

	public void positionItself()
	{
		if (GameControllerScript.isIpad ()) 
		{
			TweenParms parms = new TweenParms();
			// iPad places it 3.2 units from the edge and other devices 2.2 units, each after a 1 s
			// delay and over 1 s.
			parms.Prop("position", new Vector3(animationLenseScript.leftBorder-3.2f, toY, 0.0f)); 
			parms.Delay (1.0f);
			HOTween.To(transform, 1f, parms);
		}
		else
		{
			TweenParms parms = new TweenParms();
			parms.Prop("position", new Vector3(animationLenseScript.leftBorder-2.2f, toY, 0.0f)); 
			parms.Delay (1.0f);
			HOTween.To(transform, 1f, parms);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
