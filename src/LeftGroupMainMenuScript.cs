using UnityEngine;


public class LeftGroupMainMenuScript : MonoBehaviour {

	public float leftBorder;
	public float dist;
	public float deltaFromInit;
	private float toX;
	
	// Use this for initialization
	void Start () {
		float justToKnowInitialXValue  = toX;
	}
	
	private void positionItself(){
		
		dist = (transform.position - Camera.main.transform.position).x;
		// Viewport x of 0 is the left screen edge, taken at depth dist.
		leftBorder = Camera.main.ViewportToWorldPoint (new Vector3 (0, 0, dist)).x ;
		
	}
	
	// Update is called once per frame
	void Update () {
	}

	
}
