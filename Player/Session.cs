using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

/// <summary>
/// Plays the Unity player's part: loads the first scene of the scene list, runs frames, and turns the
/// typed commands (click, tap, key, slide, drag, pinch, wait, waitfor, show, quit) into input.
/// </summary>
public partial class Session
{
	public bool Stopped { get; private set; }
	readonly Action<string> write;
	int shownLog;
	string scene;
	readonly Dictionary<AntController, AntController.State> antStates = new Dictionary<AntController, AntController.State>();

	/// <param name="prefsFile">PlayerPrefs file (null: a fresh store in memory).</param>
	/// <param name="firstScene">The scene to open (null: the first of the list, as the player starts).</param>
	public Session(string prefsFile, Action<string> write, string firstScene = null)
	{
		this.write = write;
		Engine.Reset();
		Engine.output = write;
		Engine.sceneNames = SceneList.names;
		Engine.sceneTable = SceneList.Builder;
		PlayerPrefs.Open(prefsFile);
		FB.Reset(); GoogleIAB.Reset(); U3DXT.iOS.GameKit.RealTimeMatchesController.Reset(); // the plug-ins start afresh with the app
		if (Engine.LoadScene(firstScene ?? SceneList.names[0])) SceneChanged();
		else
		{
			write("The scene list has no scene \"" + firstScene + "\".");
			Stopped = true;
		}
	}

	void SceneChanged()
	{
		if (scene == Application.loadedLevelName) return;
		scene = Application.loadedLevelName;
		write("-- scene " + scene + " loaded");
	}

	/// <summary>Runs one typed command; false once the session has stopped.</summary>
	public bool Do(string line)
	{
		if (Stopped) return false;
		var parts = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		if (parts.Length == 0 || parts[0].StartsWith("#")) return true;
		string arg = parts.Length > 1 ? parts[1].Trim() : "";
		switch (parts[0])
		{
			case "click": Click(arg); break;
			case "tap": Tap(arg); break;
			case "key": Input.Press(Input.ParseKey(arg)); RunInput(); break;
			case "slide": Slide(arg); break;
			case "drag": Drag(Numbers(arg, 4)); break;
			case "pinch": Pinch(Numbers(arg, 4)); break;
			case "wait": Wait(float.Parse(arg, CultureInfo.InvariantCulture)); break;
			case "waitfor": WaitFor(arg); break;
			case "show": write(Screen()); break;
			case "quit": Quit(); break;
			default: write("Unknown command: " + line.Trim() + " (click NAME, tap X Y, tap NAME, key K, slide NAME VALUE, drag X1 Y1 X2 Y2 [S], pinch X Y D1 D2 [S], wait S, waitfor S NAME, show, quit)"); break;
		}
		return !Stopped;
	}

	public void Wait(float seconds)
	{
		int frames = Mathf.Max(1, Mathf.RoundToInt(seconds / UnityEngine.Time.frameTime));
		for (int i = 0; i < frames && !Stopped; i++) Frame();
	}

	void Frame()
	{
		Engine.Frame();
		SceneChanged();
		ReportFalls();
		if (Engine.missingScene != null && !Stopped)
		{
			write("The scene list has no scene \"" + Engine.missingScene + "\" yet: stopping.");
			Quit();
		}
	}

	/// <summary>A line in the log when an ant falls, falls for good or gets back up.</summary>
	void ReportFalls()
	{
		foreach (var ant in (AntController[])UnityEngine.Object.FindObjectsOfType(typeof(AntController)))
		{
			var state = ant.currentState;
			bool known = antStates.TryGetValue(ant, out var was);
			antStates[ant] = state;
			if (!known || was == state) continue;
			if (state == AntController.State.dead) write("-- " + ant.name + " is down");
			else if (state == AntController.State.realDead) write("-- " + ant.name + " has fallen");
			else if (was == AntController.State.dead) write("-- " + ant.name + " is back up");
		}
	}

	void RunInput()
	{
		while (Input.pending > 0 && !Stopped) Frame();
		if (!Stopped) Frame();
	}

	/// <summary>An NGUI click: OnPress(true), OnPress(false) and OnClick on the object, as NGUI's camera sends them.</summary>
	void Click(string name)
	{
		var go = GameObject.Find(name);
		if (go == null)
		{
			write("No active object \"" + name + "\" to click.");
			return;
		}
		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		Frame();
	}

	/// <summary>A slider dragged to VALUE (0..1): NGUI sends the change to the slider's receiver.</summary>
	void Slide(string arg)
	{
		int cut = arg.LastIndexOf(' ');
		var go = cut < 0 ? null : GameObject.Find(arg.Substring(0, cut));
		var slider = go == null ? null : go.GetComponents<UISlider>().FirstOrDefault();
		if (slider == null)
		{
			write("No active slider \"" + arg + "\" to slide.");
			return;
		}
		slider.sliderValue = float.Parse(arg.Substring(cut + 1), CultureInfo.InvariantCulture);
		Frame();
	}

