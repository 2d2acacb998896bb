using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Scrolls the game based on the user's velocity and an scroll speed.
/// </summary>
public class ScrollingScript : MonoBehaviour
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
	/// The camera width.
	/// </summary>
	private float camWidth;

	/// <summary>
	/// This is the top or bottom background.
	/// </summary>
	public bool isTopOrBottom = false;

	/// <summary>
	/// The bottom script.
	/// </summary>
	public ScrollingScript bottomScript;
	
	/// <summary>
	/// The top script.
	/// </summary>
	public ScrollingScript topScript;

	// Start is called only once.
	private void Start ()
	{
		// Only looping layers build the part list; without isLooping backgroundPart stays null,
		// and the looping code and updateBackgroundTopOrBottom expect it to exist.
		if (isLooping) {
			//  Lists all children of this object.
			backgroundPart = new List<Transform> ();
			// Children with no renderer are left out, because every later step measures a part by
			// its renderer bounds.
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

	// Late update is called every frame, if the Behaviour is enabled. Late update is called after updates.
	private void LateUpdate ()
	{
		// With no hubble assigned the layer never moves itself, but the looping check below still
		// runs.
		if (hubble != null) {
			// The layer only moves while the camera moves horizontally. The step is hubble
			// velocity divided by speed.x, so velocity 20, speed.x 10 and direction.x -1 give -2
			// units per second, times the frame time.
			if (mainCamera.velocity.x != 0) {
				// Hubble movement direction based on velocity .
				Vector3 movement = new Vector3 (
					hubble.rigidbody2D.velocity.x / speed.x * direction.x,
					speed.y * direction.y,
					0);

				// Frame rate independent.
				movement *= Time.deltaTime;
			
				// Apply scroll movement directly on transform of this script's game object.
				transform.Translate (movement);
			}
		}
		
		// If the background is looping.
		if (!isTopOrBottom && isLooping) {
			// Gets first from the list.
			Transform backgroundTransform = backgroundPart.FirstOrDefault ();
			// An empty part list yields null here, so looping simply does nothing.
			if (backgroundTransform != null) {
				// Zero camera velocity counts as moving right, so a stopped camera can still
				// recycle the leftmost part.
				if (mainCamera.velocity.x >= 0) {
					// A part is recycled only once it is left of the camera centre and not
					// visible. Visibility is tested against Camera.main, while position is
					// compared with mainCamera.
					if (backgroundTransform.position.x < mainCamera.transform.position.x && !backgroundTransform.renderer.IsVisibleFrom (Camera.main)) {
						// Gets last from the list.
					   Transform insertBackgroundTransform = backgroundPart.LastOrDefault ();
					
					   // Gets current last pos.
					   Vector3 lastPos = insertBackgroundTransform.transform.position;
					   
					   // Gets its size.
					   Vector3 backgroundSize = insertBackgroundTransform.renderer.bounds.max - insertBackgroundTransform.renderer.bounds.min;
						// The part goes one width past the current last part, so with the last at
						// x=20 and width 10 it lands at 30, edge to edge. The width is the last
						// part's, so parts are expected to share a width.
						backgroundTransform.position = new Vector3 (lastPos.x + backgroundSize.x, backgroundTransform.position.y, backgroundTransform.position.z);
						// Set this as last on the list.
						backgroundPart.Remove (backgroundTransform);
						// Moving it to the end keeps the list in x order, which the first and last
						// checks depend on.
						backgroundPart.Add (backgroundTransform);

						// The top and bottom layers shift one part in the same frame, so all three
						// stay aligned. Both references must be set, looping, and hold parts of
						// matching width.
						topScript.updateBackgroundTopOrBottom (true);
						bottomScript.updateBackgroundTopOrBottom (true);
					}
				} else {
					// Gets last from the list.
					Transform lastBackgroundTransform = backgroundPart.LastOrDefault ();
					// This is the leftward mirror: the rightmost part moves in front of the first
					// once it is right of the camera and off screen.
					if (lastBackgroundTransform.position.x > mainCamera.transform.position.x && !lastBackgroundTransform.renderer.IsVisibleFrom (mainCamera)) {
						// Gets current first pos.
					   Vector3 firstPos = backgroundTransform.transform.position;
					   // Gets its size.
					   Vector3 backgroundSize = backgroundTransform.renderer.bounds.max - backgroundTransform.renderer.bounds.min;
					   // The width is the first part's; y and z stay the moved part's own. With
					   // the first at x=0 and width 10, the moved part lands at -10.
					   lastBackgroundTransform.position = new Vector3 (firstPos.x - backgroundSize.x, lastBackgroundTransform.position.y, lastBackgroundTransform.position.z);
						// Set this as first on the list.
						backgroundPart.Remove (lastBackgroundTransform);
						// Inserting at index 0 keeps the list in x order.
						backgroundPart.Insert (0, lastBackgroundTransform);

						topScript.updateBackgroundTopOrBottom (false);
						bottomScript.updateBackgroundTopOrBottom (false);
					}
				}
			}
		}
	}


	/// <summary>
	/// Called by the middle layer to recycle one part with no visibility test. True moves the first
	/// part after the last; false moves the last part before the first. It needs a non-empty list
	/// built in Start with isLooping on.
	/// </summary>
	public void updateBackgroundTopOrBottom (bool right)
	{
		if (right) {
			// Gets first from the list.
			Transform firstBackgroundTransform = backgroundPart.FirstOrDefault ();
			
			// Gets last from the list.
			Transform lastBackgroundTransform = backgroundPart.LastOrDefault ();
			
			// Gets current last pos.
			Vector3 lastPos = lastBackgroundTransform.transform.position;
			
			// Gets its size.
			Vector3 backgroundSize = lastBackgroundTransform.renderer.bounds.max - lastBackgroundTransform.renderer.bounds.min;
			// The width of the last part sets the gap, so with the last at 20 and width 10 the
			// first moves to 30.
			firstBackgroundTransform.position = new Vector3 (lastPos.x + backgroundSize.x, firstBackgroundTransform.position.y, firstBackgroundTransform.position.z);
			// Set this as last on the list.
			backgroundPart.Remove (firstBackgroundTransform);
			// Appending keeps this list in the same x order as the calling layer's.
			backgroundPart.Add (firstBackgroundTransform);
		} else {
			// Gets first from the list.
			Transform firstBackgroundTransform = backgroundPart.FirstOrDefault ();
			
			// Gets last from the list.
			Transform lastBackgroundTransform = backgroundPart.LastOrDefault ();
			
			// Gets current first pos.
			Vector3 firstPos = firstBackgroundTransform.transform.position;
			
			// Gets its size.
			Vector3 backgroundSize = firstBackgroundTransform.renderer.bounds.max - firstBackgroundTransform.renderer.bounds.min;
			// With the first part at 0 and width 10 the last part moves to -10, keeping its own
			// y and z.
			lastBackgroundTransform.position = new Vector3 (firstPos.x - backgroundSize.x, lastBackgroundTransform.position.y, lastBackgroundTransform.position.z);
			// Set this as first on the list.
			backgroundPart.Remove (lastBackgroundTransform);
			// Inserting at index 0 keeps x order for the next call.
			backgroundPart.Insert (0, lastBackgroundTransform);
		}
	}

	/// <summary>
	/// This is method is deprecated. Updates new backgrounds, if there is a need.
	/// Called once per frame.
	/// </summary>
	private void UpdateOld ()
	{
		// Movement direction based on velocity and movefactor.
		Vector3 movement = new Vector3 (
			mainCamera.velocity.x / speed.x * direction.x,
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
			if (backgroundTransform != null) {
				if (mainCamera.velocity.x >= 0) {
					if (backgroundTransform.position.x < Camera.main.transform.position.x && !backgroundTransform.renderer.IsVisibleFrom (Camera.main)) {
						// Gets last from the list.
					   Transform insertBackgroundTransform = backgroundPart.LastOrDefault ();
					
					   // Gets current last pos.
					   Vector3 lastPos = insertBackgroundTransform.transform.position;
					   
					   // Gets its size.
					   Vector3 backgroundSize = insertBackgroundTransform.renderer.bounds.max - insertBackgroundTransform.renderer.bounds.min;
					   backgroundTransform.position = new Vector3 (lastPos.x + backgroundSize.x, backgroundTransform.position.y, backgroundTransform.position.z);
						// Set this as last on the list.
						backgroundPart.Remove (backgroundTransform);
						backgroundPart.Add (backgroundTransform);
					}
				} else {
					// Gets last from the list.
					Transform lastBackgroundTransform = backgroundPart.LastOrDefault ();
					if (lastBackgroundTransform.position.x > mainCamera.transform.position.x && !lastBackgroundTransform.renderer.IsVisibleFrom (mainCamera)) {
						// Gets current first pos.
					   Vector3 firstPos = backgroundTransform.transform.position;
					   // Gets its size.
					   Vector3 backgroundSize = backgroundTransform.renderer.bounds.max - backgroundTransform.renderer.bounds.min;
					   lastBackgroundTransform.position = new Vector3 (firstPos.x + backgroundSize.x, backgroundTransform.position.y, backgroundTransform.position.z);
						// Move this to the end of the list.
						backgroundPart.Remove (lastBackgroundTransform);
						backgroundPart.Add (lastBackgroundTransform);
					}
				}
			}
		}
	}
}
