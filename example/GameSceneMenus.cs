// Scene 1, "s1": the buttons of the game and the groups they open (pause, restart, high score, secret level),
// the loading clock, the ads object and the achievements manager.
using UnityEngine;

public static partial class GameScene
{
	/// <summary>
	/// Runs from Build after hudCamera, hubble and controller are set. Each group's contents are
	/// built before the groups are linked to each other and to the play field. The final
	/// deactivations come last, so BtnPause and BtnRestart stay active for Build's GameObject.Find.
	/// </summary>
	static void BuildMenus ()
	{
		Camera hud = hudCamera;
		Transform hudT = hud.transform;
		Transform ball = hubble.transform;

		// The loading clock, nearest the camera, hidden until a store call shows it.
		GameObject clockGroup = Kit.Make ("LoadingClockGroup", hudT, 0, 0, 1);
		// Kit.LoadingClock adds the panel, dial and texts to the group and returns its script. The
		// same script is then handed to the buy buttons, the restore button and the achievements
		// manager.
		LoadingClockParentGroupScript clock = Kit.LoadingClock (clockGroup);

		// In-game buttons at the right border.
		GameObject btnPause = HudButton ("BtnPause", hudT, 7.9f, 4.1f, 5, 0.9f, 0.9f);
		PauseButtonScript pause = btnPause.AddComponent<PauseButtonScript> ();
		// Sprites takes the idle sprite from the art Kit.Button added and makes a blank clicked
		// sprite of equal size.
		Sprites (btnPause, out pause.spriteStateIdle, out pause.spriteStateClicked);
		pause.camera = hud;
		pause.hubble = ball;
		pause.gameControllerScript = controller;

		GameObject btnRestart = HudButton ("BtnRestart", hudT, 7.4f, -3.6f, 5, 1.2f, 1.2f);
		RestartButtonScript restart = btnRestart.AddComponent<RestartButtonScript> ();
		Sprites (btnRestart, out restart.spriteStateIdle, out restart.spriteStateClicked);
		restart.camera = hud;
		restart.hubble = ball;
		restart.gameControllerScript = controller;

		// The pause group: continue, rate (full version) or buy (free version), exit.
		GameObject pauseGroup = Kit.Make ("PauseGroup", hudT, 0, 0, 4);
		Kit.Art (pauseGroup, 8, 6);
		PauseGroupScript pauseGroupScript = pauseGroup.AddComponent<PauseGroupScript> ();
		Kit.Text (Kit.Make ("PauseTitle", pauseGroup.transform, 0, 2.6f, -0.1f), "PAUSE");
		GameObject pauseContinue = HudButton ("BtnPauseContinue", pauseGroup.transform, 0, 1.8f, -0.1f, 3, 0.8f);
		ContinuePauseButtonScript cont = pauseContinue.AddComponent<ContinuePauseButtonScript> ();
		Sprites (pauseContinue, out cont.spriteStateIdle, out cont.spriteStateClicked);
		cont.camera = hud;
		cont.gameControllerScript = controller;
		cont.pauseButtonScript = pause;
		GameObject pauseRate = HudButton ("BtnPauseRate", pauseGroup.transform, 0, 0.6f, -0.1f, 3, 0.8f);
		RatePauseButtonScript rate = pauseRate.AddComponent<RatePauseButtonScript> ();
		Sprites (pauseRate, out rate.spriteStateIdle, out rate.spriteStateClicked);
		rate.camera = hud;
		// The pause panel's copy sets isPauseFullButton. The restart group's copy leaves it unset,
		// which is the only setting where the two differ.
		GameObject pauseFull = HudButton ("BtnPauseFullVersion", pauseGroup.transform, 0, -0.6f, -0.1f, 3, 0.8f);
		FullGameButtonScript pauseFullScript = pauseFull.AddComponent<FullGameButtonScript> ();
		Sprites (pauseFull, out pauseFullScript.spriteStateIdle, out pauseFullScript.spriteStateClicked);
		pauseFullScript.camera = hud;
		pauseFullScript.pauseGroupScript = pauseGroupScript;
		pauseFullScript.isPauseFullButton = true;
		pauseFullScript.loadingClockGroup = clock;
		pauseFullScript.loadingClockGroupGO = clockGroup;
		GameObject pauseExit = HudButton ("BtnPauseExit", pauseGroup.transform, 0, -1.8f, -0.1f, 3, 0.8f);
		ExitPauseButtonScript exit = pauseExit.AddComponent<ExitPauseButtonScript> ();
		Sprites (pauseExit, out exit.spriteStateIdle, out exit.spriteStateClicked);
		exit.camera = hud;
		// Exit needs both buy buttons: A exists now, and B is attached once the restart group is
		// built.
		exit.pauseButton = pause;
		exit.fullGameButtonA = pauseFull;
		pauseGroupScript.btnContinue = pauseContinue.transform;
		pauseGroupScript.btnRate = pauseRate.transform;
		pauseGroupScript.btnFullVersion = pauseFull.transform;
		pauseGroupScript.btnExit = pauseExit.transform;

		// The restart prompt: continue (or close when opened from the pause group), buy, more games, restore on iOS.
		GameObject restartGroup = Kit.Make ("RestartGroup", hudT, 0, 0, 3);
		Kit.Art (restartGroup, 8, 6);
		RestartGroupButtonScript restartGroupScript = restartGroup.AddComponent<RestartGroupButtonScript> ();
		restartGroupScript.restartButtonScript = restart;
		Kit.Text (Kit.Make ("RestartTitle", restartGroup.transform, 0, 2.6f, -0.1f), "GET THE FULL VERSION");
		GameObject adContinue = HudButton ("BtnRestartAdContinue", restartGroup.transform, 0, 1.8f, -0.1f, 3, 0.8f);
		ContinueRestartGroupButtonScript adContinueScript = adContinue.AddComponent<ContinueRestartGroupButtonScript> ();
		Sprites (adContinue, out adContinueScript.spriteStateIdle, out adContinueScript.spriteStateClicked);
		adContinueScript.camera = hud;
		adContinueScript.gameControllerScript = controller;
		adContinueScript.restartButtonScript = restart;
		// The panel is 8 by 6 and spans x ±4, y ±3. The close button at (3.4, 2.6) sits inside its
		// top-right corner.
		GameObject close = HudButton ("BtnCloseGroup", restartGroup.transform, 3.4f, 2.6f, -0.1f, 0.8f, 0.8f);
		BtnAdsCloseGroupScript closeScript = close.AddComponent<BtnAdsCloseGroupScript> ();
		Sprites (close, out closeScript.spriteStateIdle, out closeScript.spriteStateClicked);
		closeScript.camera = hud;
		closeScript.isInGamePause = true;
		closeScript.pauseGroup = pauseGroup;
		closeScript.loadingClockGroup = clockGroup;
		GameObject restartFull = HudButton ("BtnRestartFullVersion", restartGroup.transform, 0, 0.6f, -0.1f, 3, 0.8f);
		FullGameButtonScript restartFullScript = restartFull.AddComponent<FullGameButtonScript> ();
		Sprites (restartFull, out restartFullScript.spriteStateIdle, out restartFullScript.spriteStateClicked);
		restartFullScript.camera = hud;
		restartFullScript.pauseGroupScript = pauseGroupScript;
		restartFullScript.loadingClockGroup = clock;
		restartFullScript.loadingClockGroupGO = clockGroup;
		GameObject moreGames = HudButton ("BtnMoreGames", restartGroup.transform, 0, -0.6f, -0.1f, 3, 0.8f);
		MoreGamesRestartGroupButtonScript moreGamesScript = moreGames.AddComponent<MoreGamesRestartGroupButtonScript> ();
		Sprites (moreGames, out moreGamesScript.spriteStateIdle, out moreGamesScript.spriteStateClicked);
		moreGamesScript.camera = hud;
		moreGamesScript.loadingClockGroup = clockGroup;
		GameObject restore = HudButton ("BtnRestoreIOS", restartGroup.transform, 0, -1.8f, -0.1f, 3, 0.8f);
		RestoreIOSButtonScript restoreScript = restore.AddComponent<RestoreIOSButtonScript> ();
		Sprites (restore, out restoreScript.spriteStateIdle, out restoreScript.spriteStateClicked);
		restoreScript.camera = hud;
		restoreScript.gameControllerScript = controller;
		restoreScript.restartButtonScript = restart;
		restoreScript.loadingClockGroup = clockGroup;
		restoreScript.loadingClockGroupScript = clock;
		// The group script's four slots take continue, buy, more games and close.
		restartGroupScript.btnContinue = adContinue.transform;
		restartGroupScript.btnFullVersion = restartFull.transform;
		restartGroupScript.btnRate = moreGames.transform;
		restartGroupScript.btnExit = close.transform;
		// The restart group exists only from here on, so both buy buttons get it now.
		pauseFullScript.restartGroup = restartGroup;
		restartFullScript.restartGroup = restartGroup;
		exit.fullGameButtonB = restartFull;

		// The high-score screen: the score, continue, the secret level once unlocked, share, the status line.
		GameObject hsGroup = Kit.Make ("HighScoreGroup", hudT, 0, 0, 2);
		Kit.Art (hsGroup, 9, 6.5f);
		Kit.Text (Kit.Make ("HsTitle", hsGroup.transform, 0, 2.2f, -0.1f), "NEW HIGH SCORE");
		GameObject hsText = Kit.Make ("HsText", hsGroup.transform, 0, 1.2f, -0.1f);
		TextMesh hsTextMesh = Kit.Text (hsText, "0");
		hsText.AddComponent<HSTextScrip> ();
		GameObject placeholder = Kit.Make ("Placeholder", hsGroup.transform, 0, -2.6f, -0.1f);
		Kit.Art (placeholder, 7, 0.8f);
		GameObject status = Kit.Make ("HsTextSocialStatus", placeholder.transform, 0, 0, -0.1f);
		Kit.Text (status, "");
		HsTextSocialStatus statusScript = status.AddComponent<HsTextSocialStatus> ();
		// Share, continue and secret sit at x -2.8, 0 and 2.8. Being 2.2 wide, they leave gaps of
		// 0.6.
		GameObject secret = HudButton ("BtnSecretLevelHS", hsGroup.transform, 2.8f, -1.2f, -0.1f, 2.2f, 0.8f);
		SecretLevelHighScoreButtonScript secretScript = secret.AddComponent<SecretLevelHighScoreButtonScript> ();
		Sprites (secret, out secretScript.spriteStateIdle, out secretScript.spriteStateClicked);
		secretScript.camera = hud;
		secretScript.gameControllerScript = controller;
		GameObject hsContinue = HudButton ("BtnContinueHS", hsGroup.transform, 0, -1.2f, -0.1f, 2.2f, 0.8f);
		ContinueHighScoreButtonScript hsContinueScript = hsContinue.AddComponent<ContinueHighScoreButtonScript> ();
		Sprites (hsContinue, out hsContinueScript.spriteStateIdle, out hsContinueScript.spriteStateClicked);
		hsContinueScript.camera = hud;
		hsContinueScript.gameControllerScript = controller;
		// Continue and share share one status script and placeholder, which is hidden at the end
		// of this method.
		hsContinueScript.secretLevel = secret.transform;
		hsContinueScript.hsTextSocialStatus = statusScript;
		hsContinueScript.placeholder = placeholder;
		GameObject share = HudButton ("BtnShareHS", hsGroup.transform, -2.8f, -1.2f, -0.1f, 2.2f, 0.8f);
		ShareHighScoreButtonScript shareScript = share.AddComponent<ShareHighScoreButtonScript> ();
		Sprites (share, out shareScript.spriteStateIdle, out shareScript.spriteStateClicked);
		shareScript.camera = hud;
		shareScript.hsTextSocialStatus = statusScript;
		shareScript.placeholder = placeholder;

		// The secret level's title, slid in from the left at the start of a secret level.
		GameObject secretGroup = Kit.Make ("SecretLevelTextGroup", null, -16, -3.945936f, 9);
		Kit.Art (secretGroup, 7, 1.6f);
		SecretLevelTextGroupScript secretGroupScript = secretGroup.AddComponent<SecretLevelTextGroupScript> ();
		GameObject title = Kit.Make ("SecretLevelTitleText", secretGroup.transform, 0, 0.4f, -0.1f);
		title.tag = "SecretLevelTitleText";
		Kit.Text (title, "");
		GameObject goal = Kit.Make ("SecretLevelText", secretGroup.transform, 0, -0.2f, -0.1f);
		goal.tag = "SecretLevelText";
		Kit.Text (goal, "");
		// All three code texts sit at the same place and start inactive. Only their transforms are
		// stored.
		secretGroupScript.secretGrowHubbleCode = Code ("SecretGrowHubbleCode", secretGroup.transform, "CODE: BALOON").transform;
		secretGroupScript.secretNyanCatCode = Code ("SecretNyanCatCode", secretGroup.transform, "CODE: NYAN CAT").transform;
		secretGroupScript.secretSlowMotionCode = Code ("SecretSlowMotionCode", secretGroup.transform, "CODE: TIME WARP").transform;

		// Kept across scenes: the first of each wins, later copies destroy themselves.
		GameObject ads = new GameObject ("Ads");
		ads.AddComponent<AdRotator> ();
		ads.AddComponent<ChartBoostScript> ();
		ads.AddComponent<BrowserCommunication> ();
		ads.AddComponent<AppNext> ();
		Kit.Make ("ApplovinGO", ads.transform, 0, 0).AddComponent<ApplovinScript> ();
		new GameObject ("AchievementManager").AddComponent<AchievementManager> ().loadingClockGroupScript = clock;

		// The play field's references to these.
		controller.pauseButton = pause;
		controller.highScoreGroup = hsGroup;
		controller.hsText = hsTextMesh;
		controller.restartGroup = restartGroup;
		controller.moreGamesRestartGroupButtonScript = moreGamesScript;
		pause.pauseGroup = pauseGroup;
		pause.restartGroup = restartGroup;
		restart.restartGroup = restartGroup;
		hubble.restartButtonScript = restart;
		hubble.highScoreGroup = hsGroup;
		matrixButton.restartButtonScript = restart;

		// Close and restore are hidden on their own as well as with their group. Reactivating the
		// restart group therefore leaves them hidden until something shows them, and the same
		// holds for the placeholder in the high-score group.
		clockGroup.SetActive (false);
		pauseGroup.SetActive (false);
		restartGroup.SetActive (false);
		close.SetActive (false);
		restore.SetActive (false);
		hsGroup.SetActive (false);
		placeholder.SetActive (false);
	}

