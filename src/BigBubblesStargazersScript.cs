using UnityEngine;

public class BigBubblesStargazersScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void shootBubble(){
		Rigidbody2D rb = GetComponent<Rigidbody2D>();
		// Force is scaled by 1/timeScale, so at timeScale 0.5 it is 2800. timeScale must not be 0.
		rb.AddForce(transform.up * 1400 * (1 / Time.timeScale));
	}

}
