// The game scene's buttons and groups: pause, restart and its prompt, the high-score screen, ads, store events.
using System;
using System.Linq;
using Soomla;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test starts s1 through Play and drives it with clicks and keys. Dispose restores the static
/// flags that tests change.
/// </summary>
public class GameMenuTests : SceneTest, IDisposable
{
	/// <summary>
	/// Captures the static platform flags when the test is constructed, so Dispose can put them
	/// back after tests that set isIOS or isFB.
	/// </summary>
	readonly bool isIOS = GameSettingsScript.isIOS, isFB = GameSettingsScript.isFB;

	/// <summary>
	/// This method only hides base.Dispose with new. Because the class lists IDisposable again,
	/// xUnit's disposal through the interface still reaches it. AudioListener.pause is static, so a
	/// test that ends during the ad pause would otherwise pass muted audio on to the next test.
	/// </summary>
	public new void Dispose ()
	{
		GameSettingsScript.isIOS = isIOS;
		GameSettingsScript.isFB = isFB;
		AudioListener.pause = false;
		base.Dispose ();
	}

	/// <summary>Starts s1 as the menu's play button leaves it: normal mode, a record the flight won't beat unless
	/// given, the full version and restart count.</summary>
	void Play (bool full = false, int restarts = 0, int record = 100000)
	{
		// The save comes before Load so that s1 reads it when it starts. NewRecord depends on
		// record: 0, because a saved best of 0 lets any positive distance count as new.
		GameControllerScript.saveHighScore (record);
		GameControllerScript.saveNormalMode (1);
		GameControllerScript.saveFullVersion (full ? 1 : 0);
		// Seeding the counter at RESTART_COUNTS_BEFORE_AD_CTA puts the very next restart on the
		// prompt.
		GameControllerScript.saveRestartCounter (restarts);
		Load ("s1");
		// Lets the freshly loaded scene start before the test looks up its objects.
		Host.Run (0.1f);
	}

	/// <summary>
	/// GameObject.Find returns only active objects, so this tells whether a group is shown, not
	/// merely whether it exists.
	/// </summary>
	static bool Active (string name) { return GameObject.Find (name) != null; }

	/// <summary>
	/// Throws on a hidden or missing object, because Find then gives null.
	/// </summary>
	static string Text (string name) { return GameObject.Find (name).GetComponent<TextMesh> ().text; }

	static void Click (string name) { Driver.Execute ("click " + name); }

	/// <summary>Runs the input, then waits for the scene (s1 unless named) to load anew, and lets it start.</summary>
	void Loads (Action input, string scene = "s1")
	{
		// Earlier loads of the same scene stay in the log, including Play's own load. Counting
		// them first and waiting for the count to grow tells a fresh load apart from an old one.
		int loads = Host.printed.Count (l => l == "LoadLevel: " + scene);
		input ();
		Until (() => Host.printed.Count (l => l == "LoadLevel: " + scene) > loads, 2, scene + " loads");
		Host.Run (0.1f);
	}

	/// <summary>Shows the high-score screen through a restart with a new record of the given distance.</summary>
	void NewRecord (int distance)
	{
		// Sets the distance directly instead of flying. With Play(record: 0), pressing R then
		// opens the high-score screen instead of reloading.
		GameObject.FindGameObjectWithTag ("Player").GetComponent<HubbleScriptC> ().totalDistance = distance;
		Driver.Key ("r");
		Until (() => Active ("HighScoreGroup"), 2, "the high-score screen shows");
		Host.Run (0.1f);
	}

	[Fact]
	public void PauseByButtonOrEscapeAndContinue ()
	{
		Play ();
		Click ("BtnPause");
		Assert.True (Active ("PauseGroup"));
		// Pausing stops game time by setting timeScale to 0.
		Assert.Equal (0, Time.timeScale);
		Click ("BtnPauseContinue");
		// Continue is waited for. The Escape toggles below are checked straight after each key.
		Until (() => Time.timeScale == 1 && !Active ("PauseGroup"), 2, "continue resumes the game");
		Driver.Key ("Escape");
		Assert.True (Active ("PauseGroup") && Time.timeScale == 0, "Escape pauses");
		Driver.Key ("Escape");
		Assert.True (!Active ("PauseGroup") && Time.timeScale == 1, "Escape resumes");
		Assert.Empty (Host.errors);
	}

