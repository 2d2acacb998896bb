using UnityEngine;

public class HSTextScrip : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// The parent must have a renderer. The text shares its layer and sorts two orders above it
		// so it draws on top.
		renderer.sortingLayerID = transform.parent.renderer.sortingLayerID;
		renderer.sortingOrder = transform.parent.renderer.sortingOrder+2;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
