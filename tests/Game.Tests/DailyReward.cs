using System;
using UnityEngine;
using Xunit;

/// <summary>M14: the daily reward, online through the time server's replacement, and offline.</summary>
public class DailyReward
{
	static GameObject Daily { get { return Play.Menu.dailyMenu; } }

	[Fact]
	public void OnlineFirstVisitTakesTodayFromTheTimeServerShowsTheScreenAndPays500Once()
	{
		using (new Online())
		{
			var p = new Play().ToMainMenu();
			Assert.True((DateTime.Parse(PlayerPrefs.GetString("Date")) - DateTime.Now).Duration() < TimeSpan.FromMinutes(1));
			Assert.True(Daily.activeInHierarchy);
			p.Do("click CollectButton", "click CollectButton", "wait 2.5");
			Assert.Equal(500, PlayerPrefs.GetInt("Player_Coins"));
			Assert.False(Daily.activeSelf);
			Assert.Equal("MAIN", Play.Menu.MenuState);
		}
	}

	[Theory]
	[InlineData(-1, 1500)] // The day after a visit at level 1: the streak's third day.
	[InlineData(0, 0)] // A second visit the same day: the screen closes and pays nothing.
	public void NextVisit(int lastVisit, int paid)
	{
		using (new Online())
		{
			var p = new Play("Reward_Level", "1").Set("Last_Day", DateTime.Now.AddDays(lastVisit).DayOfWeek.ToString()).ToMainMenu();
			p.Do("click CollectButton", "wait 2.5");
			Assert.Equal(paid, PlayerPrefs.GetInt("Player_Coins"));
			Assert.False(Daily.activeSelf);
		}
	}

	[Fact]
	public void OfflineTheMainMenuOpensWithoutTheDailyScreen()
	{
		new Play().ToMainMenu();
		Assert.True(Play.Menu.mainMenu.activeInHierarchy);
		Assert.False(Daily.activeSelf);
	}
}
