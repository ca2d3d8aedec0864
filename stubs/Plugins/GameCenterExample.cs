// Stand-in for GameCenterExample, the Game Center helper (achievements and leaderboards). There
// is no Game Center here: it records what is submitted (each achievement's percent done, each
// leaderboard's best score) and prints what the Game Center views would show.
using System.Collections.Generic;
using UnityEngine;

public class GameCenterExample
{
	public static readonly GameCenterExample instance = new GameCenterExample();

	public readonly string ach_inviteFB = "ach_inviteFB";
	public readonly string ach_100Beetles = "ach_100Beetles";
	public readonly string ach_500Kills = "ach_500Kills";
	public readonly string ach_Upgrade5 = "ach_Upgrade5";
	public readonly string ach_UpgradeAll = "ach_UpgradeAll";
	public readonly string ach_Unlock4 = "ach_Unlock4";
	public readonly string ach_UnlockAll = "ach_UnlockAll";
	public readonly string ach_blueQueen = "ach_blueQueen";
	public readonly string ach_redQueen = "ach_redQueen";
	public readonly string ach_easyRow = "ach_easyRow";
	public readonly string ach_normRow = "ach_normRow";
	public readonly string ach_hardRow = "ach_hardRow";
	public readonly string ach_kamaRow = "ach_kamaRow";
	public readonly string ach_unlockNorm = "ach_unlockNorm";
	public readonly string ach_unlockHard = "ach_unlockHard";
	public readonly string ach_unlockKama = "ach_unlockKama";
	public readonly string lb_TotalWins = "lb_TotalWins";
	public readonly string lb_TotalKills = "lb_TotalKills";

	/// <summary>Percent done (0 to 100) of each achievement submitted.</summary>
	public readonly Dictionary<string, float> achievements = new Dictionary<string, float>();
	/// <summary>Best score submitted to each leaderboard.</summary>
	public readonly Dictionary<string, long> scores = new Dictionary<string, long>();

	/// <summary>Sets an achievement's percent done (Game Center keeps the highest).</summary>
	public void SubmitAchivementAmount(string id, float percent, bool showBanner)
	{
		Record(id, percent, showBanner);
	}

	/// <summary>Adds to an achievement's percent done.</summary>
	public void SubmitAchivementAddition(string id, float percent)
	{
		achievements.TryGetValue(id, out var done);
		Record(id, done + percent, true);
	}

	public void SubmitScoreToLeaderboard(string id, long score)
	{
		if (!scores.TryGetValue(id, out var best) || score > best) scores[id] = score;
		Engine.Print("[Game Center] score " + score + " to " + id);
	}

	public static void ShowLeaderBoard()
	{
		Engine.Print("[Game Center] would show the leaderboards:");
		foreach (var s in instance.scores) Engine.Print("  " + s.Key + ": " + s.Value);
	}

	public static void ShowAchievements()
	{
		Engine.Print("[Game Center] would show the achievements:");
		foreach (var a in instance.achievements) Engine.Print("  " + a.Key + ": " + a.Value + "%");
	}

	void Record(string id, float percent, bool showBanner)
	{
		achievements.TryGetValue(id, out var done);
		percent = Mathf.Min(percent, 100f);
		if (percent <= done) return;
		achievements[id] = percent;
		Engine.Print("[Game Center] achievement " + id + ": " + percent + "%");
		if (showBanner && percent >= 100f) Engine.Print("[Game Center] banner: achievement " + id + " completed");
	}
}
