using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using U3DXT.iOS.GameKit;
using UnityEngine;
using Xunit;

/// <summary>
/// Online matches: this process's game (player id 2, the first player, blue) linked over loopback to the
/// other copy's end, which a test plays itself (its messages) or a second start of the game plays.
/// </summary>
public class OnlineMatch : IDisposable
{
	readonly int port = FreePort();
	readonly List<string> got = new List<string>();
	/// <summary>The moves this side's beetles announced (the first player's beetles lead both fields).</summary>
	readonly List<string> beetleMoves = new List<string>();
	MatchLink peer;

	static int FreePort()
	{
		var l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		return port;
	}

	public void Dispose()
	{
		if (peer != null) peer.Dispose();
		if (MatchLink.current != null) MatchLink.current.Dispose();
		UnityEngine.Debug.isDebugBuild = false;
		Multiplayer.realTimeMatch = Multiplayer.isSecondPlayer = false;
	}

	/// <summary>What the other copy's end received since the last call (its first frame, the hello, left out).</summary>
	List<string> Got()
	{
		byte[] frame;
		while (peer.Take(out frame))
			if (frame != null) got.Add(Encoding.UTF8.GetString(frame));
		var all = got.Skip(1).ToList();
		got.RemoveRange(1, got.Count - 1);
		beetleMoves.AddRange(all.Where(m => m.StartsWith("BetMove:")));
		return all.Where(m => !m.StartsWith("BetMove:")).ToList();
	}

	void Send(string message) { peer.Send(Encoding.UTF8.GetBytes(message)); }

	/// <summary>An order of the other side, sent at this side's match time.</summary>
	void Order(string message) { Send(message + ";" + MessageReceiver.msSingleton.syncTimer.ToString(System.Globalization.CultureInfo.InvariantCulture)); }

	static GamePlay Game { get { return GameObject.Find("Game_Play").GetComponent<GamePlay>(); } }

	/// <summary>Found match, level 1 picked, five Assault ants and a medic against the other side's five CQC ants: the battle.</summary>
	Play ToBattle()
	{
		UnityEngine.Debug.isDebugBuild = true;
		MatchLink.Open(true, port, 2);
		peer = new MatchLink(false, port, 1);
		var play = new Play("NumberOfWins", "1", "Tutorial", "1", "Assault_0_LV", "10").ToMainMenu();
		peer.Find();
		play.Do("tap 50 215", "wait 3");
		Assert.True(MessageReceiver.msSingleton != null);
		Assert.False(Multiplayer.isSecondPlayer);
		play.Do("click Target 1 Blue", "click Play 1", "wait 3");
		Assert.Equal("lvl01_picnic_rush", MessageReceiver.msSingleton.levelToLoad);
		Send("Char:1,1,1,1,1");
		Send("Selected:red");
		play.Do("click AddButton", "click AddButton", "click AddButton", "click AddButton", "click AddButton", "click FinishButton",
			"wait 3", "click ItemAddButton", "click LaunchButton", "wait 8");
		Assert.Equal(new[] { "levelToLoad:lvl01_picnic_rush", "Char:0,0,0,0,0", "Selected:blue" }, Got());
		Assert.Contains(beetleMoves, m => m.StartsWith("BetMove:0;"));
		return play;
	}

	[Fact]
	public void TheReceiverCarriesOutTheOtherPlayersMessagesOnceAndAcknowledgesOrders()
	{
		var play = ToBattle().Do("tap 568 200", "wait 2");
		Assert.False(GamePlay.started);
		Send("GetReady:0.1");
		play.Do("wait 2");
		Assert.True(GamePlay.started);
		var gp = Game;
		Assert.False(gp.aiPlayer.gameObject.activeSelf);
		Assert.Same(gp.secondPlayer, MessageReceiver.msSingleton.enemyPlayerController);
		Assert.Equal(new[] { "GetReady:0" }, Got());

		// Both sides hold the same field (blue at -x, red at +x): points are used as sent.
		Order("AntMove:0;(16.0, 0.0, 4.0);1");
		Order("AntMove:0;(20.0, 0.0, -8.0);1");
		Send("TeamSelect:");
		play.Do("wait 5");
		var red = Enumerable.Range(1, 5).Select(i => Play.Ant("red_CQC(Clone)_" + i)).ToArray();
		Assert.True(Vector3.Distance(red[0].transform.position, new Vector3(16, 0, 4)) < 1.5f);
		Assert.True(gp.secondPlayer.teamMove);
		Order("TeamMove:(10.0, 0.0, 0.0);0;2");
		play.Do("wait 3");
		Assert.All(red, a => Assert.InRange(a.transform.position.x, 8, 18));
		Send("TeamDeSelect:");
		Order("Attack:1;2;3");
		Send("AntDead:4");
		play.Do("wait 1");
		Assert.False(gp.secondPlayer.teamMove);
		Assert.Same(Play.Ant("blue_Assault(Clone)_3"), red[1].myTarget);
		Assert.Null(red[2].myTarget);
		Assert.Equal(AntController.State.dead, red[4].currentState);
		Assert.Equal(new[] { "Ack:1", "Ack:1", "Ack:2", "Ack:3" }, Got());

		// An ant that falls on its last round while its shot's reload check still waits stays down.
		red[1].curAmmoCount = 1;
		for (int i = 0; i < 700 && red[1].curAmmoCount > 0; i++) play.Do("wait 0.03");
		Send("AntDead:1");
		play.Do("wait 2");
		Assert.Equal(AntController.State.dead, red[1].currentState);

		// The other side's beetles: one moved, one gone with its item left.
		Send("BetMove:0;(-10.0, 0.0, 10.0)");
		Send("RemoveBee:1");
		play.Do("wait 0.1");
		var beetles = (Beetle[])UnityEngine.Object.FindObjectsOfType(typeof(Beetle));
		Assert.Equal(new Vector3(-10, 0, 10), beetles.Single(b => b.index == 0).movePos);
		Assert.DoesNotContain(beetles, b => b.index == 1);
		Assert.NotNull(GameObject.Find("ItemCoin_Dummy(Clone)"));

		// This side's orders go out once a frame until the other side acknowledges the last one.
		play.Do("tap blue_Assault(Clone)_3").TapAt(new Vector3(-16, 0, 4)).TapAt(new Vector3(-14, 0, 0));
		Got();
		play.Do("wait 1");
		var sent = Got();
		Assert.InRange(sent.Count, 25, 32);
		Assert.All(sent, m => Assert.Equal(new[] { "AntMove:2", "2" }, m.Split(';').Where((part, i) => i == 0 || i == 2)));
		Send("Ack:2");
		play.Do("wait 0.5");
		Got();
		play.Do("wait 0.5");
		Assert.Empty(Got());

		// A lost link ends the match: back to the menu.
		peer.Dispose();
		play.Do("wait 1");
		Assert.Equal("NewMenu", Application.loadedLevelName);
		Assert.False(Multiplayer.realTimeMatch);
	}

