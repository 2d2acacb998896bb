/*
 * Controls one launched physics body and its effects. Start reads the mode flags, caches scene
 * objects found by name, launches the body through shootHubble and records the last-launch state.
 * Update raises totalDistance to the farthest x reached, and LateUpdate shows it on the distance
 * TextMesh. Update also detects rest on the "Podloga" surface to save scores and pause, and counts
 * rotations. FixedUpdate reports jump apexes and drives growth and glow. The collision callbacks
 * keep bonus streak counters and start particles, sounds and camera shakes. Every collision exit
 * records the launch angle, position, velocity and time again.
 */
using UnityEngine;
using System.Collections;
using System.Diagnostics;

public class HubbleScriptC : MonoBehaviour
{
		
		/// <summary>
		/// Farthest x reached, rounded to whole units. It only grows, because calculateDistanceText
		/// writes it only when x is at or beyond the stored value.
		/// </summary>
		public float totalDistance;
		private TextMesh distanceText;
		private BonusTextScript bonusTextScript;
		public Transform podloga;

		/// <summary>
		/// Launch rotation in degrees about z, applied by shootHubble. Start derives lastAngle from
		/// it as initAngle - 270, so the default 310 gives 40.
		/// </summary>
		public int initAngle = 310;
		/// <summary>
		/// Launch force. Start divides it by mass and multiplies by Time.fixedDeltaTime to estimate
		/// the launch velocity.
		/// </summary>
		public int initForce = 200;
		public float initTorque = -10;
		public int RATIO = 100;
		/// <summary>
		/// Set every Update by calculateDistanceText and read in LateUpdate, so the text is
		/// rewritten only in frames where the distance was refreshed.
		/// </summary>
		private bool update;
		public bool isAfterCollision = true;
		/// <summary>
		/// lastAngle, lastVInit, lastPosition and lastHubbleTimestamp describe the most recent
		/// launch. Start sets them, and every OnCollisionExit2D overwrites them.
		/// </summary>
		public float lastAngle;
		public Vector3 lastVInit;
		public Vector3 lastPosition;
		public float lastHubbleTimestamp;
		public TrailRenderer trail;

		/// <summary>
		/// Stops a second Shake from moving the camera while one is running, unless the game is
		/// paused.
		/// </summary>
		private bool isShaking;
		/// <summary>
		/// Shake and AfterCollisionScale overwrite shakeTime and shakeAmount, so inspector values
		/// last only until a shake runs.
		/// </summary>
		public float shakeTime = 0.005f;
		public float shakeAmount = 1;
		public float decreaseFactor = 0.002f;
		/// <summary>
		/// Incremented by countRotations. scaleHubbleUp grows the body only while it exceeds
		/// lastTotalRotation.
		/// </summary>
		public float totalRotation;
		private float lastTotalRotation;
		public bool wasRotationCounted;
		/// <summary>
		/// Two-entry history of the z Euler angle. Index 0 holds the previous frame's value and
		/// index 1 the frame before that.
		/// </summary>
		private float[] lastLocalEulerAngles;

		public float shake = 0;
		public Camera camera;

		public MatrixButtonScript matrixButtonScript;
		public RestartButtonScript restartButtonScript;
		public GameObject highScoreGroup;
		public GameControllerScript gameControllerScript;

		/// <summary>
		/// True while a "Podloga" contact persists. It is one of the rest conditions checked in
		/// Update.
		/// </summary>
		private bool isTouchingPodloga;
		private bool isSoundOn = true;

		public bool scaleModeOn = false;
		/// <summary>
		/// Mass read in Start before any growth. resetHubbleScale restores it.
		/// </summary>
		public float initMass;
		private HubbleYuppiScript hubbleYuppiScript;
		public Texture nyanTexture;
		public Texture normalTexture;
		public Texture matrixTexture;
		public Sprite nyanSprite;
		private AudioSource audioHubbleCharged;
		private AudioSource audioHubbleExplosion;
		private bool nyanCatModeOn = false;
		private bool timeWarpModeOn = false;

		/// <summary>
		/// lastCollisionX, lastYellowBubbleX and lastBubblesRiderX use -1 as "not yet recorded".
		/// The collision code replaces -1 with the first x it sees.
		/// </summary>
		private float lastCollisionX = -1;
		private float lastYellowBubbleX = -1;
		private float lastBubbleCollisionY = -1;
		private float lastBubbleLifterCollisionX = -1;
		private float lastBubblesRiderX = -1;

