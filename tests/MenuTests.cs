// The main menu's jobs (2-15 of the plan), driven through the start's menu scene with typed-command input.
using System.Collections.Generic;
using System.Linq;
using Soomla;
using UnityEngine;
using Xunit;

public class MenuTests : SceneTest
{
	public MenuTests ()
	{
		// The store's events and Facebook's store are static: start each test without earlier scenes' subscribers.
		Events.OnItemPurchased = delegate { };
		Events.OnMarketPurchaseStarted = delegate { };
		Events.OnMarketPurchaseCancelled = delegate { };
		Events.OnMarketRefund = delegate { };
		FB.ResetForTests ();
		// demoMode and isFB are reset here as well, because the tests below that switch them
		// restore them only in finally.
		GameSettingsScript.demoMode = false;
		GameSettingsScript.isFB = false;
	}

	static GameObject Find (string name) { return GameObject.Find (name); }

	static T Get<T> (string name) where T : Component { return GameObject.Find (name).GetComponent<T> (); }

	static void Do (params string[] commands) { foreach (string c in commands) Driver.Execute (c); }

	/// <summary>
	/// The clock group counts as shown only while it is active, since Find skips inactive objects.
	/// </summary>
	static bool ClockShown { get { return Find ("LoadingClockGroup") != null; } }

	static string Text (string name) { return Get<TextMesh> (name).text; }

	/// <summary>Taps logo bubble n (1-6) as often as given, once it has popped in.</summary>
	static void TapBubble (int n, int times)
	{
		Transform bubble = Find ("LogoBubble" + n).transform;
		// Taps begin only after the bubble has grown past 0.6 in scale.
		Until (() => bubble.localScale.x > 0.6f, 3, "the logo bubble pops in");
		for (int i = 0; i < times; i++) Do ("click LogoBubble" + n);
	}

	[Fact]
	public void MenuMusicFollowsTheSoundSettingAndEscapeQuits ()
	{
		Load ("main_menu");
		AudioSource music = Get<AudioSource> ("MainMenu");
		Until (() => music.isPlaying, 1, "the music plays with sound on");
		// Changing the saved setting alone, without the button, is enough to stop the music.
		GameControllerScript.saveSoundOn (0);
		Until (() => !music.isPlaying, 1, "the music stops with sound off");
		// On the main menu, Escape quits the app, which shows as Host.quit.
		Do ("key Escape");
		Assert.True (Host.quit);
		Assert.Empty (Host.errors);
	}

	[Fact]
	public void SoundButtonTogglesTheSoundAndTheMusicFollows ()
	{
		Load ("main_menu");
		Transform button = Find ("BtnSound").transform;
		AudioSource music = Get<AudioSource> ("MainMenu");
		float border = Get<AnimationLenseScript> ("LenseL").leftBorder;
		// The sound button sits 3.7 units to the right of the left lens's border.
		Assert.Equal (border + 3.7f, button.position.x, 3);
		Until (() => music.isPlaying, 1, "the music plays");
		Do ("click BtnSound");
		Assert.False (GameControllerScript.isSoundOn ());
		Until (() => !music.isPlaying, 1, "the music stops");
		Do ("click BtnSound");
		Assert.True (GameControllerScript.isSoundOn ());
		Until (() => music.isPlaying, 1, "the music plays again");
		// With sound back on, the button shows its sound-on sprite.
		Assert.Same (button.GetComponent<SoundButtonScript> ().spriteSoundOn, button.GetComponent<SpriteRenderer> ().sprite);
		Assert.Empty (Host.errors);
	}

