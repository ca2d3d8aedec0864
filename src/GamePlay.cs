using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The battle's referee on "Game_Play": the match state every script reads, the team lists, who
/// plays team 2, the start and the pause, and the end of the match once a side has no ant left.
/// </summary>
public class GamePlay : MonoBehaviour {

	public enum DLevel {easy, medium, hard, kama}

	// Set afresh in Awake for each battle; the other scripts read them in their Start.
	public static bool isTutorialOn;
	public static bool paused;
	public static bool started;
	public static DLevel difLevel;
	public static float soundVolume = 1f;
	public static float musicVolume = 0.2f;

	public List<GameObject> team1Ants = new List<GameObject>();
	public List<GameObject> team2Ants = new List<GameObject>();
	public List<GameObject> team3Ants = new List<GameObject>();
	public List<GameObject> team4Ants = new List<GameObject>();
	public int team1Total;
	public int team2Total;
	public int team3Total;
	public int team4Total;
	public int team1MedicOut;
	public int team2MedicOut;
	public int totalSounds;
	public int totalAiSounds;

	public bool splitScreen;
	public bool base1Cap;
	public bool base2Cap;
	public bool gameEnded;
	public bool isGameOver;

	public List<PlayerController> players = new List<PlayerController>();
	public List<GameObject> teamControllers = new List<GameObject>();
	public List<Transform> blue_MinePoints = new List<Transform>();
	public List<Transform> red_MinePoints = new List<Transform>();
	public List<Transform> blue_DefencePoints = new List<Transform>();
	public List<Transform> red_DefencePoints = new List<Transform>();
	public List<AnimationTrigger> at = new List<AnimationTrigger>();
	// The level's health pick-ups grow back on their points a while after one is taken.
	public GameObject healthPickUp;
	public List<Transform> pickUpPoints = new List<Transform>();
	public float pickUpTime = 10f;

	// The level's controllers: team 1 is always the player; team 2 the computer, a second player or the online opponent.
	public PlayerController player;
	public AIController aiPlayer;
	public PlayerController secondPlayer;
	public EndCam endCam;
	public AudioSource music;

	public int beetlesDied;
	// The level's beetles: each one that dies brings a new one out of a hill at one of their waypoints.
	public BeetleSpawner beetleSpawner;
	public GameObject beetleHill;
	public List<Transform> beetlePoints = new List<Transform>();
	public int beetlesMade;
	public int pickUpsGone;

	void Awake () {
		int difficulty = ConvertToES.GetInt("Difficulty");
		difLevel = difficulty >= 2 && difficulty <= 4 ? (DLevel)(difficulty - 1) : DLevel.easy;
		soundVolume = ConvertToES.GetFloat("SoundVolume");
		musicVolume = ConvertToES.GetFloat("MusicVolume");
		isTutorialOn = Application.loadedLevelName == "TutorialScene";
		started = false;
		paused = true;
		Time.timeScale = 1;

		players.Add(player);
		teamControllers.Add(player.gameObject);
		if (ConvertToES.GetInt("SinglePlayer") == 2 && secondPlayer != null) {
			splitScreen = true;
			aiPlayer.gameObject.SetActive(false);
			secondPlayer.teamNumber = 2;
			players.Add(secondPlayer);
			teamControllers.Add(secondPlayer.gameObject);
		}
		else if (Multiplayer.realTimeMatch && secondPlayer != null) {
			// Online, team 2 is the other player's side, ordered by its messages (StartGame hands it on).
			aiPlayer.gameObject.SetActive(false);
			secondPlayer.teamNumber = 2;
			secondPlayer.remoteController = true;
			players.Add(secondPlayer);
			teamControllers.Add(secondPlayer.gameObject);
		}
		else {
			if (secondPlayer != null)
				secondPlayer.gameObject.SetActive(false);
			aiPlayer.teamNumber = 2;
			aiPlayer.teamColor = PlayerPrefs.GetString("Player_Team") == "red" ? 0 : 1;
			teamControllers.Add(aiPlayer.gameObject);
		}
	}

	void Start () {
		if (splitScreen) {
			foreach (PlayerController p in players)
				p.SetSplitScreen();
		}
		SetVolumes();
	}

	/// <summary>
	/// The match starts once: each player's start sequence runs, and the tutorial brings its first step.
	/// </summary>
	public void StartTheGame () {
		if (started)
			return;
		started = true;
		paused = false;
		foreach (PlayerController p in players)
			p.StartCoroutine(p.StartGame());
		if (isTutorialOn)
			GameObject.Find("Tutorial").GetComponent<Tutorial>().BringGeneral();
	}

	public void TouchedStart () {
		StartTheGame();
	}

	public void PauseGame (bool pause, PlayerController pc) {
		paused = pause;
		Time.timeScale = pause ? 0 : 1;
		pc.SendMessage("MenuManagement");
	}

	public void CameraShake (float amount, Vector3 loc) {
		foreach (PlayerController p in players)
			p.myCamera.CameraShake(amount, loc);
	}

