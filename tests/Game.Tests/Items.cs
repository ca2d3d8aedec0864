using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Items and ant classes in battle, used from their HUD buttons. Where an enemy "steps" somewhere,
/// the test puts it there: the computer picks its own ways.</summary>
public class Items
{
	/// <summary>Level N on EASY with every class and item unlocked, the squad and the items picked on their
	/// screens, and the tap that starts the match.</summary>
	static Play Battle(int level, string[] squad, params string[] items)
	{
		var play = new Play("PlayerLoadedOnce", "13", "Level_1_EASY", "100", "Tutorial", "1", "Level_state_" + level + "_EASY", "-1").ToMainMenu()
			.Do("click CampaignButton", "wait 3", "click EasyButton", "wait 3", "click BlueTeamButton", "wait 4",
				"click Target " + level + " Blue", "click Play " + level, "wait 3");
		foreach (var a in squad) play.Do("click Blue " + a, "wait 0.1", "click AddButton");
		play.Do("click FinishButton", "wait 3");
		foreach (var i in items) play.Do("click Item " + i, "wait 0.1", "click ItemAddButton");
		play.Do("click LaunchButton", "wait 10").StartMatch().Do("wait 1");
		// No close fights here: an ant in one is off the field while the items are tried.
		foreach (var a in All<AntController>()) if (a.aiCon != null) a.aiCon.fightChance = 0;
		return play;
	}

	static readonly string[] Assaults = { "Assault", "Assault", "Assault", "Assault", "Assault" };
	static PlayerController Player { get { return GameObject.Find("Game_Play").GetComponent<GamePlay>().player; } }
	static AntController Blue(int i) { return Play.Ant("blue_Assault(Clone)_" + i); }
	static AntController Red(int i) { return Play.Ant("red_Assault(Clone)_" + i); }
	static T[] All<T>() where T : Object { return (T[])Object.FindObjectsOfType(typeof(T)); }

	[Fact]
	public void MinesStayAndGoOffUnderAnEnemyTheFireOneBurnsOnAndTheWaterOneGoesOnlyInWater()
	{
		var play = Battle(5, Assaults, "LandMine", "FireMine", "WaterMine");
		var pc = Player;
		play.Do("tap " + Blue(1).name, "tap ItemButton0", "wait 0.2").TapAt(new Vector3(-12, 0, -3)).Do("wait 5");
		var mine = All<LandMine>().Single();
		Assert.Equal(2, pc.mineNum);
		var enemy = Red(1);
		float before = enemy.health;
		// A fallen enemy lies by it, and another stands just beyond its range (its side within it): the blast
		// neither counts the first again nor hurts the second.
		var fallen = Red(3);
		fallen.GunShot(1000, 1, null, 1);
		fallen.transform.position = mine.transform.position - Vector3.forward * 0.5f;
		var beyond = Red(4);
		Vector3 at4r = beyond.transform.position;
		beyond.transform.position = mine.transform.position + Vector3.forward * (mine.range + 0.3f);
		enemy.transform.position = mine.transform.position + Vector3.right * 0.9f;
		play.Do("wait 0.2");
		Assert.True(mine == null);
		Assert.True(enemy.health < before);
		Assert.Equal(beyond.maxHealth, beyond.health);
		Assert.Equal(enemy.health > 0 ? 0 : 1, pc.killsLM);
		beyond.transform.position = at4r;

		// Away from both armies, so only the fire hurts the enemy standing in it.
		play.Do("tap " + Blue(2).name, "tap ItemButton1", "wait 0.2").TapAt(new Vector3(-4, 0, 12)).Do("wait 10");
		Assert.Equal(2, pc.flameNum);
		enemy = Red(2);
		enemy.transform.position = All<LandMine>().Single().transform.position + Vector3.right * 0.9f;
		play.Do("wait 0.2");
		Assert.Single(All<AnimationTrigger>().Where(t => t.triggerType == AnimationTrigger.TriggerType.Fire));
		float burnt = enemy.health;
		Assert.True(burnt < enemy.maxHealth);
		play.Do("wait 1.2");
		Assert.True(enemy.health < burnt);
		// Two that fall on the same tick are each counted once.
		int kills = pc.killsFM;
		foreach (var a in new[] { Red(4), Red(5) }) a.transform.position = enemy.transform.position;
		play.Do("wait 0.2");
		foreach (var a in new[] { enemy, Red(4), Red(5) }) a.health = 0.01f;
		play.Do("wait 1.5");
		Assert.Equal(kills + 3, pc.killsFM);

		play.Do("tap " + Blue(3).name, "tap ItemButton2", "wait 0.2").TapAt(new Vector3(-12, 0, -7)).Do("wait 2");
		Assert.Empty(All<LandMine>());
		play.TapAt(new Vector3(-6, 0, -12));
		for (int i = 0; i < 40 && pc.waterNum == 3; i++) play.Do("wait 0.5");
		Assert.Equal(2, pc.waterNum);
		// The level's pond: 16 by 8 around (0, -14).
		var at = All<LandMine>().Single().transform.position;
		Assert.InRange(at.x, -8, 8);
		Assert.InRange(at.z, -18, -10);
	}