	[Fact]
	public void MenuOpeningSlidesTheLensesButtonsAndTextsIntoPlace ()
	{
		Load ("main_menu");
		AnimationLenseScript left = Get<AnimationLenseScript> ("LenseL"), right = Get<AnimationLenseScript> ("LenseR");
		Transform plate = Find ("BtnHighPodkladka").transform, lower = Find ("LowerButtonsGroup").transform;
		Transform title = Find ("HubbleText").transform, subtitle = Find ("BubblesText").transform, glass = Find ("GlassBubble").transform;
		// At load, the left lens starts beyond its border and the glass bubble has zero scale.
		Assert.True (left.transform.position.x < left.leftBorder && glass.localScale.x == 0);
		Until (() => glass.localScale.x > 0.69f && lower.position.y > 0.4f, 3.5f, "the lower buttons and the glass bubble are in place");
		// Final layout: the lenses sit 2.5 inside their borders, the plate 2.2 left of the left
		// border, and the lower group at x ≈ 0.61, each to 2 decimal places.
		Assert.Equal (left.leftBorder + 2.5f, left.transform.position.x, 2);
		Assert.Equal (right.rightBorder - 2.5f, right.transform.position.x, 2);
		Assert.Equal (left.leftBorder - 2.2f, plate.position.x, 2);
		Assert.Equal (0.6099072f, lower.position.x, 2);
		Assert.True (Mathf.Abs (title.position.y - 3.6f) < 0.01f && Mathf.Abs (subtitle.position.y - 2.58f) < 0.01f);
		// The play button ends up inside the viewport.
		Assert.True (Camera.main.WorldToViewportPoint (Find ("BtnPlay").transform.position).y > 0);
		Assert.Empty (Host.errors);
	}

	[Fact]
	public void TappingALogoBubbleCyclesItsColourWithAPop ()
	{
		Load ("main_menu");
		LogoBubbleScript bubble = Get<LogoBubbleScript> ("LogoBubble2");
		TapBubble (2, 1);
		// One tap turns the bubble red and plays its pop, which also shrinks it for a moment.
		Assert.Equal (LogoBubbleScript.RED, bubble.currentColor);
		Assert.Same (bubble.spriteWhite, bubble.GetComponent<SpriteRenderer> ().sprite);
		Assert.True (bubble.transform.localScale.x < 0.7f, "the bubble pops");
		Assert.True (bubble.GetComponent<AudioSource> ().isPlaying);
		Do ("click LogoBubble2", "click LogoBubble2", "click LogoBubble2");
		// Three more taps, four in all, bring it back to blue, so the colours form a cycle of
		// four. The untapped bubble 1 still shows the starting blue.
		Assert.Equal (LogoBubbleScript.BLUE, bubble.currentColor);
		Assert.Same (bubble.spriteBlue, bubble.GetComponent<SpriteRenderer> ().sprite);
		Assert.Equal (LogoBubbleScript.BLUE, Get<LogoBubbleScript> ("LogoBubble1").currentColor);
		Assert.Empty (Host.errors);
	}

	static void WaitForPlay ()
	{
		Transform play = Find ("BtnPlay").transform;
		// A viewport y above 0.1 means the button is on screen and clear of the bottom edge.
		Until (() => Camera.main.WorldToViewportPoint (play.position).y > 0.1f, 3, "the play button rises into view");
	}

	/// <summary>Free version: blue logo bubbles with the last one red pick nyan cat, so play opens the premium panel.</summary>
	static void OpenPremiumPanelThroughPlay ()
	{
		// One tap turns bubble 6 red while the other bubbles stay at their starting blue. This
		// gives B,B,B,B,B,R, which is the nyan cat case in
		// SetLevelParamsPicksEachModeFromTheSixColoursInBubbleOrder.
		TapBubble (6, 1);
		WaitForPlay ();
		Do ("click BtnPlay");
		UntilRealTime (() => Find ("GetPremiumGroup") != null, 1, "the premium panel opens");
		Transform info = Find ("PremiumInfoGroup").transform;
		// The panel has finished sliding in once it reaches x = 0.
		Until (() => info.position.x == 0, 1, "the panel slides in");
	}

	[Fact]
	public void PlayInNormalModeShowsTheLoadingClockAndLoadsTheGame ()
	{
		Load ("main_menu");
		// The clock is reached through the play button's reference because it is not yet active.
		LoadingClockParentGroupScript clock = Get<PlayButtonScript> ("BtnPlay").loadingClockGroup;
		TextMesh status = clock.hsTextScript.GetComponent<TextMesh> ();
		WaitForPlay ();
		Do ("click BtnPlay");
		UntilRealTime (() => Printed ("LoadLevel: s1"), 1, "s1 loads");
		Assert.True (GameControllerScript.isNormalMode ());
		// While s1 loads, the clock spins and shows the play-clicked status.
		Assert.True (clock.spinning);
		Assert.Equal (Strings.LOADING_CLOCK_PLAY_BUTTON_CLICKED, status.text);
		Assert.Empty (Host.errors);
	}