	[Fact]
	public void PauseGroupOffersFullVersionOrRateAndExitsToTheMenu ()
	{
		Play ();
		Driver.Key ("Escape");
		// Play defaults to the free version (full: false).
		Assert.True (Active ("BtnPauseFullVersion") && !Active ("BtnPauseRate"), "the free version offers the full version, not rating");
		Click ("BtnPauseFullVersion");
		Until (() => Active ("RestartGroup"), 2, "the full-version prompt opens");
		// The prompt reached from pause offers close but not the ad continue of the restart
		// prompt, and it hides the pause group while open.
		Assert.True (Active ("BtnCloseGroup") && !Active ("BtnRestartAdContinue") && !Active ("PauseGroup"));
		Click ("BtnCloseGroup");
		Until (() => Active ("PauseGroup") && !Active ("RestartGroup"), 2, "close returns to the pause group");
		// Exit leads to main_menu, and time must run again there even though the game was paused.
		Loads (() => Click ("BtnPauseExit"), "main_menu");
		Assert.Equal (1, Time.timeScale);
		Assert.Empty (Host.errors);

		// A second Play in the same test reloads s1 with the full version saved.
		Play (full: true);
		Driver.Key ("Escape");
		Assert.True (Active ("BtnPauseRate") && !Active ("BtnPauseFullVersion"), "the full version offers rating");
		Click ("BtnPauseRate");
		// Rating is checked only by its click sound, played from the button's AudioSource.
		Assert.True (GameObject.Find ("BtnPauseRate").audio.isPlaying, "rate plays its click");
		Host.Run (0.4f);
		// After 0.4 s the game is still paused, so rating neither resumes play nor leaves the
		// scene.
		Assert.True (Active ("PauseGroup") && Time.timeScale == 0, "rating leaves the game paused");
	}

	[Fact]
	public void RestartByButtonOrKeyReloadsAndCounts ()
	{
		Play ();
		Loads (() => Click ("BtnRestart"));
		// Each restart adds one: the button takes the counter from 0 to 1, and the key takes it
		// from 1 to 2.
		Assert.Equal (1, GameControllerScript.getRestartCounter ());
		Loads (() => Driver.Key ("r"));
		Assert.Equal (2, GameControllerScript.getRestartCounter ());
		Assert.Empty (Host.errors);
	}

	[Fact]
	public void EveryTenthRestartOfTheFreeVersionShowsThePrompt ()
	{
		Play (restarts: GameControllerScript.RESTART_COUNTS_BEFORE_AD_CTA);
		Driver.Key ("r");
		Until (() => Active ("RestartGroup"), 2, "the restart prompt shows");
		// The restore button stays hidden when isIOS is off.
		Assert.True (Active ("BtnRestartAdContinue") && Active ("BtnRestartFullVersion") && !Active ("BtnRestoreIOS"));
		Assert.Equal (0, Time.timeScale);
		// Showing the prompt resets the counter to 0 instead of counting that restart.
		Assert.Equal (0, GameControllerScript.getRestartCounter ());
		Driver.Key ("r");
		Driver.Key ("Escape");
		// While the prompt is up, R does not reload and Escape does not open the pause group.
		Assert.True (Active ("RestartGroup") && !Active ("PauseGroup"), "R and Escape do nothing over the prompt");
		Loads (() => Click ("BtnRestartAdContinue"));
		Assert.Equal (1, Time.timeScale);
		Assert.False (Active ("RestartGroup"));

		// The full version at the same count restarts at once with no prompt. The counter is
		// neither reset nor raised.
		Play (full: true, restarts: GameControllerScript.RESTART_COUNTS_BEFORE_AD_CTA);
		Loads (() => Driver.Key ("r"));
		Assert.False (Active ("RestartGroup"));
		Assert.Equal (GameControllerScript.RESTART_COUNTS_BEFORE_AD_CTA, GameControllerScript.getRestartCounter ());
		Assert.Empty (Host.errors);
	}

