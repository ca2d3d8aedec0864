/*
 * Covers the squad and item screens reached through ToSquad and ToItems, and the end-of-battle
 * screen reached through AfterBattle with seeded result keys. Assertions read PlayerPrefs keys
 * with a numbered suffix, the CharacterMenu and ItemMenu components fetched fresh from Play.Menu,
 * and the EndMenu's visible panels. Where a test keeps one Play, later checks build on the
 * crystals and coins the earlier steps left.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SquadAndResults
{
	static CharacterMenu Squad { get { return Play.Menu.characterMenu.GetComponent<CharacterMenu>(); } }
	static ItemMenu Items { get { return Squad.ItemMenu.GetComponent<ItemMenu>(); } }
	/// <summary>
	/// Reads prefix0 up to prefix(count-1); Keys("Ant_", 5) gives Ant_0 to Ant_4 in order.
	/// </summary>
	static int[] Keys(string prefix, int count) { return Enumerable.Range(0, count).Select(i => PlayerPrefs.GetInt(prefix + i)).ToArray(); }

	[Fact]
	public void ASquadOfFiveIsSavedAsAnt0To4()
	{
		// CQC is unlocked and put in slot 0 and Assault fills the other four; slot 1 is then
		// cleared and refilled, so only slot 0 holds class 1.
		new Play().ToSquad().Do("click Blue CQC", "wait 0.1", "click UpButton", "click UnlockYesButton", "wait 1", "click AddButton",
			"click Blue Assault", "wait 0.1", "click AddButton", "click AddButton", "click AddButton", "click AddButton",
			"click BlueClearSlot1", "click AddButton", "click FinishButton", "wait 3");
		Assert.Equal(new[] { 1, 0, 0, 0, 0 }, Keys("Ant_", 5));
		Assert.Equal(new[] { 1, 0, 0, 0, 0 }, Keys("Roster_Ant_", 5));
		Assert.Equal("ITEMS", Play.Menu.MenuState);
	}

	[Fact]
	public void AnUnlockTakesItsCrystalsAndOneTheyDoNotCoverIsRefused()
	{
		var play = new Play().ToSquad().Do("click Blue CQC", "wait 0.1", "click UpButton", "click UnlockYesButton", "wait 0.2");
		// 25 − 10 shows the CQC unlock costs 15 crystals, and its _LK key drops to 0.
		Assert.Equal(10, PlayerPrefs.GetInt("Player_Crystals"));
		Assert.Equal(0, PlayerPrefs.GetInt("CQC_1_LK"));
		Assert.False(Squad.isClassLocked[1]);
		// With 10 crystals left, the Grenadier unlock is refused before any confirm opens, and
		// nothing is taken.
		play.Do("click UnlockPanelOkButton", "click Blue Grenadier", "wait 0.1", "click UpButton", "wait 0.1");
		Assert.True(Squad.upgradeNoCrystals.activeSelf);
		Assert.False(Squad.unlockConfirm.activeSelf);
		Assert.Equal(10, PlayerPrefs.GetInt("Player_Crystals"));
		Assert.True(Squad.isClassLocked[2]);
	}

	[Fact]
	public void AnUpgradePaysCoinsFirstAndNothingWhenNeitherPriceIsCovered()
	{
		var play = new Play("PlayerLoadedOnce", "13", "Player_Coins", "50", "Player_Crystals", "5", "Level_1_EASY", "5").ToSquad()
			.Do("click UpButton", "click UpgradeYesButton", "wait 0.1");
		// 50 coins pay for level 2 in full, so coins go from 50 to 0 and the 5 crystals are
		// untouched.
		Assert.Equal(2, PlayerPrefs.GetInt("Assault_0_LV"));
		Assert.Equal(0, PlayerPrefs.GetInt("Player_Coins"));
		Assert.Equal(5, PlayerPrefs.GetInt("Player_Crystals"));
		// The confirm asked for the CQC stays open while the Assault's next level, too dear, is asked for.
		play.Do("click Blue CQC", "wait 0.1", "click UpButton", "click Blue Assault", "wait 0.1", "click UpButton",
			"click UpgradeYesButton", "wait 0.1");
		// With 0 coins and 5 crystals neither price is met: the level stays at 2 and no crystals
		// go.
		Assert.Equal(2, PlayerPrefs.GetInt("Assault_0_LV"));
		Assert.Equal(5, PlayerPrefs.GetInt("Player_Crystals"));
	}

	[Fact]
	public void ItemsArePickedAndTheLevelIsLaunched()
	{
		new Play().ToItems().Do("click ItemAddButton", "click Item Mechanic", "wait 0.1", "click ItemAddButton",
			"click Item Dummy", "wait 0.1", "click ItemAddButton", "click LaunchButton", "wait 6");
		// The first add fills slot 0 with item 0, Mechanic and Dummy follow as 1 and 2, and the
		// three unfilled slots read -1.
		Assert.Equal(new[] { 0, 1, 2, -1, -1, -1 }, Keys("Item_", 6));
		Assert.Equal("TutorialScene", Application.loadedLevelName);
		Assert.Equal("lvl01_picnic_rush", PlayerPrefs.GetString("LastLevelPlayed"));

		new Play("Tutorial", "1").ToItems().Do("click LaunchButton", "wait 6");
		Assert.Equal("lvl01_picnic_rush", Application.loadedLevelName);
	}

	[Fact]
	public void TheRedArmyIsShownItsOwnMedicDialog()
	{
		new Play().ToItems("Red");
		Assert.True(Items.redMedicInfoDialogue.activeSelf);
		Assert.False(Items.blueMedicInfoDialogue.activeSelf);
	}

	[Fact]
	public void AnItemUnlocksForCrystals()
	{
		new Play().ToItems().Do("click Item Barbwire", "wait 0.1", "click ItemUpButton", "click ItemUnlockYesButton", "wait 0.2");
		// Barbwire costs 10 crystals (25 to 15), and item 3 is no longer locked.
		Assert.Equal(15, PlayerPrefs.GetInt("Player_Crystals"));
		Assert.Equal(0, PlayerPrefs.GetInt("Barbwire_3_LK"));
		Assert.False(Items.isItemLocked[3]);
	}

	[Fact]
	public void TheSavedItemRosterLoadsOnlyTheSlotsItHolds()
	{
		AfterBattle("LOST", "Roster_Item_0", "1", "Roster_Item_1", "2", "Roster_Item_2", "-1", "Roster_Item_3", "-1",
			"Roster_Item_4", "-1", "Roster_Item_5", "-1").Do("wait 11", "click ContinueButton", "wait 3",
			"click Target 1 Blue", "click Play 1", "wait 3", "click FinishButton", "wait 3");
		// Two slots are filled from the roster, so the selection points at slot 2, the first free
		// one.
		Assert.Equal(new[] { 1, 2, -1, -1, -1, -1 }, Items.itemSlot);
		Assert.Equal(2, Items.currentSelection);
	}

	static Play AfterBattle(string result, params string[] keys) { return Play.AfterBattle(result, keys); }

	[Fact]
	public void AWonBattleAddsCoinsKeepsTheBestStarsAndOpensTheNextLevel()
	{
		var play = AfterBattle("WON", "Battle_Stars", "2", "Battle_Coins", "120", "Level_1_EASY", "3", "Level_state_1_EASY", "3",
			"Level_state_2_EASY", "-1", "Dead_blue_2", "1", "Item_Gained_0", "4").Do("wait 11");
		var end = Play.Menu.EndMenu.GetComponent<EndMenu>();
		Assert.True(end.gameObject.activeSelf);
		Assert.Equal(160, PlayerPrefs.GetInt("Player_Coins"));
		// 2 stars do not beat the stored 3, so the best stays at 3 and no new record shows.
		Assert.Equal(3, PlayerPrefs.GetInt("Level_1_EASY"));
		Assert.False(end.newRecord.activeSelf);
		Assert.True(end.blueButtons[2].transform.FindChild("Background_grey").gameObject.activeSelf);
		Assert.True(end.itemSlots[0].icons[4].activeSelf);
		Assert.False(PlayerPrefs.HasKey("Dead_blue_2") || PlayerPrefs.HasKey("Battle_Coins") || PlayerPrefs.HasKey("Item_Gained_0"));
		play.Do("click ContinueButton", "wait 3");
		Assert.True(Play.Menu.LevelMenu.activeSelf);
		// Continue after a win moves to round 2, whose target is now active, unlike on a fresh
		// start.
		Assert.Equal(2, PlayerPrefs.GetInt("Battle_Round"));
		Assert.True(GameObject.Find("Target 2 Blue") != null);
	}

	[Fact]
	public void AFifthWinInARowOnNormGetsTheNormAchievement()
	{
		GameCenterExample.instance.achievements.Clear();
		// 4 wins in a row plus this one make 5, and Difficulty 2 is NORM, so only the norm
		// achievement is given.
		AfterBattle("WON", "Battle_Stars", "1", "WinInARow", "4", "Difficulty", "2").Do("wait 5");
		Assert.True(GameCenterExample.instance.achievements.ContainsKey("ach_normRow"));
		Assert.False(GameCenterExample.instance.achievements.ContainsKey("ach_easyRow"));
	}

	[Fact]
	public void ALostBattleShowsTheDefeatAndKeepsTheRound()
	{
		AfterBattle("LOST", "Battle_Stars", "0", "WinInARow", "3").Do("wait 11");
		var end = Play.Menu.EndMenu.GetComponent<EndMenu>();
		Assert.True(end.loseStats.activeSelf);
		Assert.False(end.winStats.activeSelf);
		// A loss leaves the round at 1 and resets the 3-win streak to 0.
		Assert.Equal(1, PlayerPrefs.GetInt("Battle_Round"));
		Assert.Equal(0, PlayerPrefs.GetInt("WinInARow"));
		Assert.Equal("red", PlayerPrefs.GetString("Level_1_Result"));
	}

	[Fact]
	public void AThreeStarWinSaysAwesomeEverySecondWinAsksForARatingAndRetryLoadsTheLevelAgain()
	{
		var play = AfterBattle("WON", "Battle_Stars", "3", "Rate", "1").Do("wait 11");
		var end = Play.Menu.EndMenu.GetComponent<EndMenu>();
		Assert.True(end.awesomeJob.activeSelf);
		Assert.False(end.greatJob.activeSelf);
		play.Do("click ContinueButton", "wait 2");
		// With Rate set, continue shows the rating pop-up ahead of the level map; Later then opens
		// the map.
		Assert.True(Play.Menu.rateMePopup.activeSelf);
		Assert.False(Play.Menu.LevelMenu.activeSelf);
		play.Do("click RateLaterButton", "wait 2");
		Assert.True(Play.Menu.LevelMenu.activeSelf);

		AfterBattle("LOST").Do("wait 11", "click RetryButton", "wait 1");
		Assert.Equal("lvl01_picnic_rush", Application.loadedLevelName);
	}
}
