using UnityEngine;

public class LoadingClockGroupScript : MonoBehaviour {
	public LoadingClockParentGroupScript loadingClockParent;
	private bool spinning;


	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if (loadingClockParent.spinning) {
			// Turns -60 degrees per second about z while the parent is spinning.
			transform.Rotate(new Vector3(0,0,-60) * Time.deltaTime);
		}

	}
	

}