	[Fact]
	public void PlayOnABalloonModeLogoPushesTheMenuBallThenLoadsTheGameWhereTheBallGrowsAsItSpins ()
	{
		Load ("main_menu");
		// Tap counts from blue: 0 taps stay B, 1 gives R, 2 give Y and 3 give G. So {0,1,2,3,2,1}
		// sets B,R,Y,G,Y,R, which is the scale-up case in SetLevelParams.
		int[] taps = { 0, 1, 2, 3, 2, 1 };
		for (int i = 0; i < 6; i++) TapBubble (i + 1, taps [i]);
		Rigidbody2D ball = Get<Rigidbody2D> ("HubbleMainMenu");
		WaitForPlay ();
		Do ("click BtnPlay");
		// The menu ball is pushed within 0.2 s, but s1 is not loaded yet. The load follows up to
		// 2.5 s of real time later.
		Until (() => ball.velocity.magnitude > 0, 0.2f, "the ball is pushed");
		Assert.True (GameControllerScript.isScaleUpMode ());
		Assert.False (Printed ("LoadLevel"));
		UntilRealTime (() => Printed ("LoadLevel: s1"), 2.5f, "s1 loads after the longer wait");
		Transform hubble = Find ("Hubble").transform;
		float mass = hubble.rigidbody2D.mass;
		// A hard spin drives the growth.
		hubble.rigidbody2D.angularVelocity = -1500;
		Until (() => {
			// Checked on every poll, so a position that becomes infinite or NaN fails the test at
			// once.
			Assert.True (float.IsFinite (hubble.position.x) && float.IsFinite (hubble.position.y), "the ball stays finite");
			return hubble.localScale.x > 1.2f;
		}, 10, "the ball grows as it spins");
		// The mass must grow by more than 10 percent along with the scale.
		Assert.True (hubble.rigidbody2D.mass > 1.1f * mass, "its mass grows with it");
		Assert.Empty (Host.errors);
	}

	[Fact]
	public void PlayInNyanCatModeOpensThePremiumPanelInTheFreeVersionAndEscapeClosesIt ()
	{
		Load ("main_menu");
		OpenPremiumPanelThroughPlay ();
		// Normal mode stays saved, because the free version opens the panel instead of the nyan
		// cat level.
		Assert.True (GameControllerScript.isNormalMode ());
		Do ("key Escape");
		// Escape over the panel does not quit.
		Assert.False (Host.quit);
		UntilRealTime (() => Find ("GetPremiumGroup") == null, 1, "Escape closes the panel instead of quitting");
		Assert.False (Printed ("LoadLevel"));
		Assert.Empty (Host.errors);
	}

	[Fact]
	public void SetLevelParamsPicksEachModeFromTheSixColoursInBubbleOrder ()
	{
		Load ("main_menu");
		LogoBubblesGroupScript group = Get<LogoBubblesGroupScript> ("LogoBubbles");
		Assert.Equal (6, group.bubblesVisible.Count);
		group.bubblesVisible.Reverse ();
		int B = LogoBubbleScript.BLUE, R = LogoBubbleScript.RED, Y = LogoBubbleScript.YELLOW, G = LogoBubbleScript.GREEN;
		var cases = new[] {
			new { colours = new[] { B, R, Y, G, Y, R }, special = true, mode = (System.Func<bool>)GameControllerScript.isScaleUpMode },
			new { colours = new[] { R, R, R, R, R, R }, special = true, mode = (System.Func<bool>)GameControllerScript.isSlowMotionMode },
			new { colours = new[] { B, B, B, B, B, R }, special = true, mode = (System.Func<bool>)GameControllerScript.isNyanCatMode },
			new { colours = new[] { R, B, B, B, B, B }, special = false, mode = (System.Func<bool>)GameControllerScript.isNormalMode },
		};
		// Each case sets all six colours by bubble name and checks that setLevelParams reports
		// whether the mode is special. Exactly one of the four modes may be on afterwards, so each
		// pick clears the previous one. R,B,B,B,B,B gives normal while B,B,B,B,B,R gives nyan cat,
		// so position matters.
		foreach (var c in cases) {
			for (int i = 0; i < 6; i++) Get<LogoBubbleScript> ("LogoBubble" + (i + 1)).currentColor = c.colours [i];
			Assert.Equal (c.special, group.setLevelParams ());
			Assert.True (c.mode ());
			int modes = new[] { GameControllerScript.isScaleUpMode (), GameControllerScript.isSlowMotionMode (), GameControllerScript.isNyanCatMode (), GameControllerScript.isNormalMode () }.Count (m => m);
			Assert.Equal (1, modes);
		}
	}

