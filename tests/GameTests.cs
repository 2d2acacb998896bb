// The game scene s1: its jobs from launch to records, driven as typed input through the start's builder.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test loads s1 and checks it through its objects, texts and saved records.
/// </summary>
public class GameTests : SceneTest
{
	/// <summary>
	/// Looked up on each use so that it follows a fresh load.
	/// </summary>
	static Transform Ball { get { return GameObject.Find ("Hubble").transform; } }
	static string Text (string name) { return GameObject.Find (name).GetComponent<TextMesh> ().text; }

	static string Title () { return GameObject.FindGameObjectWithTag ("SecretLevelTitleText").GetComponent<TextMesh> ().text; }

	/// <summary>
	/// Unlike Assert.Empty, this puts every logged error into the failure message.
	/// </summary>
	static void NoErrors () { Assert.True (Host.errors.Count == 0, string.Join ("\n", Host.errors)); }

	/// <summary>
	/// Normal mode is saved before the load because s1 picks its mode from the save when it starts,
	/// as SecretLevelsUnlockAndReachTheirGoals shows for the other modes.
	/// </summary>
	void Play ()
	{
		LogoBubblesGroupScript.setNormalMode ();
		Load ("s1");
	}

	[Fact]
	public void LaunchFliesTheBallAndCountsLightYearsAsCameraFloorAndBackgroundsFollow ()
	{
		Play ();
		Transform part = GameObject.Find ("BackgroundMiddlePart0").transform;
		float partX = part.position.x;
		float zoom = 0;
		// Keeps the largest orthographic size seen during the wait, because the camera may have
		// zoomed back in by the time the ball passes x = 20.
		Until (() => { if (Camera.main.orthographicSize > zoom) zoom = Camera.main.orthographicSize; return Ball.position.x > 20; }, 3, "the ball flies");
		Assert.True (zoom > 5, "the camera zooms out as the ball climbs");
		float cameraX = Camera.main.transform.position.x;
		Host.Frame ();
		// One frame later, the floor Podloga sits at the camera's x to 3 decimal places.
		Assert.Equal (cameraX, GameObject.Find ("Podloga").transform.position.x, 3);
		Assert.True (Mathf.Abs (Camera.main.transform.position.x - Ball.position.x) < 1);
		Assert.NotEqual (partX, part.position.x);
		ScrollingScript middle = part.parent.GetComponent<ScrollingScript> ();
		ScrollingScriptStars stars = GameObject.Find ("BackgroundStars").GetComponent<ScrollingScriptStars> ();
		// The layers scroll by the frame's own time.
		float middleX = middle.transform.position.x, starsX = stars.transform.position.x;
		Host.Frame ();
		// The expected move for each layer is step / speed.x * direction.x. For example, velocity
		// 10 and deltaTime 0.02 give a step of 0.2, and a layer with speed 2 and direction -1 then
		// moves by -0.1.
		float step = Ball.rigidbody2D.velocity.x * Time.deltaTime;
		Assert.Equal (step / middle.speed.x * middle.direction.x, middle.transform.position.x - middleX, 4);
		Assert.Equal (step / stars.speed.x * stars.direction.x, stars.transform.position.x - starsX, 4);
		// The number after the LIGHT YEARS prefix must equal totalDistance truncated to an int.
		int shown = int.Parse (Text ("DistanceText").Replace ("LIGHT YEARS: ", ""));
		Assert.True (shown >= 20 && shown == (int)GameScene.hubble.totalDistance);
		NoErrors ();
	}

	[Fact]
	public void TapShootsTheHighlightedClosestBubbleUpWithAPopAndBubblesRecycle ()
	{
		Play ();
		BubblesGroupScript group = GameScene.bubblesGroup;
		// A recycler left non-looping starts and idles without error.
		group.gameObject.AddComponent<BubblesInfinite> ().camera = Camera.main;
		Host.Run (0.3f);
		Transform chosen = group.closestBubble;
		// The closest bubble is the one carrying the selected sprite.
		Assert.Same (group.spriteSelected, chosen.GetComponent<SpriteRenderer> ().sprite);
		float y = chosen.position.y;
		Driver.Execute ("tap");
		// Either state counts as a shot bubble.
		Assert.True (chosen.GetComponent<BubblesController> ().shootUp || chosen.GetComponent<BubblesController> ().isFlying);
		Assert.True (group.audio.isPlaying, "the pop sounds");
		Until (() => chosen.position.y > y + 2, 1, "the bubble flies up");
		// Bubble0 is passed first. Moving beyond the largest x in the row shows that passed
		// bubbles go to the end.
		Transform first = GameObject.Find ("Bubble0").transform;
		float lastX = group.bubbles.Max (b => b.position.x);
		Until (() => first.position.x > lastX, 3, "the passed bubble moves to the end of the row");
		NoErrors ();
	}

