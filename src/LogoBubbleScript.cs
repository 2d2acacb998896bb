/*
 * Makes a logo bubble react to clicks or taps: when released over its own collider, it steps its
 * color from BLUE to RED to YELLOW to GREEN and back to BLUE, swaps the sprite, plays a pop
 * animation and, if sound is on, a random pop clip. Start takes the bubblesVisible list from the
 * parent LogoBubblesGroupScript, and becoming visible adds this transform to it.
 * GameSettingsScript.touchMode selects whether the mouse or a single touch is read.
 */
using UnityEngine;
using System.Collections.Generic;

public class LogoBubbleScript : MonoBehaviour {
	public Camera camera;
	public static int BLUE = 0;
	public static int RED = 1;
	public static int YELLOW = 2;
	public static int GREEN = 3;
	public Sprite spriteWhite;
	public Sprite spriteBlue;
	public AudioClip audioPop1;
	public AudioClip audioPop2;
	public AudioClip audioPop3;
	public AudioClip audioPop4;

	public int currentColor = BLUE;
	public int bubbleOrder;
	public LogoBubblesGroupScript logoBubblesGroupScript;
	private List<Transform> bubblesVisible;
	private Transform bubble;

	// Use this for initialization
	void Start () {
		// Assumes the parent carries a LogoBubblesGroupScript; the visible list and this bubble's
		// transform are cached here for OnBecameVisible.
		logoBubblesGroupScript = transform.parent.GetComponent<LogoBubblesGroupScript> ();
		bubblesVisible = logoBubblesGroupScript.bubblesVisible;
		bubble = transform;
	}

	void OnBecameVisible() {
		// A renderer can become visible many times, so the check keeps each bubble in the list at
		// most once.
		if (!bubblesVisible.Contains (bubble)) {
			bubblesVisible.Add (bubble);
		}
	}
	
	void OnBecameInvisible() {
	}
	
	// Update is called once per frame
	void Update () {
		if (!GameSettingsScript.touchMode) {
			if (Input.GetMouseButtonDown(0)) {
				handleEventStarted(Input.mousePosition);
			}
			
			if (Input.GetMouseButtonUp(0)) {
				handleEventEnded(Input.mousePosition);
			}
		} else {
			// Only single-finger input counts; with two or more touches, both the start and the
			// end of a touch are ignored.
			if (Input.touchCount == 1)
			{
				if (Input.GetTouch(0).phase == TouchPhase.Began) {
					handleEventStarted(Input.GetTouch(0).position);
				}
			}

			if (Input.touchCount == 1)
			{
				if (Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Canceled) {
					handleEventEnded(Input.GetTouch(0).position);
				}
			}
		}
	}

	void handleEventStarted(Vector3 eventPosition) {
		Ray ray = camera.ScreenPointToRay(eventPosition);
		RaycastHit2D hit = Physics2D.GetRayIntersection(ray, Mathf.Infinity);
		if (hit.collider != null && hit.collider.gameObject.GetInstanceID() == gameObject.GetInstanceID())
		{
		}
	}

	
	/// <summary>
	/// Moves currentColor one step around the cycle and sets the SpriteRenderer tint and sprite for
	/// the new color: the first three steps use the tinted white sprite, while the GREEN to BLUE
	/// step goes back to the blue sprite. The color is read from the hit object, which
	/// handleEventEnded has already matched to this one.
	/// </summary>
	void highlightBubble(RaycastHit2D hit) {
		
		if (hit.transform.GetComponent<LogoBubbleScript> ().currentColor == RED) {
			
			hit.transform.GetComponent<SpriteRenderer> ().color = new Color (255, 0.6f, 0.08235294f, 1);
			hit.transform.GetComponent<SpriteRenderer> ().sprite = spriteWhite;
			currentColor = YELLOW;
			Debug.Log ("change color of bubble RED -> YELLOW");
		} else if (hit.transform.GetComponent<LogoBubbleScript> ().currentColor == BLUE) {
			
			hit.transform.GetComponent<SpriteRenderer> ().color = new Color (255, 0, 0.5764706f, 1);
			hit.transform.GetComponent<SpriteRenderer> ().sprite = spriteWhite;
			currentColor = RED;
			Debug.Log ("change color of bubble BLUE -> RED");
		} else if (hit.transform.GetComponent<LogoBubbleScript> ().currentColor == YELLOW) {
			
			hit.transform.GetComponent<SpriteRenderer> ().color = new Color (0.77254903f, 245, 0.18431373f, 1);
			hit.transform.GetComponent<SpriteRenderer> ().sprite = spriteWhite;
			currentColor = GREEN;
			Debug.Log ("change color of bubble YELLOW -> GREEN");
		} else if (hit.transform.GetComponent<LogoBubbleScript> ().currentColor == GREEN) {
			
			hit.transform.GetComponent<SpriteRenderer> ().color = new Color (255, 255, 255, 1);
			hit.transform.GetComponent<SpriteRenderer> ().sprite = spriteBlue;
			currentColor = BLUE;
			Debug.Log ("change color of bubble GREEN -> BLUE");
		}

		// The pop animation plays on every tap, whatever the new color is.
		hit.transform.GetComponent<AnimationGlassBubbleScript>().animatePopNoDelay();



		
	}
	
	/// <summary>
	/// The bubble reacts on release, not on press: the ray from the release point must hit this
	/// object's own 2D collider, and since GetRayIntersection returns only the first collider along
	/// the ray, a collider in front of the bubble blocks it.
	/// </summary>
	void handleEventEnded(Vector3 eventPosition) {
		Ray ray = camera.ScreenPointToRay(eventPosition);
		RaycastHit2D hit = Physics2D.GetRayIntersection(ray, Mathf.Infinity);
		if (hit.collider != null && hit.collider.gameObject.GetInstanceID() == gameObject.GetInstanceID())
		{
			highlightBubble(hit);

			if(GameControllerScript.isSoundOn()){

				// Integer Random.Range excludes the upper bound, so sound is 0, 1, 2 or 3.
				int sound = Random.Range(0,4);
				
				// audioPop1 is the default, so the case where sound is 0 needs no assignment; each
				// of the four clips has a one in four chance.
				AudioClip audioClipToForcePlay = audioPop1;
				if(sound == 0){
				} else if(sound == 1){
					audioClipToForcePlay = audioPop2;					
				} else if(sound == 2){
					audioClipToForcePlay = audioPop3;
				} else if(sound == 3){
					audioClipToForcePlay = audioPop4;
				}

				// audio is the legacy shortcut to this object's AudioSource; setting the clip and
				// calling Play cuts off any pop that is still sounding.
				audio.clip = audioClipToForcePlay;
				audio.Play();
			}
		}
	}
}
