// Stand-in for the Unity player itself: the player loop that sends the scripts their messages, runs
// coroutines and invokes, steps time, physics and rendering state, and switches scenes. It is the one
// class here that Unity has no counterpart for: the host program (example/, tests/) registers its
// scenes, feeds input and runs frames through it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		internal static readonly List<GameObject> objects = new List<GameObject> ();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour> ();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine> ();
		static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>> ();
		static readonly List<Action> nextFrame = new List<Action> ();
		static readonly List<Tuple<MonoBehaviour, string, float>> invokes = new List<Tuple<MonoBehaviour, string, float>> ();
		static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>> ();
		static readonly Dictionary<Type, Dictionary<string, List<MethodInfo>>> methodCache = new Dictionary<Type, Dictionary<string, List<MethodInfo>>> ();
		static readonly Stopwatch clock = Stopwatch.StartNew ();
		static double lastFrame = -1;
		static int pendingScene = -1;
		static bool building;

		/// <summary>Where everything the engine prints goes (standard output unless a test sets it).</summary>
		public static TextWriter output = Console.Out;
		/// <summary>Every line printed since the last Reset, for tests to read.</summary>
		public static readonly List<string> printed = new List<string> ();
		/// <summary>Exceptions thrown by the scripts' messages since the last Reset (Unity logs them and goes on).</summary>
		public static readonly List<Exception> errors = new List<Exception> ();
		/// <summary>Texts drawn by GUI.Box and window titles in the last OnGUI pass.</summary>
		public static readonly List<string> guiTexts = new List<string> ();
		/// <summary>True once Application.Quit was called.</summary>
		public static bool quit;
		/// <summary>Set by the tests: every frame is exactly a 60th of a second of game time and real time, and nothing waits on the wall clock.</summary>
		public static bool fixedStep;

		public static void Print (string line)
		{
			printed.Add (line);
			output.WriteLine (line);
		}

		internal static void ReportException (Exception e)
		{
			if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			errors.Add (e);
			Print (e.GetType ().Name + ": " + e.Message + "\n" + e.StackTrace);
		}

		// Scenes ---------------------------------------------------------------------------------------

		/// <summary>Registers a scene by name with the method that builds it; its build index is the order registered.</summary>
		public static void RegisterScene (string name, Action build)
		{
			scenes.RemoveAll (s => s.Key == name);
			scenes.Add (new KeyValuePair<string, Action> (name, build));
		}

		internal static void RequestLoad (string name)
		{
			int index = scenes.FindIndex (s => s.Key == name);
			if (index < 0) {
				Print ("Scene '" + name + "' couldn't be loaded: it is not in this build");
				return;
			}
			RequestLoad (index);
		}

		internal static void RequestLoad (int index)
		{
			if (index < 0 || index >= scenes.Count) {
				Print ("Scene " + index + " couldn't be loaded: it is not in this build");
				return;
			}
			Print ("LoadLevel: " + scenes [index].Key);
			pendingScene = index;
		}

		/// <summary>Loads a scene now: every object not kept by DontDestroyOnLoad goes, the scene is built and awoken.</summary>
		public static void LoadScene (string name)
		{
			int index = scenes.FindIndex (s => s.Key == name);
			if (index < 0) throw new ArgumentException ("no scene " + name);
			LoadNow (index);
		}

		static void LoadNow (int index)
		{
			pendingScene = -1;
			foreach (GameObject go in objects.ToArray ())
				if (!go.destroyed && !go.transform.root.gameObject.keptOnLoad) DestroyNow (go);
			destroyQueue.RemoveAll (d => d.Key.destroyed);
			Application.loadedLevel = index;
			Application.loadedLevelName = scenes [index].Key;
			Time.timeSinceLevelLoad = 0;
			Build (scenes [index].Value);
		}

		/// <summary>Runs a building method with Awake and OnEnable held back until every object and reference is in place, as a scene file loads.</summary>
		public static void Build (Action build)
		{
			bool outer = !building;
			building = true;
			try {
				build ();
			} finally {
				if (outer) building = false;
			}
			if (!outer) return;
			foreach (GameObject go in objects.ToArray ())
				foreach (Component c in go.components.ToArray ())
					if (!c.destroyed && go.activeInHierarchy && !(c is MonoBehaviour ? ((MonoBehaviour)c).awoken : c.engineAwoken)) Awaken (c, true);
		}

		/// <summary>Fresh engine state for a test: no objects, time at zero, no input, nothing printed.</summary>
		public static void Reset ()
		{
			foreach (GameObject go in objects.ToArray ()) {
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			objects.Clear ();
			behaviours.Clear ();
			coroutines.Clear ();
			destroyQueue.Clear ();
			invokes.Clear ();
			nextFrame.Clear ();
			printed.Clear ();
			errors.Clear ();
			guiTexts.Clear ();
			pendingScene = -1;
			quit = false;
			lastFrame = -1;
			Time.Reset ();
			Input.Reset ();
			Screen.width = 1280;
			Screen.height = 720;
			Physics2D.Reset ();
		}

		// Frames ---------------------------------------------------------------------------------------

		/// <summary>Runs one frame in real time: waits until a 60th of a second has passed since the last one (with fixedStep, steps a 60th at once).</summary>
		public static void Frame ()
		{
			if (fixedStep) {
				Step (1f / 60, Time.realtimeSinceStartup + 1f / 60);
				return;
			}
			double now = clock.Elapsed.TotalSeconds;
			if (lastFrame >= 0) {
				double wait = lastFrame + 1.0 / 60 - now;
				if (wait > 0) System.Threading.Thread.Sleep (TimeSpan.FromSeconds (wait));
				now = clock.Elapsed.TotalSeconds;
			}
			float dt = lastFrame < 0 ? 1f / 60 : (float)Math.Min (now - lastFrame, 1.0 / 3);
			lastFrame = now;
			Step (dt, (float)now);
		}

		/// <summary>Runs frames for the given seconds of real time (of game time with fixedStep).</summary>
		public static void Run (float seconds)
		{
			if (fixedStep) {
				for (int i = (int)Math.Round (seconds * 60); i > 0 && !quit; i--) Frame ();
				return;
			}
			double end = clock.Elapsed.TotalSeconds + seconds;
			do Frame (); while (clock.Elapsed.TotalSeconds < end && !quit);
		}

		/// <summary>Runs up to the given number of frames, stopping early once the condition holds; answers whether it did.</summary>
		public static bool RunUntil (Func<bool> condition, int maxFrames)
		{
			for (int i = 0; i < maxFrames; i++) {
				if (condition ()) return true;
				Frame ();
			}
			return condition ();
		}

		static void Step (float dt, float realTime)
		{
			Time.BeginFrame (dt, realTime);
			Action[] later = nextFrame.ToArray ();
			nextFrame.Clear ();
			foreach (Action a in later) {
				try {
					a ();
				} catch (Exception e) {
					ReportException (e);
				}
			}
			RunStarts ();
			if (Time.timeScale > 0 && Time.fixedDeltaTime > 0) {
				if (Time.time - Time.fixedTime > 0.34f) Time.fixedTime = Time.time - 0.34f;
				while (Time.fixedTime + Time.fixedDeltaTime <= Time.time) {
					Time.fixedTime += Time.fixedDeltaTime;
					Time.inFixedStep = true;
					SendAll ("FixedUpdate");
					Physics2D.Simulate (Time.fixedDeltaTime);
					Time.inFixedStep = false;
				}
			} else {
				Time.fixedTime = Time.time;
			}
			RunStarts ();
			if (Time.frameCount == 1) Broadcast ("OnApplicationFocus", true);
			SendAll ("Update");
			RunInvokes ();
			ResumeCoroutines (false);
			SendAll ("LateUpdate");
			foreach (GameObject go in objects.ToArray ())
				foreach (Component c in go.components.ToArray ())
					if (!c.destroyed) c.EngineUpdate ();
			GUI.BeginPass ();
			SendAll ("OnGUI");
			GUI.EndPass ();
			ResumeCoroutines (true);
			RunDestroys ();
			Input.EndFrame ();
			if (pendingScene >= 0) LoadNow (pendingScene);
		}

		static void RunStarts ()
		{
			foreach (MonoBehaviour mb in behaviours.ToArray ())
				if (!mb.started && mb.awoken && !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy) {
					mb.started = true;
					Send (mb, "Start");
				}
		}

		static void SendAll (string message)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray ())
				if (mb.started && !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy) Send (mb, message);
		}

		// Messages -------------------------------------------------------------------------------------

		static List<MethodInfo> Methods (Type type, string name)
		{
			Dictionary<string, List<MethodInfo>> byName;
			if (!methodCache.TryGetValue (type, out byName)) {
				byName = new Dictionary<string, List<MethodInfo>> ();
				for (Type t = type; t != null && t != typeof (MonoBehaviour); t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						List<MethodInfo> list;
						if (!byName.TryGetValue (m.Name, out list)) byName [m.Name] = list = new List<MethodInfo> ();
						list.Add (m);
					}
				methodCache [type] = byName;
			}
			List<MethodInfo> found;
			return byName.TryGetValue (name, out found) ? found : null;
		}

		internal static MethodInfo FindMethod (Type type, string name)
		{
			List<MethodInfo> list = Methods (type, name);
			return list == null ? null : list [0];
		}

		/// <summary>Sends a message by name to one behaviour, private methods too; a method taking the argument's type gets it.</summary>
		internal static void Send (MonoBehaviour mb, string message, object arg = null)
		{
			List<MethodInfo> list = Methods (mb.GetType (), message);
			if (list == null) return;
			foreach (MethodInfo m in list) {
				ParameterInfo[] ps = m.GetParameters ();
				object[] args;
				if (ps.Length == 0) args = null;
				else if (ps.Length == 1 && arg != null && ps [0].ParameterType.IsInstanceOfType (arg)) args = new object[] { arg };
				else continue;
				try {
					object result = m.Invoke (mb, args);
					if (result is IEnumerator && mb.gameObject.activeInHierarchy) StartCoroutine (mb, (IEnumerator)result, message);
				} catch (Exception e) {
					ReportException (e);
				}
				return;
			}
		}

		/// <summary>Sends a message to every active behaviour on one game object.</summary>
		public static void SendToObject (GameObject go, string message, object arg = null)
		{
			foreach (Component c in go.components.ToArray ()) {
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb.destroyed && mb.awoken && mb.enabled && go.activeInHierarchy) Send (mb, message, arg);
			}
		}

		/// <summary>Sends a message to every active behaviour in the scene.</summary>
		static void Broadcast (string message, object arg = null)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray ())
				if (mb.awoken && !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy) Send (mb, message, arg);
		}

		// Lifecycle ------------------------------------------------------------------------------------

		internal static void Added (Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null) behaviours.Add (mb);
			if (building || !c.gameObject.activeInHierarchy) return;
			Awaken (c, true);
		}

		static void Awaken (Component c, bool enable)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null) {
				if (!c.engineAwoken) {
					c.engineAwoken = true;
					c.EngineAwake ();
				}
				return;
			}
			if (!mb.awoken) {
				mb.awoken = true;
				Send (mb, "Awake");
			}
			if (enable && mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Send (mb, "OnEnable");
		}

		internal static void Activated (GameObject go)
		{
			if (building) return;
			foreach (Component c in go.components.ToArray ())
				if (!c.destroyed && go.activeInHierarchy) Awaken (c, true);
			foreach (Transform child in go.transform.children.ToArray ())
				if (child.gameObject.activeSelf) Activated (child.gameObject);
		}

		internal static void Deactivating (GameObject go)
		{
			foreach (Transform child in go.transform.children.ToArray ())
				if (child.gameObject.activeSelf) Deactivating (child.gameObject);
			foreach (Component c in go.components.ToArray ()) {
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.destroyed) continue;
				foreach (Coroutine co in coroutines)
					if (co.owner == (object)mb) co.done = true;
				if (mb.awoken && mb.enabled) Send (mb, "OnDisable");
			}
		}

		internal static void Destroy (Object obj, float t)
		{
			if (obj == null) return;
			destroyQueue.Add (new KeyValuePair<Object, float> (obj, Time.time + t));
		}

		static void RunDestroys ()
		{
			foreach (var d in destroyQueue.ToArray ()) {
				if (d.Value > Time.time) continue;
				destroyQueue.Remove (d);
				if (d.Key.destroyed) continue;
				if (d.Key is GameObject) DestroyNow ((GameObject)d.Key);
				else if (d.Key is Component) DestroyComponent ((Component)d.Key);
				else d.Key.destroyed = true;
			}
		}

		static void DestroyNow (GameObject go)
		{
			if (go.activeInHierarchy) Deactivating (go);
			DestroyTree (go);
			Transform parent = go.transform.parentTransform;
			if (parent != null) parent.children.Remove (go.transform);
		}

		static void DestroyTree (GameObject go)
		{
			foreach (Transform child in go.transform.children.ToArray ()) DestroyTree (child.gameObject);
			foreach (Component c in go.components.ToArray ()) {
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && mb.awoken) Send (mb, "OnDestroy");
				c.destroyed = true;
				if (mb != null) behaviours.Remove (mb);
			}
			go.destroyed = true;
			objects.Remove (go);
		}

		static void DestroyComponent (Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null) {
				if (mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy) Send (mb, "OnDisable");
				if (mb.awoken) Send (mb, "OnDestroy");
				behaviours.Remove (mb);
				foreach (Coroutine co in coroutines)
					if (co.owner == (object)mb) co.done = true;
			}
			c.destroyed = true;
			c.gameObject.components.Remove (c);
		}

		// Coroutines and invokes -----------------------------------------------------------------------

		internal static Coroutine StartCoroutine (MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			if (!owner.gameObject.activeInHierarchy) {
				Debug.LogError ("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine ();
			c.owner = owner;
			c.methodName = methodName;
			c.stack.Push (routine);
			coroutines.Add (c);
			Advance (c);
			return c;
		}

		static void Advance (Coroutine c)
		{
			c.lastFrame = Time.frameCount;
			while (true) {
				IEnumerator top = c.stack.Peek ();
				bool more;
				try {
					more = top.MoveNext ();
				} catch (Exception e) {
					ReportException (e);
					c.done = true;
					return;
				}
				if (!more) {
					c.stack.Pop ();
					if (c.stack.Count == 0) {
						c.done = true;
						return;
					}
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator) {
					c.stack.Push ((IEnumerator)y);
					continue;
				}
				c.waiting = y;
				if (y is WaitForSeconds) c.resumeAt = Time.time + ((WaitForSeconds)y).seconds;
				return;
			}
		}

		static void ResumeCoroutines (bool endOfFrame)
		{
			foreach (Coroutine c in coroutines.ToArray ()) {
				if (c.done) continue;
				if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) {
					c.done = true;
					continue;
				}
				if (endOfFrame != c.waiting is WaitForEndOfFrame) continue;
				if (!endOfFrame && c.lastFrame == Time.frameCount) continue;
				if (c.waiting is WaitForSeconds && Time.time < c.resumeAt) continue;
				if (c.waiting is Coroutine && !((Coroutine)c.waiting).done) continue;
				Advance (c);
			}
			coroutines.RemoveAll (c => c.done);
		}

		/// <summary>For the outside stand-ins that answer later, as a remote service does: runs at the start of the next frame.</summary>
		internal static void NextFrame (Action action) { nextFrame.Add (action); }

		internal static void Invoke (MonoBehaviour mb, string methodName, float delay)
		{
			invokes.Add (Tuple.Create (mb, methodName, Time.time + delay));
		}

		static void RunInvokes ()
		{
			foreach (var i in invokes.ToArray ()) {
				if (i.Item3 > Time.time) continue;
				invokes.Remove (i);
				if (i.Item1.destroyed) continue;
				MethodInfo m = FindMethod (i.Item1.GetType (), i.Item2);
				if (m == null) continue;
				try {
					m.Invoke (i.Item1, null);
				} catch (Exception e) {
					ReportException (e);
				}
			}
		}

		// Input ----------------------------------------------------------------------------------------

		/// <summary>Moves the mouse to a screen point (pixels, origin bottom left).</summary>
		public static void SetMousePosition (Vector3 position) { Input.mousePositionValue = position; }

		public static void PressMouse (int button)
		{
			Input.buttonHeld [button] = true;
			Input.buttonDown [button] = true;
		}

		public static void ReleaseMouse (int button)
		{
			Input.buttonHeld [button] = false;
			Input.buttonUp [button] = true;
		}

		/// <summary>Presses a key by its KeyCode name or Unity key name ("Escape", "r").</summary>
		public static void PressKey (string key)
		{
			string name = key.ToLowerInvariant ();
			Input.keysHeld.Add (name);
			Input.keysDown.Add (name);
		}

		public static void ReleaseKey (string key)
		{
			string name = key.ToLowerInvariant ();
			Input.keysHeld.Remove (name);
			Input.keysUp.Add (name);
		}

		/// <summary>Every live game object, in the order made.</summary>
		public static IEnumerable<GameObject> AllObjects { get { return objects.ToArray (); } }

		/// <summary>Where PlayerPrefs keeps its file; setting it reloads the values from there.</summary>
		public static string PlayerPrefsPath { get { return PlayerPrefs.path; } set { PlayerPrefs.Load (value); } }
	}
}