		private ParticleSystem particleSystemGlow;
		public ParticleSystem particleSystemGlowChildrenBubble;
		private ParticleSystem particleSystemBlysk;
		private ParticleSystem particleSystemWhiteMatrix;
		private ParticleSystem particleSystemBlyskBig;
		private ParticleSystem particleSystemElectricBall;
		private ParticleSystem particleSystemBlyskBigger;
		private ParticleSystem particleSystemPodlogaPuff;
		/// <summary>
		/// Consecutive-hit counters. All of them are cleared on contact with the "Podloga" tag.
		/// </summary>
		private int yellowBubblesRiderCount;
		private int bubblesLifterCount;
		/// <summary>
		/// Vertical velocity from the previous FixedUpdate, used to find the top of a jump.
		/// </summary>
		private float lastHubbleVelocityY;
		private int bubblesRiderCount;
		/// <summary>
		/// Highest rounded y already announced in the current flight. Every collision enter sets it
		/// back to 0.
		/// </summary>
		private int lastHighestJump;
		private bool wasBaloonAchievementPassed;
		private bool wasTimeWarpAchievementPassed;
		/// <summary>
		/// While set, FixedUpdate runs a short grow animation that ends with resetHubbleScale.
		/// </summary>
		private bool playScaleAnimation = false;
		private float playScaleAnimationElapsed = 0f;

		private PodlogaStickyScript podlogaStickyScript;
		private Material trailMaterial;
	
		void Start ()
		{
				// Read once, so a later change of the sound setting does not reach this instance.
				isSoundOn = GameControllerScript.isSoundOn ();
				podlogaStickyScript = GameObject.Find ("Podloga").GetComponent<PodlogaStickyScript> ();
				trail = transform.GetComponent<TrailRenderer> ();
				trailMaterial = trail.material;

				audioHubbleCharged = GameObject.Find ("HubbleChargedSound").GetComponent<AudioSource> ();
				audioHubbleExplosion = GameObject.Find ("HubbleExplosionSound").GetComponent<AudioSource> ();

				// Find returns null for a missing object, so each named effect object must exist
				// in the scene at start or GetComponent throws here.
				particleSystemGlow = (ParticleSystem)gameObject.GetComponent ("ParticleSystem");
				particleSystemBlysk = (ParticleSystem)GameObject.Find ("CFXM_MagicPoof").GetComponent ("ParticleSystem");
				particleSystemGlowChildrenBubble = (ParticleSystem)GameObject.Find ("BubbleGlow").GetComponent ("ParticleSystem");
				particleSystemWhiteMatrix = (ParticleSystem)GameObject.Find ("CFXM_Firework_WhiteMatrixOn").GetComponent ("ParticleSystem");
				particleSystemElectricBall = (ParticleSystem)GameObject.Find ("CFXM_ElectricityBall").GetComponent ("ParticleSystem");
				particleSystemPodlogaPuff = (ParticleSystem)GameObject.Find ("CFXM_Poof").GetComponent ("ParticleSystem");
				particleSystemBlyskBig = (ParticleSystem)GameObject.Find ("CFXM_Firework_Blue").GetComponent ("ParticleSystem");
				particleSystemBlyskBigger = (ParticleSystem)GameObject.Find ("CFXM_Firework_Orange").GetComponent ("ParticleSystem");
				particleSystemElectricBall.Play ();

				// Rest position of the camera, which Shake restores after jittering it.
				originalCamPos = camera.transform.localPosition;

				// Each secret mode marks its level as unlocked the first time it is entered.
				scaleModeOn = GameControllerScript.isScaleUpMode ();
				if (scaleModeOn) {
						if (!Achievements.wasSecretLevelBaloonUnlocked ()) {
								Achievements.saveSecretLevelBaloonUnlocked (1);
						}
				}

				nyanCatModeOn = GameControllerScript.isNyanCatMode ();
				if (nyanCatModeOn) {
						if (!Achievements.wasSecretLevelNyanCatUnlocked ()) {
								Achievements.saveSecretLevelNyanCatUnlocked (1);
						}
						// Nyan mode switches the trail to the rainbow texture, sets angular drag
						// to 1 and swaps the sprite. It then starts ChangeNyanCatScale, which
						// reshapes the body over about 1.3 seconds.
						changeTrailToRaibow ();
						transform.rigidbody2D.angularDrag = 1;
						transform.renderer.GetComponent<SpriteRenderer> ().sprite = nyanSprite;
						StartCoroutine (ChangeNyanCatScale ());
				}

				timeWarpModeOn = GameControllerScript.isSlowMotionMode ();
				if (timeWarpModeOn) {
						if (!Achievements.wasSecretLevelTimeWarpUnlocked ()) {
								Achievements.saveSecretLevelTimeWarpUnlocked (1);
						}
				}

				// Captured before the launch and before any growth, so resetHubbleScale has the
				// starting mass to return to.
				initMass = transform.rigidbody2D.mass;

				shootHubble ();

				// transform.up rotated by initAngle points at 90 + 310 = 400, which is 40 degrees
				// from +x. That equals 310 - 270, so lastAngle is the launch direction measured
				// from +x.
				lastAngle = initAngle - 270;
				hubbleYuppiScript = transform.GetComponentInChildren<HubbleYuppiScript> ();
				distanceText = GameObject.FindGameObjectWithTag ("Distance").GetComponent<TextMesh> ();
				bonusTextScript = GameObject.Find ("BonusText").GetComponent<BonusTextScript> ();
				bonusTextScript.resetDisplayer ();

				// AddForce in its default mode gives F/m·dt of velocity per physics step. For
				// example, force 200, mass 1 and dt 0.02 give speed 4, split as about 3.06 on x
				// and 2.57 on y at 40 degrees.
				float vInitXt0 = (initForce / transform.rigidbody2D.mass) * Time.fixedDeltaTime * Mathf.Cos (ConvertToRadians (lastAngle));
				float vInitYt0 = (initForce / transform.rigidbody2D.mass) * Time.fixedDeltaTime * Mathf.Sin (ConvertToRadians (lastAngle));

				lastVInit = new Vector3 (vInitXt0, vInitYt0, -1);
				lastPosition = transform.position;
				lastHubbleTimestamp = Time.timeSinceLevelLoad;

				// Seeded one degree to either side of the starting angle, so countRotations has a
				// history before the first Update.
				lastLocalEulerAngles = new float[2];
				lastLocalEulerAngles [0] = transform.localEulerAngles.z - 1;
				lastLocalEulerAngles [1] = transform.localEulerAngles.z + 1;

				// Cached so that Update and scaleHubbleUp read the stored achievement flags only
				// once.
				wasBaloonAchievementPassed = Achievements.wasSecretLevelBaloonPassed ();
				wasTimeWarpAchievementPassed = Achievements.wasSecretLevelTimeWarpPassed ();
		}

