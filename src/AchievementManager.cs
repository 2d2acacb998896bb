/*
 * Keeps one achievement manager alive across scene loads, stores each achievement's progress in
 * PlayerPrefs and shows the list in a modal IMGUI window. AddProgressToAchievement adds to a known
 * name's stored count and caps it at the goal; the window reads the same keys to show each count
 * and whether it is earned. The window's close button only sets a flag, and Update acts on it in
 * the next frame: it hides the window and starts a coroutine that hides the loading clock 300 ms
 * later.
 */
using UnityEngine;
using System.Collections;
using System.Diagnostics;

public class AchievementManager : MonoBehaviour
{
	/// <summary>
	/// The instance that survives Awake; later copies destroy themselves.
	/// </summary>
	public static AchievementManager i;

	public static string appId = "YOUR_FACEBOOK_APP_ID";

	public bool showAchievementsGui;
	public GUIStyle GUIStyleCloseGroup = new GUIStyle ();
	public GUIStyle GUIStyleModalWindow = new GUIStyle ();
	public GUIStyle GUIStyleAchievementEarned = new GUIStyle ();
	public GUIStyle GUIStyleAchievementNotEarned = new GUIStyle ();

	public LoadingClockParentGroupScript loadingClockGroupScript;
	private bool closeGroup;

	private Vector2 scrollviewLocation = Vector2.zero;
	/// <summary>
	/// Overwritten each frame with what GUI.ModalWindow returns while the window is shown.
	/// </summary>
	private Rect windowRect = new Rect (1, 1, 1, 1);

	private string[] achievementNames = new string[] {
		"Secret Level - Baloon",
		"Secret Level - Nyan Cat High",
		"Secret Level - Nyan Cat Long",
		"Secret Level - Infinite Time Warp",
		"Stargazers : Cassiopeia",
		"Stargazers : Ursa Major",
		"Stargazers : Orion",
		"Stargazers : Gemini",
		"Gold Bubble Combo",
		"Bubble Jumper Combo"
	};

	// Progress an achievement needs to be earned; Achievements.cs reports 5 each time.
	private int achievementGoal = 5;

	void Awake ()
	{
		if (!i) {
			i = this;
			DontDestroyOnLoad (this.gameObject);
		} else {
			Destroy (this.gameObject);
		}
	}

	public void AddProgressToAchievement (string achievementName, int amount)
	{
		// Names outside the list are logged and not saved.
		if (System.Array.IndexOf (achievementNames, achievementName) < 0) {
			UnityEngine.Debug.Log ("AchievementManager unknown achievement: " + achievementName);
			return;
		}

		// Example: stored 3 plus 5 gives 8, above the goal of 5, so 5 is saved and the achievement
		// counts as earned.
		int progress = getProgress (achievementName) + amount;
		if (progress > achievementGoal) {
			progress = achievementGoal;
		}
		// getProgress reads this same key, with 0 when it was never set.
		PlayerPrefs.SetInt ("achievement_progress_" + achievementName, progress);

		UnityEngine.Debug.Log ("AchievementManager " + achievementName + " progress: " + progress + "/" + achievementGoal);
	}

	private int getProgress (string achievementName)
	{
		return PlayerPrefs.GetInt ("achievement_progress_" + achievementName, 0);
	}

	private bool isEarned (string achievementName)
	{
		return getProgress (achievementName) >= achievementGoal;
	}

	void OnGUI ()
	{
		if (showAchievementsGui) {
			// The window is inset 50 pixels on each side: on an 800 by 600 screen it is at 50, 50
			// with a size of 700 by 500.
			windowRect = GUI.ModalWindow (11, new Rect (Screen.width / 2 - (Screen.width - 100) / 2, Screen.height / 2 - (Screen.height - 100) / 2, Screen.width - 100, Screen.height - 100), doMyWindow, "Achievements", GUIStyleModalWindow);
		}
	}

	void Update ()
	{
		// closeGroup is set inside the window and handled here; the loading clock hides 300 ms later.
		if (closeGroup) {
			closeGroup = false;
			showAchievementsGui = false;
			StartCoroutine ("WaitWithClose");
		}
	}

	private IEnumerator WaitWithClose ()
	{
		Stopwatch stopwatch = new Stopwatch ();
		stopwatch.Start ();
		// A Stopwatch measures real time, so the 300 ms wait does not depend on Time.timeScale.
		while (stopwatch.ElapsedMilliseconds < 300) {
			yield return null;
		}
		// Found by name when missing: the reference from an earlier scene is gone after a scene load.
		if (loadingClockGroupScript == null) {
			GameObject loadingClock = GameObject.Find ("LoadingClockGroup");
			if (loadingClock != null) {
				loadingClockGroupScript = loadingClock.GetComponent<LoadingClockParentGroupScript> ();
			}
		}
		if (loadingClockGroupScript != null) {
			loadingClockGroupScript.hideLoadingClock ();
		}
		stopwatch.Stop ();
	}

	private void doMyWindow (int windowID)
	{
		float yIndent = 5f;
		float sliderWidth = Screen.width - 160;

		if (GUI.Button (new Rect (Screen.width - 150, 10, 40, 40), string.Empty, GUIStyleCloseGroup)) {
			closeGroup = true;
		}

		// The content is 55 pixels per achievement, 550 for the ten names, so the view scrolls
		// when the window is shorter.
		scrollviewLocation = GUI.BeginScrollView (new Rect (25, 50, sliderWidth + 25, Screen.height - 150), scrollviewLocation, new Rect (0, 0, sliderWidth, achievementNames.Length * 55f));

		foreach (string achievementName in achievementNames) {
			bool earned = isEarned (achievementName);
			GUIStyle style = earned ? GUIStyleAchievementEarned : GUIStyleAchievementNotEarned;
			string state = earned ? "EARNED" : "NOT EARNED";

			GUI.Box (new Rect (5, yIndent, sliderWidth - 260, 30), achievementName, style);
			// Shows, for example, "3/5 NOT EARNED" or "5/5 EARNED".
			GUI.Box (new Rect (sliderWidth - 240, yIndent, 235, 30), getProgress (achievementName) + "/" + achievementGoal + " " + state, style);
			yIndent += 55;
		}
		GUI.EndScrollView ();
	}
}
