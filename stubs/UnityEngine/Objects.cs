// Stand-in for Unity's object model (UnityEngine.Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform): a destroyed object compares equal to null and converts to false, components live on
// game objects, and the player loop in Host.cs sends them their messages.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objectName = "";

		public virtual string name { get { return objectName; } set { objectName = value; } }

		/// <summary>
		/// The ID comes from RuntimeHelpers.GetHashCode, which two live objects can share, so IDs
		/// here are not always distinct. Unity's instance IDs are unique among loaded objects.
		/// </summary>
		public int GetInstanceID () { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode (this); }

		static bool IsNull (Object o) { return ReferenceEquals (o, null) || o.destroyed; }

		public static bool operator == (Object a, Object b)
		{
			bool aNull = IsNull (a), bNull = IsNull (b);
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals (a, b);
		}

		public static bool operator != (Object a, Object b) { return !(a == b); }
		public static implicit operator bool (Object o) { return !IsNull (o); }
		public override bool Equals (object other) { return other is Object ? this == (Object)other : other == null && IsNull (this); }
		public override int GetHashCode () { return base.GetHashCode (); }
		public override string ToString () { return name + " (" + GetType ().Name + ")"; }

		public static void Destroy (Object obj) { Host.Destroy (obj, 0); }
		public static void Destroy (Object obj, float t) { Host.Destroy (obj, t); }

		public static void DontDestroyOnLoad (Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			// A child object marks its whole root as kept. Unity keeps only root objects (or
			// components on them) and warns when given a child.
			if (go != null) go.transform.root.gameObject.keptOnLoad = true;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component> ();
		internal bool activeSelfFlag = true;
		internal bool keptOnLoad;
		Transform ownTransform;

		public string tag = "Untagged";
		public int layer;

		public GameObject () : this ("New Game Object") { }

		public GameObject (string name)
		{
			this.name = name;
			ownTransform = new Transform ();
			ownTransform.owner = this;
			components.Add (ownTransform);
			Host.objects.Add (this);
		}

		public Transform transform { get { return ownTransform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return activeSelfFlag; } }

		public bool activeInHierarchy {
			get {
				if (destroyed) return false;
				for (Transform t = ownTransform; t != null; t = t.parentTransform)
					if (!t.owner.activeSelfFlag) return false;
				return true;
			}
		}

		public bool active { get { return activeInHierarchy; } set { SetActive (value); } }

		public void SetActive (bool value)
		{
			if (value == activeSelfFlag) return;
			if (value) {
				activeSelfFlag = true;
				if (activeInHierarchy) Host.Activated (this);
			} else {
				bool was = activeInHierarchy;
				if (was) Host.Deactivating (this);
				activeSelfFlag = false;
			}
		}

		public T AddComponent<T> () where T : Component, new () { return (T)AddComponent (typeof (T)); }

		public Component AddComponent (Type type)
		{
			Component c = (Component)Activator.CreateInstance (type);
			c.owner = this;
			components.Add (c);
			Host.Added (c);
			return c;
		}

		public Component GetComponent (Type type)
		{
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType (c)) return c;
			return null;
		}

		public T GetComponent<T> () where T : class
		{
			foreach (Component c in components)
				if (!c.destroyed && c is T) return c as T;
			return null;
		}

		public Component GetComponent (string type)
		{
			foreach (Component c in components)
				for (Type t = c.GetType (); t != null; t = t.BaseType)
					if (!c.destroyed && t.Name == type) return c;
			return null;
		}

		public T[] GetComponents<T> () where T : class
		{
			List<T> found = new List<T> ();
			foreach (Component c in components)
				if (!c.destroyed && c is T) found.Add (c as T);
			return found.ToArray ();
		}

		public T GetComponentInChildren<T> () where T : class
		{
			if (!activeInHierarchy) return null;
			T own = GetComponent<T> ();
			if (own != null) return own;
			foreach (Transform child in ownTransform.children) {
				T found = child.owner.GetComponentInChildren<T> ();
				if (found != null) return found;
			}
			return null;
		}

		public T[] GetComponentsInChildren<T> () where T : class { return GetComponentsInChildren<T> (false); }

		public T[] GetComponentsInChildren<T> (bool includeInactive) where T : class
		{
			List<T> found = new List<T> ();
			Collect (found, includeInactive);
			return found.ToArray ();
		}

		void Collect<T> (List<T> found, bool includeInactive) where T : class
		{
			if (!includeInactive && !activeInHierarchy) return;
			foreach (Component c in components)
				if (!c.destroyed && c is T) found.Add (c as T);
			foreach (Transform child in ownTransform.children)
				child.owner.Collect (found, includeInactive);
		}

		public static GameObject Find (string name)
		{
			// The name must match in full, so a path such as "Parent/Child" finds nothing here.
			// Unity walks the hierarchy when the name contains '/'.
			foreach (GameObject go in Host.objects)
				if (go.name == name && go.activeInHierarchy) return go;
			return null;
		}

		public static GameObject FindGameObjectWithTag (string tag)
		{
			// A tag that is not defined just gives null in this stub, unlike Unity, which throws
			// UnityException.
			foreach (GameObject go in Host.objects)
				if (go.tag == tag && go.activeInHierarchy) return go;
			return null;
		}

		public AudioSource audio { get { return GetComponent<AudioSource> (); } }
		public Renderer renderer { get { return GetComponent<Renderer> (); } }
		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D> (); } }
		public Collider2D collider2D { get { return GetComponent<Collider2D> (); } }
		public Collider collider { get { return GetComponent<Collider> (); } }
		public Camera camera { get { return GetComponent<Camera> (); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem> (); } }
	}

	public class Component : Object
	{
		internal GameObject owner;
		internal bool engineAwoken;

		internal virtual void EngineAwake () { }
		internal virtual void EngineUpdate () { }

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }
		public string tag { get { return owner.tag; } set { owner.tag = value; } }

		public Component GetComponent (Type type) { return owner.GetComponent (type); }
		public T GetComponent<T> () where T : class { return owner.GetComponent<T> (); }
		public Component GetComponent (string type) { return owner.GetComponent (type); }
		public T[] GetComponents<T> () where T : class { return owner.GetComponents<T> (); }
		public T GetComponentInChildren<T> () where T : class { return owner.GetComponentInChildren<T> (); }
		public T[] GetComponentsInChildren<T> () where T : class { return owner.GetComponentsInChildren<T> (); }
		public T[] GetComponentsInChildren<T> (bool includeInactive) where T : class { return owner.GetComponentsInChildren<T> (includeInactive); }

		public AudioSource audio { get { return owner.audio; } }
		public Renderer renderer { get { return owner.renderer; } }
		public Rigidbody2D rigidbody2D { get { return owner.rigidbody2D; } }
		public Collider2D collider2D { get { return owner.collider2D; } }
		public Collider collider { get { return owner.collider; } }
		public Camera camera { get { return owner.camera; } }
		public ParticleSystem particleSystem { get { return owner.particleSystem; } }
	}

	public class Behaviour : Component
	{
		bool enabledFlag = true;

		public bool enabled {
			get { return enabledFlag; }
			set {
				if (value == enabledFlag) return;
				MonoBehaviour mb = this as MonoBehaviour;
				if (mb != null && !value && mb.awoken && gameObject.activeInHierarchy) Host.Send (mb, "OnDisable");
				enabledFlag = value;
				if (mb != null && value && mb.awoken && gameObject.activeInHierarchy) Host.Send (mb, "OnEnable");
			}
		}
	}

	public sealed class Coroutine
	{
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator> ();
		internal MonoBehaviour owner;
		internal string methodName;
		internal object waiting;
		internal float resumeAt;
		internal bool done;
		internal int lastFrame;
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;

		public Coroutine StartCoroutine (IEnumerator routine) { return Host.StartCoroutine (this, routine, null); }

		public Coroutine StartCoroutine (string methodName) { return StartCoroutine (methodName, null); }

		public Coroutine StartCoroutine (string methodName, object value)
		{
			System.Reflection.MethodInfo m = Host.FindMethod (GetType (), methodName);
			if (m == null) {
				Debug.LogError ("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			object routine = m.Invoke (this, m.GetParameters ().Length == 0 ? null : new object[] { value });
			return Host.StartCoroutine (this, (IEnumerator)routine, methodName);
		}

		public void StopCoroutine (string methodName)
		{
			foreach (Coroutine c in Host.coroutines)
				if (c.owner == (object)this && c.methodName == methodName) c.done = true;
		}

		public void Invoke (string methodName, float time) { Host.Invoke (this, methodName, time); }
	}

	public sealed class Transform : Component, IEnumerable
	{
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform> ();
		Vector3 localPositionValue;
		Quaternion localRotationValue = Quaternion.identity;
		Vector3 localScaleValue = Vector3.one;

		public Transform parent {
			get { return parentTransform; }
			set { SetParent (value, true); }
		}

		public void SetParent (Transform newParent, bool worldPositionStays)
		{
			Vector3 p = position;
			Quaternion r = rotation;
			Vector3 s = lossyScale;
			if (parentTransform != null) parentTransform.children.Remove (this);
			parentTransform = newParent;
			if (newParent != null) newParent.children.Add (this);
			if (worldPositionStays) {
				position = p;
				rotation = r;
				Vector3 ps = newParent != null ? newParent.lossyScale : Vector3.one;
				localScaleValue = new Vector3 (Div (s.x, ps.x), Div (s.y, ps.y), Div (s.z, ps.z));
			}
		}

		static float Div (float a, float b) { return b == 0 ? a : a / b; }

		public Transform root {
			get {
				Transform t = this;
				while (t.parentTransform != null) t = t.parentTransform;
				return t;
			}
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild (int index) { return children [index]; }

		public Transform FindChild (string name)
		{
			foreach (Transform child in children)
				if (child.name == name) return child;
			return null;
		}

		/// <summary>
		/// Only direct children with an exactly matching name are checked, so a path with '/' is
		/// not followed, unlike Unity's Transform.Find.
		/// </summary>
		public Transform Find (string name) { return FindChild (name); }

		public IEnumerator GetEnumerator () { return new List<Transform> (children).GetEnumerator (); }

		public Vector3 localPosition { get { return localPositionValue; } set { localPositionValue = value; } }
		public Vector3 localScale { get { return localScaleValue; } set { localScaleValue = value; } }

		public Vector3 lossyScale {
			get { return parentTransform == null ? localScaleValue : Vector3.Scale (parentTransform.lossyScale, localScaleValue); }
		}

		public Vector3 position {
			get { return parentTransform == null ? localPositionValue : parentTransform.TransformPoint (localPositionValue); }
			set { localPositionValue = parentTransform == null ? value : parentTransform.InverseTransformPoint (value); }
		}

		public Quaternion rotation {
			get { return parentTransform == null ? localRotationValue : parentTransform.rotation * localRotationValue; }
			set { localRotationValue = parentTransform == null ? value : Quaternion.Inverse (parentTransform.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler (value); } }
		public Vector3 localEulerAngles { get { return localRotationValue.eulerAngles; } set { localRotationValue = Quaternion.Euler (value); } }

		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Vector3 TransformDirection (Vector3 direction) { return rotation * direction; }

		public Vector3 TransformPoint (Vector3 p) { return position + rotation * Vector3.Scale (lossyScale, p); }

		public Vector3 InverseTransformPoint (Vector3 p)
		{
			Vector3 s = lossyScale;
			Vector3 local = Quaternion.Inverse (rotation) * (p - position);
			return new Vector3 (Div (local.x, s.x), Div (local.y, s.y), Div (local.z, s.z));
		}

		public void Translate (Vector3 translation) { Translate (translation, Space.Self); }

		public void Translate (Vector3 translation, Space relativeTo)
		{
			position += relativeTo == Space.Self ? rotation * translation : translation;
		}

		public void Translate (float x, float y, float z) { Translate (new Vector3 (x, y, z)); }

		public void Rotate (Vector3 eulerAngles) { Rotate (eulerAngles, Space.Self); }

		public void Rotate (Vector3 eulerAngles, Space relativeTo)
		{
			Quaternion q = Quaternion.Euler (eulerAngles);
			if (relativeTo == Space.Self) localRotationValue = localRotationValue * q;
			else rotation = q * rotation;
		}

		public void RotateAround (Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis (angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
	}

	public enum Space { World, Self }

	[AttributeUsage (AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		/// <summary>
		/// The type argument is dropped, so the attribute records nothing. In Unity it keeps the
		/// type, and AddComponent adds the required component too.
		/// </summary>
		public RequireComponent (Type type) { }
	}
}
