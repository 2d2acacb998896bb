// Scene 2, "main_menu": lenses, logo bubbles, play and side buttons, the premium panel, the loading clock,
// the high-score and achievement windows, the ads object and the achievements manager.
using UnityEngine;

/// <summary>
/// Builds the main menu by creating GameObjects, adding the game's components to them and setting
/// their public fields to point at one another, so each script already has its camera, the menu
/// activity, the premium group, the loading clock or a lens set when it starts. Build runs once
/// from top to bottom, and the small helpers below it make the buttons, add a clicked sprite, give
/// an object its four pop clips and add the pop animation. Several links go both ways: a button
/// holds its lens and the lens holds the button. The premium group and the loading clock stay
/// active while their children are built, and are switched off only as the last two steps.
/// </summary>
public static class MainMenuScene
{
	/// <summary>
	/// Order matters in places: an object must exist before another script's field can point at it,
	/// and the two groups are deactivated only after everything under them is built and linked.
	/// </summary>
	public static void Build ()
	{
		// Tagged MainCamera so that Camera.main, which HubbleMainMenuScript.shootHubble uses to
		// turn a screen point into a world point, returns this camera.
		Camera cam = Kit.Camera ("Main Camera", 0, 0, 5, "MainCamera");

		// The menu's activity (music, back key), added first: its Start finds GetPremiumButton before that hides itself
		// in demo mode.
		GameObject menu = Kit.Make ("MainMenu", null, 0, 0);
		// This one activity instance is handed to most buttons below as mainMenuActivityScript;
		// SoundButtonScript, for one, reads its isLoadingOn to ignore clicks while loading is
		// shown.
		AAMainMenuActivityScript activity = menu.AddComponent<AAMainMenuActivityScript> ();
		menu.AddComponent<MainMenuScript> ();
		menu.AddComponent<GameSettingsScript> ();
		// The menu music is looped so it keeps playing for as long as the menu is open.
		AudioSource music = Kit.Sound (menu, 30);
		music.loop = true;

		// Lenses slide from outside the screen to 2.5 units in from its borders.
		AnimationLenseScript lenseL = Lense ("LenseL", -14, cam, true);
		// The right lens starts at x 14, mirroring the left one at -14; the last argument sets
		// which side the lens belongs to.
		AnimationLenseScript lenseR = Lense ("LenseR", 14, cam, false);

		// The premium group (the panel), hidden at the end of the build.
		GameObject premiumGroup = Kit.Make ("GetPremiumGroup", null, 0, 0);
		// The activity gets the same premium group that the buttons below check before they react
		// to input.
		activity.getPremiumGroup = premiumGroup;
		// SoundButtonScript and AchievementManager.WaitWithClose both rely on names: the latter
		// looks this object up as LoadingClockGroup with GameObject.Find after a scene load, so
		// renaming it breaks that lookup.
		GameObject loadingClock = Kit.Make ("LoadingClockGroup", null, 0, 0, -4);
		// The returned clock script is shared by the high-score, achievements, play and
		// full-version buttons and by the high-score window and the achievements manager.
		LoadingClockParentGroupScript clock = Kit.LoadingClock (loadingClock);

		// Left side: the plate under the high-score and achievement buttons, the sound and fan-page buttons.
		GameObject podkladka = Kit.Make ("BtnHighPodkladka", null, -16, -0.8825358f);
		Kit.Art (podkladka, 8, 3.4f);
		AnimationBtnHighPodkladka plate = podkladka.AddComponent<AnimationBtnHighPodkladka> ();
		plate.animationLenseScript = lenseL;
		// The plate and the left lens each hold the other.
		lenseL.animationBtnHighPodkladka = plate;

		// Child of the plate, so its 3.1, 0.8 is relative to the plate; the achievements button
		// sits at the same x, 1.6 units lower.
		GameObject highScores = TwoStateButton ("BtnHighScores", podkladka.transform, 3.1f, 0.8f, 1.2f, 1.2f);
		HighScoresButton highScoresButton = highScores.AddComponent<HighScoresButton> ();
		// The button's current sprite becomes the idle state, and a new sprite over the same
		// texture region becomes the clicked state.
		SetStates (highScores, s => highScoresButton.spriteStateClicked = s, s => highScoresButton.spriteStateIdle = s);
		// A 1.2 by 1.2 blank sprite, the button's own size, serves as the waiting image.
		highScoresButton.spriteWait = Kit.Blank (1.2f, 1.2f);
		highScoresButton.camera = cam;
		highScoresButton.loadingClockGroup = clock;
		highScoresButton.mainMenuActivityScript = activity;
		highScoresButton.removeTheAdsGroup = premiumGroup;

		GameObject achievements = TwoStateButton ("BtnAchievements", podkladka.transform, 3.1f, -0.8f, 1.2f, 1.2f);
		AchievementsButtonScript achievementsButton = achievements.AddComponent<AchievementsButtonScript> ();
		SetStates (achievements, s => achievementsButton.spriteStateClicked = s, s => achievementsButton.spriteStateIdle = s);
		achievementsButton.spriteWait = Kit.Blank (1.2f, 1.2f);
		achievementsButton.camera = cam;
		achievementsButton.loadingClockGroup = clock;
		achievementsButton.mainMenuActivityScript = activity;

		GameObject left = Kit.Make ("LeftGroup", null, 0, 0);
		left.AddComponent<LeftGroupMainMenuScript> ();
		// The name BtnSound matters: SoundButtonScript.handleEventEnded toggles sound only when
		// the ray hits a collider with exactly this name. No SetStates here, because the script
		// swaps between its own on and off sprites.
		GameObject sound = TwoStateButton ("BtnSound", left.transform, -5.2f, -4, 1, 1);
		SoundButtonScript soundButton = sound.AddComponent<SoundButtonScript> ();
		soundButton.camera = cam;
		soundButton.spriteSoundOn = Kit.Blank (1, 1);
		soundButton.spriteSoundOff = Kit.Blank (1, 1);
		soundButton.mainMenuActivityScript = activity;
		soundButton.getPremiumGroup = premiumGroup;
		// positionItself places the button 2.5 (iPad) or 3.7 units right of this lens's
		// leftBorder.
		soundButton.animationLenseScript = lenseL;
		// The lens also holds the sound button.
		lenseL.soundButtonScript = soundButton;

		GameObject facebook = TwoStateButton ("FacebookButton", left.transform, -5.2f, 4, 1, 1);
		FacebookFanpageButtonScript facebookButton = facebook.AddComponent<FacebookFanpageButtonScript> ();
		SetStates (facebook, s => facebookButton.spriteStateClicked = s, s => facebookButton.spriteStateIdle = s);
		facebookButton.camera = cam;
		facebookButton.mainMenuActivityScript = activity;
		facebookButton.getPremiumGroup = premiumGroup;
		facebookButton.animationLenseScript = lenseL;
		lenseL.facebookFanpageButtonScript = facebookButton;

		// The logo: the title texts drop in, six bubbles pick the mode by their colours.
		GameObject logo = Kit.Make ("LogoGroup", null, 1.2f, 4.1f);
		GameObject hubbleText = Kit.Make ("HubbleText", logo.transform, -1.2f, 4.5f);
		Kit.Art (hubbleText, 5, 1);
		hubbleText.AddComponent<AnimationHubbleTextScript> ();
		GameObject bubblesGroup = Kit.Make ("LogoBubbles", logo.transform, 0, -1);
		LogoBubblesGroupScript logoBubbles = bubblesGroup.AddComponent<LogoBubblesGroupScript> ();
		GameObject bubblesText = Kit.Make ("BubblesText", bubblesGroup.transform, -1.2f, 5.5f);
		Kit.Art (bubblesText, 5, 0.8f);
		bubblesText.AddComponent<AnimationBubblesTextScript> ();
		Sprite bubbleBlue = Kit.Blank (1.2f, 1.2f), bubbleWhite = Kit.Blank (1.2f, 1.2f);
		// Six bubbles, spaced 1.05 apart from x -3.7: bubble 0 is at -3.7 and bubble 5 at 1.55.
		for (int i = 0; i < 6; i++) {
			GameObject bubble = Kit.Make ("LogoBubble" + (i + 1), bubblesGroup.transform, -3.7f + i * 1.05f, -1.4f, -0.2f);
			// Scale zero hides each bubble until its pop animation grows it.
			bubble.transform.localScale = Vector3.zero;
			Kit.Art (bubble, 1.2f, 1.2f).sprite = bubbleBlue;
			// Radius 0.6 matches half the 1.2 sprite size, so the clickable circle covers the
			// drawn bubble.
			bubble.AddComponent<CircleCollider2D> ().radius = 0.6f;
			Kit.Sound (bubble, 0.3f);
			LogoBubbleScript script = bubble.AddComponent<LogoBubbleScript> ();
			script.camera = cam;
			// bubbleOrder carries the bubble's index, 0 to 5.
			script.bubbleOrder = i;
			script.spriteBlue = bubbleBlue;
			script.spriteWhite = bubbleWhite;
			// Fills the four pop fields with clips Pop1 to Pop4, in that order.
			SetPops (c => script.audioPop1 = c, c => script.audioPop2 = c, c => script.audioPop3 = c, c => script.audioPop4 = c);
			// Delay grows by 0.1 per bubble, 0.4 for the first and 0.9 for the sixth, so the
			// bubbles pop one after another.
			AnimationGlassBubbleScript pop = Pop (bubble, 0.4f + 0.1f * i, 0.5f);
			pop.tweenScale = 0.7f;
		}

		// The lower buttons rise from below the screen: play, the high score, the store links.
		GameObject lower = Kit.Make ("LowerButtonsGroup", null, 0.6099072f, -7);
		lower.AddComponent<AnimationLowerButtonsGroup> ();
		GameObject play = TwoStateButton ("BtnPlay", lower.transform, -0.61f, -2.9f, 2.4f, 1.2f);
		PlayButtonScript playButton = play.AddComponent<PlayButtonScript> ();
		SetStates (play, s => playButton.spriteStateClicked = s, s => playButton.spriteStateIdle = s);
		playButton.camera = cam;
		playButton.mainMenuActivityScript = activity;
		playButton.removeTheAdsGroup = premiumGroup;
		playButton.logoBubblesGroupScript = logoBubbles;
		// The play button holds the secret-level clip and the logo bubbles group as well as its
		// usual links.
		playButton.secretLevelAudio = Kit.Clip ("SecretLevel", 1);
		playButton.loadingClockGroup = clock;

		GameObject highScoreText = Kit.Make ("HighScoreText", lower.transform, -0.61f, -4.1f);
		// The text starts at zero; the glass bubble below is given this script so it can refresh
		// it.
		Kit.Text (highScoreText, "HIGH SCORE : 0");
		HighScoreTextScript highScore = highScoreText.AddComponent<HighScoreTextScript> ();

		// The big glass bubble with the menu's ball in it; on start it syncs the best score with Facebook, so it comes after the
		// high-score text that it refreshes.
		GameObject glass = Kit.Make ("GlassBubble", null, 0, -0.6f, 0.5f);
		// Hidden at scale zero until its pop, which waits 2 seconds and lasts 1.
		glass.transform.localScale = Vector3.zero;
		Kit.Art (glass, 3, 3);
		Kit.Sound (glass, 0.3f);
		AnimationGlassBubbleScript glassPop = Pop (glass, 2, 1);
		// The glass bubble's pop is set to begin the social sign-in and holds the high-score text
		// script.
		glassPop.startSocialAuthenticate = true;
		glassPop.highScoreTextScript = highScore;
		GameObject ball = Kit.Make ("HubbleMainMenu", null, 0, -0.6f, 0.3f);
		Kit.Art (ball, 1, 1);
		Rigidbody2D ballBody = ball.AddComponent<Rigidbody2D> ();
		// Gravity off so the ball stays in the bubble until HubbleMainMenuScript.shootHubble
		// pushes it with a force.
		ballBody.gravityScale = 0;
		ball.AddComponent<HubbleInBubbleMainMenuScript> ();
		// The play button holds the ball's script.
		playButton.hubbleScript = ball.AddComponent<HubbleMainMenuScript> ();

		GameObject googlePlay = Kit.Button ("button_google_play", null, 4.6f, -4.2f, 2, 0.8f);
		googlePlay.AddComponent<PlayStoreButtonScript> ().camera = cam;
		GameObject appStore = Kit.Button ("button_app_store", null, 6.8f, -4.2f, 2, 0.8f);
		appStore.AddComponent<AppStoreButtonScript> ().camera = cam;

		// Top right: get premium (free version) or press info (demo mode), both slide in from the right.
		GameObject getPremium = TwoStateButton ("GetPremiumButton", null, 10.528919f, 4.137148f, 1.6f, 1, 30);
		GetPremiumButtonScript getPremiumButton = getPremium.AddComponent<GetPremiumButtonScript> ();
		SetStates (getPremium, s => getPremiumButton.spriteStateClicked = s, s => getPremiumButton.spriteStateIdle = s);
		getPremiumButton.camera = cam;
		getPremiumButton.mainMenuActivityScript = activity;
		getPremiumButton.getPremiumGroup = premiumGroup;
		getPremiumButton.animationLenseScript = lenseR;
		// The play button also holds the premium button's script.
		playButton.getPremiumButtonScript = getPremiumButton;

		GameObject pressInfo = TwoStateButton ("PressInfoButton", null, 10.528919f, 4.137148f, 1.6f, 1, 30);
		PressInfoButtonScript pressInfoButton = pressInfo.AddComponent<PressInfoButtonScript> ();
		SetStates (pressInfo, s => pressInfoButton.spriteStateClicked = s, s => pressInfoButton.spriteStateIdle = s);
		pressInfoButton.camera = cam;
		pressInfoButton.mainMenuActivityScript = activity;
		pressInfoButton.getPremiumGroup = premiumGroup;
		pressInfoButton.animationLenseScript = lenseR;

		// The premium panel: its info group waits right of the screen and slides in; closing slides it out and hides the group.
		GameObject info = Kit.Make ("PremiumInfoGroup", premiumGroup.transform, 15, 0);
		AnimationPremiumInfoGroupScript premiumInfo = info.AddComponent<AnimationPremiumInfoGroupScript> ();
		premiumInfo.toX = 0;
		premiumInfo.toY = 0;
		getPremiumButton.animationPremiumInfoGroupScript = premiumInfo;
		pressInfoButton.animationPremiumInfoGroupScript = premiumInfo;
		GameObject panel = Kit.Make ("PremiumInfoPanel", info.transform, 0, 0, -2);
		Kit.Art (panel, 12, 7);
		// The collider matches the 12 by 7 art, so a ray cast through any part of the panel hits
		// it.
		panel.AddComponent<BoxCollider2D> ().size = new Vector2 (12, 7);
		Kit.Box (panel, 12, 7);
		Kit.Text (Kit.Make ("PremiumInfoText", info.transform, 0, 2.4f, -2.2f), "GET PREMIUM");

		// The three offer buttons sit in a row at x -3.5, 0 and 3.5, each 2.4 by 1.2.
		GameObject fullGame = PanelButton ("BtnAdsFullGame", info.transform, -3.5f, 0.5f);
		BtnAdsFullGameScript fullGameButton = fullGame.AddComponent<BtnAdsFullGameScript> ();
		SetStates (fullGame, s => fullGameButton.spriteStateClicked = s, s => fullGameButton.spriteStateIdle = s);
		fullGameButton.camera = cam;

		GameObject playWithAds = PanelButton ("BtnAdsPlayWithAds", info.transform, 0, 0.5f);
		BtnAdsPlayWithAdsScript playWithAdsButton = playWithAds.AddComponent<BtnAdsPlayWithAdsScript> ();
		SetStates (playWithAds, s => playWithAdsButton.spriteStateClicked = s, s => playWithAdsButton.spriteStateIdle = s);
		playWithAdsButton.camera = cam;

		GameObject video = PanelButton ("BtnWatchTheVideo", info.transform, 3.5f, 0.5f);
		BtnAdsWatchTheVideoScript videoButton = video.AddComponent<BtnAdsWatchTheVideoScript> ();
		SetStates (video, s => videoButton.spriteStateClicked = s, s => videoButton.spriteStateIdle = s);
		videoButton.camera = cam;

		// The full-game menu button buys through the store with the loading clock; its name is the one the script answers to.
		GameObject fullVersion = PanelButton ("BtnRestartFullVersion", info.transform, 0, -2);
		Kit.Box (fullVersion, 2.4f, 1.2f);
		FullGameMainMenuButtonScript fullVersionButton = fullVersion.AddComponent<FullGameMainMenuButtonScript> ();
		SetStates (fullVersion, s => fullVersionButton.spriteStateClicked = s, s => fullVersionButton.spriteStateIdle = s);
		fullVersionButton.camera = cam;
		// isMainMenu is set true for this instance.
		fullVersionButton.isMainMenu = true;
		fullVersionButton.loadingClockGroup = clock;

		// PanelButton makes this one 0.8 by 0.8 because of its name; every other panel button is
		// 2.4 by 1.2.
		GameObject close = PanelButton ("BtnCloseGroup", info.transform, 5.4f, 2.9f);
		Kit.Box (close, 0.8f, 0.8f);
		BtnAdsCloseGroupScript closeButton = close.AddComponent<BtnAdsCloseGroupScript> ();
		SetStates (close, s => closeButton.spriteStateClicked = s, s => closeButton.spriteStateIdle = s);
		closeButton.camera = cam;
		closeButton.animationPremiumInfoGroupScript = premiumInfo;
		closeButton.getPremiumButtonScript = getPremiumButton;
		// This field takes the clock's GameObject, not its script.
		closeButton.loadingClockGroup = loadingClock;

		clock.mainMenuActivityScript = activity;
		// thanksText and haveFunText come from the clock script; each gets an HsTextSocialStatus.
		clock.thanksText.AddComponent<HsTextSocialStatus> ();
		clock.haveFunText.AddComponent<HsTextSocialStatus> ();

		// The friends' high scores window and the achievements manager (kept across scenes).
		GameObject hsWindow = Kit.Make ("HighScoresFB", null, 0, 0);
		HighScoresFB hsFB = hsWindow.AddComponent<HighScoresFB> ();
		hsFB.loadingClockGroupScript = clock;
		highScoresButton.highScoresFB = hsFB;
		// AchievementManager.Awake keeps the first instance in its static i and keeps it across
		// scene loads; any later copy destroys its own GameObject.
		GameObject manager = Kit.Make ("AchievementManager", null, 0, 0);
		manager.AddComponent<AchievementManager> ().loadingClockGroupScript = clock;
		// The achievements button is given the manager's GameObject, not the component.
		achievementsButton.achievementManager = manager;

		// Ads: the rotator (kept across scenes) and the ad networks' callback receivers.
		GameObject ads = Kit.Make ("Ads", null, 0, 0);
		ads.AddComponent<AdRotator> ();
		ads.AddComponent<ChartBoostScript> ();
		ads.AddComponent<BrowserCommunication> ();
		ads.AddComponent<AppNext> ();
		ads.AddComponent<AdmobScript> ();
		Kit.Make ("ApplovinGO", ads.transform, 0, 0).AddComponent<ApplovinScript> ();

		// Deactivated last, once every child exists and every link to it is set; the sound,
		// fan-page and other buttons compare getPremiumGroup.active with false before they take
		// input.
		premiumGroup.SetActive (false);
		// The clock is built and linked, then hidden until something shows it.
		loadingClock.SetActive (false);
	}

