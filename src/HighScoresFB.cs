/*
 * Shows a modal window of scores from the Facebook app's scores endpoint. A caller sets showGui,
 * and Update then requests the scores once through FB.API. The callback parses the JSON data array
 * into HighScores and sets hsReady, and OnGUI draws only while both showGui and hsReady are true.
 * Closing, either by the close button or by an error response, goes through closeGroup: Update
 * clears it, clears showGui, and starts WaitWithClose, which hides the loading clock about 300 ms
 * later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

public class HighScoresFB : MonoBehaviour {

	public bool showGui;
	public GUIStyle GUIStyleCloseGroup;
	public GUIStyle GUIStyleHighScore;
	public GUIStyle GUIStyleModalWindow;
	
	public LoadingClockParentGroupScript loadingClockGroupScript;
	public bool closeGroup;
	
	private Vector2 scrollviewLocation = Vector2.zero;
	public Rect windowRect = new Rect(1, 1, 1, 1);
	
	public HighScoreFB[] HighScores;
	
	private bool hsReady;
	private bool fetchingData;
	
	// Use this for initialization
	void Start () {
		// Reads AchievementManager.i, so that instance must exist before this Start runs.
		GUIStyleCloseGroup = AchievementManager.i.GUIStyleCloseGroup;
		GUIStyleModalWindow = AchievementManager.i.GUIStyleModalWindow;
		GUIStyleHighScore = AchievementManager.i.GUIStyleAchievementEarned;
	}
	
	private void CallFbGetScores(){
		FB.API("/" + AchievementManager.appId + "/scores/", Facebook.HttpMethod.GET, CallbackGetScoresNew);
	}
	
	private void CallbackGetScoresNew(FBResult result){
		string scoreText = string.Empty;
		if (!string.IsNullOrEmpty(result.Error))
			{
				scoreText = "Error Response:\n" + result.Error;
				// Closes the window and its clock, so the next press asks again.
				fetchingData = false;
				closeGroup = true;
			}
			else
			{
				scoreText = "Success Response:\n" + result.Text;
				UnityEngine.Debug.Log("HIGH SCORES: " + scoreText);
				getScoreFromJsonString(result.Text);
			}
	}
	
	private void getScoreFromJsonString(string json){
			JSONObject jsonObject = new JSONObject(json);
			
			JSONObject data = jsonObject.GetField("data");
			// An empty data list gives a zero-length array, so hsReady still turns true and an
			// empty window opens. The (int) cast truncates, so a score of 12.7 becomes 12.
			HighScores = new HighScoreFB[data.list.Count];
			int counter = 0;
			foreach(JSONObject res in data.list){
					HighScoreFB hsfb = new HighScoreFB();
					JSONObject userScore = res.GetField("user");
					hsfb.Name = userScore.GetField("name").str;
					hsfb.Score = (int)res.GetField("score").n;		
					HighScores[counter] = hsfb;
					counter++;
			}
			
			hsReady = true;
			fetchingData = false;
	}
	
	void OnGUI(){
		if(showGui && hsReady){
			// Centres the window with a 50-pixel margin on every side. On a 1280x720 screen it
			// starts at (50, 50) and measures 1180x620.
			windowRect = GUI.ModalWindow(10, new Rect(Screen.width/2 - (Screen.width-100)/2, Screen.height/2- (Screen.height-100)/2, Screen.width-100, Screen.height-100 ),DoMyWindow, "High Scores",GUIStyleModalWindow);
		}
	}
	void Update(){
		if(showGui){
			// Fetches at most once. The flags block repeat requests, and after success the cached
			// list is reused. An error response closes the window, and the next press asks again.
			if(!fetchingData && !hsReady){
				fetchingData = true;
				CallFbGetScores();
			}
		}
		if(closeGroup){
			closeGroup = false;
			showGui = false;
			StartCoroutine("WaitWithClose");
		}
	}
	
	private IEnumerator WaitWithClose(){
		Stopwatch stopwatch = new Stopwatch();
		stopwatch.Start();
		while(stopwatch.ElapsedMilliseconds < 300){
					yield return null;
		}
		if(loadingClockGroupScript == null)
			loadingClockGroupScript = GameObject.Find("LoadingClockGroup").GetComponent<LoadingClockParentGroupScript>();
		loadingClockGroupScript.hideLoadingClock();
		stopwatch.Stop();
	}
	
	private void DoMyWindow(int windowID){
			float yIndent = 5f;
	
			float sliderWidth = Screen.width-160;
			// Only raises closeGroup, and Update does the actual closing on its next frame.
			if(GUI.Button(new Rect(Screen.width - 150, 10, 40, 40), string.Empty, GUIStyleCloseGroup)){//CLOSE BUTTON
					closeGroup = true;
			}
			
		    scrollviewLocation = GUI.BeginScrollView(new Rect(25,50,sliderWidth + 25 , Screen.height - 150),scrollviewLocation, new Rect(0,0,sliderWidth, HighScores.Count()*85f));
			
			// The counter advances only for drawn rows, so scores of 0 or below get no rank:
			// scores 40, 0, 25 are shown as ranks 1 and 2.
			int counter = 1;
			foreach(HighScoreFB hs in HighScores)
			{
					if(hs.Score > 0){
						Rect newRect = new Rect(5,yIndent, sliderWidth, 30);
						hs.OnGUI(newRect, GUIStyleHighScore, counter);
						yIndent+=55;
						counter++;
					}
			}
			GUI.EndScrollView();
	}
}
