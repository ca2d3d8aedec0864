using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class BeetlesAndFight
{
	[Fact]
	public void AKilledBeetleDropsItsItemForTheAntThatFetchesItAndANewBeetleComes()
	{
		var play = new Play("Tutorial", "1").ToItems().Do("click ItemAddButton");
		// Only the barbed wire's beetle may come next.
		for (int i = 0; i < 10; i++) PlayerPrefs.SetInt(SceneList.itemClassNames[i] + "_" + i + "_LK", i == 3 ? 0 : 1);
		// Right after the start the squad fires across the beetle's way.
		play.Do("click LaunchButton", "wait 10", "tap 568 200", "tap TeamButton");
		var pc = GameObject.Find("Game_Play").GetComponent<GamePlay>().player;
		int medics = pc.medicNum;
		play.Do("tap Beetle_Medic");
		for (int i = 0; i < 10 && GameObject.Find("Beetle_Medic") != null; i++) play.Do("wait 0.5");
		Assert.Null(GameObject.Find("Beetle_Medic"));
		Assert.Equal(medics, pc.medicNum);
		play.Do("tap ItemCoin_Medic(Clone)", "wait 4");
		Assert.Null(GameObject.Find("ItemCoin_Medic(Clone)"));
		Assert.Equal(medics + 1, pc.medicNum);
		var beetle = GameObject.Find("Beetle_Barbwire(Clone)").GetComponent<Beetle>();
		Assert.Equal(2, beetle.index);
		Assert.Same(GameObject.Find("Game_Play").GetComponent<GamePlay>().beetlePoints, beetle.pos);
	}

	[Fact]
	public void ABeetleHurtAsItWaitsChasesItsAttackerAndARoamingOneUsesEachOfItsPointsAndSteps()
	{
		var play = new Play("Tutorial", "1").ToBattle().Do("tap 568 200", "wait 1");
		var points = GameObject.Find("Game_Play").GetComponent<GamePlay>().beetlePoints;
		// Two points to roam and two steps to sound (the scene has no clips).
		var roamer = GameObject.Find("Beetle_Dummy").GetComponent<Beetle>();
		roamer.pos = new List<Transform> { points[4], points[5] };
		roamer.runSound = new List<AudioClip> { new AudioClip { name = "step0", length = 0.5f }, new AudioClip { name = "step1", length = 0.5f } };
		// A shot from an ant of the squad, far off, hits the other one as it waits: it goes for that ant.
		var chaser = GameObject.Find("Beetle_Medic").GetComponent<Beetle>();
		chaser.attackChance = 100;
		for (int i = 0; i < 100 && chaser.curState != Beetle.State.idle; i++) play.Do("wait 0.1");
		var ant = Play.Ant("blue_Assault(Clone)_1");
		chaser.Damage(1, ant);
		var steps = new HashSet<string>();
		var went = new HashSet<Vector3>();
		for (int i = 0; i < 150; i++)
		{
			play.Do("wait 0.2");
			if (i == 25) Assert.Equal(Beetle.State.attackMove, chaser.curState);
			if (roamer.ant_feet.audio.clip != null) steps.Add(roamer.ant_feet.audio.clip.name);
			went.Add(roamer.movePos);
		}
		Assert.Equal(2, steps.Count);
		Assert.Contains(points[5].position, went);
	}

	[Fact]
	public void AComputerAntStartsACloseFightThatIsFoughtToItsEnd()
	{
		var play = new Play("Tutorial", "1").ToBattle().StartMatch().Do("wait 2", "tap blue_Assault(Clone)_3", "tap red_Assault(Clone)_1");
		// The first computer ant that engages starts a fight, and only that one.
		var ai = Object.FindObjectsOfType(typeof(AntController)).Cast<AntController>().Where(a => a.aiCont).ToList();
		ai.ForEach(a => a.aiCon.fightChance = 100);
		FightZone zone = null;
		for (int i = 0; i < 200 && (zone = (FightZone)Object.FindObjectOfType(typeof(FightZone))) == null; i++) play.Do("wait 0.2");
		ai.ForEach(a => a.aiCon.fightChance = 0);
		AntController mine = zone.a1, theirs = zone.a2;
		Assert.True(mine.pC != null && theirs.aiCont);
		for (int i = 0; i < 20 && !(zone.a1Start && zone.a2Start); i++) play.Do("wait 0.5");
		Assert.False(mine.gameObject.activeSelf || theirs.gameObject.activeSelf);
		var fight = GUI.buttons.Single(b => b.Key == "Fight").Value;
		// The button hangs from the zone's point on the screen (GUI y runs down from the top).
		Assert.True(Mathf.Abs(Screen.height - zone.mCam.WorldToScreenPoint(zone.transform.position).y - fight.y) < 2);
		play.Do("tap " + (int)(fight.x + fight.width / 2) + " " + (int)(Screen.height - fight.y - fight.height / 2), "wait 2");
		Assert.True(zone.fc.camera.enabled);
		var fc = zone.fc;
		// No attack yet: the special bar stays empty, not below it.
		Assert.Equal(0f, fc.pcAnt.cheap);
		// A low block, then a high one before it ends: back on guard, the fighter holds neither.
		play.Do("tap FightBlockLow", "tap FightBlock", "wait 0.6");
		Assert.False(fc.pcAnt.blockingL || fc.pcAnt.blockingH);
		// A computer fighter set to punch high and kick low does so.
		fc.aiAnt.aiAnt.punchHighChance = 100;
		fc.aiAnt.aiAnt.kickHighChance = 0;
		var moves = new[] { FightAntController.FightState.punch, FightAntController.FightState.punchLow, FightAntController.FightState.kick, FightAntController.FightState.kickLow };
		for (int i = 0; i < 150 && !moves.Contains(fc.aiAnt.curState); i++) play.Do("wait 0.05");
		Assert.Contains(fc.aiAnt.curState, new[] { FightAntController.FightState.punch, FightAntController.FightState.kickLow });
		for (int i = 0; i < 60 && zone != null && zone.fc.camera.enabled; i++) play.Do("tap FightPunch", "wait 0.5");
		AntController winner = mine.health > 0 ? mine : theirs, loser = winner == mine ? theirs : mine;
		Assert.True(winner.health > 0);
		play.Do("wait 4");
		Assert.True(zone == null);
		// One ant returns (where the others' fire may meet it), the other is down for good.
		Assert.True(winner.gameObject.activeSelf);
		Assert.False(loser.gameObject.activeSelf || loser.canRevive);
		Assert.Equal(0, loser.health);
		for (int i = 0; i < 20 && Object.FindObjectOfType(typeof(KillCamera)) != null; i++) play.Do("wait 0.5");
		Assert.NotNull(Camera.main);

		// The next fight, left alone, is settled when its zone's time runs out: both ants come back for good.
		ai.ForEach(a => a.aiCon.fightChance = 100);
		for (int i = 0; i < 200 && (zone = (FightZone)Object.FindObjectOfType(typeof(FightZone))) == null; i++) play.Do("wait 0.2");
		ai.ForEach(a => a.aiCon.fightChance = 0);
		mine = zone.a1;
		theirs = zone.a2;
		play.Do("wait 12");
		Assert.True(zone == null);
		Assert.True(mine.gameObject.activeSelf && theirs.gameObject.activeSelf);
		Assert.DoesNotContain(mine.currentState, new[] { AntController.State.fight, AntController.State.fightMove });
		Assert.DoesNotContain(theirs.currentState, new[] { AntController.State.fight, AntController.State.fightMove });
	}
}
