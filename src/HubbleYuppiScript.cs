/*
 * Plays one of two yuppi clips at random through this object's AudioSource, at pitch 0.5 in matrix
 * mode and 1.2 otherwise.
 */
using UnityEngine;

public class HubbleYuppiScript : MonoBehaviour {

	
	public AudioClip yuppi1;				
	public AudioClip yuppi2;
	private bool isSoundOn = true;
	public MatrixButtonScript matrixButtonScript;
	
		
	void Start () {
		isSoundOn = GameControllerScript.isSoundOn ();

	}
	
	void Update () {

	}
	
	
	/// <summary>
	/// isSoundOn is read only in Start, so a later change of the setting has no effect on this
	/// instance.
	/// </summary>
	public void playYuppi()
	{
		if(isSoundOn)
		{
			int randomNumberForYuppiSound = Random.Range(0, 2);		//2 is excluded to change if more sounds is added
			AudioClip audioClipToPlay = yuppi1;
			if(randomNumberForYuppiSound == 0)
			{
				audioClipToPlay = yuppi1;
			}
			else if(randomNumberForYuppiSound == 1)
			{
				audioClipToPlay = yuppi2;
			}
			else if(randomNumberForYuppiSound == 2)
			{
				audioClipToPlay = yuppi2;
			}			
			if(matrixButtonScript.isMatrix){
				audio.pitch = 0.5f;
			}else{
				audio.pitch = 1.2f;
			}
			audio.clip = audioClipToPlay; 			
			audio.Play();
		} 
	}
}
