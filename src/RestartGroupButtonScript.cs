using UnityEngine;

/// <summary>
/// Holds references to the restart-prompt buttons and has no behaviour of its own.
/// </summary>
public class RestartGroupButtonScript : MonoBehaviour {

    public Transform btnContinue;
    public Transform btnFullVersion;
    public Transform btnRate;
	public Transform btnExit;
    public RestartButtonScript restartButtonScript;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }
}
