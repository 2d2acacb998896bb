// Stand-in for Unity's immediate-mode GUI (UnityEngine.GUI, GUIStyle): nothing is drawn; windows call their
// window method, groups and scroll views offset what is inside them, a button answers true when the mouse
// is released inside its rect that frame, and the texts of boxes and window titles are kept for the host.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUIStyle
	{
		public int fontSize;
	}

	public static class GUI
	{
		public delegate void WindowFunction (int id);

		static readonly Stack<Vector2> offsets = new Stack<Vector2> ();
		static readonly List<string> drawn = new List<string> ();

		public static Color backgroundColor = Color.white;

		static Vector2 Offset { get { return offsets.Count == 0 ? Vector2.zero : offsets.Peek (); } }

		internal static void BeginPass ()
		{
			offsets.Clear ();
			drawn.Clear ();
		}

		internal static void EndPass ()
		{
			Host.guiTexts.Clear ();
			Host.guiTexts.AddRange (drawn);
		}

		static void Push (Vector2 by) { offsets.Push (Offset + by); }

		static void Pop () { if (offsets.Count > 0) offsets.Pop (); }

		public static Rect ModalWindow (int id, Rect clientRect, WindowFunction func, string text, GUIStyle style)
		{
			drawn.Add (text);
			Push (new Vector2 (clientRect.x, clientRect.y));
			try {
				func (id);
			} finally {
				Pop ();
			}
			return clientRect;
		}

		public static void BeginGroup (Rect position) { Push (new Vector2 (position.x, position.y)); }
		public static void EndGroup () { Pop (); }

		public static Vector2 BeginScrollView (Rect position, Vector2 scrollPosition, Rect viewRect)
		{
			Push (new Vector2 (position.x - scrollPosition.x, position.y - scrollPosition.y));
			return scrollPosition;
		}

		public static void EndScrollView () { Pop (); }

		public static void Box (Rect position, string text, GUIStyle style) { drawn.Add (text); }
		public static void Label (Rect position, string text, GUIStyle style) { drawn.Add (text); }

		public static bool Button (Rect position, string text, GUIStyle style)
		{
			if (!string.IsNullOrEmpty (text)) drawn.Add (text);
			if (!Input.GetMouseButtonUp (0)) return false;
			Vector2 mouse = new Vector2 (Input.mousePosition.x, Screen.height - Input.mousePosition.y);
			Vector2 o = Offset;
			return new Rect (position.x + o.x, position.y + o.y, position.width, position.height).Contains (mouse);
		}
	}
}