	public void SetVolumes () {
		foreach (AudioSource s in FindObjectsOfType(typeof(AudioSource)) as AudioSource[])
			s.volume = s == music ? musicVolume : soundVolume;
		NGUITools.soundVolume = soundVolume;
	}

	public void FightPause () {
		foreach (AntController a in AllAnts())
			a.FightPause();
	}

	public void EndFightPause () {
		foreach (AntController a in AllAnts())
			a.FightPauseEnd();
	}

	List<AntController> AllAnts () {
		List<AntController> ants = new List<AntController>();
		foreach (List<GameObject> team in new List<GameObject>[] {team1Ants, team2Ants, team3Ants, team4Ants})
			foreach (GameObject g in team)
				if (g != null)
					ants.Add(g.GetComponent<AntController>());
		return ants;
	}

	/// <summary>
	/// Whether the team's own flag is held by the enemy.
	/// </summary>
	public bool MyFlagCapped (int teamNumber, int teamColor) {
		return teamNumber == 1 ? base1Cap : base2Cap;
	}

	public void FlagCapped (int team) {
		SetFlag(team, true);
	}

	public void FlagCappedBack (int team) {
		SetFlag(team, false);
	}

	void SetFlag (int team, bool capped) {
		if (team == 1)
			base1Cap = capped;
		else
			base2Cap = capped;
		foreach (PlayerController p in players)
			if (p.teamNumber == team)
				p.FlagChange(capped);
	}

	public void BeetleDied () {
		beetlesDied++;
		if (beetleSpawner.itemBeetlesAvai.Count > 0)
			StartCoroutine(NewBeetle(beetlesMade++));
	}

	/// <summary>
	/// The hill rises for 1.5 s, then the beetle of an unlocked item comes out of it.
	/// </summary>
	IEnumerator NewBeetle (int index) {
		Vector3 at = beetlePoints[Random.Range(0, beetlePoints.Count)].position;
		Instantiate(beetleHill, at, Quaternion.identity);
		yield return new WaitForSeconds(1.5f);
		Beetle b = (Instantiate(beetleSpawner.BeetleToSpawn(), at, Quaternion.identity) as GameObject).GetComponent<Beetle>();
		b.pos = beetlePoints;
		b.index = index;
	}

	public void PickUpGone (ItemPickUp.item i) {
		pickUpsGone++;
		Invoke("BringPickUp", pickUpTime);
	}

	/// <summary>
	/// A new health pick-up on the first point that has none.
	/// </summary>
	void BringPickUp () {
		ItemPickUp[] left = FindObjectsOfType(typeof(ItemPickUp)) as ItemPickUp[];
		foreach (Transform p in pickUpPoints) {
			bool free = true;
			foreach (ItemPickUp u in left)
				if (Vector3.Distance(u.transform.position, p.position) < 1f)
					free = false;
			if (free) {
				Instantiate(healthPickUp, p.position, p.rotation);
				return;
			}
		}
	}

	/// <summary>
	/// An ant is gone for good: the sides are counted again.
	/// </summary>
	public void AntDied (int team) {
		CheckForEnd();
	}

	/// <summary>
	/// An ant is going (a kamikaze): the sides are counted once it has left the field.
	/// </summary>
	public void AntDiedStart (int team) {
		Invoke("CheckForEnd", 0);
	}

	/// <summary>
	/// An ant still counts while it stands or can still be revived.
	/// </summary>
	static int Alive (List<GameObject> team) {
		int alive = 0;
		foreach (GameObject g in team) {
			if (g == null || !g.activeInHierarchy)
				continue;
			AntController a = g.GetComponent<AntController>();
			if (a.health > 0 || a.canRevive)
				alive++;
		}
		return alive;
	}

	void CheckForEnd () {
		if (gameEnded)
			return;
		int alive1 = Alive(team1Ants);
		int alive2 = Alive(team2Ants);
		if (alive1 > 0 && alive2 > 0)
			return;
		int winner = alive1 > 0 ? 1 : 2;
		gameEnded = true;
		PlayerPrefs.SetString("Battle_Result", winner == 1 ? "WON" : "LOST");
		foreach (AnimationTrigger t in at)
			t.volActive = false;

		PlayerController pc = players[0];
		foreach (PlayerController p in players) {
			p.antsLeft = p.LiveTeam();
			// Online, the other player's copy ends and saves its own side.
			if (!p.remoteController)
				p.ActivateVictoryCam(endCam.camera, p.teamNumber == winner);
		}
		string winColor = winner == 1 ? pc.teamColorString : (pc.teamColorString == "Blue" ? "Red" : "Blue");
		endCam.numAlive = pc.antsLeft;
		endCam.won = winner == 1;
		endCam.kills = pc.kills;
		endCam.coinsPickedUp = pc.coins;
		endCam.SetUpAnts(winColor, winner == 1 ? team1Ants : team2Ants, pc.teamColorString);
		endCam.SwitchCam();
	}
}
