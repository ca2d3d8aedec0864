// Stand-in for iTween (the tweening plug-in): MoveTo, ScaleTo and RotateTo move, scale and rotate
// an object over the given time (or at the given speed), eased, after an optional delay, once or
// ping-pong, then send oncomplete; Stop and Count act on an object's running tweens.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	enum Kind { Move, Scale, Rotate }

	Kind kind;
	Hashtable args;
	bool local, pingpong, began, backwards;
	float time, delay, elapsed;
	Vector3 from, to;

	public static Hashtable Hash(params object[] pairs)
	{
		var h = new Hashtable();
		for (int i = 0; i + 1 < pairs.Length; i += 2) h[((string)pairs[i]).ToLowerInvariant()] = pairs[i + 1];
		return h;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, Kind.Move, args); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, Kind.Scale, args); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, Kind.Rotate, args); }

	public static void Stop(GameObject target)
	{
		foreach (var tw in target.GetComponents<iTween>()) Destroy(tw);
	}
	public static int Count(GameObject target) { return target.GetComponents<iTween>().Length; }

	static void Launch(GameObject target, Kind kind, Hashtable args)
	{
		foreach (var old in target.GetComponents<iTween>())
			if (old.kind == kind) DestroyImmediate(old);
		var tw = target.AddComponent<iTween>();
		tw.kind = kind;
		tw.args = args;
		tw.local = args.ContainsKey("islocal") && (bool)args["islocal"];
		// A looptype of "loop" plays once here and then ends, whereas iTween restarts the tween
		// each time it finishes.
		tw.pingpong = args.ContainsKey("looptype") && args["looptype"].ToString() == "pingpong";
		tw.delay = Number(args, "delay", 0f);
		if (tw.delay <= 0f) tw.Begin();
	}

	static float Number(Hashtable args, string key, float fallback)
	{
		return args.ContainsKey(key) ? System.Convert.ToSingle(args[key]) : fallback;
	}

	Vector3 Current
	{
		get
		{
			if (kind == Kind.Scale) return transform.localScale;
			if (kind == Kind.Rotate) return local ? transform.localEulerAngles : transform.eulerAngles;
			return local ? transform.localPosition : transform.position;
		}
		set
		{
			if (kind == Kind.Scale) transform.localScale = value;
			else if (kind == Kind.Rotate) { if (local) transform.localEulerAngles = value; else transform.eulerAngles = value; }
			else if (local) transform.localPosition = value;
			else transform.position = value;
		}
	}

	void Begin()
	{
		began = true;
		from = Current;
		to = from;
		object whole = args[kind == Kind.Scale ? "scale" : kind == Kind.Rotate ? "rotation" : "position"];
		if (whole is Vector3 v) to = v;
		else if (whole is Transform t) to = kind == Kind.Scale ? t.localScale : t.position;
		if (args.ContainsKey("x")) to.x = Number(args, "x", 0f);
		if (args.ContainsKey("y")) to.y = Number(args, "y", 0f);
		if (args.ContainsKey("z")) to.z = Number(args, "z", 0f);
		if (kind == Kind.Rotate)
			for (int i = 0; i < 3; i++)
			{
				float d = Mathf.Repeat(to[i] - from[i] + 180f, 360f) - 180f;
				to[i] = from[i] + d;
			}
		time = args.ContainsKey("speed") ? Vector3.Distance(from, to) / Mathf.Max(Number(args, "speed", 1f), 1e-4f) : Number(args, "time", 1f);
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		if (!began)
		{
			if (elapsed < delay) return;
			elapsed -= delay;
			Begin();
		}
		float t = time <= 0f ? 1f : Mathf.Clamp01(elapsed / time);
		float e = Ease(args.ContainsKey("easetype") ? args["easetype"].ToString() : "easeOutExpo", t);
		Current = backwards ? Lerp(to, from, e) : Lerp(from, to, e);
		if (t < 1f) return;
		if (pingpong) { backwards = !backwards; elapsed = 0f; return; }
		Destroy(this);
		if (args.ContainsKey("oncomplete"))
		{
			var target = args.ContainsKey("oncompletetarget") ? (GameObject)args["oncompletetarget"] : gameObject;
			if (args.ContainsKey("oncompleteparams")) target.SendMessage((string)args["oncomplete"], args["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
			else target.SendMessage((string)args["oncomplete"], SendMessageOptions.DontRequireReceiver);
		}
	}

	static Vector3 Lerp(Vector3 a, Vector3 b, float e) { return a + (b - a) * e; }

	static float Ease(string type, float t)
	{
		switch (type)
		{
			case "linear": return t;
			case "easeInQuad": return t * t;
			case "easeOutQuad": return t * (2f - t);
			case "spring":
				return (Mathf.Sin(t * Mathf.PI * (0.2f + 2.5f * t * t * t)) * Mathf.Pow(1f - t, 2.2f) + t) * (1f + 1.2f * (1f - t));
			case "easeOutBounce":
				if (t < 1f / 2.75f) return 7.5625f * t * t;
				if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
				if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
				t -= 2.625f / 2.75f; return 7.5625f * t * t + 0.984375f;
			// Ease names not handled above, such as easeInOutQuad or easeInSine, play as
			// easeOutExpo here, whereas iTween gives each named curve its own shape.
			default: return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
		}
	}
}
