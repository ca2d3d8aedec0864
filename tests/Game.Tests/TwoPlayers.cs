using System.Linq;
using UnityEngine;
using Xunit;

public class TwoPlayers
{
	static GamePlay Game { get { return GameObject.Find("Game_Play").GetComponent<GamePlay>(); } }

	/// <summary>The menu's two-player route to level 1, blue then red picking five Assault ants (at antLevel)
	/// and a medic: the battle, waiting for both halves' taps to start.</summary>
	static Play ToMatch(int antLevel)
	{
		var play = new Play("NumberOfWins", "1", "Tutorial", "1", "Level_state_1_EASY", "3").ToMainMenu()
			.Do("click TwoPlayerButton", "wait 4", "click Target 1 Blue", "click Play 1", "wait 3");
		PlayerPrefs.SetInt("Assault_0_LV", antLevel);
		var squad = new[] { "click AddButton", "click AddButton", "click AddButton", "click AddButton", "click AddButton", "click FinishButton",
			"wait 3", "click ItemAddButton", "click LaunchButton", "wait 4" };
		return play.Do(squad).Do(squad).Do("wait 6");
	}

	/// <summary>A tap where a player's camera shows a world point (on that player's half).</summary>
	static Play Tap(Play play, PlayerController pc, Vector3 world)
	{
		var p = pc.camera.WorldToScreenPoint(world);
		return play.Do("tap " + ((int)p.x) + " " + ((int)p.y));
	}

	[Fact]
	public void BothHalvesStartTheMatchWithEachHudOnItsHalfAndEachPlayerOrdersItsOwnAnt()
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

		var blue = Play.Ant("blue_Assault(Clone)_3");
		var red = Play.Ant("red_Assault(Clone)_3");
		Vector3 blueTo = new Vector3(-16, 0, 4), redTo = new Vector3(16, 0, -4);
		Tap(Tap(play.Do("tap " + blue.name), gp.player, blueTo).Do("tap " + red.name), gp.secondPlayer, redTo).Do("wait 5");
		Assert.Same(blue, gp.player.myAnt);
		Assert.Same(red, gp.secondPlayer.myAnt);
		Assert.True(Vector3.Distance(blue.transform.position, blueTo) < 1.5f);
		Assert.True(Vector3.Distance(red.transform.position, redTo) < 1.5f);
	}

	[Fact]
	public void AWipedOutSideEndsTheMatchAndTheMenuShowsTheLevelMap()
	{
		var play = ToMatch(10).Do("tap 300 300", "tap 800 300", "wait 2", "tap TeamButton", "wait 0.5");
		var gp = Game;
		// Player 1's squad attacks each red ant in turn, tapped where player 1's camera shows it (not while
		// a kill camera has the rig off).
		for (int round = 0; round < 30 && gp.team2Ants.Any(a => a.GetComponent<AntController>().health > 0); round++)
			(gp.player.gameObject.activeSelf ? Tap(play, gp.player, gp.team2Ants.First(a => a.GetComponent<AntController>().health > 0).transform.position) : play).Do("wait 4");
		for (int i = 0; i < 8 && !gp.gameEnded; i++) play.Do("wait 5");
		Assert.True(gp.gameEnded);
		play.Do("wait 15");
		Assert.Equal("NewMenu", Application.loadedLevelName);
		Assert.Equal("WON", Play.Menu.results);
		Assert.Equal(2, PlayerPrefs.GetInt("Level_state_1_2Players"));
		Assert.True(Play.Menu.LevelMenu.activeSelf);
	}
}
