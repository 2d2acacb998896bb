/*
 * Makes a fixed set of child bubbles appear endless by moving the bubble at one end of a row to
 * the other end once it leaves the camera view. Start sorts the children that have renderers by x,
 * takes the spacing from the first two, and measures the camera's visible width. Update moves the
 * leftmost bubble past the rightmost while the camera moves right or stands still, and does the
 * reverse while it moves left. Each moved bubble is reset to rest and marked not flying, and the
 * list is kept sorted by x.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class BubblesInfinite : MonoBehaviour {

	public Vector2 speed = new Vector2(10, 10);
	private Vector2 vectorZero = new Vector2(0, 0);
	public Vector2 direction = new Vector2(-1, 0);
	private float lastCamVelocity = 1f;
	
	public bool isLinkedToCamera = false;
	public bool isLooping = false;
	
	/// <summary>
	/// Kept ordered left to right; Update moves the recycled bubble to the list end that matches
	/// its new position.
	/// </summary>
	List<Transform> backgroundPart = new List<Transform>();
	List<Transform> bubblesVisible;
	/// <summary>
	/// Static, so every instance shares it, and each instance's Start overwrites it; all recycled
	/// bubbles are placed at this height.
	/// </summary>
	public static float initPositionY;
	/// <summary>
	/// Gap between the first two bubbles at start, e.g. 3 for x 0 and 3; it stays 0 with fewer than
	/// two.
	/// </summary>
	float spawnDistanceBetweenBubbles;
	
	public Camera camera;

	void Start () {
		if(isLooping)
		{
			backgroundPart = new List<Transform>();
			
			for(int i = 0; i < transform.childCount; i++)
			{
				Transform child = transform.GetChild(i);
				
				
				if(child.renderer != null){
					backgroundPart.Add(child);
				}
			}
			
			// Sort by position.
			// Note: Get the children from left to right.
			backgroundPart = backgroundPart.OrderBy(t => t.position.x).ToList();
		}
		
		// backgroundPart stays empty unless isLooping is set.
		if(backgroundPart.Count>0){
			initPositionY = backgroundPart.FirstOrDefault().position.y;
		}

		if (backgroundPart.Count >= 2) {
			spawnDistanceBetweenBubbles = (backgroundPart.ElementAt(1).position.x - backgroundPart.ElementAt(0).position.x);
		}

		// For an orthographic size of 5 and an aspect of 16/9, the view is 10 units high and about
		// 17.78 units wide.
		float height = 2f * camera.orthographicSize;
		camWidth = height * camera.aspect;
		// Requires a BubblesGroupScript on the same object; the list is read only by OldUpdate.
		bubblesVisible = transform.GetComponent<BubblesGroupScript>().bubblesVisible;
		lastCamVelocity = camera.velocity.x;
	}
	float camWidth;
	void Update () {
		if(isLooping)
		{
			
			Transform firstChild = backgroundPart.FirstOrDefault();
			
			// Recycling needs at least two bubbles.
			if(firstChild != null && backgroundPart.Count >= 2)
			{
				if (camera.velocity.x >= 0) {
					// The second bubble must also be off screen before the first is moved, so the
					// bubble just passed stays in place.
					Transform secondBubble = backgroundPart[1];
					if (secondBubble.position.x < ((camera.transform.position.x - camWidth/2) )
					    && !firstChild.renderer.IsVisibleFrom(camera) 
					    && !secondBubble.renderer.IsVisibleFrom(camera)) {
						// For a last bubble at x 30 and a spacing of 3, the first bubble moves to
						// x 33.
						Transform lastBubble = backgroundPart.LastOrDefault();
						
						Vector3 pos = lastBubble.transform.position;
						float xPos = pos.x + spawnDistanceBetweenBubbles;
						firstChild.position = new Vector3(xPos,initPositionY, firstChild.position.z);
						// Reset so the bubble reappears upright and at rest, and selection code
						// that skips flying bubbles will consider it again.
						firstChild.rigidbody2D.velocity = vectorZero;
						firstChild.rigidbody2D.angularVelocity = 0.0f;
					    firstChild.localEulerAngles = new Vector3(0,0,0);
						firstChild.GetComponentInChildren<BubblesController>().isFlying = false;
						backgroundPart.Remove(firstChild);
						// Moving it to the end keeps the list sorted, since it is now the
						// rightmost.
						backgroundPart.Add(firstChild);
						
						
						
					}
				}else{
					Transform lastBubble = backgroundPart.LastOrDefault();
					Transform secondToLastBubble = backgroundPart[backgroundPart.Count - 2];
					
					if (secondToLastBubble.position.x > ((camera.transform.position.x + camWidth/2) )
					    && !lastBubble.renderer.IsVisibleFrom(camera)
					    && !secondToLastBubble.renderer.IsVisibleFrom(camera)
					    ) {
						
						Vector3 pos = firstChild.transform.position;
						float xPos = pos.x - spawnDistanceBetweenBubbles;
						// Mirror case: the rightmost bubble goes one spacing left of the current
						// first bubble.
						lastBubble.position = new Vector3(xPos,initPositionY, lastBubble.position.z);
						lastBubble.rigidbody2D.velocity = vectorZero;
						lastBubble.rigidbody2D.angularVelocity = 0.0f;
						lastBubble.localEulerAngles = new Vector3(0,0,0);
						lastBubble.GetComponentInChildren<BubblesController>().isFlying = false;
						backgroundPart.Remove(lastBubble);
						// Inserting it at the front keeps the list sorted, since it is now the
						// leftmost.
						backgroundPart.Insert(0, lastBubble);
						
						
						
					}
				}
				
			}
		}
	}

	/// <summary>
	/// Checks only the first bubble, using a one-unit margin past the view's left edge, and also
	/// removes the recycled bubble from the BubblesGroupScript's visible list.
	/// </summary>
	void OldUpdate () {
		if(isLooping)
		{
			
			Transform firstChild = backgroundPart.FirstOrDefault();
			
			lastCamVelocity = camera.velocity.x;
			if(firstChild != null)
			{
				if (camera.velocity.x >= 0) {
					if (firstChild.position.x < camera.transform.position.x - camWidth / 2 + 1
						&& !firstChild.renderer.IsVisibleFrom(camera)) {
						Transform lastBubble = backgroundPart.LastOrDefault();				
						Vector3 pos = lastBubble.transform.position;
						float xPos = pos.x + spawnDistanceBetweenBubbles;
						firstChild.position = new Vector3(xPos,initPositionY, firstChild.position.z);
						firstChild.rigidbody2D.velocity = vectorZero;
						firstChild.rigidbody2D.angularVelocity = 0.0f;
						backgroundPart.Remove(firstChild);
						backgroundPart.Add(firstChild);
						
						bubblesVisible.Remove(firstChild);
						
					}
				}
				
			}
		}
	}

}
