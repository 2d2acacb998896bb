// Stand-in for Unity's 2D physics engine: steps the Rigidbody2D bodies in the fixed steps of the player loop
// (gravity, forces, torque, drag; circle-circle and circle-box contacts solved with impulses, restitution and
// friction as Box2D mixes them) and sends OnCollisionEnter2D/Stay2D/Exit2D to both objects of a contact.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static partial class Physics2D
	{
		const int velocityIterations = 8;
		const int positionIterations = 3;
		const float velocityThreshold = 1f;
		const float linearSlop = 0.005f;
		const float skin = 0.01f;
		const float baumgarte = 0.2f;
		const float maxCorrection = 0.2f;
		const float maxTranslation = 2f;
		const float maxRotation = 90f;

		/// <summary>Two colliders that touched in the last step, by the order first met.</summary>
		static readonly HashSet<Tuple<Collider2D, Collider2D>> touching = new HashSet<Tuple<Collider2D, Collider2D>> ();

		class Contact
		{
			public Collider2D a, b;
			public Rigidbody2D bodyA, bodyB;
			public Vector2 normal, point;
			public float penetration, friction, bias, normalImpulse, tangentImpulse;
			public Vector2 relativeVelocity;
		}

		internal static void Reset () { touching.Clear (); }

		internal static void Simulate (float dt)
		{
			List<Collider2D> colliders = new List<Collider2D> ();
			List<Rigidbody2D> bodies = new List<Rigidbody2D> ();
			foreach (GameObject go in Host.objects.ToArray ()) {
				if (go.destroyed || !go.activeInHierarchy) continue;
				foreach (Component c in go.components) {
					if (c.destroyed) continue;
					Collider2D col = c as Collider2D;
					if (col != null && col.enabled && !col.isTrigger && (col is CircleCollider2D || col is BoxCollider2D)) colliders.Add (col);
					Rigidbody2D body = c as Rigidbody2D;
					if (body != null) bodies.Add (body);
				}
			}

			foreach (Rigidbody2D body in bodies) {
				body.PrepareMass ();
				if (body.isKinematic) continue;
				Vector2 v = body.velocity + ((Vector2)Physics.gravity * body.gravityScale + body.pendingForce * body.invMass) * dt;
				float w = body.angularVelocity + body.pendingTorque * body.invInertia * Mathf.Rad2Deg * dt;
				body.velocity = v * (1f / (1f + dt * body.drag));
				body.angularVelocity = w * (1f / (1f + dt * body.angularDrag));
				body.pendingForce = Vector2.zero;
				body.pendingTorque = 0;
			}

			List<Contact> contacts = FindContacts (colliders);
			foreach (Contact k in contacts) {
				k.relativeVelocity = VelocityAt (k.bodyB, k.point) - VelocityAt (k.bodyA, k.point);
				float vn = Vector2.Dot (k.relativeVelocity, k.normal);
				float e = Math.Max (Bounciness (k.a), Bounciness (k.b));
				k.bias = vn < -velocityThreshold ? -e * vn : 0;
				k.friction = Mathf.Sqrt (Friction (k.a) * Friction (k.b));
			}
			for (int i = 0; i < velocityIterations; i++)
				foreach (Contact k in contacts) SolveVelocity (k);

			foreach (Rigidbody2D body in bodies) {
				Vector2 move = body.velocity * dt;
				if (move.magnitude > maxTranslation) move = move.normalized * maxTranslation;
				float turn = Mathf.Clamp (body.angularVelocity * dt, -maxRotation, maxRotation);
				if (move != Vector2.zero) body.transform.position += (Vector3)move;
				if (turn != 0) body.transform.Rotate (new Vector3 (0, 0, turn), Space.World);
			}

			for (int i = 0; i < positionIterations; i++)
				foreach (Contact k in contacts) SolvePosition (k);

			SendMessages (contacts);
		}

		static List<Contact> FindContacts (List<Collider2D> colliders)
		{
			List<Contact> contacts = new List<Contact> ();
			for (int i = 0; i < colliders.Count; i++) {
				for (int j = i + 1; j < colliders.Count; j++) {
					Collider2D a = colliders [i], b = colliders [j];
					Rigidbody2D ba = a.attachedRigidbody, bb = b.attachedRigidbody;
					if (ba != null && ba == bb) continue;
					if (!Dynamic (ba) && !Dynamic (bb)) continue;
					if (a is BoxCollider2D && b is BoxCollider2D) continue;
					if (a is BoxCollider2D) { Collider2D t = a; a = b; b = t; Rigidbody2D tb = ba; ba = bb; bb = tb; }
					Contact k = new Contact { a = a, b = b, bodyA = ba, bodyB = bb };
					if (Collide (k) && k.penetration > -skin) contacts.Add (k);
				}
			}
			return contacts;
		}

		static bool Dynamic (Rigidbody2D body) { return body != null && !body.isKinematic; }

		/// <summary>The contact of a circle (a) with a circle or box (b): the normal points from a to b.</summary>
		static bool Collide (Contact k)
		{
			CircleCollider2D circle = (CircleCollider2D)k.a;
			Vector2 c = circle.WorldCenter;
			float r = circle.WorldRadius;
			CircleCollider2D other = k.b as CircleCollider2D;
			if (other != null) {
				Vector2 d = other.WorldCenter - c;
				float dist = d.magnitude;
				k.normal = dist > 1e-6f ? d / dist : Vector2.up;
				k.penetration = r + other.WorldRadius - dist;
				k.point = c + k.normal * (r - k.penetration / 2);
				return true;
			}
			BoxCollider2D box = (BoxCollider2D)k.b;
			Vector3 s = box.transform.lossyScale;
			Vector2 half = new Vector2 (Math.Abs (box.size.x * s.x) / 2, Math.Abs (box.size.y * s.y) / 2);
			Vector2 centre = box.transform.TransformPoint (box.center);
			float angle = box.transform.eulerAngles.z * Mathf.Deg2Rad;
			Vector2 ax = new Vector2 (Mathf.Cos (angle), Mathf.Sin (angle)), ay = new Vector2 (-ax.y, ax.x);
			Vector2 rel = c - centre;
			Vector2 local = new Vector2 (Vector2.Dot (rel, ax), Vector2.Dot (rel, ay));
			if (Math.Abs (local.x) <= half.x && Math.Abs (local.y) <= half.y) {
				float dx = half.x - Math.Abs (local.x), dy = half.y - Math.Abs (local.y);
				Vector2 outward = dx < dy ? ax * Math.Sign (local.x == 0 ? 1 : local.x) : ay * Math.Sign (local.y == 0 ? 1 : local.y);
				k.normal = -outward;
				k.penetration = r + Math.Min (dx, dy);
				k.point = c - outward * Math.Min (dx, dy);
				return true;
			}
			Vector2 closest = centre + ax * Mathf.Clamp (local.x, -half.x, half.x) + ay * Mathf.Clamp (local.y, -half.y, half.y);
			Vector2 toBox = closest - c;
			float distance = toBox.magnitude;
			if (distance > r + skin) return false;
			k.normal = toBox / distance;
			k.penetration = r - distance;
			k.point = closest;
			return true;
		}

		static Vector2 VelocityAt (Rigidbody2D body, Vector2 point)
		{
			if (body == null) return Vector2.zero;
			Vector2 r = point - (Vector2)body.transform.position;
			float w = body.angularVelocity * Mathf.Deg2Rad;
			return body.velocity + new Vector2 (-w * r.y, w * r.x);
		}

		static float InvMass (Rigidbody2D body) { return Dynamic (body) ? body.invMass : 0; }
		static float InvInertia (Rigidbody2D body) { return Dynamic (body) ? body.invInertia : 0; }

		static float Cross (Vector2 a, Vector2 b) { return a.x * b.y - a.y * b.x; }

		static void ApplyImpulse (Rigidbody2D body, Vector2 r, Vector2 impulse)
		{
			if (!Dynamic (body)) return;
			body.velocity += impulse * body.invMass;
			body.angularVelocity += Cross (r, impulse) * body.invInertia * Mathf.Rad2Deg;
		}

		static float EffectiveMass (Contact k, Vector2 ra, Vector2 rb, Vector2 dir)
		{
			float cra = Cross (ra, dir), crb = Cross (rb, dir);
			float sum = InvMass (k.bodyA) + InvMass (k.bodyB) + InvInertia (k.bodyA) * cra * cra + InvInertia (k.bodyB) * crb * crb;
			return sum > 0 ? 1 / sum : 0;
		}

		static void SolveVelocity (Contact k)
		{
			Vector2 ra = k.bodyA != null ? k.point - (Vector2)k.bodyA.transform.position : Vector2.zero;
			Vector2 rb = k.bodyB != null ? k.point - (Vector2)k.bodyB.transform.position : Vector2.zero;
			Vector2 tangent = new Vector2 (-k.normal.y, k.normal.x);

			Vector2 dv = VelocityAt (k.bodyB, k.point) - VelocityAt (k.bodyA, k.point);
			float lambda = -EffectiveMass (k, ra, rb, tangent) * Vector2.Dot (dv, tangent);
			float max = k.friction * k.normalImpulse;
			float total = Mathf.Clamp (k.tangentImpulse + lambda, -max, max);
			lambda = total - k.tangentImpulse;
			k.tangentImpulse = total;
			ApplyImpulse (k.bodyA, ra, -lambda * tangent);
			ApplyImpulse (k.bodyB, rb, lambda * tangent);

			dv = VelocityAt (k.bodyB, k.point) - VelocityAt (k.bodyA, k.point);
			lambda = EffectiveMass (k, ra, rb, k.normal) * (k.bias - Vector2.Dot (dv, k.normal));
			total = Math.Max (k.normalImpulse + lambda, 0);
			lambda = total - k.normalImpulse;
			k.normalImpulse = total;
			ApplyImpulse (k.bodyA, ra, -lambda * k.normal);
			ApplyImpulse (k.bodyB, rb, lambda * k.normal);
		}

		/// <summary>Pushes overlapping shapes apart along the contact normal, shared by their inverse masses.</summary>
		static void SolvePosition (Contact k)
		{
			if (!Collide (k)) return;
			float correction = Mathf.Clamp (baumgarte * (k.penetration - linearSlop), 0, maxCorrection);
			float wa = InvMass (k.bodyA), wb = InvMass (k.bodyB);
			if (correction <= 0 || wa + wb <= 0) return;
			Vector2 push = k.normal * (correction / (wa + wb));
			if (wa > 0) k.bodyA.transform.position -= (Vector3)(push * wa);
			if (wb > 0) k.bodyB.transform.position += (Vector3)(push * wb);
		}

		static float Bounciness (Collider2D c) { return c.sharedMaterial != null ? c.sharedMaterial.bounciness : 0; }
		static float Friction (Collider2D c) { return c.sharedMaterial != null ? c.sharedMaterial.friction : 0.4f; }

		static void SendMessages (List<Contact> contacts)
		{
			HashSet<Tuple<Collider2D, Collider2D>> now = new HashSet<Tuple<Collider2D, Collider2D>> ();
			List<Action> sends = new List<Action> ();
			foreach (Contact k in contacts) {
				Tuple<Collider2D, Collider2D> key = Key (k.a, k.b);
				if (!now.Add (key)) continue;
				string message = touching.Contains (key) ? "OnCollisionStay2D" : "OnCollisionEnter2D";
				Contact c = k;
				sends.Add (() => Send (c.a, c.b, message, -c.relativeVelocity));
				sends.Add (() => Send (c.b, c.a, message, c.relativeVelocity));
			}
			foreach (Tuple<Collider2D, Collider2D> key in touching) {
				if (now.Contains (key)) continue;
				Collider2D a = key.Item1, b = key.Item2;
				if (a.destroyed || b.destroyed) continue;
				Vector2 rel = Velocity (a.attachedRigidbody) - Velocity (b.attachedRigidbody);
				sends.Add (() => Send (a, b, "OnCollisionExit2D", rel));
				sends.Add (() => Send (b, a, "OnCollisionExit2D", -rel));
			}
			touching.Clear ();
			touching.UnionWith (now);
			foreach (Action send in sends) send ();
		}

		static Vector2 Velocity (Rigidbody2D body) { return body != null ? body.velocity : Vector2.zero; }

		static Tuple<Collider2D, Collider2D> Key (Collider2D a, Collider2D b)
		{
			return a.GetHashCode () <= b.GetHashCode () ? Tuple.Create (a, b) : Tuple.Create (b, a);
		}

		/// <summary>Tells one object of a contact about the other; the relative velocity is its own minus the other's.</summary>
		static void Send (Collider2D self, Collider2D other, string message, Vector2 relativeVelocity)
		{
			if (self.destroyed || other.destroyed) return;
			Collision2D collision = new Collision2D {
				collider = other,
				rigidbody = other.attachedRigidbody,
				relativeVelocity = relativeVelocity
			};
			Host.SendToObject (self.gameObject, message, collision);
		}
	}
}