	[Fact]
	public void BonusMessagesShowAHighJumpThenAGoldComboRiddenOverShotBubblesThenClear ()
	{
		Play ();
		bool high = false;
		// The player taps while the highlighted bubble lies 2 to 4 units ahead of the low ball, so shot bubbles carry it.
		UntilRealTime (() => {
			Transform next = GameScene.bubblesGroup.closestBubble;
			float ahead = next.position.x - Ball.position.x;
			if (ahead >= 2 && ahead <= 4 && Ball.position.y < 5 && !next.GetComponent<BubblesController> ().isFlying) Driver.Execute ("tap");
			// The SO HIGH text is replaced before the combo shows, so it is latched in high
			// whenever it appears.
			high |= Text ("BonusText").StartsWith ("SO HIGH:");
			return Text ("BonusText").StartsWith ("GOLD BUBBLE COMBO:");
		}, 10, "a ride over shot gold bubbles shows its combo");
		Assert.True (high && GameControllerScript.getJumpHeightHS () >= BonusTextScript.JUMP_HEIGHT_MIN_TRESHOLD, "a high jump shows its bonus first");
		// The combo count follows the prefix.
		int combo = int.Parse (Text ("BonusText").Substring ("GOLD BUBBLE COMBO:".Length));
		Assert.True (combo >= 2 && GameControllerScript.getYellowRiderHS () >= combo, "the gold combo is saved as a record");
		Assert.True (Achievements.wasGoldBubbleJumper ());
		// The value 5 matches the "5/5 EARNED" that the achievements window shows in MenuTests.
		Assert.Equal (5, PlayerPrefs.GetInt ("achievement_progress_Gold Bubble Combo", 0));
		UntilRealTime (() => Text ("BonusText") == "", 3, "the bonus text clears");
		NoErrors ();
	}

	[Fact]
	public void RecordRulesKeepTheBest ()
	{
		// A value counts as a record when it is at least the saved best. After 30, a 29 fails and
		// a second 30 passes, so ties count.
		Assert.True (GameControllerScript.isJumpDistanceHS (30));
		Assert.False (GameControllerScript.isJumpDistanceHS (29));
		Assert.True (GameControllerScript.isJumpDistanceHS (30));
		Assert.Equal (30, GameControllerScript.getJumpDistanceHS ());
		// Each check also saves: after 9 and then 8, the stored jump height is 9.
		Assert.True (GameControllerScript.isJumpHeightHS (9) && !GameControllerScript.isJumpHeightHS (8));
		Assert.True (GameControllerScript.isYellowRiderHS (3) && !GameControllerScript.isYellowRiderHS (2));
		Assert.True (GameControllerScript.isNoPodlogaHS (4) && !GameControllerScript.isNoPodlogaHS (3));
		Assert.True (GameControllerScript.isInfiniteTimeWarpHS (500) && !GameControllerScript.isInfiniteTimeWarpHS (499));
		Assert.Equal (9, GameControllerScript.getJumpHeightHS ());
		GameControllerScript.saveHighScore (100);
		// The high score works differently: an equal value is not saved, and only 101 beats 100.
		Assert.False (GameControllerScript.shouldSaveHighScore (100));
		Assert.True (GameControllerScript.shouldSaveHighScore (101));
	}

	[Fact]
	public void AtRestANewHighScoreIsSavedAndShown ()
	{
		// The low record of 5 lets an ordinary flight beat it.
		GameControllerScript.saveHighScore (5);
		Play ();
		GameControllerScript controller = GameScene.controller;
		Until (() => controller.isHighScoreVisible, 8, "the ball comes to rest with a new high score");
		int distance = (int)GameScene.hubble.totalDistance;
		Assert.True (distance > 5);
		Assert.Equal (distance, GameControllerScript.getHighScore ());
		Assert.True (controller.highScoreGroup.activeSelf);
		// The screen shows the same truncated distance that was saved, and the game is paused.
		Assert.Equal (distance.ToString (), controller.hsText.text);
		Assert.Equal (0, Time.timeScale);
		NoErrors ();
	}