		/// <summary>
		/// Degrees to radians: 180 gives π, and 40 gives about 0.698.
		/// </summary>
		public static float ConvertToRadians (float angle)
		{
				return (Mathf.PI / 180) * angle;
		}
	
		private Vector3 originalCamPos;
	
		void Update ()
		{
	
				// The stored launch velocity is replaced by the live velocity only when all three
				// components are exactly -1.
				if (lastVInit.x == -1f && lastVInit.y == -1f && lastVInit.z == -1f) {
						lastVInit = transform.rigidbody2D.velocity;
				}
		
				update = calculateDistanceText ();

				// The body counts as at rest when squared speed is below 0.035 (about 0.19
				// units/s), signed angular velocity is below 0.1, it touches "Podloga" and restart
				// was not clicked. These checks repeat every frame while the conditions hold.
				if (transform.rigidbody2D.velocity.sqrMagnitude < 0.035 && transform.rigidbody2D.angularVelocity < 0.1 && isTouchingPodloga && !restartButtonScript.wasClicked) {
						// Normal mode saves a qualifying distance and pauses. Slow-motion mode
						// only pauses, and only when isInfiniteTimeWarpHS accepts the distance.
						if (GameControllerScript.shouldSaveHighScore ((int)totalDistance) && GameControllerScript.isNormalMode ()) {
								GameControllerScript.saveHighScore ((int)totalDistance);
								gameControllerScript.pauseGameForHighScore ();
						}
						if (GameControllerScript.isSlowMotionMode () && GameControllerScript.isInfiniteTimeWarpHS ((int)totalDistance)) {
								gameControllerScript.pauseGameForHighScore ();						
						}
						restartButtonScript.playStarsLoopAnimation ();
				}

				growTrail ();
				countRotations ();
				// The charged sound's pitch doubles as a state marker: 0.51 outside matrix mode
				// and 0.25 inside it. Entering matrix mode restarts the sound low. Leaving it
				// stops the sound and restores 0.51 without playing.
				if (isSoundOn) {
						if (matrixButtonScript.isMatrix && audioHubbleCharged.pitch == .51f) {
								audioHubbleCharged.Stop ();
								audioHubbleCharged.pitch = .25f;
								audioHubbleCharged.Play ();
						} else if (!matrixButtonScript.isMatrix && audioHubbleCharged.pitch == .25f) {
								audioHubbleCharged.Stop ();
								audioHubbleCharged.pitch = .51f;
						}
				}

				if (timeWarpModeOn && !wasTimeWarpAchievementPassed) {
						// Reaching x 1500 in slow-motion mode passes the achievement once, and the
						// cached flag stops repeated saves.
						if (transform.position.x >= 1500) {
								Achievements.saveSecretLevelTimeWarpPassed (1);
								wasTimeWarpAchievementPassed = true;
						}
				}
		}
	
