// Stand-in for the Unity 4 engine's physics: box and sphere colliders in world space, Raycast and
// OverlapSphere with layer masks, and trigger/collision messages when shapes meet (as in Unity, a
// pair needs a Rigidbody on one side). No forces or solid contacts are simulated.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (var t = transform; t != null; t = t.parentTransform)
				{
					var r = t.owner.components.OfType<Rigidbody>().FirstOrDefault();
					if (r != null) return r;
				}
				return null;
			}
		}
		internal virtual Bounds WorldBounds() { return new Bounds(transform.position, Vector3.zero); }
		internal virtual bool Raycast(Ray ray, out float distance, out Vector3 normal) { distance = 0; normal = Vector3.up; return false; }
		internal virtual bool OverlapsSphere(Vector3 c, float r) { return false; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		internal override Bounds WorldBounds()
		{
			var half = Vector3.Scale(size * 0.5f, transform.lossyScale);
			var rot = transform.rotation;
			Vector3 ext = Vector3.zero;
			foreach (var axis in new[] { Vector3.right * half.x, Vector3.up * half.y, Vector3.forward * half.z })
			{
				var a = rot * axis;
				ext += new Vector3(Mathf.Abs(a.x), Mathf.Abs(a.y), Mathf.Abs(a.z));
			}
			return new Bounds(transform.TransformPoint(center), ext * 2f);
		}

		// In the box's frame: unscaled axes, half extents scaled by the transform.
		Vector3 Half { get { var s = Vector3.Scale(size * 0.5f, transform.lossyScale); return new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)); } }
		Vector3 ToLocal(Vector3 p) { return Quaternion.Inverse(transform.rotation) * (p - transform.TransformPoint(center)); }

		internal override bool Raycast(Ray ray, out float distance, out Vector3 normal)
		{
			var inv = Quaternion.Inverse(transform.rotation);
			var o = ToLocal(ray.origin);
			var d = inv * ray.direction;
			var h = Half;
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			int axis = 0; float sign = 1f;
			for (int i = 0; i < 3; i++)
			{
				if (Mathf.Abs(d[i]) < 1e-8f)
				{
					if (o[i] < -h[i] || o[i] > h[i]) { distance = 0; normal = Vector3.up; return false; }
					continue;
				}
				float t1 = (-h[i] - o[i]) / d[i], t2 = (h[i] - o[i]) / d[i];
				float s = -1f;
				if (t1 > t2) { var tmp = t1; t1 = t2; t2 = tmp; s = 1f; }
				if (t1 > tmin) { tmin = t1; axis = i; sign = s; }
				if (t2 < tmax) tmax = t2;
			}
			// As in Unity, a ray that starts inside the box does not see it.
			distance = tmin;
			var n = Vector3.zero; n[axis] = sign;
			normal = transform.rotation * n;
			return tmin >= 0f && tmax >= tmin;
		}

		internal override bool OverlapsSphere(Vector3 c, float r)
		{
			var p = ToLocal(c);
			var h = Half;
			var q = new Vector3(Mathf.Clamp(p.x, -h.x, h.x), Mathf.Clamp(p.y, -h.y, h.y), Mathf.Clamp(p.z, -h.z, h.z));
			return (p - q).sqrMagnitude <= r * r;
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		internal Vector3 WorldCenter { get { return transform.TransformPoint(center); } }
		internal float WorldRadius { get { var s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z))); } }
		internal override Bounds WorldBounds() { return new Bounds(WorldCenter, Vector3.one * WorldRadius * 2f); }
		internal override bool Raycast(Ray ray, out float distance, out Vector3 normal)
		{
			var oc = ray.origin - WorldCenter;
			float b = Vector3.Dot(oc, ray.direction), c = oc.sqrMagnitude - WorldRadius * WorldRadius;
			float disc = b * b - c;
			distance = 0; normal = Vector3.up;
			if (disc < 0f || c < 0f) return false;
			float t = -b - Mathf.Sqrt(disc);
			if (t < 0f) return false;
			distance = t;
			normal = (ray.GetPoint(t) - WorldCenter).normalized;
			return true;
		}
		internal override bool OverlapsSphere(Vector3 c, float r) { var d = r + WorldRadius; return (c - WorldCenter).sqrMagnitude <= d * d; }
	}

	public class Rigidbody : Component
	{
		public bool isKinematic;
	}

	/// <summary>
	/// This stub holds only the other collider, unlike Unity's Collision, which also gives contact
	/// points, relative velocity and the rigidbody.
	/// </summary>
	public class Collision
	{
		public Collider collider { get; internal set; }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);
		static readonly HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		internal static void Reset() { ignored.Clear(); touching.Clear(); }

		static IEnumerable<Collider> Active(int mask)
		{
			foreach (var c in (Collider[])Object.FindObjectsOfType(typeof(Collider)))
				if (c.enabled && (mask & (1 << c.gameObject.layer)) != 0) yield return c;
		}

		public static bool Raycast(Ray ray, out RaycastHit hit, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			hit = new RaycastHit();
			bool found = false;
			foreach (var c in Active(layerMask))
				if (c.Raycast(ray, out var d, out var n) && d <= distance && (!found || d < hit.distance))
				{
					found = true;
					hit = new RaycastHit { point = ray.GetPoint(d), normal = n, distance = d, collider = c };
				}
			return found;
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(new Ray(origin, direction), out hit, distance, layerMask);
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = -1)
		{
			return Active(layerMask).Where(c => c.OverlapsSphere(position, radius)).ToArray();
		}

		public static void IgnoreCollision(Collider a, Collider b, bool ignore = true)
		{
			if (a == null || b == null) return;
			if (ignore) { ignored.Add((a, b)); ignored.Add((b, a)); }
			else { ignored.Remove((a, b)); ignored.Remove((b, a)); }
		}

		static bool Meet(Collider a, Collider b)
		{
			if (a is SphereCollider s) return b.OverlapsSphere(s.WorldCenter, s.WorldRadius);
			if (b is SphereCollider t) return a.OverlapsSphere(t.WorldCenter, t.WorldRadius);
			// Two boxes are compared by their world-axis bounds, so rotated boxes can meet here
			// while still apart. Unity tests the oriented shapes instead.
			Bounds x = a.WorldBounds(), y = b.WorldBounds();
			Vector3 xmin = x.min, xmax = x.max, ymin = y.min, ymax = y.max;
			return xmin.x <= ymax.x && xmax.x >= ymin.x && xmin.y <= ymax.y && xmax.y >= ymin.y && xmin.z <= ymax.z && xmax.z >= ymin.z;
		}

		/// <summary>Finds the pairs of shapes that meet and sends OnTrigger*/OnCollision* messages to both.</summary>
		internal static void Step()
		{
			var all = Active(-1).ToList();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider a = all[i], b = all[j];
					var ra = a.attachedRigidbody; var rb = b.attachedRigidbody;
					// isKinematic is never read. A kinematic body here still meets static
					// colliders and other kinematic bodies and gets OnCollision messages, whereas
					// Unity sends those only when a non-kinematic body takes part.
					if ((ra == null && rb == null) || (ra != null && ra == rb) || ignored.Contains((a, b))) continue;
					if (Meet(a, b)) now.Add((a, b));
				}
			foreach (var p in now)
				Message(p, touching.Contains(p) ? "Stay" : "Enter");
			foreach (var p in touching)
				if (!now.Contains(p) && p.Item1 && p.Item2) Message(p, "Exit");
			touching = now;
		}

		static void Message((Collider a, Collider b) p, string phase)
		{
			if (p.a.isTrigger || p.b.isTrigger)
			{
				Send(p.a, "OnTrigger" + phase, p.b);
				Send(p.b, "OnTrigger" + phase, p.a);
			}
			else if (phase != "Stay")
			{
				// No OnCollisionStay is ever sent here, unlike Unity, which sends it every physics
				// step while the shapes touch.
				Send(p.a, "OnCollision" + phase, new Collision { collider = p.b });
				Send(p.b, "OnCollision" + phase, new Collision { collider = p.a });
			}
		}

		static void Send(Collider to, string message, object arg)
		{
			if (!to || !to.gameObject.activeInHierarchy) return;
			to.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
			var body = to.attachedRigidbody;
			if (body != null && body.gameObject != to.gameObject && body.gameObject.activeInHierarchy)
				body.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		}
	}

	// ------------------------------------------------------------------ navigation

	public class NavMeshPath
	{
		public Vector3[] corners = new Vector3[0];
	}

	/// <summary>Walks straight towards its destination at its speed (there is no navmesh here), and, as Unity's
	/// avoidance does, never ends a step inside another enabled agent's radius: it slides round another agent, or
	/// stops at its edge, and pushes one that stands on its destination aside.</summary>
	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f, stoppingDistance, radius = 0.5f;
		public bool updateRotation = true, updatePosition = true;
		Vector3 target;
		bool moving, stopped;
		public NavMeshPath path = new NavMeshPath();

		public Vector3 destination { get { return target; } set { SetDestination(value); } }
		public bool hasPath { get { return moving; } }
		public Vector3 velocity { get; private set; }

		public bool SetDestination(Vector3 dest)
		{
			target = dest; moving = true; stopped = false;
			path.corners = new[] { transform.position, dest };
			return true;
		}
		public bool CalculatePath(Vector3 dest, NavMeshPath p) { p.corners = new[] { transform.position, dest }; return true; }
		public void Stop() { stopped = true; velocity = Vector3.zero; }
		public bool Warp(Vector3 position) { transform.position = position; moving = false; return true; }
		public void Move(Vector3 offset) { transform.position += offset; }

		/// <summary>The point pushed out, on the ground plane, of every other enabled agent's radius; an agent that
		/// stands on this one's destination is pushed out of this one's instead (blanks standing in for art are not
		/// agents that walk).</summary>
		Vector3 OutOfOthers(Vector3 p, NavMeshAgent[] all)
		{
			foreach (var o in all)
			{
				if (o == this || !o.enabled || o.gameObject.isPlaceholder) continue;
				var away = p - o.transform.position;
				away.y = 0f;
				float keep = radius + o.radius;
				if (away.sqrMagnitude >= keep * keep) continue;
				if (away.sqrMagnitude < 1e-8f) away = new Vector3(transform.position.x - p.x, 0f, transform.position.z - p.z);
				if (away.sqrMagnitude < 1e-8f) away = Vector3.right;
				var onTarget = target - o.transform.position;
				onTarget.y = 0f;
				if ((!o.moving || o.stopped) && o.updatePosition && onTarget.sqrMagnitude < keep * keep)
				{
					var pushed = p - away.normalized * keep;
					o.transform.position = new Vector3(pushed.x, o.transform.position.y, pushed.z);
					continue;
				}
				var edge = o.transform.position + away.normalized * keep;
				p = new Vector3(edge.x, p.y, edge.z);
			}
			return p;
		}

		internal static void StepAll()
		{
			var all = (NavMeshAgent[])Object.FindObjectsOfType(typeof(NavMeshAgent));
			foreach (var a in all)
			{
				if (!a.enabled || !a.moving || a.stopped || !a.updatePosition) { a.velocity = Vector3.zero; continue; }
				var pos = a.transform.position;
				var to = a.target - pos;
				float step = a.speed * Time.deltaTime;
				if (to.magnitude <= Mathf.Max(step, a.stoppingDistance))
				{
					if (to.magnitude <= step) a.transform.position = a.OutOfOthers(a.target, all);
					// set at another agent's edge, it keeps its path and walks on once the way is free
					if ((a.target - a.transform.position).magnitude <= a.stoppingDistance + 1e-4f) a.moving = false;
					a.velocity = Vector3.zero;
					continue;
				}
				var dir = to.normalized;
				a.transform.position = a.OutOfOthers(pos + dir * step, all);
				a.velocity = dir * a.speed;
				var flat = new Vector3(dir.x, 0f, dir.z);
				if (a.updateRotation && flat.sqrMagnitude > 1e-6f) a.transform.rotation = Quaternion.LookRotation(flat);
			}
		}
	}

	// ------------------------------------------------------------------ immediate-mode GUI

	/// <summary>OnGUI's buttons: a tap released inside a button's rect (GUI space, origin top left) presses it.
	/// The buttons drawn in the last frame are listed for the start's show.</summary>
	public static class GUI
	{
		public static Color color = Color.white;
		public static readonly List<KeyValuePair<string, Rect>> buttons = new List<KeyValuePair<string, Rect>>();
		static readonly List<KeyValuePair<string, Rect>> drawing = new List<KeyValuePair<string, Rect>>();

		internal static void Reset() { buttons.Clear(); drawing.Clear(); }
		internal static void BeginFrame()
		{
			buttons.Clear(); buttons.AddRange(drawing); drawing.Clear();
		}
		public static bool Button(Rect position, string text)
		{
			drawing.Add(new KeyValuePair<string, Rect>(text, position));
			if (!Input.GetMouseButtonUp(0)) return false;
			var m = Input.mousePosition;
			return position.Contains(new Vector2(m.x, Screen.height - m.y));
		}
		/// <summary>
		/// Draws nothing, where Unity draws the texture in the rect.
		/// </summary>
		public static void DrawTexture(Rect position, Texture image) { }
	}
}
