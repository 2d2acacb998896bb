/*
 * Each frame, after movement, sets the camera's x to hubble's x clamped to minimum..maximum,
 * keeping the camera's own y and z.
 */
using UnityEngine;

public class HUDCameraScript : MonoBehaviour {

	public Transform hubble;
	public float minimum = 0.0f;
	public float maximum = 1000f;
	
	// Use this for initialization
	void Start () {
	}
	
	void LateUpdate(){
		transform.position = new Vector3(Mathf.Clamp(hubble.position.x, minimum, maximum),transform.position.y, transform.position.z);
	}
}
