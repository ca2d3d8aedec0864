using UnityEngine;
using Xunit;

public class Battle
{
	const string Mine = "blue_Assault(Clone)_3", Enemy = "red_Assault(Clone)_1";

	[Fact]
	public void TapToStartStartsTheMatch()
	{
		var play = new Play("Tutorial", "1").ToBattle();
		Assert.Equal("lvl01_picnic_rush", Application.loadedLevelName);
		Assert.False(GamePlay.started);
		play.Do("tap 568 200", "wait 1");
		Assert.True(GamePlay.started);
		Assert.False(GamePlay.paused);
		Assert.True(GameObject.Find("Game_Play").GetComponent<GamePlay>().player.theHud.activeSelf);
	}

	[Fact]
	public void AnAntSelectedByATapWalksToTheTappedGround()
	{
		var play = new Play("Tutorial", "1").ToBattle().Do("tap 568 200", "wait 2", "tap " + Mine);
		var ant = Play.Ant(Mine);
		Assert.Same(ant, ant.pC.myAnt);
		// Just past the tent, which the tap's ray passes through.
		var to = new Vector3(-19.5f, 0, 6);
		// A move line that cannot play while the ant's voice is busy takes no voice slot.
		ant.chargeSound.Add(new AudioClip { name = "charge", length = 1 });
		ant.moveChance = -1;
		ant.ant_voice.audio.clip = new AudioClip { name = "busy", length = 30 };
		ant.ant_voice.audio.Play();
		play.TapAt(to).Do("wait 5");
		Assert.True(Vector3.Distance(ant.transform.position, to) < 1.5f);
		Assert.Equal(0, ant.gP.totalSounds);
	}

	[Fact]
	public void AComputerAntSetAsideShortOfItsPointByAnotherWalksOnAndArrives()
	{
		// Started half a second later, the red ants walking to their start point cross red 1's as it comes.
		new Play("Tutorial", "1").ToBattle().Do("wait 0.5").StartMatch().Do("wait 15");
		var red = Play.Ant(Enemy);
		Assert.Equal(AntController.State.idle, red.currentState);
		Assert.True(Vector3.Distance(red.transform.position, new Vector3(20, 0, -6)) < 0.5f);
	}

	[Fact]
	public void AnOrderedAttackHurtsTheTargetUntilItFalls()
	{
		// The enemy tapped is one that no other stands in front of as the camera sees them.
		const string target = "red_Assault(Clone)_5";
		var play = new Play("Tutorial", "1").ToBattle(10).StartMatch().Do("wait 2", "tap TeamButton", "wait 0.5", "tap " + target, "wait 1");
		var enemy = Play.Ant(target);
		Assert.Same(enemy, Play.Ant(Mine).myTarget);
		for (int i = 0; i < 60 && enemy.health >= enemy.maxHealth; i++) play.Do("wait 0.5");
		Assert.True(enemy.health < enemy.maxHealth);
		for (int i = 0; i < 60 && enemy.health > 0; i++) play.Do("wait 0.5");
		Assert.True(enemy.health <= 0);
	}

	[Fact]
	public void GunfireStunsOnceItsShotsAddUpAndAStunCancelsTheShotOnItsWay()
	{
		var play = new Play("Tutorial", "1").ToBattle(10);
		var red = Play.Ant("red_Assault(Clone)_5");
		for (int i = 0; i < 14 && red.currentState != AntController.State.stun; i++) red.GunShot(0.01f, 1, null, 1);
		Assert.Equal(AntController.State.stun, red.currentState);

		play.StartMatch().Do("wait 2", "tap TeamButton", "wait 0.5", "tap " + Enemy, "wait 1");
		var ant = Play.Ant(Mine);
		for (int i = 0; i < 60 && ant.currentState != AntController.State.attack; i++) play.Do("wait 0.5");
		for (int i = 0; i < 60 && ant.canFire; i++) play.Do("wait 0");
		Assert.False(ant.canFire);
		int rounds = ant.curAmmoCount;
		ant.GunShot(0, 2, null, 1);
		play.Do("wait 1");
		Assert.Equal(AntController.State.stun, ant.currentState);
		Assert.Equal(rounds, ant.curAmmoCount);
		// It can fire again once it is up.
		Assert.True(ant.canFire);
	}

