// The typed commands of the start, each run as input over real frames of the player loop; the tests
// drive the scenes through the same methods.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

public static class Driver
{
	/// <summary>Runs one command line; answers false for quit.</summary>
	public static bool Execute (string line)
	{
		string[] words = line.Trim ().Split (new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return true;
		string arg = words.Length > 1 ? words [1].Trim () : "";
		switch (words [0].ToLowerInvariant ()) {
		case "click": Click (arg); break;
		case "tap": Tap (); break;
		case "rclick": RightClick (); break;
		case "guiclick": GuiClick (arg); break;
		case "key": Key (arg); break;
		case "wait": Host.Run (float.Parse (arg, CultureInfo.InvariantCulture)); break;
		case "show": Show (); break;
		case "quit": return false;
		default: Host.Print ("unknown command: " + line.Trim ()); break;
		}
		return true;
	}

	/// <summary>Presses, then a frame later releases, the mouse over the named active object, through the camera its scripts use; nothing when it is off screen.</summary>
	public static void Click (string name)
	{
		GameObject go = GameObject.Find (name);
		if (go == null) {
			Host.Print ("no active object named " + name);
			return;
		}
		Camera cam = CameraFor (go);
		Vector3 at = go.transform.position;
		Collider box = go.GetComponent<Collider> ();
		if (box != null) at = box.bounds.center;
		Vector3 screen = cam.WorldToScreenPoint (at);
		if (screen.x < 0 || screen.x > Screen.width || screen.y < 0 || screen.y > Screen.height) {
			Host.Print (name + " is off screen");
			return;
		}
		Press (screen, 0);
	}

	/// <summary>Presses and releases where no collider lies under the main camera.</summary>
	public static void Tap ()
	{
		Press (FreePoint (), 0);
	}

	/// <summary>Presses and releases at a point given in GUI pixels ("X Y", origin top left), as on a window's button.</summary>
	public static void GuiClick (string xy)
	{
		string[] p = xy.Split (new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		Press (new Vector3 (float.Parse (p [0], CultureInfo.InvariantCulture), Screen.height - float.Parse (p [1], CultureInfo.InvariantCulture), 0), 0);
	}

	public static void RightClick ()
	{
		Press (Input.mousePosition, 1);
	}

	public static void Key (string name)
	{
		Host.PressKey (name);
		Host.Frame ();
		Host.ReleaseKey (name);
		Host.Frame ();
	}

	static void Press (Vector3 screen, int button)
	{
		screen.z = 0;
		Host.SetMousePosition (screen);
		Host.PressMouse (button);
		Host.Frame ();
		Host.ReleaseMouse (button);
		Host.Frame ();
	}

	/// <summary>The camera a script on the object (or its parents) holds, else the main camera.</summary>
	public static Camera CameraFor (GameObject go)
	{
		for (Transform t = go.transform; t != null; t = t.parent)
			foreach (MonoBehaviour mb in t.GetComponents<MonoBehaviour> ())
				for (Type type = mb.GetType (); type != typeof (MonoBehaviour); type = type.BaseType)
					foreach (FieldInfo f in type.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (f.FieldType == typeof (Camera)) {
							Camera c = (Camera)f.GetValue (mb);
							if (c != null) return c;
						}
		return Camera.main;
	}

	static Vector3 FreePoint ()
	{
		Camera cam = Camera.main;
		for (float y = 0.5f; y < 1; y += 0.05f)
			for (float x = 0.5f; x < 1; x += 0.05f) {
				Vector3 p = new Vector3 (x * Screen.width, y * Screen.height, 0);
				RaycastHit hit;
				Ray ray = cam.ScreenPointToRay (p);
				if (!Physics.Raycast (ray, out hit) && Physics2D.GetRayIntersection (ray).collider == null) return p;
			}
		return new Vector3 (Screen.width / 2, Screen.height / 2, 0);
	}

	/// <summary>Prints the active texts, the GUI's texts, the slow-motion gauge and time scale in s1, and the saved records.</summary>
	public static void Show ()
	{
		foreach (string line in Lines ()) Host.Print (line);
	}

	public static List<string> Lines ()
	{
		List<string> lines = new List<string> ();
		foreach (GameObject go in Host.AllObjects) {
			TextMesh text = go.GetComponent<TextMesh> ();
			if (text != null && go.activeInHierarchy) lines.Add ("text " + go.name + ": " + text.text);
		}
		foreach (string text in Host.guiTexts) lines.Add ("gui: " + text);
		if (Application.loadedLevelName == "s1")
			lines.Add ("slow motion: gauge " + GameScene.matrixButton.matrixGauge.ToString ("0.00", CultureInfo.InvariantCulture)
				+ ", time scale " + Time.timeScale.ToString ("0.00", CultureInfo.InvariantCulture));
		lines.Add ("records: high score " + GameControllerScript.getHighScore ()
			+ ", jump distance " + GameControllerScript.getJumpDistanceHS ()
			+ ", jump height " + GameControllerScript.getJumpHeightHS ()
			+ ", bubble combo " + GameControllerScript.getNoPodlogaHS ()
			+ ", gold combo " + GameControllerScript.getYellowRiderHS ()
			+ ", full version " + GameControllerScript.isFullVersion ()
			+ ", sound " + GameControllerScript.isSoundOn ());
		return lines;
	}
}