	/// <summary>
	/// Builds one lens off screen at the given x, 4.8 by 4.8 at z 1.
	/// </summary>
	static AnimationLenseScript Lense (string name, float x, Camera cam, bool left)
	{
		GameObject go = Kit.Make (name, null, x, -0.08384323f, 1);
		Kit.Art (go, 4.8f, 4.8f);
		AnimationLenseScript lense = go.AddComponent<AnimationLenseScript> ();
		lense.camera = cam;
		lense.left = left;
		// left and right are always opposite, so exactly one is true.
		lense.right = !left;
		return lense;
	}

	/// <summary>A sprite button with a 2D box collider, at z -0.5 unless given, with a click sound.</summary>
	static GameObject TwoStateButton (string name, Transform parent, float x, float y, float w, float h, float z = -0.5f)
	{
		// z defaults to -0.5; the top-right buttons pass 30 and the panel buttons pass -2.5.
		GameObject go = Kit.Make (name, parent, x, y, z);
		Kit.Art (go, w, h);
		// The collider is the same size as the art, so clicks register over the whole drawn
		// button.
		go.AddComponent<BoxCollider2D> ().size = new Vector2 (w, h);
		Kit.Sound (go, 0.3f);
		return go;
	}

	static GameObject PanelButton (string name, Transform parent, float x, float y)
	{
		// Only the name BtnCloseGroup picks the small 0.8 by 0.8 size; all panel buttons get z
		// -2.5, against the panel's -2 and its title's -2.2.
		bool small = name == "BtnCloseGroup";
		return TwoStateButton (name, parent, x, y, small ? 0.8f : 2.4f, small ? 0.8f : 1.2f, -2.5f);
	}