	[Fact]
	public void SlowMotionGaugeFillsWithSpinsThenATapSlowsTimeUntilItDrains ()
	{
		Play ();
		MatrixButtonScript matrix = GameScene.matrixButton;
		// Keeps the normal physics step so its return can be checked later.
		float step = Time.fixedDeltaTime;
		// The gauge starts nearly full and the ball spins hard, so a short spin fills it.
		matrix.matrixGauge = 0.95f;
		Ball.rigidbody2D.angularVelocity = -2000;
		Until (() => matrix.matrixGauge >= 1, 2, "spins fill the gauge");
		Driver.Execute ("click BtnMatrix");
		// timeScale becomes 1 / slowFactor. For example, a slowFactor of 4 gives 0.25.
		Assert.Equal (1 / MatrixButtonScript.slowFactor, Time.timeScale, 3);
		Assert.True (matrix.isMatrix);
		// The physics step shrinks while time is slowed.
		Assert.True (Time.fixedDeltaTime < step);
		Host.Run (0.5f);
		Assert.True (matrix.matrixGauge < 1, "the gauge drains");
		Until (() => Time.timeScale == 1, 8, "time returns once the gauge is empty");
		// Once the gauge is empty, the step is back to its old value and the gauge reads exactly
		// 0.
		Assert.Equal (step, Time.fixedDeltaTime, 4);
		Assert.Equal (0, matrix.matrixGauge);
		NoErrors ();
	}

	[Fact]
	public void SecretLevelsUnlockAndReachTheirGoals ()
	{
		// Each mode is saved before s1 loads, and loading s1 records that level as unlocked.
		LogoBubblesGroupScript.setHubbleGrowMode ();
		Load ("s1");
		Assert.True (Achievements.wasSecretLevelBaloonUnlocked ());
		Assert.Contains ("BALOON", Title ());
		// The ball is scaled straight to 50 instead of grown, so the balloon goal is met within
		// 0.1 s.
		Ball.localScale = new Vector3 (50, 50, 50);
		Host.Run (0.1f);
		Assert.True (Achievements.wasSecretLevelBaloonPassed ());

		LogoBubblesGroupScript.setNyanCatMode ();
		Load ("s1");
		Assert.True (Achievements.wasSecretLevelNyanCatUnlocked ());
		Assert.Contains ("NYAN CAT", Title ());
		Assert.Same (GameScene.hubble.nyanSprite, Ball.GetComponent<SpriteRenderer> ().sprite);
		// Puts the ball at height 40, moving right and slightly down, so it meets the nyan cat
		// height goal.
		Ball.position = new Vector3 (Ball.position.x, 40, 0);
		Ball.rigidbody2D.velocity = new Vector2 (5, -0.5f);
		Host.Run (0.1f);
		Assert.True (Achievements.wasSecretLevelNyanCatHeightPassed ());

		LogoBubblesGroupScript.setSlowMotionMode ();
		Load ("s1");
		Assert.True (Achievements.wasSecretLevelTimeWarpUnlocked ());
		Assert.Contains ("INFINITE TIME WARP", Title ());
		// The time-warp level starts with a full gauge.
		Assert.Equal (1, GameScene.matrixButton.matrixGauge);
		// Moves the ball to x = 1500, which passes the time-warp goal within one short run.
		Ball.position = new Vector3 (1500, 0, 0);
		Host.Run (0.1f);
		Assert.True (Achievements.wasSecretLevelTimeWarpPassed ());
		NoErrors ();
	}

	[Fact]
	public void ConstellationsAppearAsTheCameraPassesAndEarnStargazers ()
	{
		Play ();
		Transform stars = GameObject.Find ("Constelations").transform;
		Until (() => Achievements.wasStargazersCassiopeia (), 5, "passing 50 earns Cassiopeia");
		// Once Cassiopeia is earned, five star renderers are on and the group has moved past x =
		// 25.
		Assert.Equal (5, stars.Cast<Transform> ().Count (s => s.renderer.enabled));
		Assert.True (stars.position.x > 25);
		NoErrors ();
	}

	[Fact]
	public void TouchingTheLeftBorderRestarts ()
	{
		Play ();
		// After one frame, a strong leftward push sends the ball into the left border.
		Host.Frame ();
		Ball.rigidbody2D.velocity = new Vector2 (-15, 3);
		Until (() => Printed ("LoadLevel: s1"), 2, "the game restarts");
		NoErrors ();
	}

	[Fact]
	public void EffectHelpersRotateScatterAndClearTheLaunchBurst ()
	{
		Play ();
		GameObject burst = GameObject.Find ("CFXM_LaunchBurst");
		Transform sparks = GameObject.Find ("CFXM_LaunchSparks").transform;
		Vector3 sparksAt = sparks.position;
		// Both effects are running at start. After 0.2 s the electricity ball has turned and the
		// sparks have moved.
		Assert.True (burst.GetComponent<ParticleSystem> ().enableEmission && sparks.GetComponent<ParticleSystem> ().isPlaying);
		Transform electricity = GameObject.Find ("CFXM_ElectricityBall").transform;
		float angle = electricity.localEulerAngles.z;
		Host.Run (0.2f);
		Assert.NotEqual (angle, electricity.localEulerAngles.z);
		Assert.NotEqual (sparksAt, sparks.position);
		// The whole LaunchEffects group is gone once its particles end.
		Until (() => GameObject.Find ("LaunchEffects") == null, 3, "the burst and its group clear away once the particles end");
		NoErrors ();
	}
}
