/*
 * Opens prototype scenes directly in a Session rather than through the menu. It checks that battle
 * units spawn, move to tapped points and target enemies, and that the split-screen scene builds a
 * camera and a toolbar per player. Open runs a list of commands and fails on any engine exception.
 * TapAt turns a world point into a tap command at its screen pixel through the main camera.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The scenes no code loads, opened by name as the start's --scene does.</summary>
public class Prototypes
{
	static Session Open(string scene, params string[] commands)
	{
		// The log goes into a list nothing keeps, so only Engine.exceptions is checked.
		var session = new Session(null, new List<string>().Add, scene);
		foreach (var c in commands) session.Do(c);
		Assert.Empty(Engine.exceptions);
		return session;
	}

	static string TapAt(Vector3 world)
	{
		var p = Camera.main.WorldToScreenPoint(world);
		// Pixel coordinates are truncated to whole numbers before they go into the command.
		return "tap " + (int)p.x + " " + (int)p.y;
	}

	[Fact]
	public void ThePrototypeBattleSpawnsBothSidesAndItsUnitsWalkAndFightWhereClicked()
	{
		var session = Open("PrototypeBattle", "wait 1.5");
		var match = GameObject.Find("_MatchManager").GetComponent<MatchScript>();
		Assert.All(match.blueTeam, u => Assert.NotNull(u.obj.GetComponent<AntScript>()));
		Assert.All(match.redTeam, u => Assert.Equal("Enemy", u.obj.tag));

		var first = match.blueTeam[0].obj;
		var to = new Vector3(-4, 0, 2);
		session.Do(TapAt(to));
		session.Do("wait 4");
		Assert.True(Vector3.Distance(first.transform.position, to) < 0.5f);

		var enemy = match.redTeam[2].obj.transform;
		// Key 3 selects the third blue unit, the one read as blueTeam[2] below; the tap aims half
		// a unit above the enemy's base.
		session.Do("key 3");
		session.Do(TapAt(enemy.position + Vector3.up * 0.5f));
		session.Do("wait 1");
		var third = match.blueTeam[2].obj.GetComponent<AntScript>();
		Assert.Same(enemy, third.target);
		Assert.Equal(AntState.ATTACKING, third.state);
		// The selected unit shows its ring.
		Assert.True(third.isSelected && third.transform.Find("Selector(Clone)").gameObject.activeSelf);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void AnEnemyUnitWhoseTargetWalksOffOrThatStandsOffItsWaypointsRoamsOn()
	{
		var session = Open("PrototypeBattle", "wait 1.5");
		var match = GameObject.Find("_MatchManager").GetComponent<MatchScript>();
		var enemy = match.redTeam[0].obj.GetComponent<EnemyScript>();
		// A blue unit walks into its range and back out of it: the enemy fires while it is there, then roams again.
		session.Do("key 1");
		session.Do(TapAt(new Vector3(6.5f, 0, -8)));
		session.Do("wait 6");
		Assert.Equal(EnemyScript.EnemyState.ATTACK, enemy.state);
		session.Do("key 1");
		session.Do(TapAt(new Vector3(-10, 0, -6)));
		session.Do("wait 6");
		Assert.Empty(Engine.exceptions);
		Assert.NotEqual(EnemyScript.EnemyState.ATTACK, enemy.state);

		// One pushed off its waypoints while it waits walks back to the last one it went to.
		var other = match.redTeam[4].obj.GetComponent<EnemyScript>();
		// Waits in 0.03 s steps, at most 200 of them (6 s), for the unit to reach IDLE before
		// moving it.
		for (int i = 0; i < 200 && other.state != EnemyScript.EnemyState.IDLE; i++) session.Do("wait 0.03");
		other.transform.position = new Vector3(4, 0, 6);
		// Runs the wait on a task with a 60 s limit, so a hang fails the assertion instead of
		// stalling the run.
		Assert.True(System.Threading.Tasks.Task.Run(() => session.Do("wait 8")).Wait(60000));
		Assert.Empty(Engine.exceptions);
		Assert.True(Vector3.Distance(other.transform.position, new Vector3(10.5f, 0, 6)) < 1.5f);
	}

	[Fact]
	public void TheSplitScreenPrototypeMakesACameraAndAToolbarPerPlayer()
	{
		// players is static, so the finally puts it back to 1 for the other tests.
		GameController.players = 2;
		try
		{
			Open("SplitScreenPrototype", "wait 0.5");
			for (int p = 1; p <= 2; p++)
			{
				Assert.Equal(p, GameObject.Find("Player_Camera_" + p).GetComponent<TouchCamera>().player);
				Assert.NotNull(GameObject.Find("Player_ToolBar_" + p).GetComponent<InGameGUI>());
			}
			Assert.Null(GameObject.Find("Toolbar"));
		}
		finally { GameController.players = 1; }
	}
}
