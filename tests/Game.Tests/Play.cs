using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>A start of the game on a fresh PlayerPrefs store, driven by the start's typed commands.</summary>
public class Play
{
	public readonly List<string> log = new List<string>();
	public readonly Session session;

	public Play(params string[] keys)
	{
		session = new Session(null, log.Add);
		for (int i = 0; i + 1 < keys.Length; i += 2) PlayerPrefs.SetInt(keys[i], int.Parse(keys[i + 1]));
	}

	public Play Do(params string[] commands)
	{
		foreach (var c in commands) session.Do(c);
		Assert.Empty(Engine.exceptions);
		return this;
	}

	/// <summary>Splash, loading, title, and a touch on the title: the main menu.</summary>
	public Play ToMainMenu() { return Do("wait 12", "click TitleButton", "wait 4"); }

	public static NewMenuController Menu { get { return NewMenuController.Instance; } }
}
