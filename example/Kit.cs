// Small helpers that the scene builders share: objects, blank placeholder art, colliders, sounds, texts.
using UnityEngine;

public static class Kit
{
	public static GameObject Make (string name, Transform parent, float x, float y, float z = 0)
	{
		GameObject go = new GameObject (name);
		if (parent != null) go.transform.parent = parent;
		go.transform.localPosition = new Vector3 (x, y, z);
		return go;
	}

	/// <summary>A blank placeholder sprite of the given size in world units.</summary>
	public static Sprite Blank (float width, float height)
	{
		return Sprite.Create (new Texture2D (1, 1), new Rect (0, 0, width * 100, height * 100), new Vector2 (0.5f, 0.5f), 100);
	}

	public static SpriteRenderer Art (GameObject go, float width, float height)
	{
		SpriteRenderer r = go.AddComponent<SpriteRenderer> ();
		r.sprite = Blank (width, height);
		return r;
	}

	/// <summary>A 3D box collider, as the buttons that Physics.Raycast finds have.</summary>
	public static BoxCollider Box (GameObject go, float width, float height)
	{
		BoxCollider box = go.AddComponent<BoxCollider> ();
		box.size = new Vector3 (width, height, 0.2f);
		return box;
	}

	/// <summary>An art sprite with a 3D box collider of the same size.</summary>
	public static GameObject Button (string name, Transform parent, float x, float y, float width, float height)
	{
		GameObject go = Make (name, parent, x, y);
		Art (go, width, height);
		Box (go, width, height);
		return go;
	}

	public static AudioSource Sound (GameObject go, float seconds)
	{
		AudioSource source = go.AddComponent<AudioSource> ();
		source.clip = Clip (go.name, seconds);
		return source;
	}

	public static AudioClip Clip (string name, float seconds)
	{
		return AudioClip.Create (name, (int)(seconds * 44100), 1, 44100, false);
	}

	public static TextMesh Text (GameObject go, string text)
	{
		go.AddComponent<MeshRenderer> ();
		TextMesh mesh = go.AddComponent<TextMesh> ();
		mesh.text = text;
		return mesh;
	}

	/// <summary>The loading clock on its group: a panel, the spinning dial, the telescope status text and two message lines.</summary>
	public static LoadingClockParentGroupScript LoadingClock (GameObject group)
	{
		Art (group, 8, 4);
		LoadingClockParentGroupScript clock = group.AddComponent<LoadingClockParentGroupScript> ();
		GameObject dial = Make ("LoadingClock", group.transform, 0, 0.6f, -0.1f);
		Art (dial, 1.5f, 1.5f);
		dial.AddComponent<LoadingClockGroupScript> ().loadingClockParent = clock;
		GameObject status = Make ("HSText", group.transform, 0, -0.6f, -0.2f);
		Text (status, "TELESCOPE STATUS : CONNECTING WITH EARTH ...");
		clock.hsTextScript = status.AddComponent<HSTextScrip> ();
		clock.thanksText = Make ("ThanksText", group.transform, 0, -1.2f, -0.2f);
		Text (clock.thanksText, "THANK YOU!");
		clock.haveFunText = Make ("HaveFunText", group.transform, 0, -1.7f, -0.2f);
		Text (clock.haveFunText, "HAVE FUN!");
		return clock;
	}

	public static Camera Camera (string name, float x, float y, float size, string tag)
	{
		GameObject go = Make (name, null, x, y, -10);
		go.tag = tag;
		Camera cam = go.AddComponent<Camera> ();
		cam.orthographicSize = size;
		return cam;
	}
}
