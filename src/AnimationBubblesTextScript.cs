/*
 * On Start, tweens this text to a fixed offset from its parent with an overshooting EaseOutBack
 * after tweenDelay.
 */
using UnityEngine;
using Holoville.HOTween;

public class AnimationBubblesTextScript : MonoBehaviour {

	public float tweenDelay = 0.9f;
	public float tweenTime = 1f;

	// Use this for initialization
	void Start()
	{
		TweenParms parms = new TweenParms();
		// The target is computed once from the parent's position at Start, so later parent moves
		// do not change it. z is set to 0 in world space.
		parms.Prop("position", new Vector3(-1.211248f + transform.parent.position.x, -0.5215865f + transform.parent.position.y, 0.0f));
		parms.Ease(EaseType.EaseOutBack); 
		parms.Delay (tweenDelay);
		
		HOTween.To(transform, tweenTime, parms);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