	[Fact]
	public void TwoOfTheSquadSteppingOntoTheirMineBothWalkOnAndAKamikazeBlastJustOutOfItsReachLeavesIt()
	{
		var play = Battle(1, Assaults, "LandMine", "Kamikaze");
		var pc = Player;
		play.Do("tap " + Blue(5).name, "tap ItemButton0", "wait 0.2").TapAt(new Vector3(-18, 0, 9));
		for (int i = 0; i < 20 && pc.mineNum == 3; i++) play.Do("wait 0.5");
		var mine = All<LandMine>().Single();
		// The layer steps aside until it is armed.
		Blue(5).transform.position = mine.transform.position + Vector3.left * 3;
		play.Do("wait 1.5");
		Blue(4).transform.position = mine.transform.position + Vector3.left * 0.8f;
		play.Do("wait 0.2");
		Blue(5).transform.position = mine.transform.position + Vector3.right * 0.8f;
		play.Do("wait 1");
		Assert.True(mine != null);
		Assert.False(Blue(4).cantMove || Blue(5).cantMove);

		// A kamikaze run to a point just beyond its blast's range from the mine (the mine's side within it).
		float health = mine.health;
		play.Do("tap " + Blue(3).name, "tap ItemButton1", "wait 0.2").TapAt(mine.transform.position + Vector3.forward * (ConvertToES.GetFloat("Kamikaze_8_DR") + 0.3f));
		for (int i = 0; i < 30 && pc.kamaNum == 3; i++) play.Do("wait 0.5");
		Assert.Equal(2, pc.kamaNum);
		Assert.True(mine != null);
		Assert.Equal(health, mine.health);
	}

	[Fact]
	public void AFarWireIsBuiltAndCatchesAnEnemyAndAKamikazeAtAnEnemyTakesOneCharge()
	{
		var play = Battle(1, Assaults, "Barbwire", "Kamikaze");
		var pc = Player;
		// Some 34 units off: more than the plan's 10 s at a run.
		play.Do("tap " + Blue(2).name, "tap ItemButton0", "wait 0.2").TapAt(new Vector3(10, 0, 0)).Do("wait 13");
		Assert.Equal(2, pc.wireNum);
		var wire = All<Wire>().Single(w => w.blueWire.activeSelf);
		var enemy = Red(1);
		enemy.transform.position = wire.transform.position;
		play.Do("wait 1.5");
		Assert.True(enemy.health < enemy.maxHealth);
		Assert.Equal(enemy.limpSpeed, enemy.navAgent.speed);

		enemy = Red(2);
		enemy.transform.position = new Vector3(-18, 0, 3);
		// Once it stands and fires, the kamikaze is sent at it from close by.
		for (int i = 0; i < 20 && enemy.currentState != AntController.State.attack; i++) play.Do("wait 0.2");
		Blue(4).transform.position = enemy.transform.position - new Vector3(1.2f, 0, 0);
		play.Do("tap " + Blue(4).name, "tap ItemButton1", "wait 0.2", "tap " + enemy.name);
		Assert.Equal(3, pc.kamaNum);
		play.Do("wait 2");
		Assert.Equal(2, pc.kamaNum);
		Assert.True(enemy.health <= 0);
		Assert.Equal(1, pc.killsK);
	}

	[Fact]
	public void AGrenadierWhoseTargetRunsOffDuringTheWindUpCanFireAgain()
	{
		var play = Battle(1, new[] { "Grenadier", "Assault", "Assault", "Assault", "Assault" });
		var ant = Play.Ant("blue_Grenadier(Clone)_1");
		var enemy = Red(1);
		enemy.transform.position = ant.transform.position + Vector3.right * 6;
		play.Do("tap " + ant.name, "tap " + enemy.name);
		for (int i = 0; i < 60 && ant.canFire; i++) play.Do("wait 0");
		Assert.False(ant.canFire);
		enemy.transform.position = ant.transform.position + new Vector3(30, 0, 0);
		play.Do("wait 1.5");
		Assert.True(ant.canFire);
	}

