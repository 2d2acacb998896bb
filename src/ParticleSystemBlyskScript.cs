using UnityEngine;

public class ParticleSystemBlyskScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Draws on the parent's sorting layer, 10 orders above it, so it shows over the parent.
		renderer.sortingLayerID = transform.parent.renderer.sortingLayerID;
		renderer.sortingOrder = transform.parent.renderer.sortingOrder+10;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
