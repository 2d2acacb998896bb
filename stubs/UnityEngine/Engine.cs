// Stand-in for Unity's engine services (UnityEngine.Time, Application, Input, Screen, Debug, PlayerPrefs,
// Resources): time follows the player loop in Host.cs, input is what the host fed it, Application prints
// what it is asked to open or run, PlayerPrefs keeps its values in a file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		static float scaledDeltaTime;
		internal static bool inFixedStep;

		public static float time { get; internal set; }
		public static float fixedTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float timeSinceLevelLoad { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static int frameCount { get; internal set; }
		public static float timeScale { get; set; }
		public static float fixedDeltaTime { get; set; }
		public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : scaledDeltaTime; } }

		static Time () { Reset (); }

		internal static void Reset ()
		{
			time = fixedTime = timeSinceLevelLoad = scaledDeltaTime = unscaledDeltaTime = 0;
			frameCount = 0;
			timeScale = 1;
			fixedDeltaTime = 0.02f;
		}

		internal static void BeginFrame (float dt, float realTime)
		{
			frameCount++;
			unscaledDeltaTime = dt;
			scaledDeltaTime = dt * timeScale;
			time += scaledDeltaTime;
			timeSinceLevelLoad += scaledDeltaTime;
			realtimeSinceStartup = realTime;
		}
	}

	public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }

	public class AsyncOperation : YieldInstruction { }

	public static class Application
	{
		/// <summary>
		/// Unlike Unity, which reports the platform and editor it runs in, this stub always answers
		/// LinuxPlayer and never the editor.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static bool isEditor { get { return false; } }
		public static int targetFrameRate { get; set; }
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; }

		public static void LoadLevel (string name) { Host.RequestLoad (name); }
		public static void LoadLevel (int index) { Host.RequestLoad (index); }

		public static AsyncOperation LoadLevelAsync (string name)
		{
			Host.RequestLoad (name);
			return new AsyncOperation ();
		}

		public static void OpenURL (string url) { Host.Print ("OpenURL: " + url); }
		public static void ExternalEval (string script) { Host.Print ("ExternalEval: " + script); }

		public static void Quit ()
		{
			Host.Print ("Application.Quit");
			Host.quit = true;
		}
	}

	public enum KeyCode { None, Escape, R }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		internal static Vector3 mousePositionValue;
		internal static bool[] buttonHeld = new bool[3];
		internal static bool[] buttonDown = new bool[3];
		internal static bool[] buttonUp = new bool[3];
		internal static readonly HashSet<string> keysHeld = new HashSet<string> ();
		internal static readonly HashSet<string> keysDown = new HashSet<string> ();
		internal static readonly HashSet<string> keysUp = new HashSet<string> ();

		public static Vector3 mousePosition { get { return mousePositionValue; } }
		/// <summary>
		/// There is never a touch here, so any GetTouch index throws; Unity reports the device's
		/// touches.
		/// </summary>
		public static int touchCount { get { return 0; } }

		public static Touch GetTouch (int index) { throw new ArgumentException ("Index out of bounds."); }
		public static bool GetMouseButtonDown (int button) { return buttonDown [button]; }
		public static bool GetMouseButtonUp (int button) { return buttonUp [button]; }
		public static bool GetKey (string name) { return keysHeld.Contains (name.ToLowerInvariant ()); }
		public static bool GetKey (KeyCode key) { return GetKey (key.ToString ()); }
		public static bool GetKeyDown (string name) { return keysDown.Contains (name.ToLowerInvariant ()); }
		public static bool GetKeyDown (KeyCode key) { return GetKeyDown (key.ToString ()); }

		internal static void EndFrame ()
		{
			for (int i = 0; i < 3; i++) buttonDown [i] = buttonUp [i] = false;
			keysDown.Clear ();
			keysUp.Clear ();
		}

		internal static void Reset ()
		{
			EndFrame ();
			for (int i = 0; i < 3; i++) buttonHeld [i] = false;
			keysHeld.Clear ();
			mousePositionValue = Vector3.zero;
		}
	}

	public static class Screen
	{
		/// <summary>
		/// The size stays 1280 by 720 unless the host sets it, unlike Unity, which reports the real
		/// window.
		/// </summary>
		public static int width { get; internal set; } = 1280;
		public static int height { get; internal set; } = 720;
	}

	public static class Debug
	{
		public static void Log (object message) { Host.Print (message == null ? "Null" : message.ToString ()); }
		public static void LogError (object message) { Host.Print ("Error: " + message); }
		public static void DrawRay (Vector3 start, Vector3 dir, Color color) { }
	}

	public class UnityException : Exception
	{
		public UnityException (string message) : base (message) { }
	}

	public static class Resources
	{
		/// <summary>
		/// Nothing is unloaded here; Unity frees assets no longer referenced.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets () { return new AsyncOperation (); }
	}

	public static class PlayerPrefs
	{
		internal static string path;
		static readonly Dictionary<string, int> values = new Dictionary<string, int> ();

		static PlayerPrefs ()
		{
			string folder = Environment.GetFolderPath (Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create);
			Load (Path.Combine (folder, "unity-stand-in", "PlayerPrefs.txt"));
		}

		internal static void Load (string file)
		{
			path = file;
			values.Clear ();
			if (!File.Exists (file)) return;
			foreach (string line in File.ReadAllLines (file)) {
				int eq = line.LastIndexOf ('=');
				int value;
				if (eq > 0 && int.TryParse (line.Substring (eq + 1), NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
					values [line.Substring (0, eq)] = value;
			}
		}

		public static int GetInt (string key) { return GetInt (key, 0); }

		public static int GetInt (string key, int defaultValue)
		{
			int value;
			return values.TryGetValue (key, out value) ? value : defaultValue;
		}

		/// <summary>
		/// Each SetInt rewrites the whole file at once, where Unity writes to disk on
		/// PlayerPrefs.Save or quit.
		/// </summary>
		public static void SetInt (string key, int value)
		{
			values [key] = value;
			Directory.CreateDirectory (Path.GetDirectoryName (Path.GetFullPath (path)));
			List<string> lines = new List<string> ();
			foreach (var kv in values) lines.Add (kv.Key + "=" + kv.Value.ToString (CultureInfo.InvariantCulture));
			File.WriteAllLines (path, lines);
		}
	}
}