	[Fact]
	public void RestartPromptBuysOrRestoresTheFullVersionOnIOS ()
	{
		// Dispose restores this flag.
		GameSettingsScript.isIOS = true;
		StoreInventory.SetOwnedForTests ("full_version", false);
		Play (restarts: GameControllerScript.RESTART_COUNTS_BEFORE_AD_CTA);
		Driver.Key ("r");
		Until (() => Active ("RestartGroup"), 2, "the restart prompt shows");
		Host.Frame ();
		Assert.True (Active ("BtnRestoreIOS"), "iOS offers restore");
		Click ("BtnRestartFullVersion");
		// The purchase attempt ends cancelled. The loading clock must be gone by then, and the
		// version must still be free.
		Until (() => Printed ("onMarketPurchaseCancelled"), 2, "the store answers");
		Assert.False (Active ("LoadingClockGroup"));
		Assert.False (GameControllerScript.isFullVersion ());

		StoreInventory.SetOwnedForTests ("full_version", true);
		// The owned flag is reset in finally, so a failed assert cannot leave the full version
		// owned for later tests.
		try {
			Click ("BtnRestoreIOS");
			Until (() => GameControllerScript.isFullVersion (), 2, "restore finds the full version");
			// A successful restore shows the success status on the clock's texts.
			Assert.True (Active ("ThanksText") && Text ("HSText") == "TELESCOPE STATUS : SUCCESS");
		} finally {
			StoreInventory.SetOwnedForTests ("full_version", false);
		}
		Assert.Empty (Host.errors);
	}

	[Fact]
	public void RestartWithANewRecordShowsTheHighScoreScreenAndBlocksPause ()
	{
		Play (record: 0);
		NewRecord (42);
		Assert.Equal ("42", Text ("HsText"));
		Assert.Equal (42, GameControllerScript.getHighScore ());
		// The high-score screen keeps the game paused.
		Assert.Equal (0, Time.timeScale);
		// Both pause routes are tried while the screen is up, and neither opens the pause group.
		// The secret-level button is also absent before any continue.
		Driver.Key ("Escape");
		Click ("BtnPause");
		Assert.False (Active ("PauseGroup"));
		Assert.False (Active ("BtnSecretLevelHS"));
		// With a distance of 42, the first continue reloads in normal mode. The next test shows
		// that 120 unlocks a level instead, so the unlock depends on the distance.
		Loads (() => Click ("BtnContinueHS"));
		Assert.Equal (1, Time.timeScale);
		Assert.True (GameControllerScript.isNormalMode ());
		Assert.Empty (Host.errors);
	}

	[Fact]
	public void HighScoreContinueUnlocksASecretLevelAndItsButtonPlaysIt ()
	{
		Play (record: 0);
		NewRecord (120);
		// With a distance of 120, the first continue stays on the screen and unlocks a level
		// instead of loading.
		Click ("BtnContinueHS");
		Assert.True (Active ("BtnSecretLevelHS"), "the secret-level button shows");
		Assert.Equal ("PLAY UNLOCKED ->", Text ("HsTextSocialStatus"));
		// The unlock saves the scale-up mode before the level is played.
		Assert.True (GameControllerScript.isScaleUpMode ());
		Loads (() => Click ("BtnSecretLevelHS"));
		Assert.Equal (1, Time.timeScale);
		Assert.Equal ("SECRET LEVEL : BALOON", GameObject.FindGameObjectWithTag ("SecretLevelTitleText").GetComponent<TextMesh> ().text);
		Assert.Empty (Host.errors);
	}

