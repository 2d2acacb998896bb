/*
 * Keeps this object at the main camera's x every frame while holding its starting y and z, and
 * plays a collision sound whose pitch follows matrix mode. Start finds "BtnMatrix" and
 * "PodlogaSound" by name, so both must exist in the scene.
 */
using UnityEngine;

public class PodlogaStickyScript : MonoBehaviour {
	
	private float startingX;
	private float startingY;
	private float startingZ;
	private Vector3 startingVector;
    private Transform podloga;
	public PhysicsMaterial2D nyanCatMaterial;
    private AudioSource audioSource;
    private MatrixButtonScript matrixButtonScript;
	
	// Use this for initialization
	void Start () {
        matrixButtonScript = GameObject.Find("BtnMatrix").GetComponent<MatrixButtonScript>();
        podloga = transform;
		startingY = transform.position.y;		
		startingZ = transform.position.z;
		startingX = transform.position.x;	
		startingVector = new Vector3(startingX,startingY,startingZ);	
        audioSource = GameObject.Find("PodlogaSound").GetComponent<AudioSource>();

		if(GameControllerScript.isNyanCatMode()){
			// In Nyan Cat mode the collider's shared physics material is replaced with
			// nyanCatMaterial.
			this.rigidbody2D.collider2D.sharedMaterial = nyanCatMaterial;
		}
	}
	
	// Update is called once per frame
	void Update () {		
	    startingVector = new Vector3(Camera.main.transform.position.x, startingY, startingZ);
        podloga.position = startingVector;
	}

    public void playPuffOnCollision() 
    {
	}

    public void playSoundOnCollision()
    {
        if (matrixButtonScript.isMatrix)
        {
            // Half pitch while matrix mode is on; pitch is set on every call, so it returns to 1
            // once the mode ends.
            audioSource.pitch = 0.5f;
        }
        else
        {
            audioSource.pitch = 1f;
        }
        audioSource.Play();
    }
	
	void OnCollisionEnter2D (Collision2D collision) {
	}
}
