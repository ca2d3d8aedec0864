using UnityEngine;
using System.Globalization;
using System.Text;
using U3DXT.Core;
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

	// The last order pack of the other player applied here: a resent order is applied once.
	int lastPack;

	void Awake () {
		msSingleton = this;
		DontDestroyOnLoad(gameObject);
		RealTimeMatchesController.DataReceived += OnDataReceived;
		RealTimeMatchesController.PlayerDisconnected += OnPlayerDisconnected;
	}

	/// <summary>
	/// Made on a found match (on a device), it brings up the online menu, as Connect does off the device.
	/// </summary>
	void Start () {
		if (CoreXT.IsDevice)
			NewMenuController.Instance.ShowMenuMultiplayer();
	}

	void Update () {
		if (startTimer)
			syncTimer += Time.deltaTime;
	}

	void OnDestroy () {
		RealTimeMatchesController.DataReceived -= OnDataReceived;
		RealTimeMatchesController.PlayerDisconnected -= OnPlayerDisconnected;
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
		// The level the first player picks is loaded from here on both sides.
		if (msSingleton != null && message.StartsWith("levelToLoad:"))
			msSingleton.levelToLoad = message.Substring("levelToLoad:".Length);
		RealTimeMatchesController.SendData(Encoding.UTF8.GetBytes(message), toPlayers, reliable);
	}

	void OnDataReceived (object sender, DataReceivedEventArgs e) {
		Receive(Encoding.UTF8.GetString(e.data));
	}

	/// <summary>
	/// A message is "Name:value"; the selection messages set what the menus wait for, the battle's
	/// messages act on the other player's side of the field.
	/// </summary>
	void Receive (string message) {
		int colon = message.IndexOf(':');
		if (colon < 0)
			return;
		string value = message.Substring(colon + 1);
		string name = message.Substring(0, colon);
		switch (name) {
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
		case "GetReady":
			otherPlayerPing = Number(value);
			isStarted = true;
			break;
		case "AntMove":
		case "TeamMove":
		case "Attack":
			Order(name, value.Split(';'));
			break;
		case "Ack":
			// The other side has the order: the resending stops once this reaches its pack.
			int pack = int.Parse(value);
			if (pack > remoteAckNum) {
				remoteAckNum = pack;
				ping = Time.time - startTime;
			}
			break;
		case "AntDead":
			AntController dead = enemyControllers[int.Parse(value)];
			dead.UpdateRemoteHealth(0);
			dead.DeadCheckForRemote();
			break;
		case "TeamSelect":
			enemyPlayerController.TeamSelect();
			break;
		case "TeamDeSelect":
			enemyPlayerController.TeamDeSelect();
			break;
		case "BetMove":
		case "RemoveBee":
			string[] bee = value.Split(';');
			foreach (Beetle b in FindObjectsOfType(typeof(Beetle)) as Beetle[]) {
				if (b.index != int.Parse(bee[0]))
					continue;
				if (name == "RemoveBee") {
					b.MultiplayerDead();
				}
				else {
					b.movePos = Point(bee[1]);
					b.GetComponent<NavMeshAgent>().SetDestination(b.movePos);
				}
			}
			break;
		}
	}

	/// <summary>
	/// An order of the other player ("AntMove:i;point;pack;sync", "TeamMove:point;leader;pack;sync",
	/// "Attack:i;target;pack;sync"), given by its ant on this side once the battle is set up: each copy
	/// is acknowledged, the order is carried out once.
	/// </summary>
	void Order (string name, string[] parts) {
		PlayerController pc = enemyPlayerController;
		if (pc == null)
			return;
		int pack = int.Parse(parts[2]);
		SendData(players, "Ack:" + pack);
		if (pack <= lastPack)
			return;
		lastPack = pack;
		lastSyncTime = Number(parts[3]);
		if (name == "AntMove") {
			pc.myAnt = enemyControllers[int.Parse(parts[0])];
			pc.myAnt.Move(Point(parts[1]), false);
		}
		else if (name == "TeamMove") {
			pc.myAnt = enemyControllers[int.Parse(parts[1])];
			pc.TeamMove(Point(parts[0]), false);
		}
		else {
			pc.myAnt = enemyControllers[int.Parse(parts[0])];
			pc.AttackAnt(myAnts[int.Parse(parts[1])].GetComponent<AntController>());
		}
	}

	static float Number (string text) {
		return float.Parse(text, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// A point "(x, y, z)" of the sender's field, which is this one: blue camps at -x, red at +x on both sides.
	/// </summary>
	static Vector3 Point (string point) {
		string[] xyz = point.Trim('(', ')', ' ').Split(',');
		return new Vector3(Number(xyz[0]), Number(xyz[1]), Number(xyz[2]));
	}

	/// <summary>
	/// The other player is gone: the match ends, and a copy still in it goes back to the menu.
	/// </summary>
	void OnPlayerDisconnected (object sender, System.EventArgs e) {
		Debug.Log("The other player has left the match");
		Disconnected();
		Application.LoadLevel("NewMenu");
	}

	/// <summary>
	/// Ends the match: back to single play, and this messenger goes.
	/// </summary>
	public void Disconnected () {
		Multiplayer.realTimeMatch = false;
		Destroy(gameObject);
	}
}