	[Fact]
	public void EachContinueUnlocksOneSecretLevelLowestFirstThenPlaysNormally ()
	{
		// The expected unlock order: scale-up, then nyan cat, then slow motion.
		Func<bool>[] modes = { GameControllerScript.isScaleUpMode, GameControllerScript.isNyanCatMode, GameControllerScript.isSlowMotionMode };
		Play (record: 0);
		NewRecord (250);
		for (int level = 0; level < 3; level++) {
			// On each pass, the first continue unlocks the next level and keeps the screen. The
			// second continue reloads in normal mode.
			Click ("BtnContinueHS");
			Assert.True (modes [level] (), "secret level " + level + " unlocks");
			Assert.True (Active ("HighScoreGroup"));
			Loads (() => Click ("BtnContinueHS"));
			Assert.True (GameControllerScript.isNormalMode (), "the second continue plays normally");
			// The record goes back to 0 so the next 250 is new again. Otherwise it would only
			// equal the saved best, which does not count, as RecordRulesKeepTheBest shows for
			// shouldSaveHighScore.
			GameControllerScript.saveHighScore (0);
			NewRecord (250);
		}
		// With all three levels unlocked, a single continue reloads in normal mode.
		Loads (() => Click ("BtnContinueHS"));
		Assert.True (GameControllerScript.isNormalMode ());
	}

	[Fact]
	public void ShareHighScorePostsAScreenshotToFacebook ()
	{
		// Clears Facebook's static test state before the scene loads.
		FB.ResetForTests ();
		Play (record: 0);
		NewRecord (30);
		Click ("BtnShareHS");
		Until (() => Text ("HsTextSocialStatus") == "Posted on Facebook Wall!", 2, "the post succeeds");
		byte[] png = FB.LastPhotoForTests;
		// Only the four PNG signature bytes are compared, which shows the posted photo is
		// PNG-encoded.
		Assert.Equal (new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, png.Take (4).ToArray ());
		// Makes the next call fail, so the second share shows the failure text.
		FB.FailNextCallForTests ("(#200) no permission");
		Click ("BtnShareHS");
		Until (() => Text ("HsTextSocialStatus") == "Post failed, try again.", 2, "the failed post shows");
		Transform status = GameObject.Find ("HsTextSocialStatus").transform;
		// The status text must sort above its parent's renderer, or the placeholder would draw
		// over it.
		Assert.True (status.renderer.sortingOrder > status.parent.renderer.sortingOrder, "the status draws over its placeholder");
		Assert.Empty (Host.errors);
	}

	[Fact]
	public void AdsFollowTheFibonacciScheduleAndTheirCallbacksPauseAndRestart ()
	{
		// Dispose restores this flag.
		GameSettingsScript.isFB = true;
		Play ();
		// A restart right after start shows no ad, because the first minute has not passed yet.
		Loads (() => Driver.Key ("r"));
		Assert.False (Printed ("AdRotator showTheAd"), "no ad in the first minute");
		MinutesPass (1);
		Driver.Key ("r");
		Until (() => Printed ("AdRotator showTheAd"), 2, "an ad shows after a minute");
		GameObject ads = GameObject.Find ("Ads");
		// Sends the shown-interstitial message by hand. The game answers by pausing both time and
		// audio.
		Host.SendToObject (ads, "didShowInterstitialEvent", "Default");
		Assert.True (Time.timeScale == 0 && AudioListener.pause, "the shown ad pauses the game");
		// The hidden-interstitial event from the AppLovin object reloads s1 and unpauses.
		Loads (() => Host.SendToObject (GameObject.Find ("ApplovinGO"), "onAppLovinEventReceived", "HIDDENINTER"));
		Assert.True (Time.timeScale == 1 && !AudioListener.pause, "the closed ad restarts the game");
		// Counts the ads shown so far. The restart right after an ad must not add one, so the wait
		// counts from the last ad.
		int shown = Host.printed.Count (l => l.StartsWith ("AdRotator showTheAd ad to show"));
		Loads (() => Driver.Key ("r"));
		Assert.Equal (shown, Host.printed.Count (l => l.StartsWith ("AdRotator showTheAd ad to show")));

		// Exiting from pause shows an ad before leaving. main_menu loads only when the ad's
		// restart callback arrives, sent here by hand.
		Driver.Key ("Escape");
		Click ("BtnPauseExit");
		Until (() => Host.printed.Count (l => l.StartsWith ("AdRotator showTheAd ad to show")) > shown, 2, "exit shows an ad");
		Loads (() => Host.SendToObject (GameObject.Find ("Ads"), "callRestartGameAfterTheAd"), "main_menu");
		Assert.Equal (1, Time.timeScale);
		// Each step only asks isTimeToShowTheAd without showing an ad. Forty minutes must be
		// enough wait every time.
		for (int ad = 0; ad < 10; ad++) {
			MinutesPass (40);
			Assert.True (AdRotator.i.isTimeToShowTheAd (), "past the table's end the gap stays the longest");
		}
		Assert.Empty (Host.errors);
	}

