/*
 * Pushes the ball toward a tapped screen point: the point becomes a world point through
 * Camera.main, and the direction from the ball, normalised, is scaled by shootForce.
 */
using UnityEngine;

public class HubbleMainMenuScript : MonoBehaviour
{
	public float shootForce = 1000f;

	public void shootHubble (Vector3 eventPosition)
	{
		Vector3 touchPosition = Camera.main.ScreenToWorldPoint (eventPosition);
		Vector2 direction = new Vector2 (touchPosition.x - transform.position.x, touchPosition.y - transform.position.y);

		rigidbody2D.AddForce (direction.normalized * shootForce);
	}
}
