// Stand-in for U3DXT, the iOS SDK bindings for Unity (Core, GameKit, Foundation, Social). These
// machines are not iOS devices: CoreXT.IsDevice is false and the code takes its off-device paths,
// unless the start links two copies of the game for a match (MatchLink, the start's --match): then
// the copy counts as a device, the local player's id is the one the start gives, matchmaking finds
// the other copy over a loopback TCP link, and match data goes over it. Game Center itself is not
// rebuilt: sign-in answers as the local player, and without a link matchmaking fails at once.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using U3DXT.Core;
using U3DXT.iOS.Native.Foundation;
using U3DXT.iOS.Native.GameKit;

namespace U3DXT.Core
{
	public static class CoreXT
	{
		/// <summary>True while the start links this copy to another for a match.</summary>
		public static bool IsDevice { get { return U3DXT.iOS.GameKit.MatchLink.current != null; } }
	}

	public class U3DXTErrorEventArgs : EventArgs
	{
		public readonly NSError error;
		public U3DXTErrorEventArgs(NSError error) { this.error = error; }
	}
}

namespace U3DXT.iOS.Native.Foundation
{
	public class NSError
	{
		readonly string description;
		public NSError(string description) { this.description = description; }
		public override string ToString() { return description; }
	}
}

namespace U3DXT.iOS.Native.GameKit
{
	public class GKPlayer
	{
		public string playerID;
		public string alias;
	}

	public class GKLocalPlayer : GKPlayer
	{
		static readonly GKLocalPlayer local = new GKLocalPlayer { playerID = "G:1", alias = "Local Player" };
		/// <summary>The signed-in player: with a match link, the id the start gives.</summary>
		public static GKLocalPlayer LocalPlayer()
		{
			if (U3DXT.iOS.GameKit.MatchLink.current != null) local.playerID = U3DXT.iOS.GameKit.MatchLink.current.playerID;
			return local;
		}
	}

	public class GKMatch { }

	public class GKMatchRequest
	{
		public int minPlayers;
		public int maxPlayers;
	}

	public class GKMatchmaker
	{
		static readonly GKMatchmaker shared = new GKMatchmaker();
		public static GKMatchmaker SharedMatchmaker() { return shared; }

		public void FindMatch(GKMatchRequest request, Action<GKMatch, NSError> completionHandler)
		{
			Engine.Print("[Game Center] find a match of " + request.minPlayers + "-" + request.maxPlayers + " players: no network");
			if (completionHandler != null) completionHandler(null, new NSError("no network"));
		}
	}
}

namespace U3DXT.iOS.GameKit
{
	public static class GameKitXT
	{
		public static event EventHandler LocalPlayerAuthenticated;
#pragma warning disable 67 // sign-in here always answers as the local player
		public static event EventHandler<U3DXTErrorEventArgs> LocalPlayerAuthenticationFailed;
#pragma warning restore 67

		static bool authenticated;

		internal static void Reset() { LocalPlayerAuthenticated = null; authenticated = false; }

		/// <summary>The signed-in player, null before AuthenticateLocalPlayer.</summary>
		public static GKLocalPlayer localPlayer { get { return authenticated ? GKLocalPlayer.LocalPlayer() : null; } }

		public static void AuthenticateLocalPlayer()
		{
			authenticated = true;
			Engine.Print("[Game Center] signed in as the local player " + GKLocalPlayer.LocalPlayer().alias);
			if (LocalPlayerAuthenticated != null) LocalPlayerAuthenticated(null, EventArgs.Empty);
		}
	}

	public class RealTimeMatch
	{
		public GKPlayer[] players;
	}

	public class MatchEventArgs : EventArgs
	{
		public RealTimeMatch realTimeMatch;
	}

	public class InviteAcceptedEventArgs : EventArgs
	{
		public GKPlayer inviter;
	}

	public class PlayersInvitedEventArgs : EventArgs
	{
		public string[] playersToInvite;
	}

	public static class RealTimeMatchesController
	{
#pragma warning disable 67 // raised by the Game Center service, which is not here
		public static event EventHandler MatchMakerCancelled;
		public static event EventHandler<InviteAcceptedEventArgs> InviteAccepted;
		public static event EventHandler<PlayersInvitedEventArgs> PlayersInvited;
#pragma warning restore 67
		public static event EventHandler<MatchEventArgs> MatchMakerFoundMatch;
		public static event EventHandler<U3DXTErrorEventArgs> MatchMakerFailed;
		/// <summary>Raised when the other player of the match is gone (the link closed).</summary>
		public static event EventHandler PlayerDisconnected;

		static GKMatch currentMatch;

		/// <summary>A new start of the app: no one listens yet to the events raised here.</summary>
		public static void Reset()
		{
			MatchMakerFoundMatch = null; MatchMakerFailed = null; PlayerDisconnected = null; DataReceived = null;
			GameKitXT.Reset();
		}

		public static void Init() { Engine.Print("[Game Center] real-time matches ready"); }

		/// <summary>Without a match link this needs the network and fails at once (MatchMakerFailed); with
		/// one it looks for the other copy, and MatchMakerFoundMatch comes once both copies look.</summary>
		public static void StartMatch(int minPlayers, int maxPlayers, int playerGroup, int playerAttributes, string[] playersToInvite)
		{
			var link = MatchLink.current;
			Engine.Print("[Game Center] start a match of " + minPlayers + "-" + maxPlayers + " players: " + (link == null ? "no network" : "looking for the other copy"));
			if (link != null) link.Find();
			else if (MatchMakerFailed != null) MatchMakerFailed(null, new U3DXTErrorEventArgs(new NSError("no network")));
		}

