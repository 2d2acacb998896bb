/*
 * Selects a target bubble among the child bubbles for the player object found by the "Player" tag,
 * and pushes that bubble upward when the player clicks. Every bubblesWaitTime seconds, Update does
 * three things: it takes any new launch snapshot from HubbleScriptC, predicts whether the target
 * bubble can rise to meet the player's arc in time, and re-picks the nearest bubble ahead that is
 * not flying. The isWaiting flag, shared with the Wait coroutine, paces that cycle. The target is
 * held in closestBubble, which the search methods, highlightClosest and shootBubbleUp all read or
 * write.
 */
using System;
using UnityEngine;
using System.Collections;
using Facebook;
using System.Collections.Generic;


public class BubblesGroupScriptPhysics : MonoBehaviour
{
	/// <summary>
	/// Seconds between selection cycles, passed to the Wait coroutine; at 0.2 the target is
	/// re-picked about five times per second.
	/// </summary>
	public float bubblesWaitTime = 0.2f;
	public float matrixSwitchTime = 5f;
	public GameObject hubble;
	public Transform[] bubbles;
	public Transform closestBubble;
	public Transform previousClosestBubble;
	public GameControllerScript gameControllerScript;
	public Camera camera;
	/// <summary>
	/// True while the Wait coroutine runs, which skips Update's selection step until it clears.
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
	/// The launch angle, velocity, position and timestamp below are a snapshot copied by
	/// setHubbleData, so the trajectory math uses the last launch rather than live physics.
	/// </summary>
	private float lastAngle;
	private Vector3 lastVInit;
	private Vector3 lastPosition;
	private float lastHubbleTimestamp;

	//bubble vars
	private HubbleScriptC hubbleScript;
	/// <summary>
	/// Seconds after launch at which the player reaches the far edge of the target bubble.
	/// </summary>
	float timeHubbleIntersectWithBubblesX;
	/// <summary>
	/// Seconds the bubble needs to rise to the player's predicted height; set by
	/// calculateBubbleHeight.
	/// </summary>
	float timeBubbleReachesHubble;

	LineRenderer lineRendererHubble; 
	/// <summary>
	/// Written by calculateBubbleHeight and read only by FindClosestBubble.
	/// </summary>
	private bool selectNextBubble;
	/// <summary>
	/// The only candidates the searches and highlightClosest look at; bubbles outside this list are
	/// never selected or recoloured.
	/// </summary>
	public List<Transform> bubblesVisible = new List<Transform>();

	public AudioClip audioPop1;
	public AudioClip audioPop2;
	public AudioClip audioPop3;
	public AudioClip audioPop4;

	public MatrixButtonScript matrixButtonScript;

	/// <summary>
	/// Both searches default to bubbles[0], so this object needs at least one child.
	/// </summary>
	void Start()
	{ 
		hubble = GameObject.FindGameObjectWithTag ("Player");
		hubbleScript = hubble.GetComponent<HubbleScriptC> ();
		lineRendererHubble = this.gameObject.GetComponent<LineRenderer> ();

		//BUBBLE DISPLAY
		bubbles = new Transform[this.transform.childCount];
		int bubblesIndex = 0;
		foreach (Transform b in this.transform) { 
			bubbles[bubblesIndex] = b; 
			bubblesIndex++;
		}
		distanceText = GameObject.FindGameObjectWithTag ("Distance").GetComponent<TextMesh>();
		closestBubble = FindClosestBubble (false);
		previousClosestBubble = closestBubble;

		predictedGroundHit = new Vector3 (0, 0, 0);
		lastShotBubble = closestBubble;
	}