	static void SetStates (GameObject go, System.Action<Sprite> clicked, System.Action<Sprite> idle)
	{
		// Needs a SpriteRenderer that already has a sprite. The clicked sprite reuses its texture
		// and rect with a centred pivot and 100 pixels per unit.
		Sprite art = go.GetComponent<SpriteRenderer> ().sprite;
		clicked (Sprite.Create (art.texture, art.rect, new Vector2 (0.5f, 0.5f), 100));
		idle (art);
	}

	static void SetPops (params System.Action<AudioClip>[] set)
	{
		// Setter i gets clip "Pop" + (i + 1); with the four setters used here that is Pop1 to
		// Pop4.
		for (int i = 0; i < set.Length; i++) set [i] (Kit.Clip ("Pop" + (i + 1), 0.3f));
	}

	static AnimationGlassBubbleScript Pop (GameObject go, float delay, float time)
	{
		// Each call adds a new pop animation with its own delay and duration, in seconds, and its
		// four pop clips.
		AnimationGlassBubbleScript pop = go.AddComponent<AnimationGlassBubbleScript> ();
		pop.tweenDelay = delay;
		pop.tweenTime = time;
		SetPops (c => pop.audioPop1 = c, c => pop.audioPop2 = c, c => pop.audioPop3 = c, c => pop.audioPop4 = c);
		return pop;
	}
}
