/*
 * On Start, tweens this text to a fixed offset from its parent with an overshooting EaseOutBack
 * after tweenDelay.
 */
using UnityEngine;
using Holoville.HOTween;

public class AnimationHubbleTextScript : MonoBehaviour {

	public float tweenDelay = 0.5f;
	public float tweenTime = 1.0f;

	// Use this for initialization
	void Start()
	{
		TweenParms parms = new TweenParms();
		// The target is taken from the parent's position at Start only. z is set to 0 in world
		// space.
		parms.Prop("position", new Vector3(-1.207991f + transform.parent.position.x, -0.5032368f + transform.parent.position.y, 0.0f));
		parms.Ease(EaseType.EaseOutBack); 
		parms.Delay (tweenDelay);
		
		HOTween.To(transform, tweenTime, parms);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
