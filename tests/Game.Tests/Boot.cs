/*
 * Runs the game's start-up through Session and Play and checks three things: the splash scene
 * plays its movie, the Loading scene waits a set time before the menu opens, and the stored Date
 * survives both an online start against a time server that never answers and an offline start
 * backed by a real prefs file. Test parallelization is turned off for the whole assembly because
 * PlayerPrefs, Time and the loaded scene are static and shared by every test.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Boot
{
	[Fact]
	public void SplashWritesDatePlaysMovieThenLoadingOpensTheMenuAfterItsWait()
	{
		var log = new List<string>();
		var session = new Session(null, log.Add);
		Assert.Equal("JALRARA_SPlash_Movie", Application.loadedLevelName);
		// The waits add up to 0.2, 0.7, 2.7 and 4.7 s in all, so the menu must replace Loading at
		// some point between 2.7 and 4.7 s after the start.
		session.Wait(0.2f);
		Assert.True(PlayerPrefs.HasKey("Date"));
		Assert.Contains(log, l => l.StartsWith("[Movie] playing Intro.mp4"));
		session.Wait(0.5f);
		Assert.Equal("Loading", Application.loadedLevelName);
		session.Wait(2f);
		Assert.Equal("Loading", Application.loadedLevelName);
		session.Wait(2f);
		Assert.Equal("NewMenu", Application.loadedLevelName);
	}

	[Fact]
	public void OnlineStartWithASilentTimeServerGoesOnSoonAndKeepsTheStoredDate()
	{
		using (new Online())
		{
			// A server that takes the connection and never answers (it closes after 10 s).
			var silent = new TcpListener(IPAddress.Loopback, 0);
			silent.Start();
			// Port 0 lets the system pick a free port, and that port is then given to PlayMovie as
			// the time server's port.
			PlayMovie.serverPort = ((IPEndPoint)silent.LocalEndpoint).Port;
			using (new Timer(_ => silent.Stop(), null, 10000, Timeout.Infinite))
			{
				var play = new Play().Set("Date", "first start");
				var clock = Stopwatch.StartNew();
				play.Do("wait 0.2");
				// This is wall-clock time: the start must give up on the silent server well within
				// the 10 s before the listener closes.
				Assert.True(clock.Elapsed < TimeSpan.FromSeconds(8));
				Assert.Equal("first start", PlayerPrefs.GetString("Date"));
			}
		}
	}

	[Fact]
	public void OfflineStartKeepsTheStoredDate()
	{
		var file = Path.GetTempFileName();
		try
		{
			PlayerPrefs.Open(file);
			PlayerPrefs.SetString("Date", "first start");
			PlayerPrefs.Save();
			var session = new Session(file, l => { });
			session.Wait(1f);
			session.Quit();
			// Reopening reads the file from disk, so the Date checked here is the one that reached
			// the file after Quit.
			PlayerPrefs.Open(file);
			Assert.Equal("first start", PlayerPrefs.GetString("Date"));
		}
		finally { File.Delete(file); }
	}
}
