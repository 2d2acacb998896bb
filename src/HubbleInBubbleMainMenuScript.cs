using UnityEngine;

/// <summary>
/// Both callbacks are empty, so attaching this component changes nothing on screen.
/// </summary>
public class HubbleInBubbleMainMenuScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