	[Fact]
	public void AMatchAfterOneAsTheSecondPlayerTakesItsTurnOrderFromTheNewMatch()
	{
		UnityEngine.Debug.isDebugBuild = true;
		MatchLink.Open(true, port, 1);
		peer = new MatchLink(false, port, 2);
		var play = new Play("NumberOfWins", "1", "Tutorial", "1").ToMainMenu();
		peer.Find();
		play.Do("tap 50 215", "wait 3");
		Assert.True(Multiplayer.isSecondPlayer);
		Assert.Equal("red", Play.Menu.team);
		// The other player leaves: back to the menu, where a match with a lower id than this copy's is found.
		peer.Dispose();
		play.Do("wait 1");
		MatchLink.current.Dispose();
		int next = FreePort();
		MatchLink.Open(true, next, 2);
		peer = new MatchLink(false, next, 1);
		peer.Find();
		play.Do("wait 12", "click TitleButton", "wait 4", "tap 50 215", "wait 3");
		Assert.False(Multiplayer.isSecondPlayer);
		Assert.Equal("blue", Play.Menu.team);
	}

	static readonly string[] Squad = { "click AddButton", "click AddButton", "click AddButton", "click AddButton", "click AddButton",
		"click FinishButton", "wait 3", "click ItemAddButton", "click LaunchButton", "waitfor 120 lvl01_picnic_rush" };

	[Fact]
	public void TwoStartsOfTheGameFindEachOtherAndBothLoadTheLevelTheFirstPlayerPicked()
	{
		var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "online-match-" + port)).FullName;
		File.WriteAllText(Path.Combine(dir, "prefs"), "i\tNumberOfWins\t1\ni\tTutorial\t1\n");
		File.WriteAllLines(Path.Combine(dir, "script"), new[] { "wait 4", "tap 50 215", "waitfor 60 AddButton" }.Concat(Squad).Concat(new[] { "wait 2", "show", "quit" }));
		var second = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, UseShellExecute = false };
		foreach (var arg in new[] { typeof(Session).Assembly.Location, "--debug-build", "--match", "connect:" + port, "--player-id", "1",
			"--scene", "NewMenu", "--prefs", Path.Combine(dir, "prefs"), Path.Combine(dir, "script") })
			second.ArgumentList.Add(arg);
		using (new Match("listen:" + port, 2))
		using (var other = Process.Start(second))
		{
			try
			{
				var shown = new System.Text.StringBuilder();
				other.OutputDataReceived += (sender, e) => { lock (shown) shown.AppendLine(e.Data); };
				other.BeginOutputReadLine();
				var session = new Session(null, got.Add, "NewMenu");
				PlayerPrefs.SetInt("NumberOfWins", 1);
				PlayerPrefs.SetInt("Tutorial", 1);
				UnityEngine.Debug.isDebugBuild = true;
				foreach (var c in new[] { "wait 4", "tap 50 215", "waitfor 60 Target 1 Blue", "click Target 1 Blue", "click Play 1", "wait 3" }.Concat(Squad))
					session.Do(c);
				Assert.Empty(Engine.exceptions);
				Assert.Equal("lvl01_picnic_rush", Application.loadedLevelName);
				Assert.True(other.WaitForExit(60000));
				other.WaitForExit();
				Assert.Contains("== scene lvl01_picnic_rush", shown.ToString());
				Assert.DoesNotContain("Exception", shown.ToString());
				Assert.Contains("blue_Assault(Clone)_1: ant Blue team 2 at -24", shown.ToString());
			}
			finally
			{
				if (!other.HasExited) other.Kill();
				Directory.Delete(dir, true);
			}
		}
	}
}
