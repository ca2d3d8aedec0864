using UnityEngine;
using System.Text;
using U3DXT.iOS.GameKit;

/// <summary>
/// The online match's messenger, made by Multiplayer as "MessageReceiver" and kept across scenes. It
/// sends text messages over the Game Center match and acts on the other player's messages.
/// </summary>
public class MessageReceiver : MonoBehaviour {

	public static MessageReceiver msSingleton;

	public string[] players;
	public string levelToLoad = string.Empty;
	public bool isSelectionDone;
	public int[] otherAnts = new int[5];

	// The match clock and the order acknowledgements the battle scripts read.
	public bool isStarted;
	public bool startTimer;
	public float syncTimer;
	public float lastSyncTime;
	public float startTime;
	public float ping;
	public float otherPlayerPing;
	public int remoteAckNum;
	public GameObject[] myAnts = new GameObject[5];
	public GameObject[] enemyAnts = new GameObject[5];
	public AntController[] enemyControllers = new AntController[5];
	public PlayerController enemyPlayerController;

	void Awake () {
		msSingleton = this;
		DontDestroyOnLoad(gameObject);
		RealTimeMatchesController.DataReceived += OnDataReceived;
	}

	void OnDestroy () {
		RealTimeMatchesController.DataReceived -= OnDataReceived;
		if (msSingleton == this)
			msSingleton = null;
	}

	public static void SendData (string message) {
		SendData(null, message, false);
	}

	public static void SendData (string message, bool reliable) {
		SendData(null, message, reliable);
	}

	public static void SendData (string[] toPlayers, string message) {
		SendData(toPlayers, message, false);
	}

	public static void SendData (string[] toPlayers, string message, bool reliable) {
		RealTimeMatchesController.SendData(Encoding.UTF8.GetBytes(message), toPlayers, reliable);
	}

	void OnDataReceived (object sender, DataReceivedEventArgs e) {
		Receive(Encoding.UTF8.GetString(e.data));
	}

	/// <summary>
	/// A message is "Name:value"; the selection messages set what the menus wait for.
	/// </summary>
	void Receive (string message) {
		int colon = message.IndexOf(':');
		if (colon < 0)
			return;
		string value = message.Substring(colon + 1);
		switch (message.Substring(0, colon)) {
		case "Char":
			string[] ants = value.Split(',');
			for (int i = 0; i < otherAnts.Length && i < ants.Length; i++)
				otherAnts[i] = int.Parse(ants[i]);
			break;
		case "Selected":
			isSelectionDone = true;
			break;
		case "levelToLoad":
			levelToLoad = value;
			break;
		}
	}

	/// <summary>
	/// Ends the match: back to single play, and this messenger goes.
	/// </summary>
	public void Disconnected () {
		Multiplayer.realTimeMatch = false;
		Destroy(gameObject);
	}
}
