// Stand-in for Unity's physics types (UnityEngine.Collider, BoxCollider, Physics, RaycastHit, Collider2D,
// CircleCollider2D, BoxCollider2D, Rigidbody2D, PhysicsMaterial2D, Collision2D, Physics2D): raycasts along
// a camera ray hit the nearest collider; the 2D bodies are stepped by Physics2D.Simulate in the fixed steps.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;

		internal virtual Bounds WorldBounds { get { return new Bounds (transform.position, Vector3.zero); } }
		public Bounds bounds { get { return WorldBounds; } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal override Bounds WorldBounds {
			get {
				Vector3 s = transform.lossyScale;
				Vector3 scaled = new Vector3 (Math.Abs (size.x * s.x), Math.Abs (size.y * s.y), Math.Abs (size.z * s.z));
				// Unity's BoxCollider turns with its transform, but this stub's box stays aligned
				// to the world axes and only takes the scale, so a rotated box is hit as if it
				// were unrotated.
				return new Bounds (transform.TransformPoint (center), scaled);
			}
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;

		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3 (0, -9.81f, 0);

		public static bool Raycast (Ray ray, out RaycastHit hitInfo) { return Raycast (ray, out hitInfo, Mathf.Infinity); }

		/// <summary>The nearest active, enabled 3D collider along the ray.</summary>
		public static bool Raycast (Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit ();
			float best = distance;
			foreach (GameObject go in Host.objects) {
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components) {
					Collider col = c as Collider;
					float d;
					if (col == null || !col.enabled || col.destroyed || !col.WorldBounds.IntersectRay (ray, out d) || d > best) continue;
					best = d;
					hitInfo.collider = col;
					hitInfo.distance = d;
					hitInfo.point = ray.GetPoint (d);
				}
			}
			return hitInfo.collider != null;
		}
	}

	public class PhysicsMaterial2D : Object
	{
		public float bounciness;
		public float friction = 0.4f;
	}

	public class Collider2D : Behaviour
	{
		public PhysicsMaterial2D sharedMaterial;
		public bool isTrigger;

		public Rigidbody2D attachedRigidbody {
			get {
				for (Transform t = transform; t != null; t = t.parent) {
					Rigidbody2D body = t.GetComponent<Rigidbody2D> ();
					if (body != null) return body;
				}
				return null;
			}
		}

		/// <summary>Whether a world point lies inside the collider's shape in the xy plane.</summary>
		internal virtual bool Contains (Vector2 point) { return false; }
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
		public Vector2 center;

		internal float WorldRadius {
			get {
				Vector3 s = transform.lossyScale;
				return radius * Math.Max (Math.Abs (s.x), Math.Abs (s.y));
			}
		}

		internal Vector2 WorldCenter { get { return transform.TransformPoint (center); } }

		internal override bool Contains (Vector2 point) { return (point - WorldCenter).sqrMagnitude <= WorldRadius * WorldRadius; }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2 (1, 1);
		public Vector2 center;

		internal override bool Contains (Vector2 point)
		{
			Vector3 local = transform.InverseTransformPoint (point);
			local.z = 0;
			Vector3 l = local - (Vector3)center;
			return Math.Abs (l.x) <= size.x / 2 && Math.Abs (l.y) <= size.y / 2;
		}
	}

	public enum ForceMode2D { Force, Impulse }

	public class Rigidbody2D : Component
	{
		internal Vector2 pendingForce;
		internal float pendingTorque;
		internal float invMass, invInertia;

		public Vector2 velocity;
		public float angularVelocity;
		public float mass = 1;
		public float gravityScale = 1;
		public float drag;
		public float angularDrag = 0.05f;
		public bool isKinematic;

		public void AddForce (Vector2 force) { AddForce (force, ForceMode2D.Force); }

		public void AddForce (Vector2 force, ForceMode2D mode)
		{
			if (mode == ForceMode2D.Impulse) velocity += force / mass;
			else pendingForce += force;
		}

		public void AddTorque (float torque) { pendingTorque += torque; }

		/// <summary>Inverse mass and rotational inertia (the mass spread over the first collider's shape, as Box2D computes it).</summary>
		internal void PrepareMass ()
		{
			invMass = mass > 0 ? 1 / mass : 0;
			float inertia = mass * 0.125f;
			// Only one collider sets the inertia here: a circle on the same object, or else a box.
			// Unity instead sums the mass properties of all colliders attached to the body,
			// children included.
			CircleCollider2D circle = GetComponent<CircleCollider2D> ();
			BoxCollider2D box = GetComponent<BoxCollider2D> ();
			if (circle != null) {
				float r = circle.WorldRadius;
				inertia = mass * (r * r / 2 + circle.center.sqrMagnitude);
			} else if (box != null) {
				Vector3 s = transform.lossyScale;
				float w = box.size.x * s.x, h = box.size.y * s.y;
				inertia = mass * ((w * w + h * h) / 12 + box.center.sqrMagnitude);
			}
			invInertia = inertia > 0 ? 1 / inertia : 0;
		}
	}

	public class Collision2D
	{
		public Collider2D collider { get; internal set; }
		public Rigidbody2D rigidbody { get; internal set; }
		public Vector2 relativeVelocity { get; internal set; }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public Vector2 point;

		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public Rigidbody2D rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
	}

	public static partial class Physics2D
	{
		public static RaycastHit2D GetRayIntersection (Ray ray) { return GetRayIntersection (ray, Mathf.Infinity); }

		/// <summary>The first active, enabled 2D collider that the ray meets, at the depth of each collider's transform.</summary>
		public static RaycastHit2D GetRayIntersection (Ray ray, float distance)
		{
			RaycastHit2D hit = new RaycastHit2D ();
			float best = distance;
			if (Math.Abs (ray.direction.z) < 1e-6f) return hit;
			foreach (GameObject go in Host.objects) {
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components) {
					Collider2D col = c as Collider2D;
					if (col == null || !col.enabled || col.destroyed) continue;
					float d = (col.transform.position.z - ray.origin.z) / ray.direction.z;
					if (d < 0 || d > best) continue;
					Vector3 p = ray.GetPoint (d);
					if (!col.Contains (p)) continue;
					best = d;
					hit.collider = col;
					hit.point = p;
				}
			}
			return hit;
		}
	}
}
