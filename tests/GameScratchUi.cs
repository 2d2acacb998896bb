// Scratch: minimal stand-in buttons and groups for s1 while the menus part is not merged yet.
using UnityEngine;

public static class GameScratchUi
{
	public static void Register ()
	{
		Host.RegisterScene ("s1", () => {
			GameScene.Build ();
			if (GameObject.Find ("BtnPause") != null) return;
			Transform hud = GameScene.hudCamera.transform;
			GameControllerScript c = GameScene.controller;
			GameObject restartGroup = Kit.Make ("RestartGroup", hud, 0, 0, 10);
			GameObject pauseGroup = Kit.Make ("PauseGroup", hud, 0, 0, 10);
			GameObject hs = Kit.Make ("HighScoreGroup", hud, 0, 0, 10);
			GameObject hsText = Kit.Make ("HSText", hs.transform, 0, 0);
			Kit.Text (hsText, "");
			GameObject pause = Kit.Button ("BtnPause", hud, 7.4f, 4, 1, 1);
			pause.transform.localPosition = new Vector3 (7.4f, 4, 10);
			PauseButtonScript p = pause.AddComponent<PauseButtonScript> ();
			p.camera = GameScene.hudCamera; p.gameControllerScript = c; p.pauseGroup = pauseGroup; p.restartGroup = restartGroup;
			GameObject restart = Kit.Button ("BtnRestart", hud, 6, 4, 1, 1);
			restart.transform.localPosition = new Vector3 (6, 4, 10);
			Kit.Sound (restart, 0.1f);
			RestartButtonScript r = restart.AddComponent<RestartButtonScript> ();
			r.camera = GameScene.hudCamera; r.gameControllerScript = c; r.restartGroup = restartGroup; r.hubble = GameScene.hubble.transform;
			GameObject more = Kit.Make ("MoreGames", restartGroup.transform, 0, 0);
			c.moreGamesRestartGroupButtonScript = more.AddComponent<MoreGamesRestartGroupButtonScript> ();
			c.pauseButton = p; c.highScoreGroup = hs; c.hsText = hsText.GetComponent<TextMesh> (); c.restartGroup = restartGroup;
			GameScene.hubble.restartButtonScript = r; GameScene.hubble.highScoreGroup = hs;
			GameScene.matrixButton.restartButtonScript = r;
			Kit.Make ("Ads", null, 0, 0).AddComponent<AdRotator> ();
			Kit.Make ("AchievementManager", null, 0, 0).AddComponent<AchievementManager> ();
			restartGroup.SetActive (false); pauseGroup.SetActive (false); hs.SetActive (false);
		});
	}
}
