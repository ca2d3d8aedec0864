/*
 * Plays whole sessions through Play to check two things: reaching round 19 after a battle leads to
 * the team's ending movie, and PersistentData keeps characters, gold and profiles in the
 * PlayerData string. Each restart hands the saved string back through Set, so any check after a
 * restart reads only what was actually saved.
 */
using UnityEngine;
using Xunit;

public class EndingsAndPersistentData
{
	[Fact]
	public void TheBlueWinAndTheRedLossAtRound19PlayTheirEndings()
	{
		// A win at round 18 raises Battle_Round to 19, and that picks the blue ending; after its
		// movie, play returns to NewMenu.
		var play = Play.AfterBattle("WON", "Battle_Stars", "1", "Battle_Round", "18").Do("wait 11", "click ContinueButton", "wait 1");
		Assert.Contains("-- scene Ending_Blue loaded", play.log);
		Assert.Contains(play.log, l => l.StartsWith("[Movie] playing Ending_Blue.mp4"));
		Assert.Equal("NewMenu", Application.loadedLevelName);
		Assert.Equal(19, PlayerPrefs.GetInt("Battle_Round"));

		// A red player's loss at round 18 takes the round to 19 too: the red ending plays.
		play = Play.AfterBattle("LOST", "Battle_Round", "18").Set("Player_Team", "red").Do("wait 11", "click ContinueButton", "wait 1");
		Assert.Contains("-- scene Ending_Red_lose loaded", play.log);
	}

	/// <summary>
	/// PersistentData.Stats is read fresh on every use, so after a restart or a profile change this
	/// gives the current profile's stats, not an older object.
	/// </summary>
	static PersistentData.PlayerStats Stats { get { return PersistentData.Stats; } }

	[Fact]
	public void ACharacterBoughtWithPurchasedCoinsIsStillThereAfterANewStart()
	{
		new Play().Do("wait 0.1");
		Assert.Equal(2, PersistentData.GetCharacterCount("Assault"));
		PersistentData.PurchaseCoins(100);
		Assert.True(PersistentData.BuyCharacter("Scout", 80));
		var saved = PlayerPrefs.GetString("PlayerData");
		// The restart gets only the saved string: 100 bought minus 80 for the Scout leaves 20
		// gold, and the Scout and both Assault characters must come back from it.
		new Play().Set("PlayerData", saved).Do("wait 5");
		Assert.Equal("NewMenu", Application.loadedLevelName);
		Assert.Equal(1, PersistentData.GetCharacterCount("Scout"));
		Assert.Equal(2, PersistentData.GetCharacterCount("Assault"));
		Assert.Equal(20, Stats.currentGold);
	}

	[Fact]
	public void APurchaseTheGoldDoesNotCoverIsRefusedAndChangesNothing()
	{
		new Play().Do("wait 0.1");
		PersistentData.PurchaseCoins(50);
		var saved = PlayerPrefs.GetString("PlayerData");
		// With 50 gold, both prices of 60 are refused; the counts, the gold and the saved string
		// all stay as they were, so a refused buy writes nothing.
		Assert.False(PersistentData.BuyCharacter("Scout", 60));
		Assert.False(PersistentData.BuyItemSlot("mag", 60));
		Assert.Equal(0, PersistentData.GetCharacterCount("Scout"));
		Assert.Equal(1, PersistentData.GetItemSlotCount("mag"));
		Assert.Equal(50, Stats.currentGold);
		Assert.Equal(saved, PlayerPrefs.GetString("PlayerData"));
	}

	[Fact]
	public void ProfilesAreCreatedPickedKeptAndClearedWithTheirEvents()
	{
		int updated = 0, cleared = 0;
		PersistentData.DataUpdatedDelegate onUpdate = () => updated++;
		PersistentData.DataCleardedDelegate onClear = () => cleared++;
		PersistentData.DataUpdatedEvent += onUpdate;
		PersistentData.DataClearedEvent += onClear;
		try
		{
			new Play().Do("wait 0.1");
			PersistentData.CreateProfile("Ann");
			PersistentData.CreateProfile("Bob");
			PersistentData.PickProfile(1);
			PersistentData.PurchaseCoins(30);
			Assert.Equal(1, updated);
			var saved = PlayerPrefs.GetString("PlayerData");
			// The restart shows that the picked index (Bob) and Bob's 30 gold are part of the
			// saved string.
			new Play().Set("PlayerData", saved).Do("wait 0.1");
			Assert.Equal("Bob", PersistentData.GetCurrentProfileName());
			Assert.Equal(30, Stats.currentGold);
			Assert.Equal(2, PersistentData.ProfileHolder.profiles.Count);

			// ClearData raises DataClearedEvent once and DataUpdatedEvent once more (1 to 2). It
			// then leaves one New Account profile with 0 gold and the two starting Assault
			// characters, and that state is already saved in PlayerData.
			PersistentData.ClearData();
			Assert.Equal(1, cleared);
			Assert.Equal(2, updated);
			Assert.Single(PersistentData.ProfileHolder.profiles);
			Assert.Equal("New Account", PersistentData.GetCurrentProfileName());
			Assert.Equal(0, Stats.currentGold);
			Assert.Equal(2, PersistentData.GetCharacterCount("Assault"));
			Assert.Contains("New Account", PlayerPrefs.GetString("PlayerData"));
		}
		finally
		{
			// The events are static, so handlers left subscribed would keep counting in later
			// tests.
			PersistentData.DataUpdatedEvent -= onUpdate;
			PersistentData.DataClearedEvent -= onClear;
		}
	}

	[Fact]
	public void WithNoListenerALevelUpAPickAndAClearStillSave()
	{
		new Play().Do("wait 0.1");
		PersistentData.LevelUp();
		Assert.Contains("<currentPlayerLevel>1<", PlayerPrefs.GetString("PlayerData"));
		PersistentData.CreateProfile("Ann");
		PersistentData.CreateProfile("Bob");
		PersistentData.PickProfile(1);
		Assert.Contains("<lastPickedProfile>1<", PlayerPrefs.GetString("PlayerData"));
		PersistentData.ClearData();
		Assert.Equal("New Account", PersistentData.GetCurrentProfileName());
	}

	[Fact]
	public void CreatedAndDeletedProfilesLeaveTheCurrentProfileAndItsStats()
	{
		new Play().Do("wait 0.1");
		PersistentData.CreateProfile("Ann");
		PersistentData.PurchaseCoins(30);
		PersistentData.CreateProfile("Bob");
		Assert.Equal(30, Stats.currentGold);
		PersistentData.PickProfile(1);
		PersistentData.PurchaseCoins(5);
		PersistentData.CreateProfile("Cid");
		Assert.Equal(5, Stats.currentGold);

		// Trace: Ann got 30 gold and Bob (picked, index 1) got 5. Deleting index 0 removes Ann, so
		// Bob moves to index 0 and stays current with 5 gold. Deleting index 0 again removes the
		// current Bob, which leaves Cid, with 0 gold.
		PersistentData.DeleteAccount(0);
		Assert.Equal("Bob", PersistentData.GetCurrentProfileName());
		Assert.Equal(5, Stats.currentGold);
		PersistentData.DeleteAccount(0);
		Assert.Equal("Cid", PersistentData.GetCurrentProfileName());
		Assert.Equal(0, Stats.currentGold);
		var saved = PlayerPrefs.GetString("PlayerData");
		new Play().Set("PlayerData", saved).Do("wait 0.1");
		Assert.Equal("Cid", PersistentData.GetCurrentProfileName());
		Assert.Single(PersistentData.ProfileHolder.profiles);
	}
}