	[Fact]
	public void TheSavedHighScoreShowsOnTheMenu ()
	{
		GameControllerScript.saveHighScore (1234);
		Load ("main_menu");
		// Driver.Lines includes a line for each text shown, and this checks the menu's high-score
		// text.
		Assert.Contains ("text HighScoreText: HIGH SCORE : 1234", Driver.Lines ());
	}

	[Fact]
	public void GetPremiumSlidesInOpensThePanelAndCloseSlidesItAway ()
	{
		Load ("main_menu");
		Transform button = Find ("GetPremiumButton").transform;
		float border = Get<AnimationLenseScript> ("LenseR").rightBorder;
		// The button slides in from beyond the right border, which may take up to 4.5 s.
		Until (() => button.position.x < border - 0.2f, 4.5f, "get premium slides in");
		Do ("click GetPremiumButton");
		UntilRealTime (() => Find ("GetPremiumGroup") != null, 1, "the premium panel opens");
		Transform info = Find ("PremiumInfoGroup").transform;
		Until (() => info.position.x == 0 && button.position.x > border + 1, 1, "the panel slides in, the button out");
		Do ("click BtnCloseGroup");
		UntilRealTime (() => info.position.x > 0, 1, "the panel slides out");
		// After sliding out, the group stays active until the panel reaches x = 15, and only then
		// hides.
		Assert.NotNull (Find ("GetPremiumGroup"));
		Until (() => Find ("GetPremiumGroup") == null, 1, "the closed panel hides its group");
		Assert.Equal (15, info.position.x, 3);
		Until (() => button.position.x < border - 0.2f, 1, "get premium slides back");
		Assert.Empty (Host.errors);
	}

	[Fact]
	public void PremiumPanelButtonsAskTheStoreClickAndPlayWithAds ()
	{
		Load ("main_menu");
		OpenPremiumPanelThroughPlay ();
		Do ("click BtnWatchTheVideo");
		Assert.True (Get<AudioSource> ("BtnWatchTheVideo").isPlaying);
		Do ("click BtnAdsFullGame");
		// The cancelled answer is waited for, and then the started message must already be there.
		// A cancelled purchase loads nothing.
		UntilRealTime (() => Printed ("SOOMLA IAP BUY onMarketPurchaseCancelled"), 1, "the store is asked and answers cancelled");
		Assert.True (Printed ("SOOMLA IAP BUY onMarketPurchaseStarted"));
		Assert.False (Printed ("LoadLevel"));
		Do ("click BtnAdsPlayWithAds");
		UntilRealTime (() => Printed ("LoadLevel: s1"), 1, "play with ads starts the game");
		// Play with ads starts s1 without the scale-up mode.
		Assert.False (GameControllerScript.isScaleUpMode ());
		Assert.Empty (Host.errors);
	}