		/// <summary>
		/// Runs after all Update calls and writes the text only in frames where the distance rose.
		/// </summary>
		void LateUpdate ()
		{
				if (update) {
						updateDistanceText ();
				}
		}
	
		void FixedUpdate ()
		{
				// A jump height is announced when vertical velocity dropped since the last step
				// and is now negative, the body is at or above JUMP_HEIGHT_MIN_TRESHOLD, and the
				// rounded y beats lastHighestJump. For example, passing the top at y 12.4 reports
				// 12 once, and a later y of 12.3 does not repeat it.
				if (GameControllerScript.isNormalMode () || GameControllerScript.isNyanCatMode () || GameControllerScript.isSlowMotionMode ()) {
						if (lastHubbleVelocityY > transform.rigidbody2D.velocity.y) {
								if (transform.rigidbody2D.velocity.y < 0) {
										if (transform.position.y >= BonusTextScript.JUMP_HEIGHT_MIN_TRESHOLD) {
												if (Mathf.Round (transform.position.y) > lastHighestJump) {
														lastHighestJump = (int)Mathf.Round (transform.position.y);
														bonusTextScript.displayWithInterrupt (BonusTextScript.MESSAGE_JUMP_HEIGHT, (int)Mathf.Round (transform.position.y));
												}
										}
								}
						}
				}
				// Stored after the comparison, so the next step compares against this step's
				// value.
				lastHubbleVelocityY = transform.rigidbody2D.velocity.y;

				// Falling faster than 1 unit/s clears the lifter counter.
				if (lastHubbleVelocityY < -1) {
						bubblesLifterCount = 0;
				}

				scaleHubbleUp ();
				glowHubble ();

				// Scale grows by 1% per step until 0.2 s of Time.deltaTime has passed. With a 0.02
				// s step that is about 10 steps and roughly 10% growth. The following step clears
				// the flag and resets scale and mass.
				if (playScaleAnimation) {
						UnityEngine.Debug.Log ("playScaleAnimation");
						bool isScaleAnimationFinished = false;
						float scaleAnimationTime = 0.2f;
						float scaleAnimationStep = 0.2f;
						if (playScaleAnimationElapsed < scaleAnimationTime) {
								UnityEngine.Debug.Log ("playScaleAnimation playScaleAnimationElapsed " + playScaleAnimationElapsed);
								playScaleAnimationElapsed += Time.deltaTime;
								float percentComplete = playScaleAnimationElapsed / scaleAnimationTime;
								float damper = 1f - Mathf.Clamp (4f * percentComplete - 3f, 0f, 1f);
								transform.localScale = transform.localScale * 1.01f;
								if (playScaleAnimationElapsed >= scaleAnimationTime) {
										isScaleAnimationFinished = true;
								}
						} else {
								playScaleAnimationElapsed = 0f;
								playScaleAnimation = false;
								resetHubbleScale ();
						}

				}
		}

		/// <summary>
		/// In the default mode the glow bubble and trail follow spin and the matrix gauge. In nyan
		/// or scale mode the glow object is deactivated instead.
		/// </summary>
		private void glowHubble ()
		{
				if (!nyanCatModeOn && !scaleModeOn) {
						Color changedColor = particleSystemGlowChildrenBubble.startColor;
						// Alpha is spin speed divided by 1900, with a floor of 0.1. For example,
						// 950 deg/s gives 0.5.
						float strength = Mathf.Abs (transform.rigidbody2D.angularVelocity / 1900);
						if (strength < .1f) {
								strength = .1f;
						}
						changedColor.a = strength;
						particleSystemGlowChildrenBubble.startColor = changedColor;

						// Trail width follows matrixGauge clamped to 0.5–1. The trail takes the
						// matrix look at a full gauge and returns to normal below it, unless
						// matrix mode is active.
						trail.startWidth = Mathf.Clamp (matrixButtonScript.matrixGauge, 0.5f, 1);

						if (matrixButtonScript.matrixGauge >= 1) {
								changeTrailToMatrixGauge ();
						} else if (matrixButtonScript.matrixGauge < 1 && !matrixButtonScript.isMatrix) {
								changeTrailToNormal ();
						}
				} else {
						particleSystemGlowChildrenBubble.gameObject.SetActive (false);
				}
		}

		private void scaleHubbleUp ()
		{
				// In scale mode, each step where totalRotation exceeds lastTotalRotation grows
				// scale and trail start width by 0.06% (and mass, as the comment below says). 1000
				// such steps give about 1.82x, and reaching scale 50 takes about 6,520 steps.
				if (scaleModeOn) {
						if (totalRotation > lastTotalRotation) {
								Vector3 newScale = new Vector3 (transform.localScale.x * 1.0006f, transform.localScale.y * 1.0006f, transform.localScale.z * 1.0006f);
								transform.localScale = newScale;

								// Mass grows with the scale, by the same 0.06%.
								transform.rigidbody2D.mass = transform.rigidbody2D.mass * 1.0006f;

								trail.startWidth = trail.startWidth * 1.0006f;

						}

						if (!wasBaloonAchievementPassed) {
								if (transform.localScale.x >= 50) {
										Achievements.saveSecretLevelBaloonPassed (1);
										wasBaloonAchievementPassed = true;
								}
						}
				}
		}

