using System;
using UnityEngine;

/// <summary>
/// Stands in for the absent scene files: one method per scene that the code loads, making the objects
/// that scripts find by name or tag, the scripts on them, the references between them and the
/// inspector values the jobs read. Everything else a scene held is art, left to the engine's blank
/// placeholders.
/// </summary>
public static partial class SceneList
{
	/// <summary>The scenes in build order; scene 0 is loaded first.</summary>
	public static string[] names
	{
		get
		{
			var all = new System.Collections.Generic.List<string> { "JALRARA_SPlash_Movie", "Loading", "NewMenu", "TutorialScene" };
			all.AddRange(levelNames);
			return all.ToArray();
		}
	}

	/// <summary>The builder of a named scene, or null when the list does not have it.</summary>
	public static Action Builder(string name)
	{
		switch (name)
		{
			case "JALRARA_SPlash_Movie": return SplashMovie;
			case "Loading": return Loading;
			case "NewMenu": return NewMenu;
			default: return IsLevel(name) ? () => Level(name) : (Action)null;
		}
	}

	static GameObject Make(string name, Transform parent = null)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent, false);
		return go;
	}

	static T Make<T>(string name, Transform parent = null) where T : Component
	{
		return Make(name, parent).AddComponent<T>();
	}

	static GameObject Make(string name, GameObject parent, bool active = true)
	{
		var go = Make(name, parent == null ? null : parent.transform);
		go.SetActive(active);
		return go;
	}

	static GameObject Sprite(string name, GameObject parent, string sprite, bool active = true)
	{
		var go = Make(name, parent, active);
		go.AddComponent<UISprite>().spriteName = sprite;
		return go;
	}

	static UILabel Label(string name, GameObject parent, string text = "")
	{
		var label = Make(name, parent).AddComponent<UILabel>();
		label.text = text;
		return label;
	}

	/// <summary>A button the scene wired to a method: a click calls method on target.</summary>
	static GameObject Button(string name, GameObject parent, GameObject target, string method, bool active = true)
	{
		var go = Make(name, parent, active);
		var message = go.AddComponent<UIButtonMessage>();
		message.target = target;
		message.functionName = method;
		return go;
	}

	/// <summary>A button a script polls: NGUI's click sets its ClickedOnClick.</summary>
	static GameObject Polled(string name, GameObject parent, bool active = true)
	{
		var go = Make(name, parent, active);
		go.AddComponent<ClickedOnClick>();
		return go;
	}

	/// <summary>A number drawn digit by digit: each digit shows one of ten sprites number_0..9.</summary>
	static GameObject Counter(string name, GameObject parent)
	{
		var go = Make(name, parent);
		go.AddComponent<NumberCounter>().digit_obj = Digits(go, 7);
		return go;
	}

	/// <summary>Digit objects, units first, each with the ten number sprites it switches between.</summary>
	static GameObject[] Digits(GameObject counter, int count)
	{
		return Many(count, d =>
		{
			var digit = Make("Digit" + d, counter).AddComponent<DigitController>();
			for (int n = 0; n < 10; n++)
				digit.number_slides[n] = Sprite("Number" + n, digit.gameObject, "number_" + n, false);
			return digit.gameObject;
		});
	}

	static GameObject[] Many(int count, Func<int, GameObject> make)
	{
		var all = new GameObject[count];
		for (int i = 0; i < count; i++) all[i] = make(i);
		return all;
	}

	static void SplashMovie()
	{
		var movie = Make<PlayMovie>("Movie");
		movie.movieName = "Intro.mp4";
		movie.nextLevel = "Loading";
	}

	static void Loading()
	{
		Make<LoadingScreen>("LoadingScreen");
	}
}
