// Stand-in for the Unity 4 engine's static services: Time (a fixed 1/30 s frame of game time),
// Screen, Application (scene loads through Engine, OpenURL printed, network as the start sets it), Debug,
// PlayerPrefs (a real store, saved to a file by the start) and the movie players.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class Time
	{
		public const float frameTime = 1f / 30f;
		internal static double now, levelStart, real;
		static float scale = 1f;
		public static float time { get { return (float)now; } }
		public static float deltaTime { get; private set; }
		public static float smoothDeltaTime { get { return deltaTime; } }
		/// <summary>
		/// Setting fixedDeltaTime is ignored and it always reads 1/30 s, unlike Unity, where the
		/// set value becomes the fixed step.
		/// </summary>
		public static float fixedDeltaTime { get { return frameTime; } set { } }
		public static float timeScale { get { return scale; } set { scale = Mathf.Max(0f, value); } }
		public static int frameCount { get; private set; }
		public static float timeSinceLevelLoad { get { return (float)(now - levelStart); } }
		/// <summary>
		/// Grows by 1/30 s per Advance even when timeScale is 0, so it counts frames rather than
		/// wall-clock time as Unity's does.
		/// </summary>
		public static float realtimeSinceStartup { get { return (float)real; } }

		internal static void Reset() { now = levelStart = real = 0; scale = 1f; frameCount = 0; deltaTime = 0f; }
		internal static void Advance()
		{
			frameCount++;
			deltaTime = frameTime * scale;
			now += frameTime * scale;
			real += frameTime;
		}
	}

	public static class Screen
	{
		public static int width = 1136;
		public static int height = 640;
		public static int sleepTimeout;
		public static bool fullScreen;
		public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
	}

	public static class SleepTimeout { public const int NeverSleep = -1; }

	public enum RuntimePlatform { IPhonePlayer }
	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		public static int loadedLevel { get; internal set; } = -1;
		public static string loadedLevelName { get; internal set; } = "";
		/// <summary>The game runs as the phone player it was built for.</summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.IPhonePlayer; } }
		/// <summary>What the device is set to: NotReachable unless the start's --online sets it reachable.</summary>
		public static NetworkReachability internetReachability { get; set; }

		public static void LoadLevel(string name) { Engine.RequestLoad(name); }
		public static void LoadLevel(int index) { Engine.RequestLoad(SceneName(index)); }
		public static AsyncOperation LoadLevelAsync(string name) { return Engine.RequestLoadAsync(name, false); }
		public static AsyncOperation LoadLevelAdditiveAsync(string name) { return Engine.RequestLoadAsync(name, true); }
		static string SceneName(int index)
		{
			return index >= 0 && index < Engine.sceneNames.Length ? Engine.sceneNames[index] : "#" + index;
		}
		public static void OpenURL(string url) { Engine.Print("[OpenURL] " + url); }
		public static void Quit() { Engine.Print("[Application.Quit]"); }
	}

	public static class Debug
	{
		/// <summary>A development build (the start's --debug-build); a release build by default.</summary>
		public static bool isDebugBuild { get; set; }
		public static void Log(object message) { Engine.Print(message == null ? "Null" : message.ToString()); }
		public static void LogError(object message) { Engine.Print("Error: " + message); }
	}

	/// <summary>Key-value store of ints, floats and strings; the start loads and saves it to a file.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> store = new Dictionary<string, object>();
		/// <summary>The file Save writes (null: kept in memory only, as in tests).</summary>
		public static string file;

		public static bool HasKey(string key) { return store.ContainsKey(key); }
		public static void DeleteKey(string key) { store.Remove(key); }
		public static void DeleteAll() { store.Clear(); }
		public static int GetInt(string key, int defaultValue = 0) { return store.TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0f) { return store.TryGetValue(key, out var v) && v is float f ? f : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { return store.TryGetValue(key, out var v) && v is string s ? s : defaultValue; }
		public static void SetInt(string key, int value) { store[key] = value; }
		public static void SetFloat(string key, float value) { store[key] = value; }
		public static void SetString(string key, string value) { store[key] = value ?? ""; }

		/// <summary>Opens the store of a file (a fresh one when it does not exist yet).</summary>
		public static void Open(string path)
		{
			store.Clear();
			file = path;
			if (path == null || !File.Exists(path)) return;
			foreach (var line in File.ReadAllLines(path))
			{
				var parts = line.Split('\t');
				if (parts.Length != 3) continue;
				var key = Unescape(parts[1]);
				if (parts[0] == "i") store[key] = int.Parse(parts[2], CultureInfo.InvariantCulture);
				else if (parts[0] == "f") store[key] = float.Parse(parts[2], CultureInfo.InvariantCulture);
				else store[key] = Unescape(parts[2]);
			}
		}

		public static void Save()
		{
			if (file == null) return;
			var sb = new StringBuilder();
			foreach (var kv in store)
			{
				string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				string value = kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture)
					: kv.Value is int i ? i.ToString(CultureInfo.InvariantCulture) : Escape((string)kv.Value);
				sb.Append(type).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(value).Append('\n');
			}
			var dir = Path.GetDirectoryName(Path.GetFullPath(file));
			Directory.CreateDirectory(dir);
			File.WriteAllText(file, sb.ToString());
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s)
		{
			var sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
				char c = s[++i];
				sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return sb.ToString();
		}
	}

	public enum FullScreenMovieControlMode { CancelOnInput }
	public enum FullScreenMovieScalingMode { AspectFit, AspectFill }
	public enum iPhoneMovieControlMode { Hidden }

	public static class Handheld
	{
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
		{
			return PlayFullScreenMovie(path, bgColor, controlMode, FullScreenMovieScalingMode.AspectFit);
		}
		/// <summary>
		/// Prints a line and returns true at once without showing anything, where Unity plays the
		/// movie full screen.
		/// </summary>
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
		{
			Engine.Print("[Movie] playing " + path + " (" + controlMode + ", " + scalingMode + ")");
			return true;
		}
	}

	public static class iPhoneUtils
	{
		public static void PlayMovie(string path, Color bgColor, iPhoneMovieControlMode controlMode)
		{
			Engine.Print("[Movie] playing " + path + " (" + controlMode + ")");
		}
	}
}