		private void countRotations ()
		{
				// Counts a turn when the angle rose last frame and fell this frame. During steady
				// positive rotation that happens only at the wrap from 360 to 0, as in 350, 355,
				// 3. A reversal of direction matches the same pattern.
				if (transform.localEulerAngles.z < lastLocalEulerAngles [0] && lastLocalEulerAngles [0] > lastLocalEulerAngles [1]) {
						totalRotation++;
						wasRotationCounted = true;

				} else if (transform.localEulerAngles.z > lastLocalEulerAngles [0] && lastLocalEulerAngles [0] < lastLocalEulerAngles [1]) {
						wasRotationCounted = true;

				} else {
						wasRotationCounted = false;
				}

				// The history shifts only after both tests, so the tests compare against the two
				// earlier frames.
				lastLocalEulerAngles [1] = lastLocalEulerAngles [0];
				lastLocalEulerAngles [0] = transform.localEulerAngles.z;
		}
	
		/// <summary>
		/// Heading in degrees, clockwise from +y, in the range 0–360, because Atan2 gets x before
		/// y. A negative result is wrapped: (-1, 0) gives 360 - 90 = 270, and (1, 0) gives 90.
		/// </summary>
		public static float Angle (Vector2 p_vector2)
		{
				if (p_vector2.x < 0) {
						return 360 - (Mathf.Atan2 (p_vector2.x, p_vector2.y) * Mathf.Rad2Deg * -1);
				} else {
						return Mathf.Atan2 (p_vector2.x, p_vector2.y) * Mathf.Rad2Deg;
				}
		}
	
		/// <summary>
		/// Draws a green debug ray from the body along its current velocity, visible in the Scene
		/// view.
		/// </summary>
		void drawHubbleAngleRayCast ()
		{
				Vector3 direction = transform.TransformDirection (Vector3.up) * 10;
				UnityEngine.Debug.DrawRay (transform.position, new Vector3 (transform.rigidbody2D.velocity.x, transform.rigidbody2D.velocity.y, 0), Color.green); 
		}
	
		public void shootWhiteMatrixStars ()
		{

				// The charged sound plays at whatever pitch Update last set for the matrix state.
				particleSystemWhiteMatrix.Emit (20);
				if (isSoundOn) {
						audioHubbleCharged.Play ();
				}
		}

		private bool calculateDistanceText ()
		{
				// Stores x rounded and reports true when x is at or past the stored value. After x
				// 10.4 stores 10, a later x of 10.2 still returns true.
				if (transform.position.x >= totalDistance) {
						totalDistance = Mathf.Round (transform.position.x);
						return true;
				} else {
						return false;
				}
			
		}

		private void updateDistanceText ()
		{
				distanceText.text = "LIGHT YEARS: " + totalDistance;
		}
	