	void Update()
	{
		if (!isWaiting) {

		
			// Recompute only when a new collision snapshot arrived or the target changed in the
			// last cycle; the estimate runs before the reselection below, so it applies to the
			// target picked in the previous cycle.
			if (setHubbleData() || previousClosestBubble != closestBubble) {
				calculateBubbleHeight (closestBubble); 
				previousClosestBubble = closestBubble;
			}

			closestBubble = FindClosestBubbleCopy (false); 

			// The flag is set before the coroutine starts, and the coroutine clears it after the
			// delay, which re-opens this block.
			isWaiting = true;
			executeWait ();
		}
		// Clicks are handled every frame, independent of the wait cycle.
		if(Input.GetMouseButtonDown(0))
		{
			Debug.Log("MOUSE CLICK");
			Ray ray = cameraHUD.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;		
			// A click that hits no collider through the HUD camera counts as a shot.
			if(!Physics.Raycast (ray, out hit)){
				if(!gameControllerScript.isGamePaused){
					shootBubbleUp();
					lastShotBubble = closestBubble;
				}
			}else{
				// Clicks on these three named buttons do nothing here; any other hit collider
				// still fires a shot.
				if (hit.collider.name.Equals ("BtnMatrix") || hit.collider.name.Equals ("BtnRestart") || hit.collider.name.Equals ("BtnPause")) {
				}else{
					if(!gameControllerScript.isGamePaused){
						 shootBubbleUp();
					}
				}
			}

		}
	}

