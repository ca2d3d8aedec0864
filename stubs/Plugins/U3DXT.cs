// Stand-in for U3DXT, the iOS SDK bindings for Unity (Core, GameKit, Foundation, Social). These
// machines are not iOS devices, so CoreXT.IsDevice is false and the code takes its off-device
// paths. Game Center is not rebuilt: sign-in answers as a local player, and matchmaking, which
// needs the network, fails at once. The service's own events (invites, found matches) never come.
using System;
using UnityEngine;
using U3DXT.Core;
using U3DXT.iOS.Native.Foundation;
using U3DXT.iOS.Native.GameKit;

namespace U3DXT.Core
{
	public static class CoreXT
	{
		public static bool IsDevice { get { return false; } }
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
		public static GKLocalPlayer LocalPlayer() { return local; }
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
		public static event EventHandler<MatchEventArgs> MatchMakerFoundMatch;
		public static event EventHandler<InviteAcceptedEventArgs> InviteAccepted;
		public static event EventHandler<PlayersInvitedEventArgs> PlayersInvited;
#pragma warning restore 67
		public static event EventHandler<U3DXTErrorEventArgs> MatchMakerFailed;

		static GKMatch currentMatch;

		public static void Init() { Engine.Print("[Game Center] real-time matches ready"); }

		/// <summary>Matchmaking needs the network: it fails at once (MatchMakerFailed).</summary>
		public static void StartMatch(int minPlayers, int maxPlayers, int playerGroup, int playerAttributes, string[] playersToInvite)
		{
			Engine.Print("[Game Center] start a match of " + minPlayers + "-" + maxPlayers + " players: no network");
			if (MatchMakerFailed != null) MatchMakerFailed(null, new U3DXTErrorEventArgs(new NSError("no network")));
		}

		public static void SetCurrentMatch(GKMatch match) { currentMatch = match; }

		/// <summary>Raised when the other side of the current match sends data.</summary>
		public static event EventHandler<DataReceivedEventArgs> DataReceived;

		/// <summary>Sends to the given players (all when null) of the current match: here there is no
		/// service to carry it, so it reaches no one.</summary>
		public static void SendData(byte[] data, string[] playerIDs, bool reliable)
		{
			Engine.Print("[Game Center] send " + data.Length + " bytes: " + (currentMatch == null ? "no match" : "no network"));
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

	/// <summary>The component that Multiplayer.LeaveMeeting looks for and removes; it holds nothing.</summary>
	public class Meeting : MonoBehaviour { }
}

namespace U3DXT.iOS.Social.Facebook
{
	/// <summary>Holds the namespaces PlayerTeamInfo.cs imports (U3DXT.iOS.Social and this one); src/ uses none of its members.</summary>
	public static class FacebookXT { }
}