		void OnCollisionEnter2D (Collision2D collision)
		{
				bool wasBubbleCollisionForYellowDetected = false;
				bool wasBubbleCollisionForSlowDownDetected = false;
		
				// For any hit other than "Podloga", the other object's mass is read through
				// collision.rigidbody.
				if (!collision.gameObject.tag.Equals ("Podloga")) {
						// The other body's share of the relative velocity, m2·v/(m1+m2), times
						// this mass. For example, masses of 1 and 1 with relative speed 10 give 5.
						Vector2 velocity = collision.rigidbody.mass * collision.relativeVelocity / (rigidbody2D.mass + collision.rigidbody.mass);
						Vector2 impulse = velocity * rigidbody2D.mass;
						float magnitude = impulse.magnitude;
						StartCoroutine (PlayCollisionParticlesIn (collision, magnitude));

						//bubble
						BubblesController bubblesController = collision.gameObject.GetComponent<BubblesController> ();

						if (bubblesController != null) {
								// A yellow bubble counts when it lies more than 3 units past the
								// last counted one or is that same bubble. With bubbles at 10, 12
								// and 14, the first and third count. Any non-yellow bubble resets
								// the streak.
								if (bubblesController.isYellow ()) {
										if (lastYellowBubbleX == -1) {
												lastYellowBubbleX = bubblesController.transform.position.x;
										}
										if (lastYellowBubbleX + 3f < bubblesController.transform.position.x || lastYellowBubbleX == bubblesController.transform.position.x) {
												yellowBubblesRiderCount++;
												wasBubbleCollisionForYellowDetected = true;
												lastYellowBubbleX = bubblesController.transform.position.x;
										}
								} else {
										yellowBubblesRiderCount = 0;
								}
						}

						if (bubblesController != null) {
								// The same spacing rule, applied to bubbles of any colour, drives
								// bubblesRiderCount.
								if (lastBubblesRiderX == -1) {
										lastBubblesRiderX = bubblesController.transform.position.x;
								}
								if (lastBubblesRiderX + 3f < bubblesController.transform.position.x || lastBubblesRiderX == bubblesController.transform.position.x) {
										bubblesRiderCount++;
										lastBubblesRiderX = bubblesController.transform.position.x;
								}
						}

				} else {
						bubblesLifterCount = 0;
						yellowBubblesRiderCount = 0;
						bubblesRiderCount = 0;
				}

				// The yellow-streak message appears only on a hit that extended the streak, from
				// the second bubble on.
				if (GameControllerScript.isNormalMode () || GameControllerScript.isSlowMotionMode ()) {
						if (wasBubbleCollisionForYellowDetected && yellowBubblesRiderCount > 1) {
								bonusTextScript.display (BonusTextScript.MESSAGE_YELLOW_RIDER, yellowBubblesRiderCount);
						}
				}
				// The first collision only records x. After that, a gap of at least
				// JUMP_DISTANCE_MIN_TRESHOLD is announced and re-anchored. A gap over 5 re-anchors
				// silently, and smaller gaps keep the old anchor so short hops add up.
				if (lastCollisionX == -1) {
						lastCollisionX = transform.position.x;
				} else if (GameControllerScript.isNormalMode () || GameControllerScript.isNyanCatMode () || GameControllerScript.isSlowMotionMode ()) {
						float deltaX = transform.position.x - lastCollisionX;
						if (deltaX >= BonusTextScript.JUMP_DISTANCE_MIN_TRESHOLD) {
								bonusTextScript.display (BonusTextScript.MESSAGE_JUMP_DISTANCE, (int)Mathf.Round (deltaX));
								lastCollisionX = transform.position.x;		
						} else if (deltaX > 5) {
								lastCollisionX = transform.position.x;
						}
				}

				if (GameControllerScript.isNormalMode () || GameControllerScript.isSlowMotionMode ()) {
						if (bubblesRiderCount >= BonusTextScript.NO_PODLOGA_MIN_TRESHOLD) {
								bonusTextScript.display (BonusTextScript.MESSAGE_NO_PODLOGA, bubblesRiderCount);
						}
				}
			
				// Any collision ends the flight, so FixedUpdate can announce the next jump top
				// again.
				lastHighestJump = 0;		
		
				if (collision.gameObject.tag.Equals ("Podloga")) {
						// Landing effects need vertical velocity above 3 in this callback. The
						// bands 3–5, 5–11 and above 11 choose shake levels 1, 2 and 3.
						if (transform.rigidbody2D.velocity.y > 3) {
								particleSystemPodlogaPuff.transform.position = new Vector3 (transform.position.x + 0.2f, BubblesInfinite.initPositionY - 0.3f, 1);
								particleSystemPodlogaPuff.Emit (20);
								if (isSoundOn) {
										podlogaStickyScript.playSoundOnCollision ();
								}
								
								if (transform.rigidbody2D.velocity.y > 3 && transform.rigidbody2D.velocity.y < 5) {
										StartCoroutine (Shake (1));
								} else if (transform.rigidbody2D.velocity.y > 5 && transform.rigidbody2D.velocity.y < 11) {
										StartCoroutine (Shake (2));
								} else if (transform.rigidbody2D.velocity.y > 11) {
										StartCoroutine (Shake (3));
								}
						}
				}
				
				// The hit sound's pitch follows matrix mode. A non-"Podloga" hit restarts the clip
				// only if it is idle or has played at least 0.2 s, which spaces out rapid hits.
				if (isSoundOn) {
						if (matrixButtonScript.isMatrix) {
								audio.pitch = 0.5f;
						} else {
								audio.pitch = 1.0f;
						}
						if (!collision.gameObject.tag.Equals ("Podloga")) {
								if (!audio.isPlaying || audio.time >= 0.2f) {
										audio.Play ();
								}
						}
				}
		}
	
		void OnCollisionStay2D (Collision2D collision)
		{
			
				// Each physics step in contact with "Podloga" marks the body as touching and uses
				// angular drag 5 to damp spin on the ground.
				if (collision.gameObject.tag.Equals ("Podloga")) {
						isTouchingPodloga = true;

						transform.rigidbody2D.angularDrag = 5;
				}
		}
	