	/// <summary>A HUD button: art, a 3D box for the raycasts, a click sound.</summary>
	static GameObject HudButton (string name, Transform parent, float x, float y, float z, float w, float h)
	{
		// Kit.Button places at local z 0, so the position is set again to include z. Every HUD
		// button also gets a 0.2 s click sound named after it.
		GameObject go = Kit.Button (name, parent, x, y, w, h);
		go.transform.localPosition = new Vector3 (x, y, z);
		Kit.Sound (go, 0.2f);
		return go;
	}

	static void Sprites (GameObject go, out Sprite idle, out Sprite clicked)
	{
		// Kit.Blank sizes the rect at 100 pixels per unit and uses 100 as the sprite's pixels per
		// unit, so the bounds give back the world size. For example, a 3 × 0.8 button yields a 3 ×
		// 0.8 clicked sprite.
		idle = go.GetComponent<SpriteRenderer> ().sprite;
		clicked = Kit.Blank (idle.bounds.size.x, idle.bounds.size.y);
	}

	static GameObject Code (string name, Transform parent, string text)
	{
		// Each code text is built inactive at local (0, -0.7), under the group's two lines.
		GameObject go = Kit.Make (name, parent, 0, -0.7f, -0.1f);
		Kit.Text (go, text);
		go.SetActive (false);
		return go;
	}
}
