/*
 * Plays the tutorial scene end to end, the kill camera that slows time after a kill, and the older
 * menu scene loaded directly by name. Play's Do and TapAt chain, so a test alternates taps on
 * named objects or world points with waits. It then checks the Tutorial component's step,
 * PlayerPrefs and the loaded level. InOldMenu seeds keys and loads "Menu" itself, and OldMenu
 * reads the MainMenuController from that scene fresh each time.
 */
using UnityEngine;
using Xunit;

public class TutorialAndKillCam
{
	static Tutorial Guide { get { return GameObject.Find("Tutorial").GetComponent<Tutorial>(); } }

	static bool KillCamOn { get { return Object.FindObjectOfType(typeof(KillCamera)) != null; } }

	[Fact]
	public void TheTutorialRunsFromItsFirstStepToTheFirstLevel()
	{
		var play = new Play().ToBattle();
		Assert.Equal("TutorialScene", Application.loadedLevelName);
		play.Do("tap blue_Assault(Clone)_3", "wait 1").TapAt(new Vector3(-3.7f, 0, 7.6f)).Do("wait 9")
			.TapAt(new Vector3(-3.1f, 0, 4.2f)).Do("wait 6", "click DialogButton", "wait 1");
		Assert.Equal(Tutorial.StepWiseText.kStep2, Guide.currentStepText);
		play.Do("tap LockButton", "wait 1");
		// The led ant ends out of range of the team attack's enemy: that lesson waits for the leader to walk up to it.
		foreach (var to in new[] { new Vector3(-8.3f, 0, 5.9f), new Vector3(1.9f, 0, 9.7f), new Vector3(-7.7f, 0, 2.8f), new Vector3(2.7f, 0, 5.9f), new Vector3(-6.4f, 0, 0.8f) })
			play.TapAt(to).Do("wait 4");
		play.Do("click DialogButton", "wait 1");
		var fallen = Guide.currentAnt;
		Assert.Equal(AntController.State.dead, fallen.currentState);
		// The item on button 0 is used on the fallen ant; 24 s later it is alive again and the
		// guide is at step 4.
		play.Do("tap ItemButton0", "wait 1", "tap " + fallen.name, "wait 24");
		Assert.True(fallen.health > 0);
		Assert.Equal(Tutorial.StepWiseText.kStep4, Guide.currentStepText);
		// The hint's fade ends once an ant is selected.
		play.Do("tap blue_Assault(Clone)_1", "wait 1");
		// Alpha is taken once an ant is selected; the same value after the later waits shows the
		// fade no longer runs.
		float alpha = Guide.interactiveLabel.color.a;
		play.Do("wait 0.5", "tap red_Assault(Clone)_1", "wait 36");
		Assert.Equal(alpha, Guide.interactiveLabel.color.a);
		Assert.Equal(Tutorial.StepWiseText.kStep5, Guide.currentStepText);
		play.Do("tap TeamButton", "wait 1", "tap red_Assault(Clone)_2", "wait 24", "click DialogButton", "wait 4");
		Assert.Equal("lvl01_picnic_rush", Application.loadedLevelName);
		// The tutorial's end stores Tutorial as 1, the key the kill camera test seeds to go
		// straight to the level.
		Assert.Equal(1, PlayerPrefs.GetInt("Tutorial"));
	}

	[Fact]
	public void AKillShowsTheKillCameraThatEndsWithTimeRestoredAndItsMenuButtonOpensTheOldMenu()
	{
		var play = new Play("Tutorial", "1").ToBattle(10).TapAt(Vector3.zero).Do("wait 2", "tap TeamButton", "wait 0.5", "tap red_Assault(Clone)_1");
		var rig = GameObject.Find("Player_Camera");
		// Polls up to 120 half-second waits, 60 s in all, for the kill camera to appear.
		for (int i = 0; i < 120 && !KillCamOn; i++) play.Do("wait 0.5");
		play.Do("wait 0.1");
		Assert.Equal(0.1f, Time.timeScale);
		Assert.False(rig.activeSelf);
		Assert.Contains(GUI.buttons, b => b.Key == "menu");
		play.Do("wait 6");
		Assert.False(KillCamOn);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(rig.activeSelf);
		for (int i = 0; i < 120 && !KillCamOn; i++) play.Do("wait 0.5");
		play.Do("wait 0.1", "tap 568 32", "wait 1");
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.Equal(1f, Time.timeScale);
	}

