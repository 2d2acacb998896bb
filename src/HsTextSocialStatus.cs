using UnityEngine;

public class HsTextSocialStatus : MonoBehaviour {

	// Use this for initialization
	void Start () {
		renderer.sortingLayerID = transform.parent.renderer.sortingLayerID;
		// Uses the parent's exact layer and order, with no offset, unlike HSTextScrip.
		renderer.sortingOrder = transform.parent.renderer.sortingOrder;
	}
	
	// Update is called once per frame
	void Update () {}
}