	[Fact]
	public void FullGameMenuButtonBuysCancelledKeepsTheFreeVersionPurchasedHidesThePremiumItems ()
	{
		Load ("main_menu");
		OpenPremiumPanelThroughPlay ();
		// The status text is reached through the button's clock group, because the clock is hidden
		// after the answer.
		TextMesh status = Get<FullGameMainMenuButtonScript> ("BtnRestartFullVersion").loadingClockGroup.hsTextScript.GetComponent<TextMesh> ();
		AAMainMenuActivityScript menu = Get<AAMainMenuActivityScript> ("MainMenu");
		Do ("click BtnRestartFullVersion");
		UntilRealTime (() => Printed ("SOOMLA BUTTON IAP BUY onMarketPurchaseCancelled"), 1, "the store answers cancelled");
		// The full-game status text stays after the clock closes, but the clock group is gone and
		// the menu's loading flag is off.
		Assert.Equal (Strings.LOADING_CLOCK_FULL_GAME_CLICKED, status.text);
		Assert.False (ClockShown || menu.isLoadingOn);
		Assert.False (GameControllerScript.isFullVersion ());
		Assert.NotNull (Find ("GetPremiumGroup"));
		// Raising the purchased event directly grants the full version and removes the premium
		// panel and button at once.
		Events.OnItemPurchased (new PurchasableVirtualItem ("full_version"));
		Assert.True (GameControllerScript.isFullVersion ());
		Assert.Null (Find ("GetPremiumGroup"));
		Assert.Null (Find ("GetPremiumButton"));
		Assert.Empty (Host.errors);
	}

	[Fact]
	public void HighScoresWindowListsTheFriendsRankedWithoutZeroScoresAndCloses ()
	{
		// Zed's zero score must be left out of the list. Ann with 300 and Bob with 120 rank first
		// and second.
		FB.AddFriendScoreForTests ("Ann", 300);
		FB.AddFriendScoreForTests ("Zed", 0);
		FB.AddFriendScoreForTests ("Bob", 120);
		Load ("main_menu");
		Transform button = Find ("BtnHighScores").transform;
		Until (() => Camera.main.WorldToViewportPoint (button.position).x > 0.02f, 3, "the button slides in");
		// The first request fails, which hides the clock without opening the window. The second
		// request shows the clock at once.
		FB.FailNextCallForTests ("(#2) Service temporarily unavailable");
		Do ("click BtnHighScores");
		UntilRealTime (() => !ClockShown, 1, "a failed request hides the clock");
		Do ("click BtnHighScores");
		Assert.True (ClockShown);
		UntilRealTime (() => Host.guiTexts.Contains ("High Scores"), 1, "the window opens");
		Assert.Equal (new[] { "High Scores", "1. Ann", "300", "2. Bob", "120" }, Host.guiTexts);
		// Closing the window leaves the clock up for a while before it hides.
		Do ("guiclick 1200 80");
		Until (() => Host.guiTexts.Count == 0, 0.2f, "the window closes");
		Assert.True (ClockShown);
		UntilRealTime (() => !ClockShown, 1, "the clock hides");
		Assert.Empty (Host.errors);
	}

	[Fact]
	public void AchievementsWindowShowsAnAchievementEarnedInPlayAndCloses ()
	{
		Load ("main_menu");
		// Saved after the load, so the window reads it when it opens.
		Achievements.saveGoldBubbleJumper (1);
		Transform button = Find ("BtnAchievements").transform;
		Until (() => Camera.main.WorldToViewportPoint (button.position).x > 0.02f, 3, "the button slides in");
		Do ("click BtnAchievements");
		Assert.True (ClockShown);
		UntilRealTime (() => Host.guiTexts.Contains ("Achievements"), 1, "the window opens");
		int at = Host.guiTexts.IndexOf ("Gold Bubble Combo");
		// Each achievement's status text follows its name in the GUI text list.
		Assert.Equal ("5/5 EARNED", Host.guiTexts [at + 1]);
		Assert.Contains ("0/5 NOT EARNED", Host.guiTexts);
		Do ("guiclick 1200 80");
		Until (() => Host.guiTexts.Count == 0, 0.2f, "the window closes");
		Assert.True (ClockShown);
		UntilRealTime (() => !ClockShown, 1, "the clock hides");
		Assert.Empty (Host.errors);
	}

