using System;
using System.Net;
using UnityEngine;

/// <summary>
/// The start's --online: the device has network (internetReachability answers reachable) and PlayMovie
/// asks the time server's replacement on this machine's loopback, until disposed.
/// </summary>
public sealed class Online : IDisposable
{
	readonly DaytimeServer time = new DaytimeServer();

	public Online()
	{
		PlayMovie.serverList = new[] { IPAddress.Loopback.ToString() };
		PlayMovie.serverPort = time.port;
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
	}

	public void Dispose()
	{
		Application.internetReachability = NetworkReachability.NotReachable;
		time.Dispose();
	}
}
