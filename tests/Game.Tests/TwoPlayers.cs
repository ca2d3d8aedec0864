using System.Linq;
using UnityEngine;
using Xunit;

public class TwoPlayers
{
	static GamePlay Game { get { return GameObject.Find("Game_Play").GetComponent<GamePlay>(); } }

	/// <summary>The menu's two-player route to level 1: each side a squad of five and a medic (blue Assault ants
	/// at antLevel, red the squad's clicks), up to the battle's tap to start.</summary>
	static Play ToMatch(int antLevel, params string[] redSquad)
	{
		var play = new Play("NumberOfWins", "1", "Tutorial", "1", "Level_state_1_EASY", "3").ToMainMenu()
			.Do("click TwoPlayerButton", "wait 4", "click Target 1 Blue", "click Play 1", "wait 3");
		PlayerPrefs.SetInt("Assault_0_LV", antLevel);
		var squad = new[] { "click AddButton", "click AddButton", "click AddButton", "click AddButton", "click AddButton", "click FinishButton",
			"wait 3", "click ItemAddButton", "click LaunchButton", "wait 4" };
		return play.Do(squad).Do(redSquad).Do(squad).Do("wait 6");
	}

	/// <summary>A tap where a player's camera shows a world point (on that player's half).</summary>
	static Play Tap(Play play, PlayerController pc, Vector3 world)
	{
		var p = pc.camera.WorldToScreenPoint(world);
		return play.Do("tap " + ((int)p.x) + " " + ((int)p.y));
	}

	[Fact]
	public void BothHalvesTappedStartTheMatchWithTheAIOffAndEachPlayersHudOnItsHalf()
	{
		var play = ToMatch(1).Do("tap 300 300", "wait 1");
		var gp = Game;
		Assert.False(GamePlay.started);
		play.Do("tap 800 300", "wait 2");
		Assert.True(GamePlay.started);
		Assert.False(gp.aiPlayer.gameObject.activeSelf);
		Assert.Equal(new[] { gp.player, gp.secondPlayer }, gp.players);
		foreach (var pc in gp.players)
		{
			Assert.True(pc.theHud.activeSelf);
			foreach (var b in pc.unitButtons.Concat(new[] { pc.lockButton, pc.teamButton, pc.pauseButton }))
			{
				var at = pc.guiCam.WorldToScreenPoint(b.transform.position);
				Assert.InRange(at.x, pc.teamNumber == 1 ? 0 : 568, pc.teamNumber == 1 ? 568 : 1136);
				Assert.InRange(at.y, 0, 640);
			}
		}
	}
}