	/// <summary>Minutes of game time in one frame, with no physics steps.</summary>
	static void MinutesPass (int minutes)
	{
		// fixedDeltaTime is zeroed for this one frame so the huge timeScale advances clocks
		// without physics steps. Both values are restored afterwards, in the reverse order of
		// setting them.
		float fixedStep = Time.fixedDeltaTime;
		Time.fixedDeltaTime = 0;
		Time.timeScale = 4000 * minutes;
		Host.Frame ();
		Time.timeScale = 1;
		Time.fixedDeltaTime = fixedStep;
	}

	[Fact]
	public void StoreRefundOrCancelTakesTheFullVersionBack ()
	{
		// These events are static. Emptying them first drops handlers left by earlier tests'
		// scenes, so only the freshly loaded s1 reacts.
		Events.OnMarketRefund = delegate { };
		Events.OnMarketPurchaseCancelled = delegate { };
		Play (full: true);
		Driver.Key ("Escape");
		PurchasableVirtualItem item = new PurchasableVirtualItem ("full_version");
		// Raises the store event directly, as the store would.
		Events.OnMarketRefund (item);
		Assert.False (GameControllerScript.isFullVersion (), "a refund takes it back");
		// Grants the full version again, so the cancel check starts from owned.
		GameControllerScript.saveFullVersion (1);
		Events.OnMarketPurchaseCancelled (item);
		Assert.False (GameControllerScript.isFullVersion (), "a cancel takes it back");
		Assert.Empty (Host.errors);
	}

	[Fact]
	public void ThankYouMessageClosesTheClockAfterFourSecondsThenRestarts ()
	{
		Play ();
		// The clock group is inactive at this point, and GameObject.Find would miss it, so the
		// search goes through Host.AllObjects.
		LoadingClockParentGroupScript clock = Host.AllObjects.First (o => o.name == "LoadingClockGroup").GetComponent<LoadingClockParentGroupScript> ();
		clock.showLoadingClock ();
		// The message lasts in real time, so the Stopwatch measures from just before it is shown.
		System.Diagnostics.Stopwatch shown = System.Diagnostics.Stopwatch.StartNew ();
		clock.showThankYouMessageThenClose (true);
		Assert.True (clock.spinning && Active ("ThanksText"));
		Assert.Equal ("TELESCOPE STATUS : SUCCESS", Text ("HSText"));
		// Waits up to 5 s of real time for the clock to close, and then for s1 to load again,
		// because the true argument leads to a restart.
		Loads (() => UntilRealTime (() => !Active ("LoadingClockGroup"), 5, "the clock closes"));
		Assert.True (shown.ElapsedMilliseconds >= 4000, "the message stays up four seconds");
		Assert.False (clock.spinning);
		Assert.Empty (Host.errors);
	}
}
