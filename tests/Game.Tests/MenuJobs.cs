/*
 * Drives the main menu through scripted clicks and waits on a Play, then checks the menu state
 * string, which panels are active and the preference keys each step writes. Each test builds a new
 * Play, mostly through ToMainMenu. Do runs its commands in order and returns the same Play, so
 * steps chain. Assertions read the static Play.Menu and PlayerPrefs after each batch of commands.
 */
using UnityEngine;
using Xunit;

public class MenuJobs
{
	[Fact]
	public void BootReachesTheMainMenuWithTheFirstRunKeys()
	{
		// The title's touch notice fades back in.
		var play = new Play().Do("wait 12");
		Assert.Equal(1f, Play.Menu.touchNotice.GetComponent<UISprite>().color.a);
		play.Do("click TitleButton", "wait 4");
		Assert.Equal("MAIN", Play.Menu.MenuState);
		Assert.True(Play.Menu.mainMenu.activeInHierarchy);
		// A fresh start writes these keys: 25 crystals, no coins and DoTutorial set to 1.
		Assert.Equal(25, PlayerPrefs.GetInt("Player_Crystals"));
		Assert.Equal(0, PlayerPrefs.GetInt("Player_Coins"));
		Assert.Equal(1, PlayerPrefs.GetInt("DoTutorial"));
	}

	[Fact]
	public void CampaignDifficultyTeamAndLevelReachTheSquadScreen()
	{
		var play = new Play().ToMainMenu().Do("click CampaignButton", "wait 3", "click EasyButton", "wait 3",
			"click BlueTeamButton", "wait 4");
		Assert.Equal(1, PlayerPrefs.GetInt("Difficulty"));
		Assert.Equal("blue", PlayerPrefs.GetString("Player_Team"));
		// Only the first level's target is active in round 1, so clicking the second one finds
		// nothing and the runner logs that instead of clicking.
		play.Do("click Target 2 Blue");
		Assert.Contains(play.log, l => l.StartsWith("No active object \"Target 2 Blue\""));
		play.Do("click Target 1 Blue", "click Play 1", "wait 3");
		Assert.Equal("lvl01_picnic_rush", Play.Menu.levelToLoad);
		Assert.Equal(1, PlayerPrefs.GetInt("Battle_Round"));
		Assert.Equal(1, PlayerPrefs.GetInt("Battle_Level"));
		Assert.Equal("CHARACTER", Play.Menu.MenuState);
		Assert.True(Play.Menu.characterMenu.activeInHierarchy);
		Assert.False(Play.Menu.LevelMenu.activeInHierarchy);
		// The squad screen's own shop button opens the shop.
		play.Do("click CharacterShopButton", "wait 3");
		Assert.Equal("SHOP", Play.Menu.MenuState);
		Assert.True(Play.Menu.ShopMenu.activeInHierarchy);
	}

	[Fact]
	public void BackButtonsStepBack()
	{
		var play = new Play().ToMainMenu().Do("click CampaignButton", "wait 3", "click EasyButton", "wait 3", "click TeamBack", "wait 3");
		Assert.Equal("DIFFICULTY", Play.Menu.MenuState);
		play.Do("click DifficultyBack", "wait 3");
		Assert.Equal("MAIN", Play.Menu.MenuState);
	}

	[Fact]
	public void TheStarGateRefusesNormWithoutStarsAndOpensItAt34()
	{
		new Play().ToMainMenu().Do("click CampaignButton", "wait 3", "click NormButton", "wait 3");
		Assert.Equal("DIFFICULTY", Play.Menu.MenuState);
		// With no stars the refused pick never writes Difficulty at all, so HasKey is checked
		// rather than a read that would give 0.
		Assert.False(PlayerPrefs.HasKey("Difficulty"));

		var keys = new System.Collections.Generic.List<string>();
		// Twelve easy levels at 3 stars each give 36 stars; the name and value pairs are handed to
		// the new Play.
		for (int i = 1; i <= 12; i++) { keys.Add("Level_" + i + "_EASY"); keys.Add("3"); }
		new Play(keys.ToArray()).ToMainMenu().Do("click CampaignButton", "wait 3", "click NormButton", "wait 3");
		Assert.Equal(2, PlayerPrefs.GetInt("Difficulty"));
		Assert.Equal("NORM", Play.Menu.difficulty);
	}

	[Fact]
	public void TwoPlayerWithoutAWinShowsItsPopUp()
	{
		new Play().ToMainMenu().Do("click TwoPlayerButton", "wait 1");
		Assert.True(Play.Menu.twoPlayersPopUp.activeInHierarchy);
		Assert.Equal("MAIN", Play.Menu.MenuState);
		Assert.NotEqual(2, PlayerPrefs.GetInt("SinglePlayer"));
	}
}
