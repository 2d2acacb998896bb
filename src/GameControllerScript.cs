/*
 * Keeps the scene's pause, high-score popup and restart state, plus static helpers that persist
 * settings and records in PlayerPrefs. Most flags are stored as ints and read back as bools, where
 * 0 means false and any other value means true. A missing key reads as 0, except sound_on, which
 * reads as 1. Update toggles pause on Escape through PauseButtonScript. The pause and unpause
 * pairs for the restart screen and the high-score popup also set isHighScoreVisible, which stops
 * Escape from toggling pause while those screens are up. restartGame restores the timing recorded
 * in Start and then reloads the scene.
 */
using UnityEngine;
using Facebook;
using System.Timers;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;






public class GameControllerScript : MonoBehaviour
{
		public static int RESTART_COUNTS_BEFORE_AD_CTA = 10;
		public bool isGamePaused;
 
		public bool isHighScoreVisible;
		public PauseButtonScript pauseButton;
		public GameObject highScoreGroup;
		public TextMesh hsText;
		public HubbleScriptC hubbleScript;
		public AudioClip audioHighScore;
		public static float nyanCatModeForceFactor = 1.5f;
		/// <summary>
		/// Holds the physics step as it was in Start, before any change, so restartGame can put it
		/// back.
		/// </summary>
		private float initFixedDeltaTime;
		public GameObject restartGroup;
		public MoreGamesRestartGroupButtonScript moreGamesRestartGroupButtonScript;

		void Start ()
		{
				initFixedDeltaTime = Time.fixedDeltaTime;
				AdRotator.i.initButtonReferences();	
				AppNext.hideAd();
		}

		void OnApplicationFocus ()
		{
			FBStartSceneScript.DisableNavUI ();
		}

		void Update ()
		{

				// Escape toggles pause only when no high-score or restart screen and no more-games
				// view is showing.
				if (Input.GetKeyDown (KeyCode.Escape) && !isHighScoreVisible && !restartGroup.active && !moreGamesRestartGroupButtonScript.isMoreGamesShowing) {

						if (!isGamePaused) {
								// This call passes false, while the restart-screen and high-score
								// paths below pass true.
								pauseButton.pauseGame (false);
						} else {
								pauseButton.unpauseGame (false);
						}
			
			

				}

		

		}

		void Awake ()
		{
				// Caps the frame rate at 60 per second and frees assets that are no longer
				// referenced.
				Application.targetFrameRate = 60;
				Resources.UnloadUnusedAssets ();
		}

		public static void saveWasFirstStart (int full)
		{
				PlayerPrefs.SetInt ("was_first_start", full);
		}

		/// <summary>
		/// A missing key reads as 0, so on a fresh install this returns false until
		/// saveWasFirstStart is called with a nonzero value.
		/// </summary>
		public static bool wasFirstStart ()
		{
				if (PlayerPrefs.GetInt ("was_first_start", 0) == 0) {
						return false;
				} else {
						return true;
				}
		}

		public static void saveNyanCatMode (int full)
		{
				PlayerPrefs.SetInt ("nyan_cat_mode", full);
		}

		public static bool isNyanCatMode ()
		{
				if (PlayerPrefs.GetInt ("nyan_cat_mode", 0) == 0) {
						return false;
				} else {
						return true;
				}
		}


		public static void saveSlowMotionShown (int full)
		{
				PlayerPrefs.SetInt ("slow_motion_shown", full);
		}

		public static bool wasSlowMotionShown ()
		{
				if (PlayerPrefs.GetInt ("slow_motion_shown", 0) == 0) {
						return false;
				} else {
						return true;
				}
		}


		public static void saveGrowHubbleShown (int full)
		{
				PlayerPrefs.SetInt ("grow_hubble_shown", full);
		}

		public static bool wasGrowHubbleShown ()
		{
				if (PlayerPrefs.GetInt ("grow_hubble_shown", 0) == 0) {
						return false;
				} else {
						return true;
				}
		}

		public static void saveNyanCatShown (int full)
		{
				PlayerPrefs.SetInt ("nyan_cat_shown", full);
		}

		public static bool wasNyanCatShown ()
		{
				if (PlayerPrefs.GetInt ("nyan_cat_shown", 0) == 0) {
						return false;
				} else {
						return true;
				}
		}

