/*
 * Drives a slow-motion ability. A gauge fills while the hero's rotation is counted, and when it is
 * full, a hit on the BtnMatrix collider or a right click divides Time.timeScale and fixedDeltaTime
 * by slowFactor. While slowed, the gauge drains each frame and normal speed returns when it falls
 * below 0.1 or the button is triggered again. Each frame it also tints the background between
 * white and red, sets the button alpha from the gauge and sets the glow particles' alpha to half
 * the gauge. In slow-motion mode the gauge is held at 1 until the restart button is clicked, and
 * it never drains.
 */
using UnityEngine;
using System.Collections;

public class MatrixButtonScript : MonoBehaviour {

	/// <summary>
	/// Colours are written as 0–255 values over 255, so red here is (1, 0.2, 0.2).
	/// </summary>
	private Color whiteColor = new Color ((float)255/255, (float)255/255, (float)255/255);
	private Color redColor = new Color ((float)255/255,(float)51/255,(float)51/255);
	/// <summary>
	/// tFade grows by deltaTime over these durations, which use scaled time: at slowFactor 3, the
	/// 0.4 s fade-in lasts 1.2 s of real time.
	/// </summary>
	private float fadeInDuration = 0.4f;
	private float fadeOutDuration = 0.2f;
	/// <summary>
	/// With the default 3, a timeScale of 1 becomes 1/3 and fixedDeltaTime is divided by 3.
	/// </summary>
	public static float slowFactor = 3f;
	private float initX;
	private float newTimeScale;

	public Camera camera;
	/// <summary>
	/// Ranges from 0 to 1. The slowdown can start only when it equals 1 exactly.
	/// </summary>
	public float matrixGauge;
	public Transform hubble;
	private HubbleScriptC hubbleScript;
	public Transform matrixButtonRing;
	/// <summary>
	/// Allows one star burst per fill. It is re-armed while slowed.
	/// </summary>
	private bool shootExplosion = true;

	private float lastTime;
	public GameControllerScript gameControllerScript;
	public Transform background;
	bool isFading;
	/// <summary>
	/// Lerp parameter from 0 to 1, reset to 0 on entering and leaving slow motion.
	/// </summary>
	float tFade;
	public AudioClip audioHeartBeat;
	public bool isMatrix;
	private bool slowMotionMode;

	public RestartButtonScript restartButtonScript;
    public float leftBorder;

	private ParticleSystem particleSystemGlowChildrenBubble;
	private ParticleSystem particleSystemGlowStars;
	private ParticleSystem particleSystemGlowElectricity;

    float speed = 10f;

    // Use this for initialization
	void Start () {
		initX = this.transform.position.x;
		// Computed once. OnMatrixTouch recognises the slowed state by exact equality with this
		// value, so timeScale must be set to exactly this.
		newTimeScale = Time.timeScale / slowFactor;
		hubbleScript = hubble.GetComponent<HubbleScriptC>();
		lastTime = Time.realtimeSinceStartup;
		// Each named object must exist in the scene, otherwise GetComponent is called on null and
		// Start throws.
		particleSystemGlowStars = (ParticleSystem)GameObject.Find("CFXM_Firework_BlueMatrix").GetComponent("ParticleSystem");
		particleSystemGlowChildrenBubble = (ParticleSystem)GameObject.Find("BubbleGlowMatrix").GetComponent("ParticleSystem");
		particleSystemGlowElectricity = (ParticleSystem)GameObject.Find("CFXM_ElectricityBallMatrix").GetComponent("ParticleSystem");
            // positionItself must run first, because calculateDeltaX uses the leftBorder it
            // computes together with initX captured before the move.
            positionItself();
            calculateDeltaX();
		slowMotionMode = GameControllerScript.isSlowMotionMode ();
		if (GameControllerScript.isIpad()) {
			GameObject.Find("LenseL").SetActive(false);
		}
	}

	public float calculateDeltaX() {
		// For example, leftBorder −8 and initX −6 give 2.
		float deltaX = Mathf.Abs(leftBorder)-Mathf.Abs(initX);
		Debug.Log("DeltaX "+deltaX);
		return deltaX;
	}

