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

	public Play Set(string key, string value)
	{
		PlayerPrefs.SetString(key, value);
		return this;
	}

	public Play Do(params string[] commands)
	{
		foreach (var c in commands) session.Do(c);
		Assert.Empty(Engine.exceptions);
		return this;
	}

	/// <summary>Splash, loading, title, and a touch on the title: the main menu.</summary>
	public Play ToMainMenu() { return Do("wait 12", "click TitleButton", "wait 4"); }

	/// <summary>Campaign, EASY, the blue (or red) army and level 1: the squad screen.</summary>
	public Play ToSquad(string team = "Blue")
	{
		return ToMainMenu().Do("click CampaignButton", "wait 3", "click EasyButton", "wait 3", "click " + team + "TeamButton", "wait 4",
			"click Target 1 Blue", "click Play 1", "wait 3");
	}

	/// <summary>Five Assault ants, then the items screen.</summary>
	public Play ToItems(string team = "Blue")
	{
		return ToSquad(team).Do("click AddButton", "click AddButton", "click AddButton", "click AddButton", "click AddButton",
			"click FinishButton", "wait 3");
	}

	/// <summary>Squad, a medic, and the launch of level 1: the battle, waiting for its tap to start.</summary>
	public Play ToBattle(int antLevel = 1)
	{
		ToItems().Do("click ItemAddButton");
		PlayerPrefs.SetInt("Assault_0_LV", antLevel);
		return Do("click LaunchButton", "wait 10");
	}

	/// <summary>A tap on the screen point where the main camera shows a world point.</summary>
	public Play TapAt(Vector3 world)
	{
		var p = Camera.main.WorldToScreenPoint(world);
		return Do("tap " + ((int)p.x) + " " + ((int)p.y));
	}

	/// <summary>The tap that starts a match; it also sends the first ant to that ground point, near the middle.</summary>
	public Play StartMatch() { return TapAt(new Vector3(-12.4f, 0, -0.5f)); }

	public static AntController Ant(string name) { return GameObject.Find(name).GetComponent<AntController>(); }

	/// <summary>The keys a finished battle of level 1 leaves for the menu.</summary>
	public static Play AfterBattle(string result, params string[] keys)
	{
		var all = new List<string> { "PlayerLoadedOnce", "13", "Player_Coins", "40", "Battle_Level", "1", "Battle_Round", "1",
			"SinglePlayer", "1", "Difficulty", "1", "Tutorial", "1", "Ant_2", "1" };
		all.AddRange(keys);
		return new Play(all.ToArray()).Set("Battle_Result", result).Set("Player_Team", "blue").Set("LastLevelPlayed", "lvl01_picnic_rush");
	}

	public static NewMenuController Menu { get { return NewMenuController.Instance; } }
}
