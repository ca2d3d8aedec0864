using System;
using System.Diagnostics;
using System.Threading;
using U3DXT.iOS.GameKit;
using UnityEngine;

/// <summary>
/// The start's --match listen:PORT|connect:PORT (with --player-id N): this copy linked to another on this
/// machine's loopback for an online match (the GameKit stand-in's MatchLink), and each frame held to its
/// time on the wall clock (1/30 s a frame) so that the two copies keep in step, until disposed.
/// </summary>
public sealed class Match : IDisposable
{
	readonly MatchLink link;
	readonly Stopwatch clock = Stopwatch.StartNew();
	double next;

	public Match(string option, int playerId)
	{
		var parts = option.Split(':');
		if (parts.Length != 2 || (parts[0] != "listen" && parts[0] != "connect") || !int.TryParse(parts[1], out int port))
			throw new ArgumentException("--match takes listen:PORT or connect:PORT");
		Engine.FrameBegun += Pace;
		link = MatchLink.Open(parts[0] == "listen", port, playerId);
	}

	/// <summary>Waits for the frame's time; a copy that fell behind (busy, or idle between commands) goes on from now.</summary>
	void Pace()
	{
		double now = clock.Elapsed.TotalSeconds;
		if (next > now) Thread.Sleep(TimeSpan.FromSeconds(next - now));
		else if (now - next > 0.25) next = now;
		next += UnityEngine.Time.frameTime;
	}

	public void Dispose()
	{
		Engine.FrameBegun -= Pace;
		link?.Dispose();
	}
}
