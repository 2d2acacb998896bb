using UnityEngine;

/// <summary>
/// Both per-frame hooks are empty, so this component has no behaviour.
/// </summary>
public class SingleStarController : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