	void Tap(string arg)
	{
		var xy = arg.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		Vector2 at;
		if (xy.Length == 2 && float.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out var x)
			&& float.TryParse(xy[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var y))
			at = new Vector2(x, y);
		else
		{
			var go = GameObject.Find(arg);
			if (go == null)
			{
				write("No active object \"" + arg + "\" to tap.");
				return;
			}
			// The camera drawn over the main one (the HUD's) when it shows the object, else the camera of
			// the player whose ant it is (with two players, each on its half; not an online opponent's, which is off),
			// else the main camera.
			var main = Camera.main;
			var cams = new List<Camera>(Camera.allCameras).FindAll(c => main == null || c.depth > main.depth);
			cams.Sort((a, b) => b.depth.CompareTo(a.depth));
			var ant = go.GetComponent<AntController>();
			var cam = cams.Find(c => InView(c, go.transform.position)) ?? (ant != null && ant.pC != null && ant.pC.camera.enabled ? ant.pC.camera : main);
			if (cam == null)
			{
				write("No camera to tap through.");
				return;
			}
			at = cam.WorldToScreenPoint(go.transform.position);
		}
		Input.Tap(at);
		RunInput();
	}

	/// <summary>At least n numbers, and an optional last one: the seconds a gesture takes (0.5 when not given).</summary>
	static float[] Numbers(string arg, int n)
	{
		var parts = arg.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (parts.Length < n || parts.Length > n + 1) throw new ArgumentException("Expected " + n + " numbers and optional seconds: " + arg);
		var numbers = parts.Select(p => float.Parse(p, CultureInfo.InvariantCulture)).ToList();
		if (numbers.Count == n) numbers.Add(0.5f);
		return numbers.ToArray();
	}

	static int Frames(float seconds) { return Mathf.Max(1, Mathf.RoundToInt(seconds / UnityEngine.Time.frameTime)); }

	/// <summary>One finger pressed at X1,Y1, moved to X2,Y2 over S seconds, then lifted.</summary>
	void Drag(float[] a)
	{
		Input.Move(new[] { new Vector2(a[0], a[1]) }, new[] { new Vector2(a[2], a[3]) }, Frames(a[4]));
		RunInput();
	}

	/// <summary>Two fingers level about X,Y, D1 apart, moved to D2 apart over S seconds, then lifted.</summary>
	void Pinch(float[] a)
	{
		Vector2 Finger(float side, float d) { return new Vector2(a[0] + side * d / 2, a[1]); }
		Input.Move(new[] { Finger(-1, a[2]), Finger(1, a[2]) }, new[] { Finger(-1, a[3]), Finger(1, a[3]) }, Frames(a[4]));
		RunInput();
	}

	static bool InView(Camera cam, Vector3 p)
	{
		var v = cam.WorldToViewportPoint(p);
		return v.z > 0 && v.x >= 0 && v.x <= 1 && v.y >= 0 && v.y <= 1;
	}

	public void Quit()
	{
		if (Stopped) return;
		PlayerPrefs.Save();
		Stopped = true;
	}

