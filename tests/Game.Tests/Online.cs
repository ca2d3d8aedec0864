using System;
using System.Collections.Generic;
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
		return all;
	}

	void Send(string message) { peer.Send(Encoding.UTF8.GetBytes(message)); }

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
		return play;
	}

	[Fact]
	public void TheReceiverCarriesOutTheOtherPlayersMessages()
	{
		var play = ToBattle();
		Assert.Equal("lvl01_picnic_rush", Application.loadedLevelName);
		play.Do("tap 568 200", "wait 2");
		Assert.False(GamePlay.started);
		Send("GetReady:0.1");
		play.Do("wait 2");
		Assert.True(GamePlay.started);
		var gp = Game;
		Assert.False(gp.aiPlayer.gameObject.activeSelf);
		Assert.Same(gp.secondPlayer, MessageReceiver.msSingleton.enemyPlayerController);
		play.Do("tap blue_Assault(Clone)_3").TapAt(new Vector3(-16, 0, 4)).Do("wait 3");
		Assert.True(false, play.session.Screen() + "\n" + string.Join(" | ", Got()));
	}
}