		public static bool isFullVersion ()
		{
				if (PlayerPrefs.GetInt ("full_version", 0) == 0) {
						return false;
				} else {
						return true;
				}
		}


		public static void saveFullVersion (int full)
		{
				PlayerPrefs.SetInt ("full_version", full);
		}

		/// <summary>
		/// The default is 1, so sound stays on until saveSoundOn(0) is stored.
		/// </summary>
		public static bool isSoundOn ()
		{
				if (PlayerPrefs.GetInt ("sound_on", 1) == 0) {
						return false;
				} else {
						return true;
				}
		}

		public static void saveSoundOn (int soundOn)
		{
				PlayerPrefs.SetInt ("sound_on", soundOn);
		}

		public static void saveRestartCounter (int counter)
		{
				PlayerPrefs.SetInt ("restart_count", counter);
		}

		public static int getRestartCounter ()
		{
				return PlayerPrefs.GetInt ("restart_count", 0);
		}

		public static void saveHighScore (int newHighScore)
		{
				PlayerPrefs.SetInt ("high_score", newHighScore);
		}

		public static bool isSlowMotionMode ()
		{
				if (PlayerPrefs.GetInt ("slow_motion_mode", 0) == 0) {
						return false;
				} else {
						return true;
				}
		}

		public static void saveSlowMotionMode (int s)
		{
				PlayerPrefs.SetInt ("slow_motion_mode", s);
		}

		public static bool isScaleUpMode ()
		{
				if (PlayerPrefs.GetInt ("scale_up_mode", 0) == 0) {
						return false;
				} else {
						return true;
				}
		}

		public static void saveScaleUpMode (int s)
		{
				PlayerPrefs.SetInt ("scale_up_mode", s);
		}


		public static bool isNormalMode ()
		{
				if (PlayerPrefs.GetInt ("normal_mode", 0) == 0) {
						return false;
				} else {
						return true;
				}
		}

		public static void saveNormalMode (int s)
		{
				PlayerPrefs.SetInt ("normal_mode", s);
		}

		public static int getHighScore ()
		{
				return PlayerPrefs.GetInt ("high_score", 0);
		}

		/// <summary>
		/// Only a strictly greater score wins, and nothing is written. With 150 stored, 151 returns
		/// true and 150 returns false. The caller has to store the new score through saveHighScore.
		/// </summary>
		public static bool shouldSaveHighScore (int newHighScore)
		{
				bool result = false;
				if (newHighScore > PlayerPrefs.GetInt ("high_score", 0)) {
						result = true;
				}
				return result;
		}

		public static void saveYellowRiderHS (int score)
		{
				PlayerPrefs.SetInt ("yellow_rider_hs", score);
		}
		
		public static int getYellowRiderHS ()
		{
				return PlayerPrefs.GetInt ("yellow_rider_hs", 0);
		}

		/// <summary>
		/// Unlike shouldSaveHighScore, this saves as a side effect, and a tie counts as a new
		/// record. With 120 stored, 120 returns true and rewrites 120, while 119 returns false. The
		/// jump distance, jump height, NoPodloga and InfiniteTimeWarp checks follow the same rule.
		/// </summary>
		public static bool isYellowRiderHS (int scoreToCheck)
		{
				if (PlayerPrefs.GetInt ("yellow_rider_hs", 0) > scoreToCheck) {
						return false;
				} else {
						saveYellowRiderHS (scoreToCheck);
						return true;
				}
		}


		public static void saveJumpDistanceHS (int score)
		{
				PlayerPrefs.SetInt ("jump_distance_hs", score);
		}

		public static bool isJumpDistanceHS (int scoreToCheck)
		{
				if (PlayerPrefs.GetInt ("jump_distance_hs", 0) > scoreToCheck) {
						return false;
				} else {
						saveJumpDistanceHS (scoreToCheck);
						return true;
				}
		}

		public static int getJumpDistanceHS ()
		{
				return PlayerPrefs.GetInt ("jump_distance_hs", 0);
		}

		public static void saveJumpHeightHS (int score)
		{
				PlayerPrefs.SetInt ("jump_height_hs", score);
		}