	static MainMenuController OldMenu { get { return GameObject.Find("MenuController").GetComponent<MainMenuController>(); } }

	/// <summary>A start whose code opens the old menu, as the kill camera's "menu" button does.</summary>
	static Play InOldMenu(params string[] keys)
	{
		// Seeds keys through the new Play, then loads Menu by name and waits 1 s for it to start.
		var play = new Play(keys);
		Application.LoadLevel("Menu");
		return play.Do("wait 1");
	}

	[Fact]
	public void InTheOldMenuAPickedLevelLoadsWithTheSquadSaved()
	{
		var play = InOldMenu("lvl03_sidewalk_star_1", "1", "lvl03_sidewalk_star_2", "1");
		var pin = GameObject.Find("Level_sidewalk").transform;
		Assert.True(pin.Find("Star2").gameObject.activeSelf);
		Assert.False(pin.Find("Star3").gameObject.activeSelf);
		play.Do("tap Level_sidewalk", "wait 0.5");
		Assert.Equal("lvl03_sidewalk", OldMenu.levelToLoad);
		play.Do("click PlayButton", "wait 1");
		Assert.Equal("lvl03_sidewalk", Application.loadedLevelName);
		Assert.Equal(2, PlayerPrefs.GetInt("Ant_2"));
		Assert.Equal("blue", PlayerPrefs.GetString("Player_Team"));
	}

	[Fact]
	public void BuyingAnItemInTheOldMenuTakesItsPriceAndRaisesItsCount()
	{
		var play = InOldMenu("PlayerLoadedOnce", "13", "Player_Coins", "350", "Player_Stars", "9");
		play.Do("click BuyMedic", "click BuyMedic");
		// Two buys take 300 of the 350 coins, 150 each, leaving 50; the third is refused since 50
		// is below 150.
		Assert.Equal(3, OldMenu.medic);
		Assert.Equal(50, OldMenu.coins);
		play.Do("click BuyMedic");
		Assert.Equal(3, OldMenu.medic);
		Assert.Equal(50, OldMenu.coins);
		Assert.Null(GameObject.Find("BuyMag"));
	}

	[Fact]
	public void TheSidePanelSlidesOutAndBackIn()
	{
		var play = InOldMenu().Do("click SlideOutButton", "wait 2");
		var x = GameObject.Find("SidePanel").transform.localPosition.x;
		// Two seconds in, the panel is still between its in and out positions; after 32 s more it
		// rests at xOut.
		Assert.True(x < OldMenu.xIn && x > OldMenu.xOut);
		play.Do("wait 32");
		Assert.Equal(OldMenu.xOut, GameObject.Find("SidePanel").transform.localPosition.x);
		play.Do("click SlideInButton", "wait 2");
		x = GameObject.Find("SidePanel").transform.localPosition.x;
		Assert.True(x < OldMenu.xIn && x > OldMenu.xOut);
	}

	[Fact]
	public void ATempMenuLevelButtonLoadsItsLevel()
	{
		// Where `show` lists its buttons "split screen", "single" and "lvl02_muddy_tracks".
		var play = InOldMenu().Do("tap 397 480");
		// The split screen button writes 2, then the single button writes 1 before the level
		// button loads the level.
		Assert.Equal(2, PlayerPrefs.GetInt("SinglePlayer"));
		play.Do("tap 397 544", "tap 681 544", "wait 1");
		Assert.Equal(1, PlayerPrefs.GetInt("SinglePlayer"));
		Assert.Equal("lvl02_muddy_tracks", Application.loadedLevelName);
	}
}
