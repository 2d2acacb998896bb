using UnityEngine;

public class LeftBorderScript : MonoBehaviour {
	public GameControllerScript gameControllerScript;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	void OnCollisionEnter2D(Collision2D collision) {
		// Only objects tagged Player restart the game; other collisions are ignored.
		if (collision.gameObject.tag.Equals("Player")) {
			gameControllerScript.restartGame();
		}
	}

}
