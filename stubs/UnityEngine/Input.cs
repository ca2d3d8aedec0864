// Stand-in for the Unity 4 engine's Input: touches, the mouse and keys, fed frame by frame from
// the start's typed commands (a tap is a touch and a mouse click; a drag or a pinch moves fingers
// over frames, the mouse following the first; a key is held for one frame).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Ended }

	public struct Touch
	{
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
	}

	public enum KeyCode
	{
		Return, Space,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A, J, K, L,
		Mouse0
	}

	public static class Input
	{
		/// <summary>What the player does in one frame.</summary>
		public class FrameInput
		{
			public readonly List<Touch> touches = new List<Touch>();
			public Vector3? mouse;
			public bool mouseDown, mouseHeld, mouseUp;
			public readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>(), keysHeld = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();
		}

		static readonly Queue<FrameInput> queued = new Queue<FrameInput>();
		static FrameInput current = new FrameInput();
		static Vector3 lastMouse;

		/// <summary>Frames of input still waiting to be played.</summary>
		public static int pending { get { return queued.Count; } }

		internal static void Reset() { queued.Clear(); current = new FrameInput(); lastMouse = Vector3.zero; }

		/// <summary>A touch and a left click at a screen pixel (origin bottom left): down this frame, up the next.</summary>
		public static void Tap(Vector2 position)
		{
			var down = new FrameInput { mouse = position, mouseDown = true, mouseHeld = true };
			down.touches.Add(new Touch { position = position, phase = TouchPhase.Began });
			var up = new FrameInput { mouse = position, mouseUp = true };
			up.touches.Add(new Touch { position = position, phase = TouchPhase.Ended });
			queued.Enqueue(down);
			queued.Enqueue(up);
		}

		/// <summary>Fingers pressed at from[i], moved to to[i] in the given frames (each with its deltaPosition),
		/// then lifted; the mouse follows the first finger.</summary>
		public static void Move(Vector2[] from, Vector2[] to, int frames)
		{
			for (int f = 0; f <= frames + 1; f++)
			{
				var phase = f == 0 ? TouchPhase.Began : f > frames ? TouchPhase.Ended : TouchPhase.Moved;
				var input = new FrameInput { mouseDown = f == 0, mouseHeld = f <= frames, mouseUp = f > frames };
				for (int i = 0; i < from.Length; i++)
				{
					Vector2 at = Vector3.Lerp(from[i], to[i], Mathf.Min(f, frames) / (float)frames);
					var delta = phase == TouchPhase.Moved ? (to[i] - from[i]) * (1f / frames) : Vector2.zero;
					input.touches.Add(new Touch { position = at, deltaPosition = delta, phase = phase });
				}
				input.mouse = input.touches[0].position;
				queued.Enqueue(input);
			}
		}

		/// <summary>A key held for one frame.</summary>
		public static void Press(KeyCode key)
		{
			var down = new FrameInput();
			down.keysDown.Add(key); down.keysHeld.Add(key);
			var up = new FrameInput();
			up.keysUp.Add(key);
			queued.Enqueue(down);
			queued.Enqueue(up);
		}

		internal static void BeginFrame()
		{
			current = queued.Count > 0 ? queued.Dequeue() : new FrameInput();
			if (current.mouse.HasValue) lastMouse = current.mouse.Value;
		}
		internal static void EndFrame() { }

		public static int touchCount { get { return current.touches.Count; } }
		public static Touch[] touches { get { return current.touches.ToArray(); } }
		public static Touch GetTouch(int index) { return current.touches[index]; }
		public static Vector3 mousePosition { get { return lastMouse; } }

		public static bool GetMouseButton(int button) { return button == 0 && current.mouseHeld; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && current.mouseDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && current.mouseUp; }

		public static bool GetKey(KeyCode key) { return key == KeyCode.Mouse0 ? current.mouseHeld : current.keysHeld.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return key == KeyCode.Mouse0 ? current.mouseDown : current.keysDown.Contains(key); }
		public static bool GetKey(string name) { return GetKey(ParseKey(name)); }
		public static bool GetKeyDown(string name) { return GetKeyDown(ParseKey(name)); }

		/// <summary>Unity's key names ("space", "a", "1") and KeyCode names.</summary>
		public static KeyCode ParseKey(string name)
		{
			if (name.Length == 1 && char.IsDigit(name[0])) return KeyCode.Alpha0 + (name[0] - '0');
			if (name == "enter") return KeyCode.Return;
			if (Enum.TryParse(name, true, out KeyCode k)) return k;
			throw new ArgumentException("Input Key named: " + name + " is unknown");
		}

		// The default input manager: Fire1 is the left mouse button.
		public static bool GetButton(string name) { return CheckButton(name) && current.mouseHeld; }
		public static bool GetButtonDown(string name) { return CheckButton(name) && current.mouseDown; }
		public static bool GetButtonUp(string name) { return CheckButton(name) && current.mouseUp; }
		static bool CheckButton(string name)
		{
			if (name != "Fire1") throw new ArgumentException("Input Button " + name + " is not setup.");
			return true;
		}
		public static float GetAxis(string name)
		{
			if (name != "Mouse ScrollWheel" && name != "Horizontal" && name != "Vertical" && name != "Mouse X" && name != "Mouse Y")
				throw new ArgumentException("Input Axis " + name + " is not setup.");
			return 0f;
		}
	}
}