		void OnCollisionExit2D (Collision2D collision)
		{
				if (!collision.gameObject.tag.Equals ("Podloga")) {
						StartCoroutine (PlayCollisionParticlesOut (collision));
				}
				if (collision.gameObject.tag.Equals ("Podloga")) {
						// Leaving "Podloga" restores flight drag: 1 in nyan mode, matching Start,
						// and 0.005 otherwise.
						if (nyanCatModeOn) {
								transform.rigidbody2D.angularDrag = 1;		
						} else {
								transform.rigidbody2D.angularDrag = 0.005f;
						}
						isTouchingPodloga = false;
				}
				
				// Every exit, from any object, records a new launch. The heading comes from Angle,
				// measured clockwise from +y.
				lastAngle = Angle (transform.rigidbody2D.velocity);
				lastPosition = transform.position;
				lastVInit = transform.rigidbody2D.velocity;
				lastHubbleTimestamp = Time.timeSinceLevelLoad;
				isAfterCollision = true;

		}
	
		private void growTrail ()
		{
		}

		/// <summary>
		/// While the gauge is below full outside matrix mode, glowHubble calls this every physics
		/// step: default texture, 4 s trail and a grey half-alpha tint.
		/// </summary>
		private void changeTrailToNormal ()
		{
				trailMaterial.SetTexture ("_MainTex", normalTexture);
				trail.time = 4;
				trailMaterial.SetColor ("_TintColor", new Color (0.5f, 0.5f, 0.5f, 0.5f));
		}

		/// <summary>
		/// Matrix look: matrix texture, 6 s trail and a light blue tint.
		/// </summary>
		private void changeTrailToMatrixGauge ()
		{
				trailMaterial.SetTexture ("_MainTex", matrixTexture);
				trail.time = 6;
				trailMaterial.SetColor ("_TintColor", new Color (0.207f, 0.89f, 1f, 0.4f));
		}

		private void changeTrailToRaibow ()
		{

				// Toggles the look. If the rainbow texture is already set, only the texture goes
				// back to normal. Otherwise the rainbow look is applied, and in nyan mode the glow
				// bubble gets zero alpha.
				if (trailMaterial.GetTexture ("_MainTex").Equals (nyanTexture)) {
						trailMaterial.SetTexture ("_MainTex", normalTexture);
				} else {
	
						trailMaterial.SetTexture ("_MainTex", nyanTexture);
						trail.startWidth = 2;
						trail.endWidth = 2;
						trail.time = 6;
						trailMaterial.SetColor ("_TintColor", Color.white);

						if (nyanCatModeOn) {
								Color changedColor = particleSystemGlowChildrenBubble.startColor;
								changedColor.a = 0f;
								particleSystemGlowChildrenBubble.startColor = changedColor;
						}
				}
		}
	
		IEnumerator PlayCollisionParticlesIn (Collision2D collision, float lastCollisionMagnitude)
		{
				// Effects are chosen by this body's speed. Above 16 it gets shake 3, the explosion
				// sound (pitch 0.5 in matrix mode) and 61 particles. Above 13.5 it gets shake 2
				// and 16 particles, and above 5 a single particle. The coroutine ends after one
				// frame.
				if (transform.rigidbody2D.velocity.magnitude > (16)) {
						StartCoroutine (Shake (3));
								if (matrixButtonScript.isMatrix) {		
										audioHubbleExplosion.pitch = 0.5f;
								} else {
										audioHubbleExplosion.pitch = 1.0f;
								}
								if (isSoundOn) {
										audioHubbleExplosion.Play ();
								}
								particleSystemBlyskBigger.Emit (55);
								particleSystemBlyskBig.Emit (5);
								particleSystemBlysk.Emit (1);
				} else if (transform.rigidbody2D.velocity.magnitude > 13.5f) {
						StartCoroutine (Shake (2));
						particleSystemBlyskBig.Emit (15);
						particleSystemBlysk.Emit (1);
				} else if (transform.rigidbody2D.velocity.magnitude > 5) {
						particleSystemBlysk.Emit (1);
				}
	
				yield return null;
		}
	
		/// <summary>
		/// Started on each exit from a non-"Podloga" object. It writes a debug log entry and ends
		/// after one frame.
		/// </summary>
		IEnumerator PlayCollisionParticlesOut (Collision2D collision)
		{
				UnityEngine.Debug.Log ("))))))))))))))))))))))))))))))))))))))))))))))))))))))))))))))))))))))))))");
				yield return null;
		}
	
