/*
 * Animates a glass bubble's scale with random pop sounds and can sync the local high score with
 * Facebook scores. Start bounces the bubble in and may send a GET for the user's Facebook scores.
 * The callback parses them and either adopts a higher remote score or posts the local one. The pop
 * methods chain tweens through OnComplete callbacks: a shrink then a grow, or a shrink, then a
 * collapse to zero, then a load of scene 1. Separate routines report four mode high scores to the
 * Social leaderboards.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using System;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;

public class AnimationGlassBubbleScript : MonoBehaviour {

	public AudioClip audioPop1;
	public AudioClip audioPop2;
	public AudioClip audioPop3;
	public AudioClip audioPop4;

	/// <summary>
	/// When true, Start also syncs high scores with Facebook, but only if isFB is set and the user
	/// is logged in.
	/// </summary>
	public bool startSocialAuthenticate = false;
	public HighScoreTextScript highScoreTextScript;

	public float tweenDelay = 2.0f;
	public float tweenTime = 1.0f;
	public float tweenScale = 0.7f;

	public bool startOnAwake = true;

	// Use this for initialization
	void Start ()
	{
		// The bounce-in tween and the Facebook sync both run only when startOnAwake is set.
		if (startOnAwake) {

			TweenParms parms = new TweenParms();
			parms.Prop("localScale", new Vector3(tweenScale, tweenScale, tweenScale)); 
			parms.Ease(EaseType.EaseOutBounce);
			parms.Delay (tweenDelay);
			// The pop sound plays when the tween starts, not after tweenDelay has begun counting.
			parms.OnPlay(new TweenDelegate.TweenCallback(playBubbleSound));
			if (startSocialAuthenticate == true) 
			{
				if (GameSettingsScript.isFB && FB.IsLoggedIn) 
				{
					updateHighScoresFB();
				}
			}
			
			HOTween.To(transform, tweenTime, parms);
		}
	}

	private void StartSocialAuthenticate()
	{
		// && binds tighter than ||, so the flag is saved on any launch before the first start is
		// recorded, or whenever the user is logged in and has not opted out.
		if (GameControllerScript.isSocialLoggedIn () && !GameControllerScript.isDontWantSocialLoggedIn () || !GameControllerScript.wasFirstStart ()) 
		{
			GameControllerScript.saveWasFirstStart(1);
		}
	}

	public void updateHighScoresFB()
	{
		int hs = GameControllerScript.getHighScore();

		CallFbGetScore(hs);
	}

	private void CallFbGetScore(int score) 
	{
		PrintFbStatusToCanvas("CallFbGetScore");
		// The result is delivered asynchronously to CallbackGetScores.
		FB.API("/me/scores/", Facebook.HttpMethod.GET, CallbackGetScores);
	}

	void CallbackGetScores(FBResult result)
	{
		PrintFbStatusToCanvas("CallFbGetScore responsePRE");
		string response = "ntn";

		if (!String.IsNullOrEmpty (result.Error))
		{
			response = "Error Response:\n"+result.Error;

			// When the fetch fails, a positive local high score is posted instead.
			if (GameControllerScript.getHighScore() > 0)
			{
				CallFbPostScore(GameControllerScript.getHighScore());
				PrintFbStatusToCanvas("CallbackGet WAS ERROR, POST SCORES");
			}
		}
		else
		{
			response = "Success Response:\n"+result.Text;
			PrintFbStatusToCanvas("CallbackGet lastResponse: " + response);
			getScoreFromJsonString(result.Text);
		}

		PrintFbStatusToCanvas("CallFbGetScore response: "+response);
	}

	private void getScoreFromJsonString(string json)
	{
		// Reads the data array. score is overwritten on each entry, so the last entry with a
		// numeric score wins, and entries without one are skipped by the empty catch.
		JSONObject scores = new JSONObject (json);
		
		JSONObject jdata = scores.GetField("data");
		int score = 0;
		
		Debug.Log(">>>>>>>>>>>>>>>>>> GET SCORE FROM JSON STRING DATA SIZE: "+jdata.list.Count);
		
		foreach(JSONObject d in jdata.list)
		{
			try
			{
				score = (int) d.GetField("score").n;
				
				Debug.Log(">>>>>>>>>>>>>>>>>> GET SCORE FROM JSON SCORE: "+score);
			}
			catch (Exception)
			{}
		}
		
		// Example: remote 120 and local 100 saves 120 and refreshes the text. Remote 100 and local
		// 150, or an empty list, posts 150 instead.
		if (score > GameControllerScript.getHighScore())
		{
			GameControllerScript.saveHighScore(score);
			highScoreTextScript.refreshTextScore();
			PrintFbStatusToCanvas("getScoreFromJsonString score: "+score+" > game.HS: "+GameControllerScript.getHighScore());
			
		}
		else
		{
			PrintFbStatusToCanvas("getScoreFromJsonString CallFbPostScore");
			CallFbPostScore(GameControllerScript.getHighScore());
		}
	}

	private void CallFbPostScore(int score) 
	{
		
		var scoreData = new Dictionary<string, string>();
		// The Graph API POST sends the score as a string field named score.
		scoreData.Add("score", score.ToString());

		Debug.Log ("POST FB SCORE "+score.ToString());
		PrintFbStatusToCanvas("POST FB SCORE "+score.ToString());
		
		FB.API("/me/scores/", Facebook.HttpMethod.POST, Callback, scoreData);
	}

	// Update is called once per frame
	void Update ()
	{}

	public static void PrintFbStatusToCanvas(string status) 
	{
	}

	void Callback(FBResult result) 
	{
		string response = string.Empty;
		
		if (!String.IsNullOrEmpty(result.Error)) {
			response = "Error Response:\n" + result.Error;
		} else {
			response = "Success Response:\n" + result.Text;
		}

		Debug.Log ("POST FB SCORE RESPONSE: "+response);
		PrintFbStatusToCanvas ("POST FB SCORE RESPONSE: " + response);
	}



	private void updateHighScoresAndroid()
	{
		int highScoreNormalMode = GameControllerScript.getHighScore ();

		if (highScoreNormalMode > 0) 
		{
			// A score is reported only when it is above 0. Each success callback ignores the
			// result.
			Social.ReportScore (highScoreNormalMode, Achievements.HS_NORMAL_MODE_ID, delegate(bool success) 
			{
				if (success){ }
			});
		}
		
		int hs_np = GameControllerScript.getNoPodlogaHS ();
		
		if (hs_np > 0)
		{
			Social.ReportScore (hs_np, Achievements.HS_NO_PODLOGA_ID, delegate(bool success) 
			{
				if (success){ }
			});
		}
		
		int hs_yr = GameControllerScript.getYellowRiderHS ();
		
		if (hs_yr > 0)
		{
			Social.ReportScore (hs_yr, Achievements.HS_YELLOW_RIDER_ID, delegate(bool success) 
			{
				if (success){ }
			});
		}
		
		int hs_tw = GameControllerScript.getInfiniteTimeWarpHS ();
		
		if (hs_tw > 0)
		{
			Social.ReportScore (hs_tw, Achievements.HS_INFINTE_TW_MODE_ID, delegate(bool success) 
			{
				if (success){ }
			});
		}
	}

	/// <summary>
	/// Reports the same four scores with the same rule as the Android version.
	/// </summary>
	private void updateHighScoresIos()
	{
		int highScoreNormalMode = GameControllerScript.getHighScore ();
		
		if (highScoreNormalMode > 0) 
		{
			Social.ReportScore (highScoreNormalMode, Achievements.HS_NORMAL_MODE_ID, delegate(bool success) 
			                    {
				if (success){ }
			});
		}
		
		int hs_np = GameControllerScript.getNoPodlogaHS ();
		
		if (hs_np > 0)
		{
			Social.ReportScore (hs_np, Achievements.HS_NO_PODLOGA_ID, delegate(bool success) 
			                    {
				if (success){ }
			});
		}
		
		int hs_yr = GameControllerScript.getYellowRiderHS ();
		
		if (hs_yr > 0)
		{
			Social.ReportScore (hs_yr, Achievements.HS_YELLOW_RIDER_ID, delegate(bool success) 
			                    {
				if (success){ }
			});
		}
		
		int hs_tw = GameControllerScript.getInfiniteTimeWarpHS ();
		
		if (hs_tw > 0)
		{
			Social.ReportScore (hs_tw, Achievements.HS_INFINTE_TW_MODE_ID, delegate(bool success) 
			                    {
				if (success){ }
			});
		}
	}

	/// <summary>
	/// Shrinks by 0.05 over customSpeed, then animatePopOutComplete collapses the bubble and
	/// changes scene.
	/// </summary>
	public void animatePopNoDelay(float customSpeed)
	{
		TweenParms parms = new TweenParms();
		// Only x and y change. z stays at tweenScale.
		parms.Prop("localScale", new Vector3(tweenScale-0.05f, tweenScale-0.05f, tweenScale)); 
		parms.OnPlay(new TweenDelegate.TweenCallback(playBubbleSound));
		parms.OnComplete(new TweenDelegate.TweenCallback(animatePopOutComplete));
		HOTween.To(transform, customSpeed, parms);
	}

	public void animatePopOutComplete()
	{
		TweenParms parms = new TweenParms();
		parms.Prop("localScale", new Vector3(0.0f, 0.0f, tweenScale)); 
		parms.Delay (3.0f);
		// After a 3 s pause, x and y shrink to 0 over 0.7 s, and then loadS1 loads build index 1.
		parms.OnComplete(new TweenDelegate.TweenCallback(loadS1));
		HOTween.To(transform, 0.7f, parms);
	}

	private void loadMainMenu()
	{
		Application.LoadLevel("main_menu");
	}

	private void loadS1()
	{
		Application.LoadLevel(1);
	}

	public void animatePopNoDelay()
	{
		TweenParms parms = new TweenParms();
		parms.Prop("localScale", new Vector3(tweenScale-0.05f, tweenScale-0.05f, tweenScale)); 
		parms.OnPlay(new TweenDelegate.TweenCallback(playBubbleSound));
		// A quick pulse: with tweenScale 0.7 it goes to 0.65, then animatePopOut takes it to 0.75,
		// each over 0.3 s.
		parms.OnComplete(new TweenDelegate.TweenCallback(animatePopOut));
		HOTween.To(transform, 0.3f, parms);
	}

	public void animatePopOut()
	{
		TweenParms parms = new TweenParms();
		parms.Prop("localScale", new Vector3(tweenScale+0.05f, tweenScale+0.05f, tweenScale)); 
		HOTween.To(transform, 0.3f, parms);
	}

	private void playBubbleSound()
	{
		if (GameControllerScript.isSoundOn ())
		{
			// The integer Range excludes its upper bound, so rnd is 0 to 3, and 0 keeps audioPop1.
			int rnd = UnityEngine.Random.Range(0,4);
			AudioClip clip = audioPop1;
			
			if (rnd == 0)
			{
				
			}
			else if (rnd == 1)
			{
				clip = audioPop2;
			}
			else if (rnd == 2)
			{
				clip = audioPop3;
			}
			else if (rnd == 3)
			{
				clip = audioPop4;
			}

			// Without an attached AudioSource the sound is silently skipped.
			if (this.audio != null) {
				audio.clip = clip;
				audio.Play ();
			}
		}
	}
}
