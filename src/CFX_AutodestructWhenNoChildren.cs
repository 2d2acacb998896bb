using UnityEngine;

public class CFX_AutodestructWhenNoChildren : MonoBehaviour
{
	// Update is called once per frame
	void Update ()
	{
		// if no children, destroy
		if (transform.childCount == 0)
		{
			// Runs every frame, so an object created childless dies immediately.
			Destroy(gameObject);
		}
		
	}
}