	/// <summary>The scene's name, the active objects that show something, and the log since the last show.</summary>
	public string Screen()
	{
		var sb = new StringBuilder();
		sb.Append("== scene ").Append(Application.loadedLevelName).Append(" at ")
			.Append(UnityEngine.Time.time.ToString("0.0", CultureInfo.InvariantCulture)).Append(" s\n");
		foreach (var go in (GameObject[])UnityEngine.Object.FindObjectsOfType(typeof(GameObject)))
		{
			if (InCounter(go.transform.parent)) continue;
			var lines = new List<string>();
			foreach (var label in go.GetComponents<UILabel>())
				if (label.enabled && label.text.Length > 0) lines.Add("label \"" + label.text.Replace("\n", " / ") + "\"");
			foreach (var sprite in go.GetComponents<UISprite>())
				if (sprite.enabled && sprite.spriteName.Length > 0) lines.Add("sprite " + sprite.spriteName);
			var counter = go.GetComponent<NumberCounter>();
			if (counter != null) lines.Add("number " + Shown(counter.digit_obj));
			var icons = go.GetComponent<IconCounter>();
			if (icons != null) lines.Add("number " + Shown(icons.digit_obj));
			foreach (var slider in go.GetComponents<UISlider>()) lines.Add("slider " + slider.sliderValue.ToString("0.00", CultureInfo.InvariantCulture));
			if (Clickable(go)) lines.Add("click " + go.name);
			if (lines.Count > 0) sb.Append("  ").Append(Path(go)).Append(": ").Append(string.Join(", ", lines)).Append('\n');
		}
		foreach (var ant in (AntController[])UnityEngine.Object.FindObjectsOfType(typeof(AntController)))
		{
			sb.Append("  ").Append(ant.name).Append(": ant ").Append(ant.antColor).Append(" team ").Append(ant.team)
				.Append(" at ").Append(Ground(ant.transform.position))
				.Append(" health ").Append(Mathf.CeilToInt(ant.health)).Append('/').Append(Mathf.CeilToInt(ant.maxHealth))
				.Append(' ').Append(ant.currentState).Append(ant.pC != null && ant.pC.myAnt == ant ? " (selected)" : "").Append('\n');
		}
		// The prototype battle's units.
		foreach (var u in (AntScript[])UnityEngine.Object.FindObjectsOfType(typeof(AntScript)))
			sb.Append("  ").Append(u.name).Append(": unit ").Append(u.memberNum + 1).Append(" at ").Append(Ground(u.transform.position))
				.Append(' ').Append(u.state).Append(u.isSelected ? " (selected)" : "").Append('\n');
		foreach (var e in (EnemyScript[])UnityEngine.Object.FindObjectsOfType(typeof(EnemyScript)))
			sb.Append("  ").Append(e.name).Append(": enemy at ").Append(Ground(e.transform.position)).Append(' ').Append(e.state).Append('\n');
		Cameras(sb);
		Wires(sb);
		foreach (var b in (Beetle[])UnityEngine.Object.FindObjectsOfType(typeof(Beetle)))
			sb.Append("  ").Append(b.name).Append(": beetle at ").Append(Ground(b.transform.position))
				.Append(" health ").Append(Mathf.CeilToInt(b.health)).Append('/').Append(Mathf.CeilToInt(b.maxHealth)).Append(' ').Append(b.curState).Append('\n');
		foreach (var b in GUI.buttons)
			sb.Append("  GUI button \"").Append(b.Key).Append("\": tap ")
				.Append((int)(b.Value.x + b.Value.width / 2)).Append(' ')
				.Append((int)(UnityEngine.Screen.height - b.Value.y - b.Value.height / 2)).Append('\n');
		if (shownLog < Engine.log.Count)
		{
			sb.Append("-- log since the last show:\n");
			foreach (var l in Engine.log.Skip(shownLog)) sb.Append("  ").Append(l).Append('\n');
		}
		shownLog = Engine.log.Count;
		return sb.ToString().TrimEnd('\n');
	}

	static string Ground(Vector3 p)
	{
		return ((int)p.x).ToString(CultureInfo.InvariantCulture) + " " + ((int)p.z).ToString(CultureInfo.InvariantCulture);
	}

	/// <summary>Each active player camera: where it is, how it is turned (Euler angles) and its zoom.</summary>
	static void Cameras(StringBuilder sb)
	{
		foreach (var pc in (PlayerController[])UnityEngine.Object.FindObjectsOfType(typeof(PlayerController)))
		{
			var cam = pc.GetComponent<Camera>();
			if (cam == null || !cam.enabled) continue;
			sb.Append("  camera ").Append(pc.name).Append(" at ").Append(cam.transform.position).Append(" turned ").Append(cam.transform.eulerAngles)
				.Append(cam.orthographic ? " size " + cam.orthographicSize.ToString("0.0", CultureInfo.InvariantCulture)
					: " field of view " + cam.fieldOfView.ToString("0.0", CultureInfo.InvariantCulture)).Append('\n');
		}
	}

	/// <summary>Each barbed wire: where it stands and the compass heading it faces (degrees from +z towards +x).</summary>
	static void Wires(StringBuilder sb)
	{
		foreach (var wire in (Wire[])UnityEngine.Object.FindObjectsOfType(typeof(Wire)))
		{
			sb.Append("  ").Append(wire.name).Append(": wire at ").Append(Ground(wire.transform.position))
				.Append(" facing ").Append(Mathf.RoundToInt(wire.transform.eulerAngles.y)).Append('\n');
		}
	}

	static bool InCounter(Transform t)
	{
		for (; t != null; t = t.parent)
			if (t.GetComponent<NumberCounter>() != null || t.GetComponent<IconCounter>() != null) return true;
		return false;
	}

	/// <summary>The digits a counter shows, from its active number sprites.</summary>
	static string Shown(GameObject[] digits)
	{
		var text = "";
		for (int d = digits.Length - 1; d >= 0; d--)
		{
			var digit = digits[d] == null ? null : digits[d].GetComponent<DigitController>();
			if (digit == null || !digit.gameObject.activeInHierarchy) continue;
			for (int n = 0; n < digit.number_slides.Length; n++)
				if (digit.number_slides[n] != null && digit.number_slides[n].activeSelf) text += n;
		}
		return text.Length == 0 ? "(blank)" : text;
	}

	/// <summary>An object that answers NGUI's OnClick.</summary>
	static bool Clickable(GameObject go)
	{
		foreach (var c in go.GetComponents<MonoBehaviour>())
			for (var t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
				if (t.GetMethod("OnClick", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly) != null)
					return true;
		return false;
	}

	static string Path(GameObject go)
	{
		var path = go.name;
		for (var t = go.transform.parent; t != null; t = t.parent) path = t.name + "/" + path;
		return path;
	}
}
