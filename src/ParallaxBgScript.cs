using UnityEngine;

/// <summary>
/// References two background layers and the main camera.
/// </summary>
public class ParallaxBgScript : MonoBehaviour {

	public Transform bg1;
	public Transform bg2;

	public Camera cameraMain;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

		Vector3 screenPos = cameraMain.WorldToScreenPoint(bg1.position);
    }
}
