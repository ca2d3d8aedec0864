using System;
using System.IO;

/// <summary>
/// The start: `dotnet run --project Player [-- --prefs FILE] [--online] [--scene NAME] [--debug-build] [--match listen:PORT|connect:PORT
/// --player-id N] [COMMANDS-FILE]` plays the game
/// from its first scene (or the named one), reading one command a line from the file or the keyboard. Progress is kept in the
/// PlayerPrefs file (PlayerPrefs.txt in the current folder unless --prefs names another).
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		string prefs = "PlayerPrefs.txt", script = null, scene = null, match = null;
		bool online = false;
		int playerId = 1;
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--prefs" && i + 1 < args.Length) prefs = args[++i];
			else if (args[i] == "--scene" && i + 1 < args.Length) scene = args[++i];
			else if (args[i] == "--online") online = true;
			else if (args[i] == "--debug-build") UnityEngine.Debug.isDebugBuild = true;
			else if (args[i] == "--match" && i + 1 < args.Length) match = args[++i];
			else if (args[i] == "--player-id" && i + 1 < args.Length) playerId = int.Parse(args[++i]);
			else script = args[i];
		}
		using var network = online ? new Online() : null;
		using var link = match != null ? new Match(match, playerId) : null;
		var session = new Session(prefs, Console.WriteLine, scene);
		var input = script == null ? Console.In : new StreamReader(script);
		string line;
		while (!session.Stopped && (line = input.ReadLine()) != null)
		{
			try { session.Do(line); }
			catch (Exception e) when (e is FormatException || e is ArgumentException) { Console.WriteLine(e.Message); }
		}
		session.Quit();
		return 0;
	}
}
