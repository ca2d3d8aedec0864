using System;
using UnityEngine;

/// <summary>The ending scenes that the end of a campaign loads: each plays its movie, then the menu comes back.</summary>
public static partial class SceneList
{
	/// <summary>The blue win after round 19, the blue losses at round 18 (both spellings the code loads), the red loss at round 18.</summary>
	public static readonly string[] endingNames = { "Ending_Blue", "Ending_Blue_Lose", "Ending_Blue_lose", "Ending_Red_lose" };

	static Action Ending(string name)
	{
		return () =>
		{
			var movie = Make<PlayMovie>("Movie");
			movie.movieName = name + ".mp4";
			movie.nextLevel = "NewMenu";
		};
	}
}
