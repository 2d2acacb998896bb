// Stand-in for Unity's 2D physics engine: steps the Rigidbody2D bodies in the fixed steps of the player loop.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static partial class Physics2D
	{
		internal static void Reset () { }

		internal static void Simulate (float dt)
		{
			foreach (GameObject go in Host.objects.ToArray ()) {
				if (!go.activeInHierarchy) continue;
				Rigidbody2D body = go.GetComponent<Rigidbody2D> ();
				if (body == null || body.isKinematic) continue;
				body.velocity += (Vector2)Physics.gravity * body.gravityScale * dt + body.pendingForce / body.mass * dt;
				body.angularVelocity += body.pendingTorque / body.mass * Mathf.Rad2Deg * dt;
				body.pendingForce = Vector2.zero;
				body.pendingTorque = 0;
				body.transform.position += (Vector3)(body.velocity * dt);
				body.transform.Rotate (new Vector3 (0, 0, body.angularVelocity * dt), Space.World);
			}
		}
	}
}
