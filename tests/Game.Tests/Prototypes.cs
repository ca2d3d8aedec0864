using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The scenes no code loads, opened by name as the start's --scene does.</summary>
public class Prototypes
{
	static Session Open(string scene, params string[] commands)
	{
		var session = new Session(null, new List<string>().Add, scene);
		foreach (var c in commands) session.Do(c);
		Assert.Empty(Engine.exceptions);
		return session;
	}

	static string TapAt(Vector3 world)
	{
		var p = Camera.main.WorldToScreenPoint(world);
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
		session.Do("key 3");
		session.Do(TapAt(enemy.position + Vector3.up * 0.5f));
		session.Do("wait 1");
		var third = match.blueTeam[2].obj.GetComponent<AntScript>();
		Assert.Same(enemy, third.target);
		Assert.Equal(AntState.ATTACKING, third.state);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void TheSplitScreenPrototypeMakesACameraAndAToolbarPerPlayer()
	{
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
