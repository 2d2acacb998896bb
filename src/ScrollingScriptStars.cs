using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Scrolls the game based on the user's velocity and an scroll speed.
/// </summary>
public class ScrollingScriptStars : MonoBehaviour
{
	/// <summary>
	/// Speed of the scrolling.
	/// </summary>
	public Vector2 speed = new Vector2 (10, 10);
	
	/// <summary>
	/// Movement direction.
	/// </summary>
	public Vector2 direction = new Vector2 (-1, 0);

	/// <summary>
	/// Bubble object that walls moves will be based on.
	/// </summary>
	public Transform hubble;
	
	/// <summary>
	/// Scroll this game object's transform horizontally.
	/// </summary>
	public bool isLinkedToCamera = false;

	/// <summary>
	/// Set the background transform as a list and loops it while rendering.
	/// </summary>
	public bool isLooping = false;

	/// <summary>
	/// List of backgrounds.
	/// </summary>
	private List<Transform> backgroundPart;

	/// <summary>
	/// The main camera.
	/// </summary>
	public Camera mainCamera;

	/// <summary>
	/// Start is called only once.
	/// </summary>
	private void Start ()
	{
		// Only children with a renderer are collected, because each part is later measured by its
		// bounds. Update reads hubble every frame, so hubble must be assigned.
		if (isLooping) {
			//  Lists all children of this object.
			backgroundPart = new List<Transform> ();
			for (int backgroundIndex = 0; backgroundIndex < transform.childCount; backgroundIndex++) {
				Transform child = transform.GetChild (backgroundIndex);
				if (child.renderer != null) {
					 backgroundPart.Add (child);
				}
			}

			// Makes sure parts are sorted when checking for background game object on each back.
			backgroundPart = backgroundPart.OrderBy (t => t.position.x).ToList ();
		}
	}

	/// <summary>
	/// Updates new backgrounds, if there is a need.
	/// Called once per frame.
	/// </summary>
	private void Update ()
	{

		// Hubble movement direction based on velocity .
		Vector3 movement = new Vector3 (
			hubble.rigidbody2D.velocity.x / speed.x * direction.x,
			speed.y * direction.y,
			0);

		// Frame rate independent.
		movement *= Time.deltaTime;
		
		// Apply scroll movement directly on transform of this script's game object.
		transform.Translate (movement);
		
		// If the background is looping.
		if (isLooping) {
			// Gets first from the list.
			Transform backgroundTransform = backgroundPart.FirstOrDefault ();
			// Unlike ScrollingScript, this layer moves every frame whatever the camera velocity,
			// and it shifts no top or bottom layers. An empty list leaves looping idle.
			if (backgroundTransform != null) {
				if (mainCamera.velocity.x >= 0) {
					// A part is recycled once it is left of the camera centre and invisible to
					// Camera.main.
					if (backgroundTransform.position.x < Camera.main.transform.position.x && !backgroundTransform.renderer.IsVisibleFrom (Camera.main)) {
						// Gets last from the list.
					   Transform insertBackgroundTransform = backgroundPart.LastOrDefault ();
					
					   // Gets current last pos.
					   Vector3 lastPos = insertBackgroundTransform.transform.position;
					   
					   // Gets its size.
					   Vector3 backgroundSize = insertBackgroundTransform.renderer.bounds.max - insertBackgroundTransform.renderer.bounds.min;
					   // With the last part at x=20 and width 10, this part moves to 30, edge to
					   // edge.
					   backgroundTransform.position = new Vector3 (lastPos.x + backgroundSize.x, backgroundTransform.position.y, backgroundTransform.position.z);
						// Set this as last on the list.
						backgroundPart.Remove (backgroundTransform);
						// Appending keeps the list sorted by x for the next frame.
						backgroundPart.Add (backgroundTransform);
					}
				} else {
					// Gets last from the list.
					Transform lastBackgroundTransform = backgroundPart.LastOrDefault ();
					// This is the leftward case: the rightmost part is recycled once it is right
					// of the camera and off screen.
					if (lastBackgroundTransform.position.x > mainCamera.transform.position.x && !lastBackgroundTransform.renderer.IsVisibleFrom (mainCamera)) {
						// Gets current first pos.
					   Vector3 firstPos = backgroundTransform.transform.position;
					   // Gets its size.
					   Vector3 backgroundSize = backgroundTransform.renderer.bounds.max - backgroundTransform.renderer.bounds.min;
					   // The part is placed one width of the first part before it, so a first part
					   // at 0 with width 10 gives -10.
					   lastBackgroundTransform.position = new Vector3 (firstPos.x - backgroundSize.x, lastBackgroundTransform.position.y, lastBackgroundTransform.position.z);
						// Set this as first on the list.
						backgroundPart.Remove (lastBackgroundTransform);
						// Inserting at the front keeps x order.
						backgroundPart.Insert (0, lastBackgroundTransform);
					}
				}
			}
		}
	}
}
