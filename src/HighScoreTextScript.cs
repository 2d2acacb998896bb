using UnityEngine;

public class HighScoreTextScript : MonoBehaviour {

	private TextMesh highScoreText;
	
	// Use this for initialization
	void Start () {
		// Needs a TextMesh on this object. refreshTextScore relies on this field, so it must not
		// run before Start.
		highScoreText = transform.GetComponent<TextMesh>();
		// The first value is read straight from the "high_score" preference, defaulting to 0.
		// Later refreshes go through GameControllerScript.
		highScoreText.text = "HIGH SCORE : " + PlayerPrefs.GetInt("high_score",0);
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void refreshTextScore(){
		highScoreText.text = "HIGH SCORE : " + GameControllerScript.getHighScore();
	}
}
