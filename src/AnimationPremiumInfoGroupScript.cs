/*
 * Moves this object with HOTween: slideInGroup glides it to (toX, toY) in 0.3 seconds, and
 * slideOutGroup pushes it to x = 15 and then deactivates its parent, which slideInGroup does not
 * undo.
 */
using UnityEngine;
using Holoville.HOTween;


public class AnimationPremiumInfoGroupScript : MonoBehaviour {

	public float toX = -5.709368f;	
	public float toY = -0.08384323f;	
	
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void slideInGroup(){
		TweenParms parms = new TweenParms();
		parms.Prop("position", new Vector3(toX, toY, 0f));
		parms.Delay(0);
		
		HOTween.To(gameObject.transform, 0.3f, parms);
	}

	public void slideOutGroup(){
		TweenParms parms = new TweenParms();
		parms.Prop("position", new Vector3(15f, 0f, 0f));
		parms.Delay(0);
		parms.OnComplete(CloseTheGroup);
		
		HOTween.To(gameObject.transform, 0.3f, parms);
	}

	void CloseTheGroup(){
		transform.parent.gameObject.SetActive(false) ;
	}


}
