// Stand-in for the internet daytime time server that PlayMovie asks for the date (TCP, one line in
// the NIST format "MJD YY-MM-DD HH:MM:SS TT L H msADV UTC(NIST) *"): a server on this machine's
// loopback that answers each connection with that line built from this machine's clock (UTC),
// then closes it. The start runs it for --online.
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

/// <summary>Serves on a free loopback port from its making until it is disposed.</summary>
public sealed class DaytimeServer : IDisposable
{
	readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
	public readonly int port;

	public DaytimeServer()
	{
		listener.Start();
		port = ((IPEndPoint)listener.LocalEndpoint).Port;
		new Thread(Serve) { IsBackground = true }.Start();
	}

	void Serve()
	{
		try
		{
			while (true)
				using (var client = listener.AcceptTcpClient())
				{
					var reply = Encoding.ASCII.GetBytes(Line(DateTime.UtcNow));
					try { client.GetStream().Write(reply, 0, reply.Length); }
					catch (IOException) { } // The asker left first.
				}
		}
		catch (SocketException) { } // Dispose stopped the listener.
		catch (ObjectDisposedException) { }
	}

	/// <summary>The day number (MJD), date with a two-digit year, time, standard time (00), no leap second (0),
	/// health 0 (the time is good), no advance.</summary>
	static string Line(DateTime utc)
	{
		int mjd = (utc.Date - new DateTime(1858, 11, 17)).Days;
		return "\n" + mjd + " " + utc.ToString("yy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + " 00 0 0 0.0 UTC(NIST) *\n";
	}

	public void Dispose() { listener.Stop(); }
}
