/*
 * Moves the object each frame along a direction chosen once at start, optionally adding a gravity
 * drift.
 */
using UnityEngine;

public class CFX_Demo_RandomDirectionTranslate : MonoBehaviour
{
	public bool gravity;
	private Vector3 dir;
	public float speed = 30;
	public Vector3 baseDir = Vector3.zero;
	public Vector3 axis = Vector3.forward;
	
	void Start ()
	{
		dir = new Vector3(Random.Range(0f,360f),Random.Range(0f,360f),Random.Range(0f,360f)).normalized;
		// Scale zeroes each component where axis is zero; with the default forward axis only Z
		// survives, a value between 0 and 1, before baseDir is added.
		dir.Scale(axis);
		dir+=baseDir;
		
	}
	void Update ()
	{
		transform.Translate(dir*speed*Time.deltaTime);
		
		if(gravity)
		{
			transform.Translate(Physics.gravity*Time.deltaTime);
		}
	}
}
