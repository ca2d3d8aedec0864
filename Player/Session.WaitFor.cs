using System;
using System.Globalization;
using UnityEngine;

public partial class Session
{
	/// <summary>`waitfor S NAME`: frames until the scene NAME is loaded or the active object NAME (or path a/b) is
	/// there, and one frame more, so that its Start has run; at most S seconds of game time (two copies in a match
	/// keep their scripts in step with it).</summary>
	void WaitFor(string arg)
	{
		var parts = arg.Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		float seconds = float.Parse(parts[0], CultureInfo.InvariantCulture);
		string name = parts.Length > 1 ? parts[1].Trim() : throw new ArgumentException("waitfor takes S NAME");
		for (int frames = Mathf.RoundToInt(seconds / UnityEngine.Time.frameTime); !Stopped; frames--)
		{
			if (Application.loadedLevelName == name || GameObject.Find(name) != null)
			{
				Frame();
				return;
			}
			if (frames <= 0)
			{
				write("No \"" + name + "\" after " + seconds.ToString(CultureInfo.InvariantCulture) + " s of waiting.");
				return;
			}
			Frame();
		}
	}
}
