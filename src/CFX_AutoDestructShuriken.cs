/*
 * Polls this object's particle system every half second after enabling and, once it and its
 * children have no live particles, deactivates or destroys the object.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(ParticleSystem))]
public class CFX_AutoDestructShuriken : MonoBehaviour
{
	public bool OnlyDeactivate;
	
	void OnEnable()
	{
		// The coroutine restarts on each enable, so a pooled object that was only deactivated
		// resumes its check when reused.
		StartCoroutine("CheckIfAlive");
	}
	
	IEnumerator CheckIfAlive()
	{
		while(true)
		{
			yield return new WaitForSeconds(0.5f);
			if(!GetComponent<ParticleSystem>().IsAlive(true))
			{
				if(OnlyDeactivate)
					gameObject.SetActive(false);
				else
					GameObject.Destroy(gameObject);
				break;
			}
		}
	}
}
