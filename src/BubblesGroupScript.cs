/*
 * Chooses which child bubble the "Player"-tagged hubble should hit next, highlights it, and
 * launches it upward on a click or touch. Update refreshes the selection at most once per
 * bubblesWaitTime through the Wait coroutine and turns input into the shootBubble flag.
 * FixedUpdate consumes that flag, so the upward force is added during a physics step. The
 * selectors score each bubble in bubblesVisible by squared distance to the hubble, filter by the
 * hubble's horizontal direction and skip flying bubbles. Projectile helpers work from launch data
 * copied from HubbleScriptC to compute the hubble's arc, its predicted ground hit and whether a
 * bubble can still rise in time.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class BubblesGroupScript : MonoBehaviour {
	
	/// <summary>
	/// Converts a world-space Bounds to a screen rectangle. Both sampled corners lie on the bottom
	/// edge (min.y) at z 0, so callers in this class read only x and width. y is flipped with
	/// Screen.height to a top-left origin.
	/// </summary>
	public static class BoundsExtensions
	{
		public static Rect ToScreenSpace(Bounds bounds, Camera camera)
		{
			Vector3 min = camera.WorldToScreenPoint(new Vector3(bounds.min.x,bounds.min.y,0));
			Vector3 max = camera.WorldToScreenPoint(new Vector3(bounds.max.x,bounds.min.y,0));
			
			return new Rect(min.x, Screen.height - min.y, max.x - min.x, min.y - max.y);
		}
	}
	
	/// <summary>
	/// Four pop clips; shootBubbleUp picks one at random for each launch.
	/// </summary>
	public AudioClip audioPop1;
	public AudioClip audioPop2;
	public AudioClip audioPop3;
	public AudioClip audioPop4;
		
	public MatrixButtonScript matrixButtonScript;
	
	public Sprite spriteSelected;
	public Sprite spriteNormal;

	/// <summary>
	/// Seconds between selection refreshes in Update; the Wait coroutine re-arms the refresh after
	/// this delay.
	/// </summary>
	public float bubblesWaitTime = .2f;
	/// <summary>
	/// Delay after which WaitSwitcher clears isMatrix.
	/// </summary>
	public float matrixSwitchTime = 5f;
	public GameObject hubble;
	/// <summary>
	/// Every child transform in hierarchy order, filled once in Start; only element 0 is read, as
	/// the fallback selection.
	/// </summary>
	public Transform[] bubbles;
	/// <summary>
	/// Candidates searched by every selector. shootBubbleUp only launches a bubble that is in this
	/// list, and its order defines the "next" bubble in FindClosestBubble.
	/// </summary>
	public List<Transform> bubblesVisible = new List<Transform>();
	public Transform closestBubble;
	public Transform previousClosestBubble;
	public GameControllerScript gameControllerScript;
	public Camera camera;
	/// <summary>
	/// True while a Wait coroutine is pending, so Update starts at most one refresh per
	/// bubblesWaitTime.
	/// </summary>
	private bool isWaiting;
	private bool isMatrix;
	private TextMesh distanceText;
	public Transform podloga;
	private bool isFurtherBubbleSelected;
	private Vector3 predictedGroundHit;
	public Camera cameraHUD;
	private Transform lastShotBubble;

	/// <summary>
	/// Launch data of the hubble's current arc, copied from HubbleScriptC by setHubbleData and read
	/// by the path and timing calculations.
	/// </summary>
	private float lastAngle;
	private Vector3 lastVInit;
	private Vector3 lastPosition;
	private float lastHubbleTimestamp;
	private HubbleScriptC hubbleScript;
	/// <summary>
	/// Seconds after launch at which the hubble's x reaches the far side of the target bubble; set
	/// by calculateBubbleHeight.
	/// </summary>
	private float timeHubbleIntersectWithBubblesX;
	/// <summary>
	/// Seconds the bubble needs to rise to the hubble's bottom height, as solved by SolveQuadratic.
	/// </summary>
	private float timeBubbleReachesHubble;
	private LineRenderer lineRendererHubble;

	private bool isSoundOn = true;
	/// <summary>
	/// Multiplier on the launch force: 1 normally, or the controller's factor in the secret mode.
	/// </summary>
	private float secretLevelForceFactor = 1;

	/// <summary>
	/// Result of shouldSelectNextBubble. When set, fast forward motion makes FindClosestBubble skip
	/// to the following visible bubble.
	/// </summary>
	private bool selectNextBubble;
	// Use this for initialization
	void Start () {
		isSoundOn = GameControllerScript.isSoundOn ();
		hubble = GameObject.FindGameObjectWithTag ("Player");
		hubbleScript = hubble.GetComponent ("HubbleScriptC") as HubbleScriptC;
		lineRendererHubble = this.gameObject.GetComponent<LineRenderer> ();
		bubbles = new Transform[transform.childCount];
		// check if secret mode is on
		if (GameControllerScript.isNyanCatMode ()) {
			secretLevelForceFactor = GameControllerScript.nyanCatModeForceFactor;
		}
		int i = 0;
		foreach( Transform bubble in transform ) {
			bubbles[i] = bubble;
			i++;
		}
		distanceText = GameObject.FindGameObjectWithTag("Distance").GetComponent<TextMesh>();
		closestBubble = FindClosestBubble(false);
		previousClosestBubble = closestBubble;
		predictedGroundHit = new Vector3 (0, 0, 0);
		lastShotBubble = closestBubble;

		// closestBubble must already be set here. Radii are read from that bubble and the hubble,
		// and FindClosestBubbleNew applies this one bubbleRadius to every bubble.
		bubbleRadius = (closestBubble.transform.collider2D as CircleCollider2D).radius;
		hubbleRadius = (hubble.transform.collider2D as CircleCollider2D).radius;
     	}
	private float bubbleRadius, hubbleRadius;
	void Update()
	{
		// Refreshes the highlighted target once per wait period. It is skipped while a shot is
		// pending, so FixedUpdate launches the bubble that was highlighted when the input arrived.
		if(!isWaiting)
		{
			isWaiting = true;

			if(!shootBubble) {
				closestBubble = FindClosestBubbleNew (false);
			}
			executeWait();
		}

		// Mouse and touch are exclusive, chosen by GameSettingsScript.touchMode; each press or
		// touch that begins this frame requests a shot.
		if (!GameSettingsScript.touchMode) {
			if (Input.GetMouseButtonDown (0)) {
				handleEventStarted(Input.mousePosition);
			}
		} else {
			int length = Input.touchCount;
			for (int i = 0; i < length; i++) {
				Touch touch = Input.GetTouch(i);
				if (touch.phase == TouchPhase.Began) {
					handleEventStarted (touch.position);
				}
			}
		}
	}

	/// <summary>
	/// Raycasts through the HUD camera with 3D physics. A hit on one of the three named buttons
	/// never shoots; any other hit, or no hit, shoots unless the game is paused. Several touches in
	/// one frame set the same flag, so only one shot results.
	/// </summary>
	void handleEventStarted(Vector3 eventPosition){
			Ray ray = cameraHUD.ScreenPointToRay (eventPosition);
			RaycastHit hit;
			if (Physics.Raycast(ray, out hit)) {
				if (!hit.collider.name.Equals("BtnMatrix") && !hit.collider.name.Equals("BtnRestart") 
				    && !hit.collider.name.Equals("BtnPause") && !gameControllerScript.isGamePaused) {
					shootBubble = true;
				}
			} else {
				if(!gameControllerScript.isGamePaused) {
					shootBubble = true;
				}
			}
	}

	/// <summary>
	/// Set from input in Update and cleared in FixedUpdate, so the force is applied inside a
	/// physics step.
	/// </summary>
	private bool shootBubble = false;
	void FixedUpdate ()
	{
		if (shootBubble) {
			// After a successful launch the target is reselected at once, because the launched
			// bubble is now flying and gets skipped. The flag is cleared even when the launch was
			// refused.
			if(shootBubbleUp()) {
				closestBubble = FindClosestBubbleNew(false);
			}
			shootBubble = false;
		}
	}

	private void debugHubbleAndBubbles() {
	}

	/// <summary>
	/// The starting candidate is the current target, or the first child if there is none. Because
	/// the distance starts at infinity, that candidate is returned unchanged when no visible bubble
	/// qualifies.
	/// </summary>
	private Transform FindClosestBubbleNew(bool debug) {
		float closestDistanceSqr = Mathf.Infinity;

		Transform closestBubbleLocal = bubbles [0];
		if (closestBubble != null) {
			closestBubbleLocal = closestBubble;
		}

		int i = 0;
		debugHubbleAndBubbles();
		// search closest object in front
		foreach (Transform bubble in bubblesVisible) {
			Vector3 diff = (bubble.transform.position - hubble.transform.position);
			float currentDistance = diff.sqrMagnitude;
			// Direction comes from the sign of horizontal velocity; zero counts as moving right.
			bool hubbleFacingFront = hubble.rigidbody2D.velocity.x >= 0;
		
			bool overlapSelected = false;

			// The overlap test keeps bubbles whose center is less than 2 * hubbleRadius from the
			// hubble in x, since both sides use hubbleRadius. With hubbleRadius 0.5 and the hubble
			// at x 3, a bubble at 2.2 (gap 0.8) passes and one at 1.9 does not.
			if(currentDistance < closestDistanceSqr) {
				if(hubble.transform.position.x + hubbleRadius > bubble.position.x - hubbleRadius) {
					if(hubble.transform.position.x - hubbleRadius < bubble.position.x + hubbleRadius) {
						if(!bubble.GetComponent<BubblesController>().isFlying) {
							closestBubbleLocal = bubble;				
							closestDistanceSqr = currentDistance;
							overlapSelected = true;
						}
					}
				}
			}

			// Otherwise, moving right keeps bubbles whose center is at most hubbleRadius +
			// bubbleRadius left of the hubble. Moving left keeps bubbles at most 2 * bubbleRadius
			// right of it. Flying bubbles are never chosen.
			if(!overlapSelected) {
				if (hubbleFacingFront) {
					if (currentDistance < closestDistanceSqr) {
						if(hubble.transform.position.x <= bubble.position.x + hubbleRadius + bubbleRadius) {
							if(!bubble.GetComponent<BubblesController>().isFlying) {
								closestBubbleLocal = bubble;
								closestDistanceSqr = currentDistance;
								isFurtherBubbleSelected = false;
							}
						}
					}
				} else {
					if (currentDistance < closestDistanceSqr) {
						if (hubble.transform.position.x >= bubble.position.x - bubbleRadius*2) {
							if(!bubble.GetComponent<BubblesController>().isFlying) {
								closestBubbleLocal=bubble;
								closestDistanceSqr=currentDistance;
							}
						}
					}
				}
			}
			i++;
		}
        	
		// Highlighting happens here, so every call also recolors all visible bubbles.
		if (closestBubbleLocal != null) {
			highlightClosest(closestBubbleLocal);
			return closestBubbleLocal;
		} else {
			return null;
		}
		
	}

	/// <summary>
	/// Applies the same direction filter as FindClosestBubbleNew, without the overlap test. It
	/// measures on screen rectangles from the camera field instead of world radii and compares only
	/// rect x and width.
	/// </summary>
	private Transform FindClosestBubbleCopy(bool debug) {
		float closestDistanceSqr = Mathf.Infinity;
		
		Transform closestBubbleLocal = bubbles[0];
		
		int i = 0;
		// search closest object in front
		foreach (Transform bubble in bubblesVisible) {
			Vector3 diff = (bubble.transform.position - hubble.transform.position);
			float currentDistance = diff.sqrMagnitude;
			bool hubbleFacingFront = hubble.rigidbody2D.velocity.x >= 0;
			Rect hubbleRect = BoundsExtensions.ToScreenSpace(hubble.renderer.bounds, camera);
			Rect bubbleRect = BoundsExtensions.ToScreenSpace(bubble.renderer.bounds, camera);
			if (hubbleFacingFront) {
				if (currentDistance < closestDistanceSqr) {
					if(hubbleRect.x <= bubbleRect.x + hubbleRect.width/2 + bubbleRect.width/2) {
						if(!bubble.GetComponent<BubblesController>().isFlying) {
							closestBubbleLocal = bubble;

							closestDistanceSqr = currentDistance;
							isFurtherBubbleSelected = false;
						}
					}
				}
			} else {
				if (currentDistance < closestDistanceSqr) {
					if (hubbleRect.x >= bubbleRect.x - bubbleRect.width) {
						if(!bubble.GetComponent<BubblesController>().isFlying) {
							closestBubbleLocal=bubble;
							closestDistanceSqr=currentDistance;
						}
					}
				}
			}
			i++;
		}
		
		if (closestBubbleLocal != null) {
			highlightClosest(closestBubbleLocal);
			return closestBubbleLocal;
		} else {
			return null;
		}
		
	}

	/// <summary>
	/// Copies launch data once per collision reported by HubbleScriptC: the flag is cleared here,
	/// and true tells the caller fresh data arrived.
	/// </summary>
	private bool setHubbleData() {
		if (hubbleScript.isAfterCollision) {
			hubbleScript.isAfterCollision = false;
			lastAngle = hubbleScript.lastAngle;
			lastVInit = hubbleScript.lastVInit;
			lastPosition = hubbleScript.lastPosition;
			lastHubbleTimestamp = hubbleScript.lastHubbleTimestamp;
			return true;
		} else {
			return false;
		}
	}

	/// <summary>
	/// Draws the hubble's arc from lastPosition with velocity lastVInit, sampled every 0.1 s until
	/// it returns to launch height at t = 2 * vy / g. g is the magnitude of Physics.gravity. For vy
	/// 4.9 and g 9.81, t is about 0.999 and 10 vertices cover i = 0 to 0.9.
	/// </summary>
	private void calculateAndRenderHubblePath() {
		this.lineRendererHubble.renderer.enabled = true;

		this.lineRendererHubble.SetVertexCount (0);
		
		float gravityFactor = Physics.gravity.magnitude;
		
		//t = (2 * v0 * sin(φ)) / g
		//equation of ball's flight y = v0 * t * sin(φ) - (g * t * t / 2)
		//x = v0 * t * cos(φ)
		float t_flight = 2f * lastVInit.y / gravityFactor;
		
		
		int k = 0;
		float vertexFixedTime = 0.1f;
		int numberOfVertexs = (int)Mathf.Round (t_flight / vertexFixedTime);

		this.lineRendererHubble.SetVertexCount (numberOfVertexs);
		// start ponint i=0, end point i=t_flight, iterator i+= 0.1 fixed length on each trajectory line
		for (float i=0f; i<=t_flight; i+=vertexFixedTime) {
			float x = lastVInit.x * i;
			x += lastPosition.x;
			float y = lastVInit.y * i - gravityFactor * i * i / 2f;
			y += lastPosition.y;
			Vector3 pos = new Vector3 (x, y, 0);
			// Accumulating 0.1 in floats can yield one more sample than the rounded count, so
			// positions past the vertex count are dropped.
			if (k < numberOfVertexs)
				this.lineRendererHubble.SetPosition (k, pos);
			k++;
		}
	}

	/// <summary>
	/// Finds when the hubble reaches the bubble's far edge, using bubble x plus both radii divided
	/// by horizontal launch speed. It then takes the hubble's bottom height at that moment and how
	/// long the bubble needs to rise that far, and stores in selectNextBubble whether it is already
	/// too late.
	/// </summary>
	private void calculateBubbleHeight(Transform bubble) {
		float gravityFactor = Physics.gravity.magnitude;
		
		//t= −v0/a−sqrt(v02−2as/a);a=t2g/2+v0t;
		
		timeHubbleIntersectWithBubblesX = (bubble.position.x + (bubble.transform.collider2D as CircleCollider2D).radius + (hubble.transform.collider2D as CircleCollider2D).radius - lastPosition.x) / lastVInit.x;
		// Zero horizontal speed gives an infinite or NaN time. The collision flag is then set
		// again, so the launch data counts as unread and nothing is stored.
		if (float.IsInfinity(timeHubbleIntersectWithBubblesX) || float.IsNaN(timeHubbleIntersectWithBubblesX)) {
			hubbleScript.isAfterCollision = true;	
			return;
		}
		float hubbleBottomYAtHit = lastVInit.y * timeHubbleIntersectWithBubblesX - gravityFactor * timeHubbleIntersectWithBubblesX * timeHubbleIntersectWithBubblesX / 2 - (hubble.transform.collider2D as CircleCollider2D).radius;
		hubbleBottomYAtHit += lastPosition.y;
		float initialBubbleForce = bubble.transform.GetComponentInChildren<BubblesController> ().initForce / bubble.rigidbody2D.mass;

		// Velocity gained by applying initForce / mass for one fixed step, used as the bubble's
		// starting speed.
		float initialDeltaBubbleVelocityY = initialBubbleForce * Time.fixedDeltaTime;

		Vector3 forwardBubble = new Vector3 (bubble.position.x, hubbleBottomYAtHit, bubble.position.z);

		float distanceForwardBubble = (forwardBubble - bubble.transform.position).magnitude;
		timeBubbleReachesHubble = 0;
		// Solves d = v * t + g * t^2 / 2 for t, rewritten as g t^2 + 2 v t - 2 d = 0; a negative
		// discriminant leaves NaN.
		SolveQuadratic (gravityFactor, 2 * initialDeltaBubbleVelocityY, -2 * distanceForwardBubble, out timeBubbleReachesHubble);

		selectNextBubble = shouldSelectNextBubble();
	}

	/// <summary>
	/// True once the time since the hubble's last launch exceeds its time to reach the bubble minus
	/// the bubble's rise time. With 1.2 s to reach and 0.5 s to rise, the bubble must go by 0.7 s,
	/// so 0.8 s elapsed returns true. A NaN operand makes the comparison false.
	/// </summary>
	public bool shouldSelectNextBubble() {

		float deltaTimeHubbleBubbleMoves = Time.timeSinceLevelLoad - lastHubbleTimestamp;
		if (deltaTimeHubbleBubbleMoves > timeHubbleIntersectWithBubblesX - timeBubbleReachesHubble) {
			return true;
		}
		return false;
	}


	/// <summary>
	/// Returns one root via q = -0.5 (b + sign(b) sqrt(d)) and x = c / q, which avoids subtracting
	/// nearly equal numbers; a enters only through d. For a 9.81, b 2, c -2: d is 82.48, q is
	/// -5.541 and x is 0.361. When b is 0, Math.Sign gives 0 and q is 0.
	/// </summary>
	public static void SolveQuadratic(float a, float b, float c, out float x1) {
		
		float d = (b * b) - (4 * a * c);
		if (d < 0)
		{
			x1 = float.NaN;
		}
		else
		{
			float q = (float)(-0.5 * (b + Math.Sign(b) * Math.Sqrt(d)));
			x1 = c / q;
		}
	}
	
	private void calculateBubbleHeightOld(Transform bubble) {

		float gravityFactor = Physics.gravity.magnitude;
		// s = v0xt + (1/2)*a*t2
		// y=x*tanα - g*x2/(2*v02*cos2α)
		float s_a = bubble.position.x - hubble.transform.position.x;
		float t = s_a / hubble.transform.rigidbody2D.velocity.x;
			
		t = Math.Abs(t);

		float initialBubbleForce = bubble.transform.GetComponentInChildren<BubblesController> ().initForce / bubble.rigidbody2D.mass;

		float initialDeltaBubbleVelocityY = initialBubbleForce * Time.fixedDeltaTime;

		float bubbleHeightIntersectingDistance = initialDeltaBubbleVelocityY * initialDeltaBubbleVelocityY / (2 * gravityFactor); 
		
		int direction = 1;
		if (hubble.transform.rigidbody2D.velocity.y < 0) {
			direction = -1;
		}

		float hubbleDistanceTraveledByY = direction * gravityFactor * (t * t) / 2;
		hubbleDistanceTraveledByY = Math.Abs(hubbleDistanceTraveledByY);

		float y = Math.Abs(bubble.position.y - hubble.transform.position.y);

		float b = y - hubbleDistanceTraveledByY;

		//t= −v0/a−sqrt(v02−2as/a);a=t2g/2+v0t;
		float time = 0;
		SolveQuadratic(gravityFactor, 2 * initialDeltaBubbleVelocityY, 2 * y, out time);
		time = Math.Abs(time);
		
		Rect hubbleRect = BoundsExtensions.ToScreenSpace(hubble.renderer.bounds, camera);
		Rect bubbleRect = BoundsExtensions.ToScreenSpace(bubble.renderer.bounds, camera);
		if (t > time) {
		}
	}
	/// <summary>
	/// Uses Camera.main rather than the camera field; the input's z sets the distance in front of
	/// that camera.
	/// </summary>
	private Vector3 ScreenToWorld(Vector3 cord){
		cord = Camera.main.ScreenToWorldPoint(cord);
		return cord;
	}
	
	//y - bottom object y coordinate, initialPositionController = the initial point from where was the ball pushed
	// g - gravity factor = 9.81, initialPositionController.y - ball.y is the height of the trajectory
	private void predictGroundHit ()
	{
		// Finds when the hubble's bottom reaches the ground's y, taking the later root of g t^2 /
		// 2 - vy t + y = 0. Here y is ground minus hubble bottom, negative while above it. With vy
		// 0 and the bottom 4.905 above ground, t = sqrt(2 * 4.905 / 9.81) = 1 s. The hit x starts
		// from the hubble's left edge, and a negative root argument gives NaN.
		float t_hit;
		//vertical distance
		float y = podloga.position.y - (hubble.transform.position.y - (hubble.transform.collider2D as CircleCollider2D).radius);
		
		float gravityFactor = Physics.gravity.magnitude;
		float yVelocity = hubble.transform.rigidbody2D.velocity.y;
		
		//solve t for formula  y = at + (g * t * t/2)
		t_hit = yVelocity / gravityFactor + Mathf.Sqrt(yVelocity * yVelocity / (gravityFactor * gravityFactor) - 2 * y / gravityFactor);
		
		float distanceX = (hubble.transform.position.x - (hubble.transform.collider2D as CircleCollider2D).radius) + hubble.transform.rigidbody2D.velocity.x * t_hit;
		
		predictedGroundHit.x = distanceX;
		predictedGroundHit.y = podloga.position.y;
		predictedGroundHit.z = 0f;
	}

	/// <summary>
	/// Returns false without launching when the current target is already flying or is not in
	/// bubblesVisible; FixedUpdate then keeps the selection as it is.
	/// </summary>
	private bool shootBubbleUp() {
		float timeScale = Time.timeScale;


		
		BubblesController bubbleController = closestBubble.gameObject.GetComponent<BubblesController>();
		if (bubbleController.isFlying) {
			return false;
		}

		if (!bubblesVisible.Contains(closestBubble)) {
			return false;
		}

		// Marking the bubble as flying before adding force removes it from every selector's
		// candidates.
		bubbleController.isFlying = true;


		bubbleController.shootUp = true;
		bubbleController.animateBubbleUpScale ();
		// The force is initForce times the secret-mode factor divided by Time.timeScale, so at a
		// time scale of 0.5 the bubble is pushed twice as hard.
		closestBubble.rigidbody2D.AddForce (new Vector2(0,1) * (bubbleController.initForce * secretLevelForceFactor) / timeScale);



		debugHubbleAndBubbles ();

		if (isSoundOn) {
			// Random.Range with int arguments excludes the upper bound, so 0 to 3 each map to one
			// clip.
			int soundInt = UnityEngine.Random.Range(0,4);
			AudioClip soundClip = audioPop1;
			switch (soundInt) {
			case 0:
				break;
			case 1:
				soundClip = audioPop2;
				break;
			case 2:
				soundClip = audioPop3;
				break;
			case 3:
				soundClip = audioPop4;
				break;
			default:
				break;
			}
			// Pop sounds play at half pitch while the matrix button reports matrix mode.
			if (matrixButtonScript.isMatrix) {
				audio.pitch = .5f;
			} else {
				audio.pitch = 1f;
			}
			audio.clip = soundClip;
			audio.Play ();
		}
		return true;
	}
	/// <summary>
	/// Starts a timer that clears isMatrix after matrixSwitchTime seconds.
	/// </summary>
	private void executeWaitMatrixModeSwitcher()
	{
		StartCoroutine(WaitSwitcher(matrixSwitchTime));
	}
	
	private void executeWait()
	{
		StartCoroutine(Wait(bubblesWaitTime));
	}
	
	private IEnumerator WaitSwitcher(float seconds) 
	{
		yield return new WaitForSeconds(seconds);
		isMatrix = false;
	}
	
	/// <summary>
	/// Clearing isWaiting lets the next Update start another selection refresh and another wait.
	/// </summary>
	private IEnumerator Wait(float seconds) 
	{
		yield return new WaitForSeconds(seconds);
		isWaiting = false;
	}
	
	/// <summary>
	/// Used at start and when speed matters. When moving right faster than 13 with selectNextBubble
	/// set, the entry after closestBubble in bubblesVisible becomes the target and the current one
	/// is marked dead. Otherwise screen-rect tests, as in FindClosestBubbleCopy, pick the nearest
	/// bubble, and the fast path also skips dead bubbles.
	/// </summary>
	private Transform FindClosestBubble(bool debug) {
		float closestDistanceSqr = Mathf.Infinity;
		
		Transform closestBubbleLocal = bubbles[0];
		
		int i = 0;
		bool hubbleFacingFront = hubble.rigidbody2D.velocity.x >= 0;
		// search closest object in front
		if (hubbleFacingFront) {
			if (hubble.rigidbody2D.velocity.magnitude > 13) {
					
				if (selectNextBubble)
				{
					Transform nextBubble = closestBubble;
					// IndexOf returns -1 for a bubble not in the list, which selects the first
					// entry. For the last entry the index is out of range, the exception is
					// swallowed, and nextBubble stays the current bubble.
					try {
						nextBubble = bubblesVisible[bubblesVisible.IndexOf(closestBubble)+1];
					} catch (ArgumentOutOfRangeException) {
						
					}
					if (nextBubble != null) {
						closestBubble.gameObject.GetComponent<BubblesController>().isDead = true;
						closestBubbleLocal = nextBubble;
					}
				}
				else
				{
					foreach( Transform bubble in bubblesVisible ) {

						Vector3 diff = (bubble.transform.position - hubble.transform.position);
						float currentDistance = diff.sqrMagnitude;
						Rect hubbleRect = BoundsExtensions.ToScreenSpace(hubble.renderer.bounds, camera);
						Rect bubbleRect = BoundsExtensions.ToScreenSpace(bubble.renderer.bounds, camera);
						if (currentDistance < closestDistanceSqr) {
							if(hubbleRect.x <= bubbleRect.x + hubbleRect.width/2 + bubbleRect.width/2) {
								if(!bubble.gameObject.GetComponent<BubblesController>().isFlying) {
									if(!bubble.gameObject.GetComponent<BubblesController>().isDead) {
										closestBubbleLocal = bubble;
										
										closestDistanceSqr = currentDistance;
										isFurtherBubbleSelected = false;
									}
								}
							}
						}
						i++;
					}
				}
			} else {
				foreach( Transform bubble in bubblesVisible ) {
					Vector3 diff = (bubble.transform.position - hubble.transform.position);
					float currentDistance = diff.sqrMagnitude;
					Rect hubbleRect = BoundsExtensions.ToScreenSpace(hubble.renderer.bounds, camera);
					Rect bubbleRect = BoundsExtensions.ToScreenSpace(bubble.renderer.bounds, camera);
					if (currentDistance < closestDistanceSqr) {
						if(hubbleRect.x <= bubbleRect.x + hubbleRect.width/2 + bubbleRect.width/2) {
							if(!bubble.gameObject.GetComponent<BubblesController>().isFlying) {
								// debug only adds logging of the compared rectangles.
								if (debug) {
									Debug.Log("FindClosestBubble2 222 hubbleRect: " + hubbleRect.ToString() + " bubbleRect: " + bubbleRect.ToString());
								}

								closestBubbleLocal = bubble;
								closestDistanceSqr = currentDistance;
								isFurtherBubbleSelected = false;
							}
						}
					}
					i++;
				}
			}
		} else {
			foreach( Transform bubble in bubblesVisible ) {
				Vector3 diff = (bubble.transform.position - hubble.transform.position);
				float currentDistance = diff.sqrMagnitude;
				Rect hubbleRect = BoundsExtensions.ToScreenSpace(hubble.renderer.bounds, camera);
				Rect bubbleRect = BoundsExtensions.ToScreenSpace(bubble.renderer.bounds, camera);
				if (currentDistance < closestDistanceSqr) {
					if (hubbleRect.x >= bubbleRect.x - bubbleRect.width) {
						if(!bubble.gameObject.GetComponent<BubblesController>().isFlying) {
							if (debug) {
								Debug.Log("FindClosestBubble2 333 hubbleRect: " + hubbleRect.ToString() + " bubbleRect: " + bubbleRect.ToString());
							}
							closestBubbleLocal = bubble;
							closestDistanceSqr = currentDistance;
						}
					}
				}
			}
		}
		
		if (closestBubbleLocal != null) {
			highlightClosest(closestBubbleLocal);
			return closestBubbleLocal;
		} else {
			return null;
		}
		
	}
	
	/// <summary>
	/// Every visible bubble is reset to its normal color and sprite except the one equal to
	/// closest. A target outside bubblesVisible leaves all of them normal.
	/// </summary>
	public void highlightClosest(Transform closest) {
		
		foreach( Transform bubble in bubblesVisible ) {
			if (bubble.Equals (closest)) {
				closest.GetComponent<SpriteRenderer>().color = bubble.GetComponent<BubblesController>().colorActive;
				closest.GetComponent<SpriteRenderer>().sprite = spriteSelected;
			} else {
				bubble.GetComponent<SpriteRenderer>().color = bubble.GetComponent<BubblesController>().color;
				bubble.GetComponent<SpriteRenderer>().sprite = spriteNormal;
			}
		}
	}
	/// <summary>
	/// Maps the top-left (min.x, max.y) and bottom-right (max.x, min.y) corners at z 0 through
	/// Camera.main and flips y to a top-left origin. Screen points (100, 300) and (150, 250) with a
	/// screen height of 400 give Rect(100, 100, 50, 50).
	/// </summary>
	public Rect BoundsToScreenRect(Bounds bounds)
	{
		// Get mesh origin and farthest extent (this works best with simple convex meshes)
		Vector3 origin = Camera.main.WorldToScreenPoint(new Vector3(bounds.min.x,bounds.max.y,0));
		Vector3 extent = Camera.main.WorldToScreenPoint(new Vector3(bounds.max.x,bounds.min.y,0));
		
		// Create rect in screen space and return
		return new Rect(origin.x, Screen.height - origin.y, extent.x - origin.x, origin.y - extent.y);
	}
}
