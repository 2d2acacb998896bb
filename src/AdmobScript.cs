using UnityEngine;

/// <summary>
/// Has no behaviour; attaching it does nothing.
/// </summary>
public class AdmobScript : MonoBehaviour {

	// Update is called once per frame
	void Update () {
	
	}
}
