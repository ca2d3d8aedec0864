/*
 * Sets up a two-player real-time Game Center match and keeps in static fields whether a match is
 * running, the two player names and whether the local player goes second. On a device, Start
 * attaches authentication and matchmaking handlers before initialising the match controller and
 * authenticating, and OnDestroy detaches the same handlers. Connect is the entry point. Turn order
 * comes from comparing the numeric tails of player IDs.
 */
using UnityEngine;
using U3DXT.iOS.GameKit;
using U3DXT.iOS.Native.GameKit;
using U3DXT.iOS.Native.Foundation;

public class Multiplayer : MonoBehaviour {

	/// <summary>
	/// Set true once a match is found and never reset in this class.
	/// </summary>
	public static bool realTimeMatch = false;

	public GameObject messageReceiver;
	/// <summary>
	/// The spawned copy of messageReceiver. Connect treats a non-null value as meaning a session
	/// already exists.
	/// </summary>
	private GameObject mRGenerated;

	/// <summary>
	/// Filled only by OnInviteAccepted: the inviter is first and the local player is second.
	/// </summary>
	public static string firstPlayerName = string.Empty;
	public static string secondPlayerName = string.Empty;

	public static bool isSecondPlayer = false;


	private void Start() {
		if( U3DXT.Core.CoreXT.IsDevice ) {
			// Listen for when the local player gets authenticated
			GameKitXT.LocalPlayerAuthenticated += OnLocalPlayerAuthenticated;
			GameKitXT.LocalPlayerAuthenticationFailed += LocalPlayerAuthenticationFailed;

			// Real Time matches
			RealTimeMatchesController.MatchMakerCancelled += OnMatchMakerCancelled;
			RealTimeMatchesController.MatchMakerFailed += OnMatchMakerFailed;
			RealTimeMatchesController.MatchMakerFoundMatch += OnMatchMakerFoundMatch;
			RealTimeMatchesController.InviteAccepted += OnInviteAccepted;
			RealTimeMatchesController.PlayersInvited += OnPlayersInvited;

			RealTimeMatchesController.Init();

			// Authenticate the local player
			GameKitXT.AuthenticateLocalPlayer();
		}
	}

	private void OnDestroy() {
		if( U3DXT.Core.CoreXT.IsDevice ) {
			// These events are reached through the type, so without removal they would keep
			// calling into this destroyed component.
			GameKitXT.LocalPlayerAuthenticated -= OnLocalPlayerAuthenticated;
			GameKitXT.LocalPlayerAuthenticationFailed -= LocalPlayerAuthenticationFailed;

			RealTimeMatchesController.MatchMakerCancelled -= OnMatchMakerCancelled;
			RealTimeMatchesController.MatchMakerFailed -= OnMatchMakerFailed;
			RealTimeMatchesController.MatchMakerFoundMatch -= OnMatchMakerFoundMatch;
			RealTimeMatchesController.InviteAccepted -= OnInviteAccepted;
			RealTimeMatchesController.PlayersInvited -= OnPlayersInvited;
		}
	}


	private void OnLocalPlayerAuthenticated( object sender, System.EventArgs e ) {

	}


	private void LocalPlayerAuthenticationFailed( object sender, U3DXT.Core.U3DXTErrorEventArgs e ) {

	}
	
	
	private void OnMatchMakerCancelled( object sender, System.EventArgs e ) {
		
	}


	private void OnMatchMakerFailed( object sender, U3DXT.Core.U3DXTErrorEventArgs e ) {

	}


	private void OnMatchMakerFoundMatch( object sender, U3DXT.iOS.GameKit.MatchEventArgs e ) {
		if(e == null )
			Debug.Log("event is null");
		else
		{
			string currentLocalPlayerID = GKLocalPlayer.LocalPlayer().playerID;
			// The local player goes second only when the numeric part of their ID is lower than
			// the first listed match player's.
			isSecondPlayer = GetPlayerId(currentLocalPlayerID) < GetPlayerId(e.realTimeMatch.players[0].playerID);
			realTimeMatch = true;
			mRGenerated = Instantiate(messageReceiver) as GameObject;
			// Unity appends "(Clone)", seven characters, to an instantiated copy's name; cutting
			// it leaves the prefab's name.
			mRGenerated.name = mRGenerated.name.Substring(0, mRGenerated.name.Length - 7);
		}
	}
	
	
	private void OnInviteAccepted( object sender, U3DXT.iOS.GameKit.InviteAcceptedEventArgs e ) {

		// Read before the null check. With a null event the names and turn order keep their old
		// values.
		string currentLocalPlayerID = GKLocalPlayer.LocalPlayer().playerID;
		if(e != null)
		{
			isSecondPlayer = GetPlayerId(currentLocalPlayerID) < GetPlayerId(e.inviter.playerID);
			firstPlayerName = e.inviter.alias;
			secondPlayerName = GameKitXT.localPlayer.alias;
		}
	}

	/// <summary>
	/// Parses the text after the first colon, so "A:305" gives 305. With no colon, IndexOf gives -1
	/// and the whole string is parsed. Non-numeric or too-large text throws.
	/// </summary>
	int GetPlayerId(string gkID)
	{
		string resultId = gkID;
		resultId = resultId.Substring(resultId.IndexOf(":") + 1, resultId.Length - (resultId.IndexOf(":") + 1));
		return int.Parse(resultId);
	}
	
	
	private void OnPlayersInvited( object sender, U3DXT.iOS.GameKit.PlayersInvitedEventArgs e ) {
		RealTimeMatchesController.StartMatch( 2, 2, 0, 0, e.playersToInvite );
	}


	private void CreateMeeting() {
		RealTimeMatchesController.StartMatch( 2, 2, 0, 0, null );
	}

	void StartMeeting() {
	}


	public void LeaveMeeting() {
		Meeting meeting = gameObject.GetComponent<Meeting>();
		if( meeting == null ) {
			return;
		}
		
		Destroy( meeting );
	}


	private void CreateMeetingCustom() {
		GKMatchRequest request = new GKMatchRequest();
		request.minPlayers = 2;
		request.maxPlayers = 2;
		
		// OnCustomFoundMatch passes a found match to the controller and ignores errors.
		GKMatchmaker.SharedMatchmaker().FindMatch( request, OnCustomFoundMatch );
	}


	private void OnCustomFoundMatch( GKMatch match, NSError error ) {
		if( error != null ) {
			
		}
		else if( match != null ) {
			// If you're implementing a custom matchmaking system, pass in the found match like this:
			RealTimeMatchesController.SetCurrentMatch( match );
		}
	}


	public void Connect() {

		// Without a saved NumberOfWins value, the two-player popup is shown instead.
		if(!ConvertToES.HasKey("NumberOfWins"))
		{
			NewMenuController.Instance.twoPlayersPopUp.SetActive(true);
			return;
		}


		// Repeated calls do nothing once a receiver exists. On a device the receiver is spawned
		// later, in OnMatchMakerFoundMatch.
		if(mRGenerated == null)
		{
			if( !U3DXT.Core.CoreXT.IsDevice ) {
				mRGenerated = Instantiate(messageReceiver) as GameObject;
				mRGenerated.name = mRGenerated.name.Substring(0, mRGenerated.name.Length - 7);
				NewMenuController.Instance.ShowMenuMultiplayer();
				return;
			}
			else
				RealTimeMatchesController.StartMatch(2, 2, 0, 0, null);
		}

	}

}
