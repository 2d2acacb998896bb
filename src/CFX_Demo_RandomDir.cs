/*
 * On start, sets a random orientation, each Euler angle drawn between the matching min and max
 * components; by default only Y varies.
 */
using UnityEngine;

public class CFX_Demo_RandomDir : MonoBehaviour
{
	public Vector3 min = new Vector3(0.0f,0.00f, 0.00f);
	public Vector3 max = new Vector3(0.0f,360.0f,0.00f);

	// Use this for initialization
	void Start ()
	{
		transform.eulerAngles = new Vector3(Random.Range(min.x, max.x), Random.Range(min.y, max.y), Random.Range(min.z, max.z));
	}
}
