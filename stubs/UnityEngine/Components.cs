// Stand-in for the Unity 4 engine's built-in components and assets. What the scripts' logic rests
// on is real (a camera's projection, an agent walking to its destination, an animation clip's
// length); what only draws or sounds keeps its state and does nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// ------------------------------------------------------------------ assets

	public class Texture : Object { public int width = 1, height = 1; }
	public enum TextureFormat { RGB24 = 3 }

	/// <summary>RGB pixels; ReadPixels reads the screen, which the stand-in renderer leaves black.</summary>
	public class Texture2D : Texture
	{
		byte[] rgb = new byte[3];
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width; this.height = height;
			rgb = new byte[width * height * 3];
		}
		public void ReadPixels(Rect source, int destX, int destY) { Array.Clear(rgb, 0, rgb.Length); }
		public void Apply() { }
		public byte[] EncodeToPNG()
		{
			var raw = new System.IO.MemoryStream();
			for (int y = height - 1; y >= 0; y--)
			{
				raw.WriteByte(0);
				raw.Write(rgb, y * width * 3, width * 3);
			}
			var packed = new System.IO.MemoryStream();
			using (var z = new System.IO.Compression.ZLibStream(packed, System.IO.Compression.CompressionLevel.Fastest, true))
				raw.WriteTo(z);
			var png = new System.IO.MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			var header = new System.IO.MemoryStream();
			WriteInt(header, (uint)width); WriteInt(header, (uint)height);
			header.Write(new byte[] { 8, 2, 0, 0, 0 }, 0, 5);
			Chunk(png, "IHDR", header.ToArray());
			Chunk(png, "IDAT", packed.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}
		static void WriteInt(System.IO.Stream s, uint v) { s.Write(new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v }, 0, 4); }
		static void Chunk(System.IO.Stream s, string type, byte[] data)
		{
			WriteInt(s, (uint)data.Length);
			var body = new byte[4 + data.Length];
			System.Text.Encoding.ASCII.GetBytes(type, 0, 4, body, 0);
			data.CopyTo(body, 4);
			s.Write(body, 0, body.Length);
			uint crc = 0xFFFFFFFF;
			foreach (var b in body)
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			WriteInt(s, crc ^ 0xFFFFFFFF);
		}
	}

	/// <summary>Form data for a web request: fields and binary parts, kept as given.</summary>
	public class WWWForm
	{
		public readonly Dictionary<string, object> fields = new Dictionary<string, object>();
		public void AddField(string fieldName, string value) { fields[fieldName] = value; }
		/// <summary>
		/// The file name is dropped here and the bytes are stored like a plain field, unlike Unity,
		/// which sends them as a file part that carries that name.
		/// </summary>
		public void AddBinaryData(string fieldName, byte[] contents, string fileName) { fields[fieldName] = contents; }
	}
	public class Material : Object
	{
		public Color color = Color.white;
	}
	public class AudioClip : Object { public float length; }
	public class AnimationClip : Object { public float length = 1f; public WrapMode wrapMode; }

	// ------------------------------------------------------------------ rendering

	public class Renderer : Component
	{
		public bool enabled = true;
		Material mat;
		public Material material { get { return mat ?? (mat = new Material { name = name }); } set { mat = value; } }
		/// <summary>
		/// Bounds here are a box centred on the transform's position, with its lossy scale as the
		/// size, unlike Unity, which takes the world-space box around the rendered mesh.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}
	public class MeshRenderer : Renderer { }
	public class LineRenderer : Renderer
	{
		internal readonly List<Vector3> points = new List<Vector3>();
		public void SetVertexCount(int count) { while (points.Count < count) points.Add(Vector3.zero); if (points.Count > count) points.RemoveRange(count, points.Count - count); }
		public void SetPosition(int index, Vector3 position) { if (index >= 0 && index < points.Count) points[index] = position; }
	}
	public class Projector : Behaviour { public int ignoreLayers; }
	public class Light : Behaviour { public float intensity = 1f; }
	public class GUILayer : Behaviour { }

	/// <summary>A plain projection: perspective (fieldOfView) or orthographic, over its viewport rect.</summary>
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f, nearClipPlane = 0.3f, depth;
		public bool orthographic;
		public float orthographicSize = 5f;
		public int cullingMask = -1;
		public Rect rect = new Rect(0, 0, 1, 1);

		public static Camera main
		{
			get
			{
				foreach (var go in Engine.objects)
					if (!go.destroyed && go.tag == "MainCamera" && go.activeInHierarchy)
					{
						var cam = go.GetComponent<Camera>();
						if (cam != null && cam.enabled) return cam;
					}
				return null;
			}
		}
		public static Camera[] allCameras { get { return Array.FindAll((Camera[])FindObjectsOfType(typeof(Camera)), c => c.enabled); } }

		public Rect pixelRect { get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); } }
		public float aspect { get { var p = pixelRect; return p.height == 0 ? 1f : p.width / p.height; } }

		/// <summary>The point in camera space (x right, y up, z forward) of a viewport point at distance z.</summary>
		Vector3 ViewToLocal(Vector3 v)
		{
			float nx = v.x * 2f - 1f, ny = v.y * 2f - 1f;
			if (orthographic) return new Vector3(nx * orthographicSize * aspect, ny * orthographicSize, v.z);
			float h = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			return new Vector3(nx * h * aspect * v.z, ny * h * v.z, v.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 v) { return transform.position + transform.rotation * ViewToLocal(v); }
		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			var l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			if (orthographic)
				return new Vector3(l.x / (orthographicSize * aspect) * 0.5f + 0.5f, l.y / orthographicSize * 0.5f + 0.5f, l.z);
			float h = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			float z = Mathf.Abs(l.z) < 1e-6f ? 1e-6f : l.z;
			return new Vector3(l.x / (z * h * aspect) * 0.5f + 0.5f, l.y / (z * h) * 0.5f + 0.5f, l.z);
		}
		public Vector3 ScreenToViewportPoint(Vector3 s) { var p = pixelRect; return new Vector3((s.x - p.x) / p.width, (s.y - p.y) / p.height, s.z); }
		public Vector3 ViewportToScreenPoint(Vector3 v) { var p = pixelRect; return new Vector3(p.x + v.x * p.width, p.y + v.y * p.height, v.z); }
		public Vector3 WorldToScreenPoint(Vector3 p) { return ViewportToScreenPoint(WorldToViewportPoint(p)); }
		public Ray ViewportPointToRay(Vector3 v)
		{
			var near = ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane));
			var far = ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane + 1f));
			return new Ray(near, far - near);
		}
		public Ray ScreenPointToRay(Vector3 s) { return ViewportPointToRay(ScreenToViewportPoint(s)); }
	}

	// ------------------------------------------------------------------ audio

	public class AudioListener : Behaviour { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		double startedAt = -1;
		public bool isPlaying { get { return startedAt >= 0 && clip != null && (loop || Time.now - startedAt < clip.length); } }
		public void Play() { startedAt = Time.now; }
		public void Stop() { startedAt = -1; }
		/// <summary>
		/// PlayOneShot does nothing in this stub, unlike Unity, which plays the clip once through
		/// the source.
		/// </summary>
		public void PlayOneShot(AudioClip c) { }
	}

	// ------------------------------------------------------------------ animation

	public enum WrapMode { Default = 0, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum PlayMode { StopSameLayer = 0 }

	public class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public float speed = 1f, time, weight;
		public WrapMode wrapMode;
		public bool enabled;
	}

	/// <summary>Legacy animation: a clip plays for its length and then stops (looping ones go on); a
	/// clip it does not hold is a no-op.</summary>
	public class Animation : Behaviour, System.Collections.IEnumerable
	{
		public AnimationClip clip;
		public WrapMode wrapMode;
		readonly List<AnimationState> states = new List<AnimationState>();

		public AnimationState this[string name] { get { return states.Find(s => s.name == name); } }
		public void AddClip(AnimationClip c, string name) { states.RemoveAll(s => s.name == name); states.Add(new AnimationState { name = name, clip = c, wrapMode = c.wrapMode }); }
		public AnimationClip GetClip(string name) { var s = this[name]; return s == null ? null : s.clip; }
		public System.Collections.IEnumerator GetEnumerator() { return states.GetEnumerator(); }
		public bool IsPlaying(string name) { var s = this[name]; return s != null && s.enabled; }
		public bool Play() { return clip != null && Play(clip.name); }
		public bool Play(string name, PlayMode mode = PlayMode.StopSameLayer)
		{
			var s = this[name];
			if (s == null) return false;
			foreach (var o in states) o.enabled = false;
			s.enabled = true; s.time = 0f; s.weight = 1f;
			return true;
		}
		/// <summary>
		/// CrossFade here ignores fadeLength and switches at once, as Play does, unlike Unity,
		/// which blends the new clip in over that many seconds; a clip that is already playing is
		/// left as it is.
		/// </summary>
		public void CrossFade(string name, float fadeLength = 0.3f, PlayMode mode = PlayMode.StopSameLayer)
		{
			var s = this[name];
			if (s == null || s.enabled) return;
			Play(name, mode);
		}
		public void Stop() { foreach (var s in states) s.enabled = false; }

		internal static void StepAll()
		{
			foreach (var a in (Animation[])FindObjectsOfType(typeof(Animation)))
				foreach (var s in a.states)
				{
					if (!s.enabled) continue;
					s.time += Time.deltaTime * s.speed;
					var wrap = s.wrapMode == WrapMode.Default ? a.wrapMode : s.wrapMode;
					if (s.time >= s.clip.length && wrap != WrapMode.Loop && wrap != WrapMode.PingPong && wrap != WrapMode.ClampForever)
						s.enabled = false;
				}
		}
	}

	public class Animator : Behaviour { }

	// ------------------------------------------------------------------ effects

	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
		bool playing;
		public bool isPlaying { get { return playing; } }
		public void Play() { playing = true; }
		public void Stop() { playing = false; }
	}
	public class ParticleEmitter : Component { public bool emit = true; }
}