	/// <summary>
	/// Consumes the collision flag: it clears the flag and copies the four values, so each
	/// collision yields true exactly once.
	/// </summary>
	bool setHubbleData(){
		if(hubbleScript.isAfterCollision){
			hubbleScript.isAfterCollision = false;
			lastAngle = hubbleScript.lastAngle;
			lastVInit = hubbleScript.lastVInit;
			lastPosition = hubbleScript.lastPosition;
			lastHubbleTimestamp = hubbleScript.lastHubbleTimestamp;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Draws the predicted arc from the snapshot, one sample every 0.1 s, using x = x0 + vx·t and y
	/// = y0 + vy·t − g·t²/2.
	/// </summary>
	void calculateAndRenderHubblePath(){
		this.lineRendererHubble.renderer.enabled = true;
		this.lineRendererHubble.SetVertexCount (0);
		float gravity = Physics.gravity.magnitude;
		// Uses 2*vy/g as the flight time, so the number of points is time/0.1 rounded; for vy =
		// 9.81 and g = 9.81, time is 2 s, which gives 20 vertices.
		float time = 2 * lastVInit.y/gravity;
		int i = 0 ; 
		int howManyVertex = (int)Mathf.Round(time/0.1f);
		this.lineRendererHubble.SetVertexCount (howManyVertex);
		Debug.Log ("LINE RENDERER TIME: " + time + " howManyVertex: " + howManyVertex);
		for (float t = 0f; t <= time; t+=0.1f) {
			float x = lastVInit.x * t;
			x += lastPosition.x;
			float y = lastVInit.y * t - gravity*t*t/2;
			y += lastPosition.y;
			Vector3 pos = new Vector3(x,y,0f);
			// The float loop can give one sample more than the rounded count; for time 2.0 the t
			// values run to about 2.0, which is 21 samples for 20 vertices, so the extra one is
			// dropped.
			if(i < howManyVertex){
				this.lineRendererHubble.SetPosition(i,pos);
			}
			i++;
		}
	}


	/// <summary>
	/// Horizontal time is (bubble x + both radii − launch x) / vx; for bubble x 10, radii 0.5 each,
	/// launch x 0 and vx 5 this is 2.2 s, and the player's height at that moment sets the target
	/// height for the bubble.
	/// </summary>
	void calculateBubbleHeight(Transform bubble){
		float gravity = Physics.gravity.magnitude;
		timeHubbleIntersectWithBubblesX = ((bubble.position.x + (bubble.transform.collider2D as CircleCollider2D).radius
			+(hubble.transform.collider2D as CircleCollider2D).radius) - lastPosition.x) / lastVInit.x;

		// A zero horizontal launch velocity gives an infinity or NaN; the collision flag is set
		// again so the next cycle retries with fresh data.
		if(float.IsInfinity(timeHubbleIntersectWithBubblesX) || float.IsNaN(timeHubbleIntersectWithBubblesX)){
			hubbleScript.isAfterCollision = true;
			return;
		}
		float yHubbleIntersectsWithBubblesX =  lastVInit.y * timeHubbleIntersectWithBubblesX - 
			gravity * timeHubbleIntersectWithBubblesX * timeHubbleIntersectWithBubblesX/2; 
		// The height is measured at the player's bottom edge, so the radius is subtracted.
		yHubbleIntersectsWithBubblesX -= (hubble.transform.collider2D as CircleCollider2D).radius;
		yHubbleIntersectsWithBubblesX += lastPosition.y;

		float initForce = bubble.GetComponentInChildren<BubblesController> ().initForce;
		float mass = bubble.rigidbody2D.mass;
		
		float acc =  initForce/mass;
		// Treats initForce as applied over a single physics step; for initForce 500, mass 1 and
		// step 0.02 the launch speed is 10.
		float velocity =  acc * Time.fixedDeltaTime;
		Vector3 yBubblePosition = new Vector3 (bubble.position.x, yHubbleIntersectsWithBubblesX, bubble.position.z);

		float yLength = Mathf.Abs((yBubblePosition - bubble.position).magnitude); 
		timeBubbleReachesHubble = 0f;
		// Solves g·t² + 2v·t − 2·yLength = 0 for t; with g > 0 and a non-positive constant term
		// the discriminant is never negative here.
		SolveQuadratic (gravity, 2 * velocity, -2* yLength , out timeBubbleReachesHubble);
		selectNextBubble = shouldSelectNextBubble ();
		Debug.Log ("timeHubbleIntersectWithBubblesX: " + timeHubbleIntersectWithBubblesX + " yHubbleIntersectsWithBubblesX: " +
		   yHubbleIntersectsWithBubblesX + " bubble.position.y: " + bubble.position.y + 
			" timeBubbleReachesHubble: " + timeBubbleReachesHubble + 
		    " lastAngle: " + lastAngle + " hubble.y: "+ camera.WorldToScreenPoint(hubble.transform.position).y );

	
	}


	/// <summary>
	/// The delay is the time since the launch timestamp, and the slack is the arrival time minus
	/// the rise time; for 2.2 s and 0.7 s the slack is 1.5 s, so a delay of 1.6 s returns true. A
	/// NaN time makes the comparison false.
	/// </summary>
	public bool shouldSelectNextBubble(){
		float currentTimeSinceLevelLoad = Time.timeSinceLevelLoad;
		float techDelay = currentTimeSinceLevelLoad - lastHubbleTimestamp;
		if(techDelay > timeHubbleIntersectWithBubblesX -timeBubbleReachesHubble){
			Debug.Log("NO WAY BITCH");
			return true;
		}
		return false;
	}

	/// <summary>
	/// Uses the stable form q = −0.5·(b + sign(b)·√d) and returns c/q. For a 9.81, b 20 and c −20,
	/// d is 1184.8, q is −27.21 and x1 is about 0.735. A negative discriminant gives NaN; when b is
	/// 0, q is 0 and the division gives infinity or NaN.
	/// </summary>
	public static void SolveQuadratic(float a, float b, float c, out float x1){ 
		float d = b*b - 4f*a*c;   // Discriminant
		if (d < 0) {
			x1 = float.NaN;
		}else{
			x1 = (float)(-0.5 * (b + Math.Sign(b) * Math.Sqrt(d)));
			x1 = c/x1;
		}
	}




	/// <summary>
	/// Works from live positions and the rigidbody velocity instead of the snapshot, and only logs
	/// its results.
	/// </summary>
	void calculateBubbleHeightOld(Transform bubble){
		float gravity = Physics.gravity.magnitude;
		float a = bubble.position.x - hubble.transform.position.x;
		float t = a / hubble.transform.rigidbody2D.velocity.x;
		t = Math.Abs (t);


		float initForce = bubble.GetComponentInChildren<BubblesController> ().initForce;
		float mass = bubble.rigidbody2D.mass;
	
		float acc =  initForce/mass;
		float v = acc * Time.fixedDeltaTime;

		float s = v*v/(2*gravity);
		int bonus = 1;
		if (hubble.transform.rigidbody2D.velocity.y < 0) {
			bonus = -1; 
		}
		float hubbleY = bonus * gravity * t *t/2;
		hubbleY = Math.Abs(hubbleY);
		float hubbleYy =  Math.Abs(bubble.position.y - hubble.transform.position.y);
		float whatShouldBeB2H = hubbleYy-hubbleY;
		float ss = 0f; 
		SolveQuadratic (gravity, 2 * v, 2 * hubbleYy, out ss);
		ss = Math.Abs (ss);
		Rect hubbleRect = BoundsExtensions.ToScreenSpace (hubble.renderer.bounds, camera);
		Rect bubbleRect = BoundsExtensions.ToScreenSpace (bubble.renderer.bounds, camera);
		Debug.Log ("hubbleYy: " + hubbleYy + " h2by: " + hubbleY + " b2hy: " + whatShouldBeB2H
		   +" tb: " + ss+
			" th: " + t + " h2bx: " + a + " h.radius: " + (hubble.transform.collider2D as CircleCollider2D).radius + 
			" b.radius: " + (bubble.transform.collider2D as CircleCollider2D).radius);

		if (t > ss) {
			Debug.Log ("NO WAY BITCH");
		}
	}

	Vector3 ScreenToWorld(Vector3 cord){
		cord = Camera.main.ScreenToWorldPoint (cord);
		return cord;
	}

	/// <summary>
	/// Solves floorY − bottomY = v·t − g·t²/2 for the later root. For v 0 with the floor 5 below
	/// the player's bottom, t is √(10/9.81), about 1.01 s. If the square-root argument is negative,
	/// t is NaN.
	/// </summary>
	void predictGroundHit(){
		float y_diff = podloga.position.y -(hubble.transform.position.y
		                           -(hubble.transform.collider2D as CircleCollider2D).radius);
		float gravity = Physics.gravity.magnitude;
		float v = hubble.transform.rigidbody2D.velocity.y;
		float t = v/gravity + Mathf.Sqrt(v*v/(gravity*gravity) - 2*y_diff/gravity);
		// The x position is taken from the player's left edge, not its centre.
		float x =  hubble.transform.position.x -(hubble.transform.collider2D as CircleCollider2D).radius + 
			(hubble.transform.rigidbody2D.velocity.x * t);
		predictedGroundHit.x = x;
		predictedGroundHit.y = podloga.position.y;
		predictedGroundHit.z = 0f;
	}

	void FixedUpdate()
	{
	}

	void shootBubbleUp(){		
		float timeScale = Time.timeScale;
		// Marking the bubble as flying makes both searches skip it from then on.
		closestBubble.GetComponentInChildren<BubblesController> ().isFlying = true;
		// Dividing by timeScale keeps the push strength the same in slowed time; at a timeScale of
		// 0.5 the force doubles.
		closestBubble.rigidbody2D.AddForce (Vector2.up * closestBubble.GetComponentInChildren<BubblesController> ().initForce /timeScale);

		// Range with int arguments excludes the upper bound, so clipIndex is 0 to 3, one for each clip.
		int clipIndex = UnityEngine.Random.Range (0, 4);
		// Default clip; every index from Range matches one branch below.
		AudioClip clip = audioPop1;
		if (clipIndex == 0) {
			clip = audioPop1;
		}else if (clipIndex == 1) {
			clip = audioPop2;
		}else if (clipIndex == 2) {
			clip = audioPop3;
		}else if (clipIndex == 3) {
			clip = audioPop4;
		}
		// Halves the pop pitch while the matrix button's mode is active.
		if (matrixButtonScript.isMatrix) {
			audio.pitch = .5f; 
		}else{
			audio.pitch = 1f;
		}
		audio.clip = clip;
		audio.Play ();
	}

	
	private void executeWaitMatrixModeSwitcher(){
		StartCoroutine(WaitSwitcher(matrixSwitchTime));
	}
	
	private void executeWait(){
		StartCoroutine(Wait(bubblesWaitTime));
	}
	
	private IEnumerator WaitSwitcher(float seconds){
		yield return new WaitForSeconds(seconds);
		isMatrix = false;
	}
	
	/// <summary>
	/// Ends one pacing cycle by letting Update run its selection step again.
	/// </summary>
	private IEnumerator Wait(float seconds){
		yield return new WaitForSeconds(seconds);
		isWaiting = false;
	}

	
	/// <summary>
	/// Candidates are compared by squared distance to the player. Moving right (vx ≥ 0), a bubble
	/// qualifies while its screen x plus half of both widths is at least the player's screen x;
	/// moving left, it qualifies while its screen x minus its width is at most the player's x. If
	/// no bubble qualifies, bubbles[0] is returned, even if it is flying.
	/// </summary>
	Transform FindClosestBubbleCopy(bool debug){
		float distance = Mathf.Infinity;
		Transform closest = bubbles [0]; 
		int bubblesIndex = 0;
		foreach (Transform b in bubblesVisible) { 
			Vector3 diff = b.transform.position -  hubble.transform.position;
			float curDistance = diff.sqrMagnitude;
			bool hubbleIsFlyingForward = hubble.rigidbody2D.velocity.x >= 0 ;
			
			Rect hubbleRect = BoundsExtensions.ToScreenSpace(hubble.renderer.bounds, camera);
			Rect bubbleRect = BoundsExtensions.ToScreenSpace(b.renderer.bounds, camera);
			if (hubbleIsFlyingForward) {
				if( curDistance < distance && hubbleRect.x <= bubbleRect.x+( hubbleRect.width/2 )+( bubbleRect.width/2 ) 
				   && !b.GetComponent<BubblesController>().isFlying){
					if(debug)
						Debug.Log ("FindClosestBubble2 222 hubbleRect: " + hubbleRect.ToString() + " bubbleRect: " + bubbleRect.ToString() );
					closest = b; 
					distance = curDistance; 
					isFurtherBubbleSelected = false;
				}
				
				
			}else
			{
				if( curDistance < distance && hubbleRect.x >= bubbleRect.x-(bubbleRect.width) 
				   && !b.GetComponent<BubblesController>().isFlying){
					if(debug)
						Debug.Log ("FindClosestBubble2 333 hubbleRect: " + hubbleRect.ToString() + " bubbleRect: " + bubbleRect.ToString() );
					closest = b;
					distance = curDistance;
				}
				
				
			}
			bubblesIndex++;
		}

		if (closest != null) {
			this.highlightClosest(closest);
			return closest;
		}
		return null;
	}


	/// <summary>
	/// Same rules as FindClosestBubbleCopy, with one extra branch: above speed 13 while moving
	/// right, selectNextBubble makes it take the entry after the current target in bubblesVisible
	/// and mark the current target dead. Fast searches without that flag also skip dead bubbles.
	/// </summary>
	Transform FindClosestBubble(bool debug){
		float distance = Mathf.Infinity;
		Transform closest = bubbles [0];
		int bubblesIndex = 0;
		bool hubbleIsFlyingForward = hubble.rigidbody2D.velocity.x >= 0 ;
		if (hubbleIsFlyingForward) {
			if(hubble.rigidbody2D.velocity.magnitude > 13f){
				if(selectNextBubble){
					Transform foundBubble = closestBubble;
					try{
						// For a target at index 2 this takes index 3; a target absent from the
						// list gives IndexOf −1 and so index 0.
						foundBubble = bubblesVisible[bubblesVisible.IndexOf(closestBubble)+1];
					}catch(ArgumentOutOfRangeException){
						
					}
						// When the target is last in the list, the catch leaves foundBubble as the
						// current target, so that bubble is marked dead and returned again.
						if(foundBubble!=null){
							closestBubble.GetComponent<BubblesController>().isDead = true;
							closest = foundBubble;
						}
				}else{
					foreach (Transform b in bubblesVisible) { 
						Vector3 diff = b.transform.position -  hubble.transform.position;
						float curDistance = diff.sqrMagnitude;
						
						Rect hubbleRect = BoundsExtensions.ToScreenSpace(hubble.renderer.bounds, camera);
						Rect bubbleRect = BoundsExtensions.ToScreenSpace(b.renderer.bounds, camera);
						if( curDistance < distance && hubbleRect.x <= bubbleRect.x+( hubbleRect.width/2 )+( bubbleRect.width/2 ) 
						   && !b.GetComponent<BubblesController>().isFlying && !b.GetComponent<BubblesController>().isDead){
							closest = b; 
							distance = curDistance; 
							isFurtherBubbleSelected = false;
						}
					}
				}
			}else{
				foreach (Transform b in bubblesVisible) { 
					Vector3 diff = b.transform.position -  hubble.transform.position;
					float curDistance = diff.sqrMagnitude;
					
					Rect hubbleRect = BoundsExtensions.ToScreenSpace(hubble.renderer.bounds, camera);
					Rect bubbleRect = BoundsExtensions.ToScreenSpace(b.renderer.bounds, camera);
					if( curDistance < distance && hubbleRect.x <= bubbleRect.x+( hubbleRect.width/2 )+( bubbleRect.width/2 ) 
					   && !b.GetComponent<BubblesController>().isFlying){
						if(debug)
							Debug.Log ("FindClosestBubble2 222 hubbleRect: " + hubbleRect.ToString() + " bubbleRect: " + bubbleRect.ToString() );
						closest = b; 
						distance = curDistance; 
						isFurtherBubbleSelected = false;
					}
				}
			}
		}else{
			foreach (Transform b in bubblesVisible) { 
				Vector3 diff = b.transform.position -  hubble.transform.position;
				float curDistance = diff.sqrMagnitude;
				
				Rect hubbleRect = BoundsExtensions.ToScreenSpace(hubble.renderer.bounds, camera);
				Rect bubbleRect = BoundsExtensions.ToScreenSpace(b.renderer.bounds, camera);
				
				if( curDistance < distance && hubbleRect.x >= bubbleRect.x-(bubbleRect.width) 
				   && !b.GetComponent<BubblesController>().isFlying){
					if(debug)
						Debug.Log ("FindClosestBubble2 333 hubbleRect: " + hubbleRect.ToString() + " bubbleRect: " + bubbleRect.ToString() );
					closest = b;
					distance = curDistance;
				}
			}
			
		}
		
		if (closest != null) {
			this.highlightClosest(closest);
			return closest;
		}
		return null;
	}

	
	/// <summary>
	/// Restores the normal colour on every other visible bubble, so only one stays highlighted.
	/// </summary>
	public void highlightClosest(Transform closest){
		foreach (Transform b in bubblesVisible) { 
			if(b.Equals(closest)){
				closest.GetComponent<SpriteRenderer>().color = b.GetComponent<BubblesController>().colorActive;
			}else{
				b.GetComponent<SpriteRenderer>().color = b.GetComponent<BubblesController>().color;
			}
			
		}
	}

	/// <summary>
	/// Uses the top-left and bottom-right world corners and flips y to a top-left screen origin
	/// with Screen.height − y; this uses Camera.main, not the camera field.
	/// </summary>
	public Rect BoundsToScreenRect(Bounds bounds)
	{
		// Get mesh origin and farthest extent (this works best with simple convex meshes)
		Vector3 origin = Camera.main.WorldToScreenPoint(new Vector3(bounds.min.x,bounds.max.y, 0));
		Vector3 extent = Camera.main.WorldToScreenPoint (new Vector3(bounds.max.x,bounds.min.y, 0));

		// Create rect in screen space and return - does not account for camera perspective
		return new Rect(origin.x, Screen.height - origin.y, extent.x - origin.x, origin.y - extent.y);
	}
	public static class BoundsExtensions
	{
		/// <summary>
		/// Both corners use bounds.min.y, so the rect runs along the bottom edge; the searches read
		/// only its x and width.
		/// </summary>
		public static Rect ToScreenSpace(Bounds bounds, Camera camera)
		{
			Vector3 origin = camera.WorldToScreenPoint(new Vector3(bounds.min.x,bounds.min.y, 0));
			Vector3 extent = camera.WorldToScreenPoint(new Vector3(bounds.max.x,bounds.min.y, 0));
			
			// Create rect in screen space and return - does not account for camera perspective
			return new Rect(origin.x, Screen.height - origin.y, extent.x - origin.x, origin.y - extent.y);
		}
	}
	
}
