using UnityEngine;

public class HsTextSocialStatus : MonoBehaviour {

	// Use this for initialization
	void Start () {
		renderer.sortingLayerID = transform.parent.renderer.sortingLayerID;
		// Sorts two orders above the parent, as HSTextScrip does, so the text draws on top.
		renderer.sortingOrder = transform.parent.renderer.sortingOrder+2;
	}
	
	// Update is called once per frame
	void Update () {}
}