	private void positionItself() {
        // The x offset from the camera is used as the viewport depth. The result is the world x of
        // the viewport's left edge at that depth.
        float dist = (transform.position - Camera.main.transform.position).x;
        leftBorder = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, dist)).x;
		Debug.Log("MATRIX BUTTON: dist "+dist+" lefBorder: "+ leftBorder + " transform.position.x: "+ transform.position.x + " transform.size: "+ (transform.collider as BoxCollider).size.x);
		
			// Keeps y and z and places the button 1.5 world units right of the left edge.
			transform.position = new Vector3(leftBorder+1.5f, transform.position.y, transform.position.z);
	}

	void handleEventStarted(Vector3 eventPosition) {
		// Only the nearest collider under the point counts, and only one named BtnMatrix triggers
		// the toggle.
		Ray ray = this.camera.ScreenPointToRay(eventPosition);
		RaycastHit hit;
		if (Physics.Raycast(ray, out hit)) {
			if (hit.collider.name.Equals("BtnMatrix")) {
				OnMatrixTouch();
			}
		}
	}
	
	void handleEventEnded(Vector3 eventPosition) {
		Ray ray = this.camera.ScreenPointToRay(eventPosition);
		RaycastHit hit;
		if (Physics.Raycast(ray, out hit)) {
			if (hit.collider.name.Equals("BtnMatrix")) {
				
			}
		}
	}

	// Update is called once per frame
	void Update () {

		// Input is ignored while paused. The gauge and glow code below still run.
		if (!gameControllerScript.isGamePaused)
		{
			if (!GameSettingsScript.touchMode)
			{
				// This is editor

				if (Input.GetMouseButtonDown(0)) {
					handleEventStarted(Input.mousePosition);
				}

				// The right mouse button toggles without any raycast.
				if (Input.GetMouseButtonDown(1)) {
					OnMatrixTouch();
				}
			}
			else
			{
				// This is mobile phone
				
				int touchCount = Input.touchCount;
				// Every finger that began this frame is raycast separately.
				for (int i = 0; i < touchCount; ++i) 
				{
					Touch touch = Input.GetTouch(i);
					
					if (touch.phase == TouchPhase.Began) 
					{
                        handleEventStarted(touch.position);
					}
				}
			}
		}

		if (slowMotionMode && !restartButtonScript.wasClicked) {
			matrixGauge = 1f;
		}

		if (!gameControllerScript.isGamePaused) {
		// Exact comparison: 1 means normal speed. Any other value, such as newTimeScale, takes the
		// slowed branch.
		if (Time.timeScale == 1) {

				// Stops the loop that OnMatrixTouch started on this object's AudioSource.
				audio.Stop ();
				isMatrix = false;

				if (matrixGauge <= 1f) {

					float gaugeStep = 0.02f;
					
					// Adds 0.02 per frame while rotation is counted, so an empty gauge passes 1
					// after about 50 such frames.
					if (hubbleScript.wasRotationCounted) {

						matrixGauge = matrixGauge + gaugeStep;
					}


					// After slow motion ends, the background first fades from red back to white.
					// Once the fade completes, it follows hero height instead.
					if (tFade < 1f) {
						Color lerpedColor = Color.Lerp(redColor, whiteColor, tFade);
						background.GetComponent<SpriteRenderer>().color = lerpedColor;
					} else {

						float heightBlend = 0f;

						// The background is whiteColor at hero y 0 and reaches redColor at y 30.
						// Mathf.Lerp clamps, so the colour stays fixed outside that range.
						heightBlend = Mathf.Lerp(0f, 1f, hubble.transform.position.y/30f);

						Color lerpedColor = Color.Lerp(whiteColor, redColor, heightBlend);
						background.GetComponent<SpriteRenderer>().color = lerpedColor;
					}
					if (tFade < 1f) {
						tFade += Time.deltaTime / fadeOutDuration;
					}

					// Alpha follows the gauge with a floor of 0.2: a gauge of 0.1 shows alpha 0.2,
					// and 0.6 shows 0.6.
					float newAlpha = matrixGauge;

					if (matrixGauge<=0.2f) {
						newAlpha = 0.2f;
					}

					Color buttonColor = transform.GetComponent<SpriteRenderer>().color;
					buttonColor.a = newAlpha;

					transform.GetComponent<SpriteRenderer>().color = buttonColor;

					// On overflow the gauge is clamped to exactly 1, which makes OnMatrixTouch's
					// equality test pass. The ring is shown and the bursts fire once.
					if (matrixGauge > 1f) {
						matrixButtonRing.renderer.enabled = true;
						matrixGauge = 1f;
						if (shootExplosion) {
							shootExplosion = false;
							particleSystemGlowStars.Emit(40);
							hubbleScript.shootWhiteMatrixStars();
						}
					}
				}
			} else {

				isMatrix = true;

				// In slow-motion mode the gauge never drains, so slowness lasts until the button
				// is triggered again.
				if (!slowMotionMode) {
					isMatrix = true;

					shootExplosion = true;
					if (matrixGauge > 0f) {
						// Drains 0.75% of the current value per frame, geometrically: from 1 it
						// drops below 0.1 after about 306 frames.
						matrixGauge = matrixGauge - (matrixGauge * 0.0075f);

						Color lerpedColor = Color.Lerp (whiteColor, redColor, tFade);
						background.GetComponent<SpriteRenderer> ().color = lerpedColor;
						if (tFade < 1f) {
							tFade += Time.deltaTime / fadeInDuration;
						}

						float newAlpha = matrixGauge;
						if (matrixGauge <= 0.2f) {
							newAlpha = 0.2f;
						}
						Color buttonColor = transform.GetComponent<SpriteRenderer> ().color;
						buttonColor.a = newAlpha;
						transform.GetComponent<SpriteRenderer> ().color = buttonColor;

						// Resets the gauge, ring and fade, and undoes OnMatrixTouch's division by
						// multiplying fixedDeltaTime back by slowFactor.
						if (matrixGauge < 0.1f && !gameControllerScript.isGamePaused) {

							matrixGauge = 0f;
							hubbleScript.totalRotation = 0f;
							matrixButtonRing.renderer.enabled = false;
							tFade = 0f;
							Time.timeScale = 1f;
							Time.fixedDeltaTime *= slowFactor;
						}
					} else {
						
					}
				}
			}
		}

		glowMatrix ();
	}

	private void glowMatrix() {
		Color c = particleSystemGlowChildrenBubble.startColor;
		// Half the gauge, so the glow peaks at alpha 0.5 when full. It runs even while paused.
		float alpha = Mathf.Clamp(matrixGauge/2, 0, 1);
		c.a = alpha;
		particleSystemGlowChildrenBubble.startColor = c;
		particleSystemGlowElectricity.startColor = c;
	}

	/// <summary>
	/// Toggle: at normal speed it slows only with a full gauge. When slowed, it restores speed but
	/// keeps the remaining gauge, which then resumes charging from that value.
	/// </summary>
	private void OnMatrixTouch() {

		if (Time.timeScale == 1) {
			if (matrixGauge == 1) {

				Time.timeScale = newTimeScale;
				// fixedDeltaTime is scaled by the same factor as timeScale, so physics steps as
				// often per real second as before.
				Time.fixedDeltaTime /= slowFactor;
				tFade = 0f;
				
				if (GameControllerScript.isSoundOn()) {
					audio.Play();
				}
			}
		} else {

			// A timeScale of 0 from pausing fails this check, so the toggle does nothing then.
			if (Time.timeScale == newTimeScale) {
				tFade = 0f;
				hubbleScript.totalRotation = 0f;
				matrixButtonRing.renderer.enabled = false;
				Time.timeScale = 1f;
				Time.fixedDeltaTime *= slowFactor;
			}
		}
	}

	public void playHeartBeat() {
		AudioSource.PlayClipAtPoint (audioHeartBeat, hubble.position);
	}

	IEnumerator PlayHeartBeat() {
		// Plays the heartbeat only while time is scaled, then schedules one more play after one
		// clip length.
		if (Time.timeScale!=1) {
			playHeartBeat();
			Invoke("playHeartBeat", audioHeartBeat.length);	
			yield return null;
				
		}
	}
}
