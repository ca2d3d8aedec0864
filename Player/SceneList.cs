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
	public static readonly string[] names = { "JALRARA_SPlash_Movie", "Loading" };

	/// <summary>The builder of a named scene, or null when the list does not have it.</summary>
	public static Action Builder(string name)
	{
		switch (name)
		{
			case "JALRARA_SPlash_Movie": return SplashMovie;
			case "Loading": return Loading;
			default: return null;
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