	[Fact]
	public void TheComputersAntsKeepToTheirKamikazeStockAndTheirRetreatAndTheirPursueLinesEnd()
	{
		var play = new Play("Tutorial", "1").ToBattle();
		var gp = GameObject.Find("Game_Play").GetComponent<GamePlay>();
		var ai = Play.Ant("red_Assault(Clone)_1").aiCon;
		ai.waitMin = ai.waitMax = 1;
		play.StartMatch();

		// No kamikaze without a charge left; one that goes off spends one charge.
		var low = Play.Ant("red_Assault(Clone)_3");
		low.aiCon.useKamaChance = 100;
		low.aiCon.canUsePickUp = false;
		low.aiController.numOfKm = 0;
		low.health = low.maxHealth * 0.2f;
		low.myTarget = Play.Ant(Mine);
		low.GunShot(0.1f, 1, null, 0);
		Assert.False(low.willKama);
		low.aiController.numOfKm = 1;
		low.GunShot(0.1f, 1, null, 0);
		Assert.True(low.willKama);
		low.GunShot(1000, 1, null, 0);
		play.Do("wait 1.5");
		Assert.False(low.gameObject.activeSelf);
		Assert.Equal(0, low.aiController.numOfKm);

		// A pursue line frees its slot when it ends, though the pursuit stops the ant's coroutines.
		var chaser = Play.Ant("red_Assault(Clone)_4");
		chaser.pursueSounds.Add(new AudioClip { name = "pursue", length = 0.5f });
		int lines = gp.totalAiSounds;
		chaser.Attack(Play.Ant(Mine));
		Assert.Equal(lines + 1, gp.totalAiSounds);
		play.Do("wait 1");
		Assert.Equal(lines, gp.totalAiSounds);

		// A retreat is not cut short by the patrol's wait.
		var ant = ai.GetComponent<AntController>();
		for (int i = 0; i < 40 && ant.currentState != AntController.State.idle; i++) play.Do("wait 0.2");
		Assert.Equal(AntController.State.idle, ant.currentState);
		ai.Retreat();
		var to = ant.movePos;
		for (int i = 0; i < 45; i++)
		{
			play.Do("wait 0");
			Assert.Equal(to, ant.movePos);
		}
	}

	[Fact]
	public void OnHardTheComputerShootsMinesAndRushesAtHardRates()
	{
		var play = new Play("Tutorial", "1").ToItems().Do("click ItemAddButton");
		PlayerPrefs.SetInt("Difficulty", 3);
		play.Do("click LaunchButton", "wait 10");
		var ai = Play.Ant("red_Assault(Clone)_1").aiCon;
		Assert.True(ai.shootLmChance >= ai.shootLmChanceHardMin);
		Assert.True(ai.rushChance >= ai.rushChanceHardMin);
	}

	[Fact]
	public void ARedPlayerLooksFromBehindItsCampAtTheEnemyAndAttacksItByATap()
	{
		var play = new Play("Tutorial", "1").ToItems("Red").Do("click ItemAddButton", "click LaunchButton", "wait 10", "tap 568 320", "wait 3");
		float camp = GameObject.Find("Team_1").transform.position.x;
		var enemy = Play.Ant("blue_Assault(Clone)_1");
		Assert.True(Camera.main.transform.position.x > camp && camp > 0 && enemy.transform.position.x < 0);
		play.Do("tap TeamButton", "wait 0.5", "tap blue_Assault(Clone)_1", "wait 1");
		Assert.Equal(2, Play.Ant("red_Assault(Clone)_1").myTarget.team);
	}

	[Fact]
	public void AnIdleAntSeesAndFiresAtAnEnemyTenUnitsAway()
	{
		var play = new Play("Tutorial", "1").ToBattle().Do("tap 568 200", "wait 5", "tap " + Mine);
		var ant = Play.Ant(Mine);
		play.TapAt(new Vector3(8, 0, -6));
		for (int i = 0; i < 40 && ant.myTarget == null; i++) play.Do("wait 0.5");
		Assert.NotNull(ant.myTarget);
		Assert.InRange(Vector3.Distance(ant.transform.position, ant.myTarget.transform.position), 8, 12);
	}

