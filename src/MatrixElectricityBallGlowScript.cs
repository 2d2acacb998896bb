using UnityEngine;

public class MatrixElectricityBallGlowScript : MonoBehaviour {

	public bool isInnerObject;

	// Use this for initialization
	void Awake () {
		// Uses the parent's sorting layer and draws 3 orders above the parent, or above the
		// grandparent when isInnerObject. Both need renderers.
		renderer.sortingLayerID = transform.parent.renderer.sortingLayerID;
		if (isInnerObject) {
			renderer.sortingOrder = transform.parent.parent.renderer.sortingOrder+3;
		} else {
			renderer.sortingOrder = transform.parent.renderer.sortingOrder+3;
		}
	}
	
	void Start () {
	}

	// Update is called once per frame
	void Update () {
	}
}
