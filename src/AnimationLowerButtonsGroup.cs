using UnityEngine;
using Holoville.HOTween;

public class AnimationLowerButtonsGroup : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
		TweenParms parms = new TweenParms();
		// A fixed world target; it ignores screen aspect.
		parms.Prop("position", new Vector3(0.6099072f, 0.4101238f, 0.0f)); 
		parms.Ease(EaseType.EaseOutSine); 
		parms.Delay (1.0f);
		
		HOTween.To(transform, 2f, parms);
	}

	// Update is called once per frame
	void Update () {
	
	}
}