	[Fact]
	public void LinkButtonsOpenTheirLinks ()
	{
		// Set before the load, because demo mode hides GetPremiumButton from the start. It is
		// reset in finally so a failure cannot leave it on.
		GameSettingsScript.demoMode = true;
		try {
			Load ("main_menu");
			Transform press = Find ("PressInfoButton").transform;
			Assert.Null (Find ("GetPremiumButton"));
			Do ("click FacebookButton", "click button_google_play", "click button_app_store");
			// The App Store link is clicked last and waited for. After that, the other two links
			// must already have opened.
			UntilRealTime (() => Printed ("OpenURL: " + GameSettingsScript.linkAppStore), 1, "the links open");
			Assert.True (Printed ("OpenURL: https://facebook.com/") && Printed ("OpenURL: " + GameSettingsScript.linkPlayStore));
			float border = Get<AnimationLenseScript> ("LenseR").rightBorder;
			Until (() => press.position.x < border - 0.2f, 4.5f, "press info slides in");
			Do ("click PressInfoButton");
			UntilRealTime (() => Printed ("OpenURL: http://press-site.example/press/"), 1, "press info opens");
			Assert.Empty (Host.errors);
		} finally {
			GameSettingsScript.demoMode = false;
		}
	}

	[Fact]
	public void LoadingClockSpinsWhileShownAndClosesWithItsMessage ()
	{
		Load ("main_menu");
		Transform button = Find ("BtnHighScores").transform;
		Until (() => Camera.main.WorldToViewportPoint (button.position).x > 0.02f, 3, "the button slides in");
		Do ("click BtnHighScores");
		Transform dial = Find ("LoadingClock").transform;
		// While the clock is shown, its dial turns, so the z angle changes over 0.2 s.
		float angle = dial.eulerAngles.z;
		Host.Run (0.2f);
		Assert.NotEqual (angle, dial.eulerAngles.z);
		Assert.Contains ("text HSText: TELESCOPE STATUS : CONNECTING WITH EARTH ...", Driver.Lines ());
		UntilRealTime (() => Host.guiTexts.Count > 0, 1, "the window opens");
		Do ("guiclick 1200 80");
		UntilRealTime (() => !ClockShown, 1, "the clock hides");

		GameSettingsScript.demoMode = true;
		try {
			// In demo mode, the high-scores button shows the press-info status and the mobile-only
			// message, and the clock closes by itself within 2.5 s.
			Do ("click BtnHighScores");
			Assert.Contains ("text HSText: TELESCOPE STATUS : PRESS INFO", Driver.Lines ());
			Assert.Contains ("text ThanksText: FEATURE AVAILABLE IN MOBILE VERSIONS", Driver.Lines ());
			UntilRealTime (() => !ClockShown, 2.5f, "the clock closes");
			Assert.Empty (Host.errors);
		} finally {
			GameSettingsScript.demoMode = false;
		}
	}

	[Fact]
	public void FacebookScoreSyncKeepsTheHigherOfRemoteAndLocalBest ()
	{
		GameSettingsScript.isFB = true;
		try {
			// Logs in and posts a remote score of 500 before the menu loads.
			FB.Login ("publish_actions", null);
			FB.API ("/me/scores/", Facebook.HttpMethod.POST, null, new Dictionary<string, string> { { "score", "500" } });
			// The local best of 100 is lower, so loading the menu takes the remote 500 as the
			// local record.
			GameControllerScript.saveHighScore (100);
			Load ("main_menu");
			Assert.Equal (500, GameControllerScript.getHighScore ());
			Assert.Contains ("text HighScoreText: HIGH SCORE : 500", Driver.Lines ());

			// The local best of 800 is higher, so loading the menu posts 800 remotely and keeps it
			// locally. The GET below reads it back.
			GameControllerScript.saveHighScore (800);
			Load ("main_menu");
			string remote = null;
			FB.API ("/me/scores/", Facebook.HttpMethod.GET, r => remote = r.Text);
			// The reply is JSON, and the score is read from data[0].score.
			Assert.Equal (800, (int)new JSONObject (remote).GetField ("data").list [0].GetField ("score").n);
			Assert.Equal (800, GameControllerScript.getHighScore ());
			Assert.Empty (Host.errors);
		} finally {
			GameSettingsScript.isFB = false;
		}
	}
}
