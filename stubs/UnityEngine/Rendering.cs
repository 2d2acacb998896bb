// Stand-in for Unity's rendering types (UnityEngine.Camera, Renderer, SpriteRenderer, MeshRenderer, Sprite,
// TextMesh, TrailRenderer, LineRenderer, Material, Texture, Texture2D, GeometryUtility): nothing is drawn;
// renderers have bounds from their blank placeholder sprite and scale, cameras are orthographic with exact
// conversions, and visibility messages follow the cameras' views.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

	public class Texture2D : Texture
	{
		readonly Color[] pixels;

		public Texture2D (int width, int height) : this (width, height, TextureFormat.RGBA32, false) { }

		/// <summary>
		/// The format and mipmap arguments are ignored; every texture keeps one Color per pixel.
		/// </summary>
		public Texture2D (int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}

		/// <summary>Copies from the screen; nothing is drawn here, so it holds the main camera's background.</summary>
		public void ReadPixels (Rect source, int destX, int destY)
		{
			Camera cam = Camera.main;
			Color background = cam != null ? cam.backgroundColor : new Color (0, 0, 0, 1);
			for (int y = 0; y < (int)source.height && destY + y < height; y++)
				for (int x = 0; x < (int)source.width && destX + x < width; x++)
					pixels [(destY + y) * width + destX + x] = background;
		}

		/// <summary>
		/// Unity uploads the pixels to the graphics card here; this stub has nothing to upload, so
		/// the body is empty.
		/// </summary>
		public void Apply () { }

		public byte[] EncodeToPNG ()
		{
			MemoryStream raw = new MemoryStream ();
			for (int y = height - 1; y >= 0; y--) {
				raw.WriteByte (0);
				for (int x = 0; x < width; x++) {
					Color c = pixels [y * width + x];
					raw.WriteByte (ToByte (c.r));
					raw.WriteByte (ToByte (c.g));
					raw.WriteByte (ToByte (c.b));
				}
			}
			MemoryStream packed = new MemoryStream ();
			using (ZLibStream z = new ZLibStream (packed, CompressionLevel.Optimal, true)) raw.WriteTo (z);
			MemoryStream png = new MemoryStream ();
			png.Write (new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			byte[] header = new byte[13];
			WriteInt (header, 0, width);
			WriteInt (header, 4, height);
			header [8] = 8;
			// Colour type 2 writes RGB with no alpha channel, whatever the format. Unity keeps
			// alpha when encoding an RGBA32 texture.
			header [9] = 2;
			Chunk (png, "IHDR", header);
			Chunk (png, "IDAT", packed.ToArray ());
			Chunk (png, "IEND", new byte[0]);
			return png.ToArray ();
		}

		static byte ToByte (float f) { return (byte)Math.Round (Mathf.Clamp01 (f) * 255); }

		static void WriteInt (byte[] b, int at, int v)
		{
			b [at] = (byte)(v >> 24);
			b [at + 1] = (byte)(v >> 16);
			b [at + 2] = (byte)(v >> 8);
			b [at + 3] = (byte)v;
		}

		static void Chunk (Stream s, string type, byte[] data)
		{
			byte[] head = new byte[8];
			WriteInt (head, 0, data.Length);
			for (int i = 0; i < 4; i++) head [4 + i] = (byte)type [i];
			s.Write (head, 0, 8);
			s.Write (data, 0, data.Length);
			uint crc = 0xffffffff;
			for (int i = 4; i < 8 + data.Length; i++) {
				crc ^= i < 8 ? head [i] : data [i - 8];
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xedb88320 ^ (crc >> 1) : crc >> 1;
			}
			byte[] tail = new byte[4];
			WriteInt (tail, 0, (int)~crc);
			s.Write (tail, 0, 4);
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Bounds bounds { get; private set; }

		public static Sprite Create (Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			Sprite s = new Sprite ();
			s.texture = texture;
			s.rect = rect;
			Vector3 size = new Vector3 (rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0.2f);
			s.bounds = new Bounds (new Vector3 ((0.5f - pivot.x) * size.x, (0.5f - pivot.y) * size.y, 0), size);
			return s;
		}
	}

	public class Material : Object
	{
		readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture> ();
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color> ();

		public Material (string contents) { name = contents; }

		public Texture mainTexture { get { return GetTexture ("_MainTex"); } set { SetTexture ("_MainTex", value); } }
		public void SetTexture (string propertyName, Texture texture) { textures [propertyName] = texture; }
		public void SetColor (string propertyName, Color color) { colors [propertyName] = color; }

		public Texture GetTexture (string propertyName)
		{
			Texture t;
			return textures.TryGetValue (propertyName, out t) ? t : null;
		}
	}

	public class Renderer : Component
	{
		bool visible;

		public bool enabled = true;
		public Material material;
		public int sortingLayerID;
		public int sortingOrder;

		/// <summary>
		/// In Unity, reading material makes a per-renderer copy of the shared material. Here both
		/// properties are the same field, so a change through either one reaches every renderer
		/// holding that material.
		/// </summary>
		public Material sharedMaterial { get { return material; } set { material = value; } }

		/// <summary>The renderer's size in its own space before scale; a unit square unless a sprite says otherwise.</summary>
		internal virtual Bounds LocalBounds { get { return new Bounds (Vector3.zero, new Vector3 (1, 1, 0.2f)); } }

		public Bounds bounds {
			get {
				Bounds local = LocalBounds;
				Vector3 min = new Vector3 (float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
				for (int i = 0; i < 8; i++) {
					Vector3 corner = local.center + Vector3.Scale (local.extents, new Vector3 ((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
					Vector3 p = transform.TransformPoint (corner);
					min = Vector3.Min (min, p);
					max = Vector3.Max (max, p);
				}
				return new Bounds ((min + max) * 0.5f, max - min);
			}
		}

		internal override void EngineUpdate ()
		{
			bool now = false;
			if (enabled && gameObject.activeInHierarchy)
				foreach (Camera cam in Camera.Active ())
					if (GeometryUtility.TestPlanesAABB (GeometryUtility.CalculateFrustumPlanes (cam), bounds)) now = true;
			if (now == visible) return;
			visible = now;
			Host.SendToObject (gameObject, now ? "OnBecameVisible" : "OnBecameInvisible");
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;

		internal override Bounds LocalBounds { get { return sprite != null ? sprite.bounds : new Bounds (Vector3.zero, Vector3.zero); } }
	}

	public class MeshRenderer : Renderer { }

	public class TrailRenderer : Renderer
	{
		public float time = 5;
		public float startWidth = 1;
		public float endWidth = 1;
	}

	public class LineRenderer : Renderer
	{
		readonly List<Vector3> positions = new List<Vector3> ();

		public void SetVertexCount (int count)
		{
			while (positions.Count > count) positions.RemoveAt (positions.Count - 1);
			while (positions.Count < count) positions.Add (Vector3.zero);
		}

		public void SetPosition (int index, Vector3 position)
		{
			while (positions.Count <= index) positions.Add (Vector3.zero);
			positions [index] = position;
		}
	}

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
	}

	public class Camera : Behaviour
	{
		Vector3 lastPosition;
		bool moved;

		public bool orthographic = true;
		public float orthographicSize = 5;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000;
		public Rect rect = new Rect (0, 0, 1, 1);
		public Color backgroundColor = new Color (0, 0, 0, 1);
		public float depth;

		public Vector3 velocity { get; private set; }
		public int pixelWidth { get { return (int)(Screen.width * rect.width); } }
		public int pixelHeight { get { return (int)(Screen.height * rect.height); } }
		public float aspect { get { return pixelHeight == 0 ? 1 : (float)pixelWidth / pixelHeight; } }

		public static Camera main {
			get {
				foreach (Camera c in Active ())
					if (c.gameObject.tag == "MainCamera") return c;
				return null;
			}
		}

		internal static IEnumerable<Camera> Active ()
		{
			foreach (GameObject go in Host.objects)
				if (go.activeInHierarchy) {
					Camera c = go.GetComponent<Camera> ();
					if (c != null && c.enabled) yield return c;
				}
		}

		Vector3 ToLocal (Vector3 world) { return Quaternion.Inverse (transform.rotation) * (world - transform.position); }
		Vector3 ToWorld (Vector3 local) { return transform.position + transform.rotation * local; }

		/// <summary>
		/// The orthographic flag is never read: this and the other conversions always use
		/// orthographic formulas. Unity switches to a perspective projection when orthographic is
		/// false.
		/// </summary>
		public Vector3 WorldToViewportPoint (Vector3 position)
		{
			Vector3 l = ToLocal (position);
			return new Vector3 (l.x / (2 * orthographicSize * aspect) + 0.5f, l.y / (2 * orthographicSize) + 0.5f, l.z);
		}

		public Vector3 WorldToScreenPoint (Vector3 position)
		{
			Vector3 v = WorldToViewportPoint (position);
			return new Vector3 (v.x * pixelWidth + rect.x * Screen.width, v.y * pixelHeight + rect.y * Screen.height, v.z);
		}

		public Vector3 ViewportToWorldPoint (Vector3 position)
		{
			return ToWorld (new Vector3 ((position.x - 0.5f) * 2 * orthographicSize * aspect, (position.y - 0.5f) * 2 * orthographicSize, position.z));
		}

		public Vector3 ScreenToWorldPoint (Vector3 position) { return ViewportToWorldPoint (ScreenToViewport (position)); }

		Vector3 ScreenToViewport (Vector3 p)
		{
			return new Vector3 ((p.x - rect.x * Screen.width) / pixelWidth, (p.y - rect.y * Screen.height) / pixelHeight, p.z);
		}

		public Ray ScreenPointToRay (Vector3 position)
		{
			Vector3 v = ScreenToViewport (position);
			v.z = nearClipPlane;
			return new Ray (ViewportToWorldPoint (v), transform.forward);
		}

		internal override void EngineUpdate ()
		{
			Vector3 p = transform.position;
			velocity = moved && Time.deltaTime > 0 ? (p - lastPosition) / Time.deltaTime : Vector3.zero;
			lastPosition = p;
			moved = true;
		}
	}

	public static class GeometryUtility
	{
		/// <summary>The six planes of an orthographic camera's view box, normals pointing in.</summary>
		public static Plane[] CalculateFrustumPlanes (Camera camera)
		{
			Transform t = camera.transform;
			Vector3 p = t.position, right = t.right, up = t.up, forward = t.forward;
			float h = camera.orthographicSize, w = h * camera.aspect;
			return new Plane[] {
				new Plane (right, p - right * w),
				new Plane (-right, p + right * w),
				new Plane (up, p - up * h),
				new Plane (-up, p + up * h),
				new Plane (forward, p + forward * camera.nearClipPlane),
				new Plane (-forward, p + forward * camera.farClipPlane)
			};
		}

		public static bool TestPlanesAABB (Plane[] planes, Bounds bounds)
		{
			foreach (Plane plane in planes) {
				Vector3 n = plane.normal, e = bounds.extents;
				Vector3 farthest = bounds.center + new Vector3 (n.x >= 0 ? e.x : -e.x, n.y >= 0 ? e.y : -e.y, n.z >= 0 ? e.z : -e.z);
				if (plane.GetDistanceToPoint (farthest) < 0) return false;
			}
			return true;
		}
	}

	public sealed class WWWForm
	{
		internal readonly Dictionary<string, string> fields = new Dictionary<string, string> ();
		internal readonly Dictionary<string, byte[]> binaryData = new Dictionary<string, byte[]> ();

		public void AddField (string fieldName, string value) { fields [fieldName] = value; }
		/// <summary>
		/// The file name is dropped, while Unity sends it with the data in the upload.
		/// </summary>
		public void AddBinaryData (string fieldName, byte[] contents, string fileName) { binaryData [fieldName] = contents; }
	}
}