		/// <summary>Once a frame on the main thread: what came over the match link since the last frame.</summary>
		internal static void Pump()
		{
			var link = MatchLink.current;
			byte[] data;
			while (link != null && link.Take(out data))
			{
				if (data == null)
				{
					Engine.Print("[Game Center] the other player " + link.otherID + " left the match");
					if (PlayerDisconnected != null) PlayerDisconnected(null, EventArgs.Empty);
				}
				else if (link.otherID == null)
				{
					link.otherID = Encoding.UTF8.GetString(data);
					Engine.Print("[Game Center] found a match with the player " + link.otherID);
					var found = new RealTimeMatch { players = new[] { new GKPlayer { playerID = link.otherID, alias = link.otherID } } };
					if (MatchMakerFoundMatch != null) MatchMakerFoundMatch(null, new MatchEventArgs { realTimeMatch = found });
				}
				else Receive(data, link.otherID);
			}
		}

		public static void SetCurrentMatch(GKMatch match) { currentMatch = match; }

		/// <summary>Raised when the other side of the current match sends data.</summary>
		public static event EventHandler<DataReceivedEventArgs> DataReceived;

		/// <summary>Sends to the given players (all when null) of the current match: over the match link to
		/// the other copy once it is found; else there is no service to carry it, so it reaches no one.</summary>
		public static void SendData(byte[] data, string[] playerIDs, bool reliable)
		{
			var link = MatchLink.current;
			if (link != null && link.otherID != null) link.Send(data);
			else Engine.Print("[Game Center] send " + data.Length + " bytes: " + (currentMatch == null ? "no match" : "no network"));
		}

		/// <summary>What the service does when the other player's data arrives.</summary>
		public static void Receive(byte[] data, string playerID)
		{
			if (DataReceived != null) DataReceived(null, new DataReceivedEventArgs { data = data, playerID = playerID });
		}
	}

	public class DataReceivedEventArgs : EventArgs
	{
		public byte[] data;
		public string playerID;
	}

	/// <summary>
	/// The link between two copies of the game on this machine that carries a match in place of Game
	/// Center: one copy listens on a loopback port, the other connects to it. Each side's first frame is
	/// its player id (sent once it looks for a match); then each frame is one message. Frames are read
	/// on a thread of the link's own and handed to the main thread once a frame (RealTimeMatchesController);
	/// a closed link arrives as a null frame.
	/// </summary>
	public sealed class MatchLink : IDisposable
	{
		/// <summary>The link the start set (--match), which matchmaking and SendData use.</summary>
		public static MatchLink current;

		public readonly string playerID;
		/// <summary>The other copy's player id, once its first frame has been taken.</summary>
		public string otherID;
		readonly int port;
		readonly TcpListener listener;
		readonly ConcurrentQueue<byte[]> inbox = new ConcurrentQueue<byte[]>();
		readonly object sending = new object();
		TcpClient client;
		Thread reader;
		volatile bool closed;

		/// <summary>A link that listens on (or connects to) the loopback port, for the player numbered id.</summary>
		public MatchLink(bool listen, int port, int id)
		{
			this.port = port;
			playerID = "G:" + id;
			if (!listen) return;
			listener = new TcpListener(IPAddress.Loopback, port);
			listener.Start();
		}

		/// <summary>The start's link: matchmaking and match data go over it, until it is disposed.</summary>
		public static MatchLink Open(bool listen, int port, int id)
		{
			current = new MatchLink(listen, port, id);
			Engine.FrameBegun += RealTimeMatchesController.Pump;
			return current;
		}

		/// <summary>Looks for the other copy (once): waits for it to connect, or connects when it listens.</summary>
		public void Find()
		{
			if (reader != null) return;
			reader = new Thread(Read) { IsBackground = true, Name = "match link" };
			reader.Start();
		}

		void Read()
		{
			try
			{
				var c = listener != null ? listener.AcceptTcpClient() : Connect();
				c.NoDelay = true;
				lock (sending)
				{
					if (closed) { c.Close(); return; }
					client = c;
				}
				Send(Encoding.UTF8.GetBytes(playerID));
				var input = new BinaryReader(c.GetStream());
				while (true) inbox.Enqueue(input.ReadBytes(input.ReadInt32()));
			}
			catch (Exception) when (!closed) { }
			catch (Exception) { return; }
			inbox.Enqueue(null);
		}

		TcpClient Connect()
		{
			while (true)
			{
				var c = new TcpClient();
				try { c.Connect(IPAddress.Loopback, port); return c; }
				catch (SocketException) when (!closed) { c.Dispose(); Thread.Sleep(100); }
			}
		}

		/// <summary>The next frame that arrived (null: the link closed); false when none is waiting.</summary>
		public bool Take(out byte[] frame) { return inbox.TryDequeue(out frame); }

		public void Send(byte[] data)
		{
			lock (sending)
			{
				if (client == null) return;
				try
				{
					var output = client.GetStream();
					output.Write(BitConverter.GetBytes(data.Length), 0, 4);
					output.Write(data, 0, data.Length);
				}
				catch (IOException) { }
				catch (ObjectDisposedException) { }
			}
		}

		public void Dispose()
		{
			lock (sending)
			{
				closed = true;
				if (client != null) client.Close();
			}
			if (current == this)
			{
				current = null;
				Engine.FrameBegun -= RealTimeMatchesController.Pump;
			}
			if (listener != null) listener.Stop();
			if (reader != null) reader.Join();
		}
	}

	/// <summary>The component that Multiplayer.LeaveMeeting looks for and removes; it holds nothing.</summary>
	public class Meeting : MonoBehaviour { }
}

namespace U3DXT.iOS.Social.Facebook
{
	/// <summary>Holds the namespaces PlayerTeamInfo.cs imports (U3DXT.iOS.Social and this one); src/ uses none of its members.</summary>
	public static class FacebookXT { }
}