		public static bool isJumpHeightHS (int scoreToCheck)
		{
				if (PlayerPrefs.GetInt ("jump_height_hs", 0) > scoreToCheck) {
						return false;
				} else {
						saveJumpHeightHS (scoreToCheck);
						return true;
				}
		}

		public static int getJumpHeightHS ()
		{
				return PlayerPrefs.GetInt ("jump_height_hs", 0);
		}





		public static void saveNoPodlogaHS (int score)
		{
				PlayerPrefs.SetInt ("no_podloga_hs", score);
		}

		public static int getNoPodlogaHS ()
		{
				return PlayerPrefs.GetInt ("no_podloga_hs", 0);
		}

		public static bool isNoPodlogaHS (int scoreToCheck)
		{
				if (PlayerPrefs.GetInt ("no_podloga_hs", 0) > scoreToCheck) {
						return false;
				} else {
						saveNoPodlogaHS (scoreToCheck);
						return true;
				}
		}





		public static void saveInfiniteTimeWarpHS (int score)
		{
				PlayerPrefs.SetInt ("infinite_timewarp_hs", score);
		}
		
		public static int getInfiniteTimeWarpHS ()
		{
				return PlayerPrefs.GetInt ("infinite_timewarp_hs", 0);
		}
		
		public static bool isInfiniteTimeWarpHS (int scoreToCheck)
		{
				if (PlayerPrefs.GetInt ("infinite_timewarp_hs", 0) > scoreToCheck) {
						return false;
				} else {
						saveInfiniteTimeWarpHS (scoreToCheck);
						return true;
				}
		}







		public static void saveSocialLoggedIn (int full)
		{
				PlayerPrefs.SetInt ("social_logged_in", full);
		}

		public static bool isSocialLoggedIn ()
		{
				if (PlayerPrefs.GetInt ("social_logged_in", 0) == 0) {
						return false;
				} else {
						return true;
				}
		}

		public static void saveDontWantSocialLoggedIn (int full)
		{
				PlayerPrefs.SetInt ("dont_want_social_logged_in", full);
		}

		public static bool isDontWantSocialLoggedIn ()
		{
				if (PlayerPrefs.GetInt ("dont_want_social_logged_in", 0) == 0) {
						return false;
				} else {
						return true;
				}
		}
		
		
		public static void saveIsIpad (int full)
		{
				PlayerPrefs.SetInt ("is_ipad", full);
		}
		
		/// <summary>
		/// Reports only the stored flag, not the device. It stays false until saveIsIpad is called
		/// with a nonzero value.
		/// </summary>
		public static bool isIpad ()
		{
				if (PlayerPrefs.GetInt ("is_ipad", 0) == 0) {
						return false;
				} else {
						return true;
				}
		}



		/// <summary>
		/// Pauses through pauseButton and marks a screen as visible, so Escape cannot toggle pause
		/// underneath it.
		/// </summary>
		public void pauseGameForRestartScreen ()
		{
				pauseButton.pauseGame (true);
				isHighScoreVisible = true;
		}
		
		public void unpauseGameForRestartScreen ()
		{
    
				pauseButton.unpauseGame (true);
				isHighScoreVisible = false;
		}
		
		public void pauseGameForHighScore ()
		{

				pauseButton.pauseGame (true);
				highScoreGroup.SetActive (true);
				// Concatenating with string.Empty turns hubbleScript.totalDistance into display
				// text.
				hsText.text = string.Empty + hubbleScript.totalDistance;
				isHighScoreVisible = true;
				if (isSoundOn ()) {
						// The AudioSource's clip is switched to the high-score sound and left that
						// way, so later Play calls on it replay this clip.
						audio.clip = audioHighScore;
						audio.Play ();
				}
		}
		
		public void unPauseGameForHighScore ()
		{

				pauseButton.unpauseGame (true);

				highScoreGroup.SetActive (false);
				isHighScoreVisible = false;


		}


		public void restartGame ()
		{
				// Time.fixedDeltaTime and Time.timeScale are global and carry over into the
				// reloaded scene. Both are reset first, with the time scale back at normal speed
				// 1.
				Time.fixedDeltaTime = initFixedDeltaTime;
				Time.timeScale = 1f;
		
				Application.LoadLevel ("s1");
		}


}