	[Fact]
	public void AHoldOnTheCampsFlagIsCalledOffWhenTheSquadComesBack()
	{
		var play = new Play("Tutorial", "1").ToBattle().Do("tap 568 200", "wait 1");
		foreach (AntController a in Object.FindObjectsOfType(typeof(AntController))) if (a.aiCon != null) a.aiCon.fightChance = 0;
		var flag = GameObject.Find("Flag_1").GetComponent<FlagCap>();
		// Two enemies at the camp's flag while the squad is up the field: they start to take it.
		for (int i = 1; i <= 5; i++) Play.Ant("blue_Assault(Clone)_" + i).transform.position = new Vector3(-12, 0, i * 3 - 9);
		Play.Ant(Enemy).transform.position = flag.transform.position + new Vector3(1, 0, 2);
		Play.Ant("red_Assault(Clone)_2").transform.position = flag.transform.position + new Vector3(1, 0, -2);
		for (int i = 0; i < 10 && !flag.changeGoing; i++) play.Do("wait 0.5");
		Assert.True(flag.changeGoing);
		float held = Time.time;
		// Two of the squad are back before the hold is over: the flag stays theirs (in game time: a fall slows it).
		Play.Ant(Mine).transform.position = flag.transform.position + new Vector3(-1, 0, 1);
		Play.Ant("blue_Assault(Clone)_4").transform.position = flag.transform.position + new Vector3(-1, 0, -1);
		for (int i = 0; i < 80 && Time.time < held + 10.5f; i++) play.Do("wait 0.5");
		Assert.Equal("Blue", flag.curTeam);
	}

	[Fact]
	public void PauseStopsTheAntsAndResumeGoesOn()
	{
		var play = new Play("Tutorial", "1").ToBattle().Do("tap 568 200", "wait 2", "tap " + Mine);
		var ant = Play.Ant(Mine);
		play.TapAt(new Vector3(-10, 0, 0)).Do("wait 1", "tap PauseButton");
		var at = ant.transform.position;
		play.Do("wait 2");
		Assert.True(GamePlay.paused);
		Assert.Equal(at, ant.transform.position);
		play.Do("tap ResumeButton", "wait 1");
		Assert.False(GamePlay.paused);
		Assert.NotEqual(at, ant.transform.position);
	}

	[Fact]
	public void LeavingReturnsToTheMenuWithoutAResult()
	{
		new Play("Tutorial", "1").ToBattle().Do("tap 568 200", "wait 2", "tap PauseButton", "wait 1", "tap LeaveButton", "wait 1",
			"tap LeaveYesButton", "wait 12");
		Assert.Equal("NewMenu", Application.loadedLevelName);
		Assert.Equal("", Play.Menu.results);
		Assert.False(Play.Menu.EndMenu.activeSelf);
	}

	[Fact]
	public void AWipedOutSideEndsTheMatchAndTheMenuShowsItsResult()
	{
		var play = new Play("Tutorial", "1").ToBattle(10).TapAt(Vector3.zero).Do("wait 2", "tap TeamButton", "wait 0.5");
		var gp = GameObject.Find("Game_Play").GetComponent<GamePlay>();
		// Each red ant in turn, as a player would: chasers keep their distance, so nobody ends up inside its target.
		for (int round = 0; round < 15 && !gp.gameEnded; round++)
		{
			var target = GameObject.Find("red_Assault(Clone)_" + (round % 5 + 1));
			play.Do(target == null || target.GetComponent<AntController>().health <= 0 ? "wait 1" : "tap " + target.name, "wait 8");
		}
		Assert.True(gp.gameEnded);
		play.Do("wait 15");
		Assert.Equal("NewMenu", Application.loadedLevelName);
		Assert.Equal("WON", Play.Menu.results);
		var end = Play.Menu.EndMenu.GetComponent<EndMenu>();
		Assert.True(end.gameObject.activeSelf && end.winStats.activeSelf);
		Assert.True(PlayerPrefs.GetInt("Level_1_EASY") > 0);
		Assert.Equal(-1, PlayerPrefs.GetInt("Level_state_2_EASY"));
		Assert.True(PlayerPrefs.GetInt("Player_Coins") > 0);

		// A squad sent into the enemy's defences falls (one left idle may hold out now that mines stay).
		var lost = new Play("Tutorial", "1").ToBattle().StartMatch().Do("wait 2", "tap TeamButton", "wait 0.5", "tap RedDefencePoint0");
		for (int i = 0; i < 24 && Application.loadedLevelName != "NewMenu"; i++) lost.Do("wait 10");
		Assert.Equal("NewMenu", Application.loadedLevelName);
		Assert.Equal("LOST", Play.Menu.results);
		Assert.True(Play.Menu.EndMenu.GetComponent<EndMenu>().loseStats.activeSelf);
	}
}