		/// <summary>
		/// Grows the scale by 1% per frame for 0.5 s, about 1.35x at 60 fps, then resets scale and
		/// mass.
		/// </summary>
		IEnumerator AfterCollisionScale ()
		{
				UnityEngine.Debug.Log ("Shake");
		
				float elapsed = 0.0f;
				shakeTime = 0.5f;
				shakeAmount = 0.2f;
				while (elapsed < shakeTime) {
						elapsed += Time.deltaTime;          
			
						float percentComplete = elapsed / shakeTime;         
						float damper = 1.0f - Mathf.Clamp (4.0f * percentComplete - 3.0f, 0.0f, 1.0f);
			
						transform.localScale = transform.localScale * 1.01f;
			
						yield return null;
				}

				resetHubbleScale ();
		}
	
		/// <summary>
		/// Moves the camera for 0.06 s and then snaps it back to originalCamPos.
		/// </summary>
		IEnumerator Shake (int shakeAmountChooser)
		{
				// A call made while another shake runs is dropped unless the game is paused. When
				// paused, the camera is restored immediately.
				if (!isShaking || gameControllerScript.isGamePaused) {
			
						isShaking = true;
						float elapsed = 0.0f;
						shakeAmount = 0.09f;
						// Levels 1, 2 and 3 give 0.08, 0.1 and 0.12. Any other value keeps 0.09.
						if (shakeAmountChooser == 1) {
								shakeAmount = 0.08f;
						}
						if (shakeAmountChooser == 2) {
								shakeAmount = 0.1f;
						}
						if (shakeAmountChooser == 3) {
								shakeAmount = 0.12f;
						}
						shakeTime = 0.06f;
		
						while (elapsed < shakeTime) {
								if (gameControllerScript.isGamePaused) {
										break;
								}
								elapsed += Time.deltaTime;          
				
								float percentComplete = elapsed / shakeTime;         
								// The damper stays 1 until 75% of the time has passed, then falls
								// to 0. At 90% it is 1 - (3.6 - 3) = 0.4.
								float damper = 1.0f - Mathf.Clamp (4.0f * percentComplete - 3.0f, 0.0f, 1.0f);
				
								// map value to [-1, 1]
								float x = Random.value * 2.0f - 1.0f;
								float y = Random.value * 2.0f - 1.0f;
								x *= shakeAmount * damper;
								y *= shakeAmount * damper;
				
								// Offsets add to the previous frame's position rather than to the
								// rest position.
								camera.transform.localPosition = new Vector3 (camera.transform.localPosition.x + x, camera.transform.localPosition.y + y, camera.transform.localPosition.z);
				
								yield return null;
						}
		
						camera.transform.localPosition = originalCamPos;
						isShaking = false;
				} else if (gameControllerScript.isGamePaused) {
						camera.transform.localPosition = originalCamPos;
						isShaking = false;
				}
		}
	
		public void shootHubble ()
		{
				Rigidbody2D rigidbody = GetComponent<Rigidbody2D> ();
				// Rotates to initAngle, adds initTorque and pushes along the rotated up axis. The
				// 1/timeScale factor doubles the force to 400 at timeScale 0.5.
				transform.rotation = Quaternion.AngleAxis (initAngle, Vector3.forward);
				rigidbody.AddTorque (initTorque);
				rigidbody.AddForce (transform.up * initForce * (1 / Time.timeScale));
		
		}
	
		public void shootHubble (Vector3 touchPosition)
		{
				// Pushes toward the point with initForce, without rotation, torque or timeScale
				// scaling. If the point equals the body's position, Normalize leaves zero and no
				// force is applied.
				Vector3 dir = touchPosition - transform.position; 
				dir.Normalize (); 
		
				Rigidbody2D rigidbody = GetComponent<Rigidbody2D> ();
				
				rigidbody.AddForce (dir * initForce);
		
		}

		public void resetHubbleScale ()
		{
				// Sets the scale back to 1 on every axis.
				Vector3 newScale = new Vector3 (1, 1, 1);
				transform.localScale = newScale;

				// Restores the mass read in Start, undoing scaleHubbleUp's growth.
				transform.rigidbody2D.mass = initMass;
		}

		IEnumerator ChangeNyanCatScale ()
		{
				// The Stopwatch measures real milliseconds, regardless of timeScale. Scale becomes
				// 2.5 at 200 ms, mass 0.9 at 600 ms and gravity scale 0.4 at 1300 ms. Each change
				// lands on the first frame past its mark.
				Stopwatch sw = new Stopwatch ();
				sw.Start ();
				while (sw.ElapsedMilliseconds < 200) {
						yield return null;
				}

				Vector3 newScale = new Vector3 (2.5f, 2.5f, 2.5f);
				transform.localScale = newScale;


				while (sw.ElapsedMilliseconds < 600) {
						yield return null;
				} 
				transform.rigidbody2D.mass = 0.9f;


				while (sw.ElapsedMilliseconds < 1300) {
						yield return null;
				}
				transform.rigidbody2D.gravityScale = 0.4f;
				sw.Stop ();
		}
}