	[Fact]
	public void AHealthPickUpHealsAndGrowsBackAndAnAirStrikeFliesInAndBombs()
	{
		var play = Battle(1, Assaults, "AtomBomb");
		var pc = Player;
		var ant = Blue(4);
		ant.health = 30;
		play.Do("tap " + ant.name).TapAt(new Vector3(-14, 0, 8));
		play.Do("tap " + Blue(3).name, "tap ItemButton0", "wait 0.2").TapAt(new Vector3(-4, 0, 12)).Do("wait 5");
		Assert.True(ant.health > 30);
		Assert.Single(All<ItemPickUp>());
		play.Do("tap " + ant.name).TapAt(new Vector3(-20, 0, 8));

		play.Do("wait 4");
		Assert.Equal(2, pc.magNum);
		var fly = GameObject.Find("DragonFly(Clone)").transform;
		var flare = All<DragonFlyFlare>().Single().transform.position;
		Assert.True(Vector3.Distance(fly.position, flare) > 10);
		var enemy = Red(1);
		enemy.transform.position = flare + Vector3.right * 2;
		play.Do("wait 1");
		Assert.Equal(enemy.maxHealth, enemy.health);
		// It stays under the strike until the dragonfly has bombed and gone.
		for (int i = 0; i < 16 && GameObject.Find("DragonFly(Clone)") != null; i++)
		{
			enemy.transform.position = flare + Vector3.right * 2;
			play.Do("wait 0.5");
		}
		Assert.Null(GameObject.Find("DragonFly(Clone)"));
		Assert.True(enemy.health < enemy.maxHealth);
		Assert.Equal(2, All<ItemPickUp>().Length);
	}

	[Fact]
	public void TheQueensGunHurtsHerTargetAndAMechanicIsNotHeldUpByTheMedicsTimer()
	{
		var play = Battle(1, new[] { "Queen", "Assault", "Assault", "Assault", "Assault" }, "Medic", "Mechanic").Do("wait 4");
		var pc = Player;
		var queen = Play.Ant("blue_Queen(Clone)_1");
		var enemy = Red(1);
		// In her gun's band (7 to 10 units) and out of the other ants' reach.
		enemy.transform.position = queen.transform.position + Vector3.right * 9;
		play.Do("tap " + queen.name, "tap " + enemy.name, "wait 2");
		Assert.True(enemy.health < enemy.maxHealth);

		// A medic sent to a fallen ant restarts the medics' timer, not the mechanics'.
		// Both ants fall up the field, and the medic's and the mechanic's steps loop on a clip (the scene has none).
		Blue(2).transform.position = new Vector3(-10, 0, 8);
		queen.transform.position = new Vector3(-10, 0, -8);
		Blue(2).GunShot(1000, 1, null, 1);
		queen.GunShot(1000, 1, null, 1);
		var medic = pc.nextMedic.GetComponent<MedicScript>();
		var mech = pc.nextMech.GetComponent<MechScript>();
		medic.medicFoot = mech.mechFoot = new AudioClip { name = "steps", length = 60 };
		play.Do("wait 0.5", "tap ItemButton0", "tap UnitButton1", "wait 0.5");
		Assert.True(pc.medicTimer < pc.medicTimerTotal);
		int mechs = pc.mechNum;
		play.Do("tap ItemButton1", "tap UnitButton0", "wait 0.5");
		Assert.Equal(mechs - 1, pc.mechNum);
		Assert.True(queen.medicComing);
		// Each stops its steps where it arrives, and the mechanic sets about its one fix.
		for (int i = 0; i < 40 && Vector3.Distance(mech.transform.position, mech.movePos) >= 1.2f; i++) play.Do("wait 0.2");
		play.Do("wait 0.5");
		Assert.Equal(MechScript.State.healing, mech.currentState);
		Assert.False(mech.ant_voice.audio.isPlaying);
		for (int i = 0; i < 40 && medic.currentState != MedicScript.State.healing; i++) play.Do("wait 0.2");
		Assert.False(medic.ant_voice.audio.isPlaying);
	}
}
