/*
 * Runs one team's side of a battle: it loads the saved profile and loadout, spawns the team's
 * ants, support units, floating icons and health bars, and wires GUI buttons to itself. Start
 * performs the set-up in a fixed order, and then Update calls DoOrder, CheckTimer and two
 * camera-centre raycasts every frame. DoOrder turns taps, clicks and drags into orders by
 * raycasting the GUI camera first and the world camera second. Selection state (myAnt, teamList,
 * teamMove, curAntNum and the per-item "Selected" flags) is shared by the input code, the
 * selection helpers and the buttons that call back into this controller. In an online match each
 * order is also written to message and resent by KeepSendingInfo until the peer acknowledges its
 * pack number, and ActivateVictoryCam starts the single EndOfGame sequence that saves results and
 * loads the menu.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using U3DXT.Core;

public class PlayerController : MonoBehaviour {

	/// <summary>
	/// Colour index chosen in Start: 0 picks the blue prefab table and allMedics[0]/allMechs[0],
	/// and 1 picks the red ones.
	/// </summary>
	public int teamColor;
	public GamePlay gP;
	public ZoomPinch zoomPinchInstance;
	/// <summary>
	/// Player slot. Slot 1 plays the saved team colour and any other slot plays the opposite one.
	/// The slot also picks the split-screen half, the GUI's world offset and which gP team lists
	/// count as enemies.
	/// </summary>
	public int teamNumber = 1;
	public string teamColorString = "Blue";
	public TeamSetUp tSU;
	/// <summary>
	/// Copied from tSU in GetSpawnPoints. SpawnAnts places antsToSpawn[i] at sPts[i], so the
	/// shorter of the two lists sets how many ants appear.
	/// </summary>
	public List<SpawnPoints> sPts = new List<SpawnPoints>();
	public TouchCamera myCamera;
	/// <summary>
	/// myAnts, myAntControllers and unitButtons are parallel. Index i is the ant's antIndex and the
	/// index curAntNum walks through.
	/// </summary>
	public List<GameObject> myAnts = new List<GameObject>();
	public List<AntController> myAntControllers = new List<AntController>();
	/// <summary>
	/// Filled by FindEnemies half a second after Start. SetUpEnemyButtons pairs entry i with
	/// enemyButtons[i].
	/// </summary>
	public List<GameObject> enemyAnts = new List<GameObject>();
	/// <summary>
	/// Ants that follow group orders while teamMove is true. Element 0 is treated as the leader by
	/// ChangeTeamStatus and SwitchLeaderAnt.
	/// </summary>
	public List<AntController> teamList = new List<AntController>();
	public List<GameObject> unitButtons = new List<GameObject>();
	public List<GameObject> enemyButtons = new List<GameObject>();
	/// <summary>
	/// Prefab tables indexed by the saved ant number. Both lists are cleared at the end of Start,
	/// after antsToSpawn has been filled from them, so they cannot be indexed again later.
	/// </summary>
	public List<GameObject> allBlueAnts = new List<GameObject>();
	public List<GameObject> allRedAnts = new List<GameObject>();
	/// <summary>
	/// Index 0 is used for the blue team and index 1 for the red team, matching teamColor.
	/// </summary>
	public List<GameObject> allMedics = new List<GameObject>();
	public List<GameObject> allMechs = new List<GameObject>();
	public List<GameObject> antsToSpawn = new List<GameObject>();
	/// <summary>
	/// When true, SwitchAnt keeps the current ant selected after an order, unless that ant has no
	/// health left.
	/// </summary>
	public bool unitLock = false;
	/// <summary>
	/// When true, move and attack orders go to every ant in teamList instead of to myAnt alone.
	/// </summary>
	public bool teamMove = false;
	/// <summary>
	/// Index into myAnts of the selected ant. SwitchAnt and SwitchAntUp wrap it from the last index
	/// back to 0, and SwitchAntDown wraps it from 0 to the last index.
	/// </summary>
	public int curAntNum = 0;
	public AntController myAnt;

	public GameObject audioList;

	public int playerLevel;
	public int playerStars;
	public int playerCoins;
	public int playerXp;

	public Texture topBar;
	public Texture unitBG;
	public LineRenderer path;
	/// <summary>
	/// Line renderer being drawn while drawingPath is true. curPathNum is its last vertex index,
	/// and pathPos is the last point recorded, which the next point must be more than one unit away
	/// from.
	/// </summary>
	private LineRenderer antPath;
	private int curPathNum;
	private Vector3 pathPos;
	public List<Vector3> pathPoints = new List<Vector3>();
	public bool drawingPath = false;

	public GameObject medic;
	public GameObject nextMedic;
	public GameObject mech;
	public GameObject nextMech;
	public GameObject wire;

	/// <summary>
	/// Each item has a Selected flag set by its button, a Num stock and a Max cap. AddItem stops at
	/// the cap and turns any surplus pickup into 5 coins. magSeclected is the flag for the "mag"
	/// item.
	/// </summary>
	public bool medSelected = false;
	public int medicNum = 3;
	public int medicMax = 5;
	public bool mechSelected = false;
	public int mechNum = 3;
	public int mechMax = 5;
	public bool magSeclected = false;
	public int magNum = 3;
	public int magMax = 5;
	public bool mineSelected = false;
	public int mineNum = 3;
	public int mineMax = 5;
	public bool dummySelected = false;
	public int dummyNum = 3;
	public int dummyMax = 5;
	public bool kamaSelected = false;
	public int kamaNum = 3;
	public int kamaMax = 5;

	public bool gasSelected = false;
	public int gasNum = 3;
	public int gasMax = 5;
	public bool flameSelected = false;
	public int flameNum = 3;
	public int flameMax = 5;
	public bool waterSelected = false;
	public int waterNum = 3;
	public int waterMax = 5;
	public bool wireSelected = false;
	public int wireNum = 3;
	public int wireMax = 5;

	/// <summary>
	/// Pickups collected in this battle. SaveStats multiplies this count by the difficulty's coin
	/// rate.
	/// </summary>
	public int coins;

	public GameObject killCam;
	public bool killCamOn;
	public bool fightCamOn = false;
	public GameObject fightZone;

	public GameObject unitTitlesGroup;
	public GameObject unitTitle;
	public List<GameObject> unitTitles = new List<GameObject>();

	public GameObject lockButton;
	public GameObject teamButton;
	public GameObject pauseButton;

	public GameObject hud;
	public GameObject iconBounds;
	public GameObject unitButton;

	public GameObject floatingIcon;
	public List<GameObject> allFloatingIcons = new List<GameObject>();

	public Vector3 unitButtonLoc;
	public float unitButtonOffest = 1f;
	public GameObject floatingHealthBar;
	public GameObject floatingHealthBarLM;
	public GameObject floatingHealthBarDM;
	public GameObject floatingHealthBarBT;

	public GameObject swipeBarL;
	public GameObject swipeBarR;
	public GameObject swipeBarB;
	public GameObject arrowL;
	public GameObject arrowR;
	public GameObject map;
	public GameObject nextUp;
	public GameObject nextDown;

	public GameObject[] guiAlphaItems;

	public GameObject pauseMenu;
	public GameObject leaveMenu;
	public Vector3 pauseEndLoc;
	public Vector3 pauseStartLoc;
	public float pauseSpeed;
	
	/// <summary>
	/// gotStart records the edge between paused and unpaused in MenuManagement, so pauseStartTime
	/// and pauseUpStartTime are written once per transition rather than every frame.
	/// </summary>
	public int bounceNum = 0;
	public bool gotStart;
	public float pauseStartTime;
	public float pauseUpStartTime;

	public bool gameStarted;
	public bool raiseStart;
	public bool lowerStart;
	public GameObject startMenu;
	public Vector3 startEndLoc;
	public Vector3 startStartLoc;
	public float startSpeed;
	public float startTime;
	public bool shuttersOpen;
	public bool shuttersClosed;
	public GameObject shutterTop;
	public Vector3 shutterTopEndLoc;
	public Vector3 shutterTopStartLoc;
	public float shutterSpeed;
	public float shutterTime;
	public GameObject shutterBottom;
	public Vector3 shutterBottomEndLoc;
	public Vector3 shutterBottomtartLoc;
	public bool canPressStart = false;
	public Transform backButton;

	

	public Transform topShudder;
	public Transform bottomShudder;
	/// <summary>
	/// Settings for the Shudders coroutine. The first bounce opens by startingBounceDistance, and
	/// bounceFallOff scales each later opening, so 100 then 50 with the defaults.
	/// </summary>
	public float startingBounceDistance = 100f;
	public float topclosedY = 380f;
	public float topopenY = 1100f;
	public float bottomclosedY = 380f;
	public float bottomopenY = 1100f;
	public float shudderSpeed = 1200f;
	public int shudderBounces = 4;
	public bool allDone = true;
	public float bounceShudderSpeed = 450f;
	public float bounceFallOff = 0.5f;
	public AudioClip shuddersSound;
	public ParticleSystem menuImpactEffect;
	public bool shuddersDone = false;
	public int currentShudderBounce = 0;
	public bool bounceOpen = true;
	public bool isBouncing = false;
	/// <summary>
	/// How Shudders steps the panels: MoveTowards at a fixed speed, or Lerp or Slerp by a fraction
	/// of the remaining gap.
	/// </summary>
	public enum MoveType {Straight, Slerp, Lerp};
	public MoveType shudderMoveType;

	/// <summary>
	/// Cleared while a path is being drawn, so taps are not read as orders. ClickedButton sets it
	/// true again.
	/// </summary>
	public bool canClick = true;
	public float soundVol = 1f;
	public float musicVol = 0.2f;
	public float guiAlpha = 1f;


	public GameObject bBg;
	public GameObject lScreen;

	public float dfClose = 10f;
	public float dfFar = 50f;

	public bool moved = false;
	/// <summary>
	/// Compared with 0.25 when the selected ant is tapped: below it the tap counts toward a double
	/// tap, and at or above it path drawing starts.
	/// </summary>
	public float holdTimer = 0f;
	public bool camControlls = false;

	public GameObject guiItems;
	public GameObject guiLeft;
	public GameObject guiRight;
	public GameObject guiTop;
	public GameObject guiBottom;

	public GameObject bsh;
	public GameObject tsh;

	public GameObject leftSide;
	public GameObject rightSide;
	public Transform l_ip5;
	public Transform l_ip4;
	public Transform l_ipad;
	public Transform l_split;
	public Transform r_ip5;
	public Transform r_ip4;
	public Transform r_ipad;
	public Transform r_split;
	public GameObject ip5_l;
	public GameObject ip5_r;
	public GameObject ip4_l;
	public GameObject ip4_r;

	public UISlider soundVolSlider;
	public UISlider musicVolSlider;

	/// <summary>
	/// Kill counters. EndOfGame adds kills to the saved NumberOfKills total.
	/// </summary>
	public int kills = 0;
	public int killsLM = 0;
	public int killsGM = 0;
	public int killsFM = 0;
	public int killsWM = 0;
	public int killsK = 0;
	public int killsB = 0;

	public GameObject startBlocker;
	public Transform lBlocker;
	public Transform rBlocker;
	public Transform bipadL;
	public Transform bipadR;
	public Transform bip4L;
	public Transform bip4R;
	public Transform bip5L;
	public Transform bip5R;

	public Transform gui;
	public Transform guiObj;



	public GameObject blue_swipe;
	public GameObject red_swipe;
	public GameObject blue_swipe_center;
	public GameObject red_swipe_center;

	/// <summary>
	/// True on the controller that mirrors the opponent in an online match. DoOrder returns at once
	/// for it, and message sending is skipped.
	/// </summary>
	public bool remoteController;


	public bool usedAMedic;

	/// <summary>
	/// Screen width divided by height, taken in Awake. For example 1920x1080 gives about 1.778, and
	/// SetGUISplitScreen picks its GUI factors from it.
	/// </summary>
	private float ratio;
	private Vector3[] antsPositions = new Vector3[5];

	/// <summary>
	/// itemsSelected[i] is an index into items giving the type of itemButtons[i]. An entry of -1
	/// hides that button.
	/// </summary>
	public List<GameObject> itemButtons = new List<GameObject>();
	public List<GUIButton.buttonType> items = new List<GUIButton.buttonType>();
	public List<int> itemsSelected = new List<int>();

	public GameObject touchToStart;
	public Tutorial tutorialObj;

	[Header("Waiting Text")]
	public GameObject waitingForPlayer;
	public GameObject waitingPlayer1;
	public GameObject waitingPlayer2;
	public Transform lSide;
	public Transform rSide;
	public GameObject l1;
	public GameObject l2;
	public GameObject r1;
	public GameObject r2;
	public GameObject l1r;
	public GameObject l2r;
	public GameObject r1r;
	public GameObject r2r;

	/// <summary>
	/// Text of the last order sent. KeepSendingInfo appends the sync timer and resends it, and
	/// MoveLocal reads its prefix to replay it.
	/// </summary>
	private string message = string.Empty;
	private bool stopSending;

	public float startTimeForAnt = Time.timeSinceLevelLoad;
	public MessageReceiver messageReceiver;

	private Vector2 touchStart = Vector2.zero;
	public float dTapPause = 0.35f;
	public Transform fovTrans;

	public bool leaveMen = false;
	/// <summary>
	/// Sequence number of online orders, raised once per order. KeepSendingInfo stops resending
	/// when the peer's remoteAckNum equals it.
	/// </summary>
	public int packNum;
	public int movePackNum;

	private float nextTime;

	/// <summary>
	/// Target of the last sent move or attack, kept so MoveLocal can replay the order locally.
	/// </summary>
	private Vector3 posToBeSent;
	private AntController enemyToBeSent;

	public float timer = 0;
	/// <summary>
	/// Tap counter for double tapping the selected ant. DoubleTap resets it to 0 after 0.2 s, so a
	/// second tap within that window centres the camera.
	/// </summary>
	private int iconTap = 0;
	public bool camMove = false;
	/// <summary>
	/// Wire being aimed. placingWire stays true from the press that creates it until the release
	/// that sends the ant to lay it.
	/// </summary>
	private GameObject myWire;
	private bool placingWire = false;
	public Camera guiCam;

	public bool canStart;
	/// <summary>
	/// Touch on this player's half found in split-screen mode. Click raycasts use its position
	/// instead of the mouse position.
	/// </summary>
	private Touch splitTouch;

	private float startPanTime;
	private float endPanTime;
	private Vector2 startPanDist;
	private Vector2 endPanDist;

	public int teamCount;

	/// <summary>
	/// Next free index for the "Item_Gained_" keys that AddItem writes.
	/// </summary>
	public int itemsThisGame;
	private bool waitingForSwitch;

	public GameObject black;
	public GameObject pauseBlocker;
	public bool fadeOut = false;
	public bool fadeIn = true;
	public Texture fText;
	/// <summary>
	/// Alpha of the full-screen overlay drawn by OnGUI. It falls while fadeIn is true and rises
	/// while fadeOut is true.
	/// </summary>
	public float alphaFadeValueScreen = 1.0f;
	public Transform vTant;
	public EndCam eCam;
	public List<GameObject> endAnts = new List<GameObject>();
	public string lastobjHit;
	private Vector3 savedPath;
	public bool won;
	public string winTeam = "Blue";
	/// <summary>
	/// Surviving ants at the end. SaveStats gives 2 stars above 2 and 3 stars above 4.
	/// </summary>
	public int antsLeft;
	/// <summary>
	/// Set by the first ActivateVictoryCam call so the end sequence runs only once.
	/// </summary>
	public bool ended = false;

	public AudioClip blueWin;
	public AudioClip redWin;
	public AudioClip loseBlue;
	public AudioClip loseRed;

	/// <summary>
	/// Coins paid per pickup at each difficulty in SaveStats. For example 4 pickups on medium give
	/// 4 × 50 = 200 before the star bonus.
	/// </summary>
	public float coinEasy = 25.0f;
	public float coinMed = 50.0f;
	public float coinHard = 75.0f;
	public float coinKama = 100.0f;
	public float coinMultiLM = 130.0f;
	public float coinMultiGM = 140.0f;
	public float coinMultiFM = 150.0f;
	public float coinMultiWM = 175.0f;
	public float coinMultiK = 200.0f;
	public float coinMultiB = 300.0f;
	public float coinMulti = 100.0f;
	public float coinStarMulti = 1500f;

	public GameObject winText;
	public GameObject loseText;
	public GameObject theHud;
	public GameObject woodBar;
	public GameObject woodBar2p;
	public GameObject woodTrim;

	/// <summary>
	/// Each item pairs a running timer with its full cooldown. The item is ready when timer &gt;=
	/// total, an order starts the cooldown by setting the timer to 0, and CheckTimer counts it back
	/// up. Awake replaces these defaults with saved values.
	/// </summary>
	public float medicTimer = 15f;
	public float medicTimerTotal = 15f;

	public float mechTimer = 15f;
	public float mechTimerTotal = 15f;

	public float magTimer = 30f;
	public float magTimerTotal = 30f;

	public float mineTimer = 10f;
	public float mineTimerTotal = 10f;

	public float dummyTimer = 10f;
	public float dummyTimerTotal = 10f;

	public float kamaTimer = 20f;
	public float kamaTimerTotal = 20f;

	public float gasTimer = 20f;
	public float gasTimerTotal = 20f;

	public float flameTimer = 20f;
	public float flameTimerTotal = 20f;

	public float waterTimer = 20f;
	public float waterTimerTotal = 20f;

	public float wireTimer = 20f;
	public float wireTimerTotal = 20f;

	/// <summary>
	/// LoadItemCoolDowns sets each timer equal to its total, so every item starts ready and
	/// CheckTimer does nothing until an item is used.
	/// </summary>
	void Awake ()
	{
		ratio = (float)Screen.width / (float)Screen.height;

		LoadItemCoolDowns();
	}

	/// <summary>
	/// The number in each key matches the item's slot number in the "Item_N_Num" and "Item_Gained_"
	/// keys. For example LandMine_4_CD goes with Item_4_Num, which is mineNum.
	/// </summary>
	void LoadItemCoolDowns ()
	{
		medicTimer = ConvertToES.GetFloat("Medic_0_CD");
		medicTimerTotal = medicTimer;
		mechTimer = ConvertToES.GetFloat("Mechanic_1_CD");
		mechTimerTotal = mechTimer;
		dummyTimer = ConvertToES.GetFloat("Dummy_2_CD");
		dummyTimerTotal = dummyTimer;
		wireTimer = ConvertToES.GetFloat("Barbwire_3_CD");
		wireTimerTotal = wireTimer;
		mineTimer = ConvertToES.GetFloat("LandMine_4_CD");
		mineTimerTotal = mineTimer;
		flameTimer = ConvertToES.GetFloat("FireMine_5_CD");
		flameTimerTotal = flameTimer;
		waterTimer = ConvertToES.GetFloat("WaterMine_6_CD");
		waterTimerTotal = waterTimer;
		gasTimer = ConvertToES.GetFloat("GasMine_7_CD");
		gasTimerTotal = gasTimer;
		kamaTimer = ConvertToES.GetFloat("Kamikaze_8_CD");
		kamaTimerTotal = kamaTimer;
		magTimer = ConvertToES.GetFloat("AtomBomb_9_CD");
		magTimerTotal = magTimer;

	}
	// Use this for initialization
	void Start () 
	{
		// The tutorial object is also looked up on the named level outside the tutorial, where
		// Update uses it for the rotation hint and EndOfGame calls TakeAwayGeneral on it.
		if (GamePlay.isTutorialOn || Application.loadedLevelName.Equals("lvl16_BBQ"))
		{
			tutorialObj = GameObject.Find("Tutorial").GetComponent<Tutorial>();
			if (GamePlay.isTutorialOn)
				touchToStart.SetActive(false);
		}

		// Found before the ant loop below, which reads the opponent's ant choices from
		// messageReceiver.otherAnts.
		if (Multiplayer.realTimeMatch)
			messageReceiver = GameObject.Find("MessageReceiver").GetComponent<MessageReceiver>();
		
		// A missing or zero saved level reads as level 1.
		playerLevel = ConvertToES.GetInt("Player_Level");
		if (playerLevel <= 0)
			playerLevel = 1;

		playerStars = ConvertToES.GetInt("Player_Stars");
		playerCoins = ConvertToES.GetInt("Player_Coins");
		playerXp = ConvertToES.GetInt("Player_XP");

		// Slot 1 takes the saved team and the other slot takes the opposite colour. Each colour
		// also sets its own starting camera azimuth.
		if (teamNumber == 1)
		{
			if(PlayerPrefs.GetString("Player_Team") == "blue")
			{
				teamColor = 0;
				teamColorString = "Blue";
				myCamera.azimuth = 15.9f;
			}
			else
			{
				teamColor = 1;
				teamColorString = "Red";
				myCamera.azimuth = 25.3f;
			}
		}
		else
		{
			if(PlayerPrefs.GetString("Player_Team") == "blue")
			{
				teamColor = 1;
				teamColorString = "Red";
				myCamera.azimuth = 25.3f;
			}
			else
			{
				teamColor = 0;
				teamColorString = "Blue";
				myCamera.azimuth = 15.9f;
			}
		}


		// Builds five ant prefabs. In a local two-player game slot 1 reads "Ant_i" and slot 2
		// reads "Ant_i_2". Online, the blue side uses the first player's saved loadout and the red
		// side the second player's, so each device reads its own keys for its own side and
		// messageReceiver.otherAnts for the other. A two-player online case leaves antnum at 0.
		for (int i = 0; i < 5; i++)
		{

			int antnum = 0;
			if (ConvertToES.GetInt("SinglePlayer") == 2)
			{
				if (!Multiplayer.realTimeMatch)
				{
					if (teamNumber == 1)
						antnum = ConvertToES.GetInt("Ant_"+i);
					else
						antnum = ConvertToES.GetInt("Ant_"+i+"_2");
				}
				
			}
			else
			{
				if (Multiplayer.realTimeMatch)
				{
					if (teamColor == 0)
					{
						if (!Multiplayer.isSecondPlayer)
							antnum = ConvertToES.GetInt("Ant_"+i);
						else
							antnum = messageReceiver.otherAnts[i];
						
					}
					else
					{
						if (Multiplayer.isSecondPlayer)
							antnum = ConvertToES.GetInt("Ant_"+i);
						else
							antnum = messageReceiver.otherAnts[i];

					}
				}
				else
				{
					antnum = ConvertToES.GetInt("Ant_"+i);
				}
			}
			// medic and mech get the same prefab on every pass. Only the ant prefab differs per
			// slot.
			if (teamColor == 0)
			{
				antsToSpawn.Add(allBlueAnts[antnum]);
				medic = allMedics [0];
				mech = allMechs [0];
			}
			if (teamColor == 1)
			{
				antsToSpawn.Add(allRedAnts[antnum]);
				medic = allMedics [1];
				mech = allMechs [1];
			}
		}
		// Six item slots are read. Local two-player slot 2 uses the "_2" keys.
		for (int i = 0; i < 6; i++)
		{
			int itemNum = 0;
			if (ConvertToES.GetInt("SinglePlayer") == 2)
			{
				if (teamNumber == 1)
					itemNum = ConvertToES.GetInt("Item_"+i);
				else
					itemNum = ConvertToES.GetInt("Item_"+i+"_2");
			}
			else
			{
				itemNum = ConvertToES.GetInt("Item_"+i);
			}

			itemsSelected.Add(itemNum);
		}
		// The swipe objects are turned off, turned on for this colour, and then all four are
		// turned off again at the end of Start, so they leave Start hidden.
		blue_swipe.SetActive(false);
		red_swipe.SetActive(false);

		// Safe only because antsToSpawn already holds the chosen prefabs.
		allBlueAnts.Clear();
		allRedAnts.Clear();
		gP = GameObject.Find("Game_Play").GetComponent<GamePlay>();
		zoomPinchInstance = GetComponent<ZoomPinch>();
		// Detaches the GUI root and places it at x = teamNumber × 4 (4 for slot 1, 8 for slot 2),
		// so each player's GUI sits apart in world space.
		gui.parent = null;
		gui.position = new Vector3(teamNumber * 4,-6,0);


		// Order matters here. GetSpawnPoints and GetCamera must run before SpawnAnts, which reads
		// sPts and myCamera. SpawnAnts must run before SetUpAntButtons, which indexes myAnts.
		// GetItemAmounts must run before SetItems, whose tutorial branch overrides medicNum, and
		// before SpawnMedic and SpawnMech, which check the counts.
		SetGUI();
		GetSpawnPoints();
		GetCamera();
		SpawnAnts();
		GetItemAmounts();
		SetItems();
		SpawnMedic();
		SpawnMech();
		SetUpItemButtons();
		SetUpAntButtons();
		SetUpOtherButtons();
		StartCoroutine(GetEnemy());
		SetFlags();
		SetVolumes();
		StartCoroutine(StartGameGUI());
		// Adds the layer named after the colour plus "_Icon" (for example "Blue_Icon") to this
		// camera's culling mask, so it draws this team's icons.
		GetComponent<Camera>().cullingMask = GetComponent<Camera>().cullingMask | 1 << LayerMask.NameToLayer(teamColorString + "_Icon");

		if (teamColorString == "Blue")
		{
			blue_swipe.SetActive(true);
			red_swipe.SetActive(false);
			blue_swipe_center.SetActive(true);
			red_swipe_center.SetActive(false);
		}
		else
		{
			blue_swipe.SetActive(false);
			red_swipe.SetActive(true);
			blue_swipe_center.SetActive(false);
			red_swipe_center.SetActive(true);
		}

		// Local two-player games hide the enemy buttons and delete both ready keys, so each player
		// must tap before the game starts. Other modes set both keys, so the split-screen check in
		// DoOrder passes at once.
		if (ConvertToES.GetInt("SinglePlayer") == 2)
		{
			foreach(GameObject g in enemyButtons)
			{
				g.SetActive(false);
			}
			ConvertToES.DeleteKey("Player1Ready");
			ConvertToES.DeleteKey("Player2Ready");
		}
		else
		{
			ConvertToES.SetInt("Player1Ready", 1);
			ConvertToES.SetInt("Player2Ready", 1);
		}

		// Hides the split-screen waiting texts. SetGUISplitScreen turns l1, r1, l1r and r1r back
		// on.
		l1.transform.parent.gameObject.SetActive(false);
		l1r.transform.parent.gameObject.SetActive(false);

		blue_swipe.SetActive(false);
		blue_swipe_center.SetActive(false);
		red_swipe.SetActive(false);
		red_swipe_center.SetActive(false);
	}

	public void GetItemAmounts ()
	{
		medicNum = ConvertToES.GetInt("Item_0_Num");      
		mechNum = ConvertToES.GetInt("Item_1_Num");
		dummyNum = ConvertToES.GetInt("Item_2_Num");
		wireNum = ConvertToES.GetInt("Item_3_Num");
		mineNum = ConvertToES.GetInt("Item_4_Num");
		flameNum = ConvertToES.GetInt("Item_5_Num");
		waterNum = ConvertToES.GetInt("Item_6_Num");
		gasNum = ConvertToES.GetInt("Item_7_Num");
		kamaNum = ConvertToES.GetInt("Item_8_Num");
		magNum = ConvertToES.GetInt("Item_9_Num");
	}

	/// <summary>
	/// Mirror of GetItemAmounts with the same keys. EndOfGame calls it, so stock used or gained in
	/// battle carries over.
	/// </summary>
	public void SaveItemAmounts ()
	{
		ConvertToES.SetInt("Item_0_Num", medicNum);
		ConvertToES.SetInt("Item_1_Num", mechNum);
		ConvertToES.SetInt("Item_2_Num", dummyNum);
		ConvertToES.SetInt("Item_3_Num", wireNum);
		ConvertToES.SetInt("Item_4_Num", mineNum);
		ConvertToES.SetInt("Item_5_Num", flameNum);
		ConvertToES.SetInt("Item_6_Num", waterNum);
		ConvertToES.SetInt("Item_7_Num", gasNum);
		ConvertToES.SetInt("Item_8_Num", kamaNum);
		ConvertToES.SetInt("Item_9_Num", magNum);
	}

	/// <summary>
	/// Restores only the GUI camera to full screen. The world camera's viewport set in
	/// SetSplitScreen is left as it is.
	/// </summary>
	public void UndoSplitScreen ()
	{
		guiCam.rect = new Rect(0,0,1,1);
		guiObj.localEulerAngles = new Vector3(0,0,0);
		guiCam.orthographicSize = 0.39f;
	}

	/// <summary>
	/// Slot 1 gets the left half of the screen with its GUI root turned -90° about z, and slot 2
	/// gets the right half turned +90°. The GUI camera's orthographic size rises from 0.39 to 0.59
	/// before the anchors are moved.
	/// </summary>
	public void SetSplitScreen ()
	{
		if(teamNumber == 1)
		{
			GetComponent<Camera>().rect = new Rect(0,0,0.5f,1); 
			
			guiCam.rect = new Rect(0,0,0.5f,1);
			guiObj.localEulerAngles = new Vector3(0,0,-90);
		}
		if(teamNumber == 2)
		{
			GetComponent<Camera>().rect = new Rect(0.5f,0,0.5f,1); 
			
			guiCam.rect = new Rect(0.5f,0,0.5f,1);
			guiObj.localEulerAngles = new Vector3(0,0,90);
		}
		guiCam.orthographicSize = 0.59f;
		SetGUISplitScreen();
	}
	/// <summary>
	/// Three seconds after start-up both shutters slide away and the HUD gives way to the wood bar.
	/// Local two-player games then enlarge and spread the bar's buttons. After another 0.5 s the
	/// game is unpaused and canStart lets DoOrder accept the start tap.
	/// </summary>
	IEnumerator StartGameGUI ()
	{
		yield return new WaitForSeconds(3);

		StartCoroutine(SwitchMenu(null,shutterTop));
		StartCoroutine(SwitchMenu(null,shutterBottom));

		if (GamePlay.isTutorialOn)
		{
			pauseMenu.SetActive(false);
			leaveMenu.SetActive(false);
		}

		theHud.SetActive(false);
		woodBar.SetActive(true);
		if (ConvertToES.GetInt("SinglePlayer") == 2)
		{
			unitTitlesGroup.GetComponent<PopIn>().scaleTo = new Vector3(1.4f,1.4f,1);
			unitTitlesGroup.transform.localPosition = new Vector3(unitTitlesGroup.transform.localPosition.x - 40, unitTitlesGroup.transform.localPosition.y + 8, unitTitlesGroup.transform.localPosition.z);

			woodTrim.GetComponent<PopIn>().scaleTo = new Vector3(1.2f,1,1);
			woodTrim.transform.localPosition = new Vector3(0, woodTrim.transform.localPosition.y +10, woodTrim.transform.localPosition.z);

			woodBar2p.transform.localScale = new Vector3(woodBar2p.transform.localScale.x, woodBar2p.transform.localScale.y * 1.5f, 1);

			// The unit buttons are spaced 120 apart starting at -236.8, which gives x = -236.8,
			// -116.8, 3.2, 123.2 and 243.2.
			float pos = -236.8f;
			foreach (GameObject go in unitButtons)
			{
				go.GetComponent<PopIn>().scaleTo = new Vector3(1.2f, 1.2f, 1);
				go.transform.localPosition = new Vector3(pos, go.transform.localPosition.y + 5, go.transform.localPosition.z);
				pos += 120;
			}

			lockButton.GetComponent<PopIn>().scaleTo = new Vector3(1.2f, 1.2f, 1);
			lockButton.transform.localPosition = new Vector3(lockButton.transform.localPosition.x - 30, lockButton.transform.localPosition.y + 10, lockButton.transform.localPosition.z);

			teamButton.GetComponent<PopIn>().scaleTo = new Vector3(1.2f, 1.2f, 1);
			teamButton.transform.localPosition = new Vector3(teamButton.transform.localPosition.x, teamButton.transform.localPosition.y + 10, teamButton.transform.localPosition.z);

			pauseButton.GetComponent<PopIn>().scaleTo = new Vector3(1.2f, 1.2f, 1);
			pauseButton.transform.localPosition = new Vector3(pauseButton.transform.localPosition.x + 30, pauseButton.transform.localPosition.y + 10, pauseButton.transform.localPosition.z);
		}

		yield return new WaitForSeconds(0.5f);
		gP.PauseGame(false, this);
		canStart = true;
	}

	/// <summary>
	/// Activates both shutters and sends them back to their start pose. EndOfGame calls this before
	/// loading the menu.
	/// </summary>
	public void CloseShutters ()
	{
		shutterTop.SetActive(true);
		shutterBottom.SetActive(true);
		shutterTop.GetComponent<SmoothMove>().MoveBack();
		shutterBottom.GetComponent<SmoothMove>().MoveBack();
	}

	/// <summary>
	/// Recording starts 1.5 s after the request and stops at the end of the current frame.
	/// </summary>
	IEnumerator KamCording (bool on)
	{
		if (on)
		{
			yield return new WaitForSeconds(1.5f);
			Everyplay.StartRecording();
		}
		else
		{
			yield return new WaitForEndOfFrame();
			Everyplay.StopRecording();
		}
	}

	/// <summary>
	/// Loads the saved volumes and GUI alpha into the sliders and GamePlay's static volumes.
	/// SaveVolumes does the reverse, reading the sliders.
	/// </summary>
	void SetVolumes ()
	{
		soundVol = ConvertToES.GetFloat("SoundVolume");
		musicVol = ConvertToES.GetFloat("MusicVolume");
		guiAlpha = ConvertToES.GetFloat("GUIAlpha");
		soundVolSlider.sliderValue = soundVol;
		musicVolSlider.sliderValue = musicVol;
		GamePlay.soundVolume = soundVol;
		GamePlay.musicVolume = musicVol;
		gP.SetVolumes();
		SetGUIAlpha();
	}

	public void SaveVolumes ()
	{
		soundVol = soundVolSlider.sliderValue;
		musicVol = musicVolSlider.sliderValue;
		ConvertToES.SetFloat("SoundVolume", soundVol);
		ConvertToES.SetFloat("MusicVolume", musicVol);
		ConvertToES.SetFloat("GUIAlpha", guiAlpha);
		GamePlay.soundVolume = soundVol;
		GamePlay.musicVolume = musicVol;
		gP.SetVolumes();
		SetGUIAlpha();
	}

	/// <summary>
	/// Sets the alpha of each listed object through its Renderer's material colour, or else through
	/// its UISprite colour. Objects with neither component are left unchanged.
	/// </summary>
	void SetGUIAlpha ()
	{
		for(int i = 0; i < guiAlphaItems.Length; i++)
		{
			if (guiAlphaItems[i].GetComponent<Renderer>() != null)
			{
				Color c = guiAlphaItems[i].GetComponent<Renderer>().material.color;
				c.a = guiAlpha;
				guiAlphaItems[i].GetComponent<Renderer>().material.color = c;
			}
			else if (guiAlphaItems[i].GetComponent<UISprite>() != null)
			{
				Color c = guiAlphaItems[i].GetComponent<UISprite>().color;
				c.a = guiAlpha;
				guiAlphaItems[i].GetComponent<UISprite>().color = c;
			}
		}
	}

	void SetFlags ()
	{
		tSU.SetFlag(teamColor);
	}

	/// <summary>
	/// Outside the tutorial, button i takes items[itemsSelected[i]], and a -1 slot hides the
	/// button. The tutorial shows only the first button as items[0] and allows one medic.
	/// </summary>
	void SetItems ()
	{
		if (!GamePlay.isTutorialOn)
		{
			for (int i = 0; i < itemButtons.Count; i++)
			{
				if (itemsSelected[i] != -1)
				{
					itemButtons[i].GetComponent<GUIButton>().button = items[itemsSelected[i]];
				}
				else
				{
					itemButtons[i].SetActive(false);
				}
			}
		}
		else
		{
			medicNum = 1;
			for (int i = 0; i < itemButtons.Count; i++)
			{
				itemButtons[i].SetActive(false);
			}
			itemButtons[0].GetComponent<GUIButton>().button = items[0];
			itemButtons[0].SetActive(true);


		}
	}

	/// <summary>
	/// Full-screen play places the side panels and blockers at the iPad anchors. Split screen
	/// repositions them later in SetGUISplitScreen.
	/// </summary>
	void SetGUI ()
	{
		if (!gP.splitScreen)
		{
			leftSide.transform.position = l_ipad.position;
			rightSide.transform.position = r_ipad.position;
			lBlocker.position = bipadL.position;
			rBlocker.position = bipadR.position;
		}
	}
	
	/// <summary>
	/// Moves the panels to the ip4 anchors and sets their screen factors from ratio. For slot 1 at
	/// 16:9 (1.778) factorX = 0.034 × 1.4 / 1.778 + 0.1 ≈ 0.127. At 16:10 (1.6) it is 0.034 × 1.4 /
	/// 1.6 + 0.035 ≈ 0.065. At 4:3 it is 0.034 × 1.3 / 1.333 ≈ 0.033. A ratio of exactly 1.5
	/// matches neither branch and keeps number = 1.
	/// </summary>
	void SetGUISplitScreen ()
	{
		l1.SetActive(true);
		r1.SetActive(true);
		l1r.SetActive(true);
		r1r.SetActive(true);

		leftSide.transform.position = l_ip4.position;
		rightSide.transform.position = r_ip4.position;
		if (teamNumber == 1)
		{
			float moveIn = 1.4f;
			float number = 1f;
			if (ratio < 1.5f)
			{
				number = 0;
				moveIn = 1.3f;
			}
			else if (ratio > 1.5 && ratio < 1.7f)
			{
				number = 0.35f;
			}
			leftSide.GetComponent<Multiplatform>().factorX = 0.034f * moveIn / ratio + 0.1f * number;
			leftSide.GetComponent<Multiplatform>().factorY = 0.95f;
			rightSide.GetComponent<Multiplatform>().factorX = 0.034f * moveIn / ratio + 0.1f * number;
			rightSide.GetComponent<Multiplatform>().factorY = 0.05f;
			if (ratio > 1.4)
			{
				Multiplatform x = hud.AddComponent<Multiplatform>();
				x.cam = guiCam;
				x.factorX = 0.8f;
				x.factorY = 0.5f;
				x.factorZ = 1.5f;
			}
		}
		else
		{
			float moveIn = 1.4f;
			if (ratio < 1.5f)
			{
				moveIn = 1.3f;
			}
			leftSide.GetComponent<Multiplatform>().factorX = 0.9f * moveIn / ratio + 0.1f;
			leftSide.GetComponent<Multiplatform>().factorY = 0.05f;
			rightSide.GetComponent<Multiplatform>().factorX = 0.9f * moveIn / ratio + 0.1f;
			rightSide.GetComponent<Multiplatform>().factorY = 0.95f;
			if (ratio > 1.4)
			{
				Multiplatform x = hud.AddComponent<Multiplatform>();
				x.cam = guiCam;
				x.factorX = 0.16f;
				x.factorY = 0.5f;
				x.factorZ = 1.5f;
			}
		}
		lBlocker.position = l_split.position;
		rBlocker.position = r_split.position;

	}

	/// <summary>
	/// Reads gP's team lists half a second after Start rather than during it, so lists filled
	/// during other objects' start-up are present.
	/// </summary>
	IEnumerator GetEnemy ()
	{
		yield return new WaitForSeconds(0.5f);
		FindEnemies();
	}

	/// <summary>
	/// Gathers every team's ants except this slot's, in the listed team order. For example slot 3
	/// gets team 2, then team 1, then team 4, and that order sets which enemy button each ant gets.
	/// </summary>
	public void FindEnemies ()
	{
		if (teamNumber == 1)
		{
			AddEnemies(gP.team2Ants);
			AddEnemies(gP.team3Ants);
			AddEnemies(gP.team4Ants);
		}
		if (teamNumber == 2)
		{
			AddEnemies(gP.team1Ants);
			AddEnemies(gP.team3Ants);
			AddEnemies(gP.team4Ants);
		}
		if (teamNumber == 3)
		{
			AddEnemies(gP.team2Ants);
			AddEnemies(gP.team1Ants);
			AddEnemies(gP.team4Ants);
		}
		if (teamNumber == 4)
		{
			AddEnemies(gP.team2Ants);
			AddEnemies(gP.team3Ants);
			AddEnemies(gP.team1Ants);
		}

		SetUpEnemyButtons();
	}

	/// <summary>
	/// Appends without checking for duplicates, so every call to FindEnemies adds the lists again.
	/// </summary>
	void AddEnemies (List<GameObject> eList)
	{
		for (int i = 0; i < eList.Count; i++)
		{
			enemyAnts.Add(eList [i]);
		}
	}

	/// <summary>
	/// Casts a ray up to 300 units from the screen centre. On a hit, audioList is placed at the hit
	/// point, turned toward this object, moved 5 units along its own forward axis (toward this
	/// object), and turned back to face the hit point. With no hit it stays where it is.
	/// </summary>
	void UpdateAudioList()
	{
		Ray ray2 = myCamera.GetComponent<Camera>().ScreenPointToRay(new Vector3(Screen.width * 0.5f, Screen.height * 0.5f,0));
		RaycastHit hit;
		if(Physics.Raycast(ray2, out hit, 300))
		{
			audioList.transform.position = hit.point;
			audioList.transform.LookAt(transform.position);
			audioList.transform.Translate(Vector3.forward * 5);
			audioList.transform.LookAt(hit.point);
		}
	}

	/// <summary>
	/// Puts fovTrans under the point at the screen centre, flattened to y = 0. With no hit within
	/// 300 units it does not move.
	/// </summary>
	void FOV ()
	{
		Ray ray2 = myCamera.GetComponent<Camera>().ScreenPointToRay(new Vector2(Screen.width * 0.5f, Screen.height * 0.5f));
		RaycastHit hit;
		if(Physics.Raycast(ray2, out hit, 300))
		{
			Vector3 pos = hit.point;
			pos.y = 0;
			fovTrans.position = pos;
		}
	}

	/// <summary>
	/// With up given, up slides back and the coroutine waits until its lerp finishes before down
	/// slides in. With up null, down slides in at once. down is activated first so its move is
	/// visible.
	/// </summary>
	public IEnumerator SwitchMenu (GameObject up, GameObject down)
	{
		if (down != null)
			down.SetActive(true);
		if (up != null)
			up.GetComponent<SmoothMove>().MoveBack();
		else if (down != null)
			down.GetComponent<SmoothMove>().MoveToo();
		if (up != null)
		{
			while (up.GetComponent<SmoothMove>().lerp)
			{
				yield return new WaitForEndOfFrame();
			}
			if (down != null)
				down.GetComponent<SmoothMove>().MoveToo();
		}
	}

	/// <summary>
	/// While paused it slides in the leave menu or the pause menu (per leaveMen) and sends the
	/// other back. When unpaused it sends both back. Each SmoothMove call is skipped when that move
	/// is already set.
	/// </summary>
	void MenuManagement ()
	{
		if (GamePlay.paused == true)
		{
			if (gotStart == false)
			{
				gotStart = true;
				pauseStartTime = Time.time;
			}

			if (leaveMen)
			{
				if (leaveMenu.GetComponent<SmoothMove>().moveToo == false)
					leaveMenu.GetComponent<SmoothMove>().MoveToo();
				if (pauseMenu.GetComponent<SmoothMove>().moveBack == false)
					pauseMenu.GetComponent<SmoothMove>().MoveBack();
			}
			else
			{
				if (pauseMenu.GetComponent<SmoothMove>().moveToo == false)
					pauseMenu.GetComponent<SmoothMove>().MoveToo();
				if (leaveMenu.GetComponent<SmoothMove>().moveBack == false)
					leaveMenu.GetComponent<SmoothMove>().MoveBack();
			}
			StartCoroutine(FadeBlack(true));
		}
		else
		{
			if (gotStart == true)
			{
				gotStart = false;
				pauseUpStartTime = Time.time;
			}
			if (pauseMenu.GetComponent<SmoothMove>().moveBack == false)
				pauseMenu.GetComponent<SmoothMove>().MoveBack();
			if (leaveMenu.GetComponent<SmoothMove>().moveBack == false)
				leaveMenu.GetComponent<SmoothMove>().MoveBack();
			StartCoroutine(FadeBlack(false));
		}
	}
	void Update ()
	{
		// While the tutorial camera follows an ant, the whole frame is skipped, including input,
		// cooldowns and the centre raycasts.
		if (GamePlay.isTutorialOn)
		{
			if (tutorialObj.isCameraFollowing)
				return;
		}
		else
		{
			if(tutorialObj != null)
			{
				// Outside the tutorial on levels that have a Tutorial object, the rotation hint
				// with its bouncing arrows appears after 10 s in a started single-player game. It
				// keeps appearing until the "Rotated" key exists, which DoOrder writes the first
				// time an arrow button is pressed.
				if (!ConvertToES.HasKey("Rotated") && !tutorialObj.interactiveObj.activeInHierarchy &&
				    Time.timeSinceLevelLoad > 10 &&
				    gameStarted && ConvertToES.GetInt("SinglePlayer") == 1  )
				{
					GameObject arrow1 = tutorialObj.interactiveObj.transform.FindChild("arrow1").gameObject;
					GameObject arrow2 = tutorialObj.interactiveObj.transform.FindChild("arrow2").gameObject;
					iTween.MoveTo(arrow1, iTween.Hash("x", -0.45f, "speed", 0.1f, "easetype", "easeInQuad", "looptype", "pingpong", "islocal", true));
					iTween.MoveTo(arrow2, iTween.Hash("x", 0.3f, "speed", 0.1f, "easetype", "easeInQuad", "looptype", "pingpong", "islocal", true));
					tutorialObj.interactiveObj.SetActive(true);
				}
			}
		}

		FOV();
		DoOrder ();

		UpdateAudioList();

		CheckTimer();
	}

	/// <summary>
	/// Sends the progress to every item button showing that type.
	/// </summary>
	void UpdateTimers (GUIButton.buttonType Itype, float Itime, float IMaxTimer)
	{
		for (int  i= 0 ; i <itemButtons.Count; i ++)
		{
			if (itemButtons[i].GetComponent<GUIButton>().button == Itype)
			{
				itemButtons[i].GetComponent<GUIButton>().UpdateBar(Itime, IMaxTimer);
			}
		}
	}

	/// <summary>
	/// Each cooling item gains Time.deltaTime per frame and refreshes its bar. For example a medic
	/// reset to 0 with a total of 15 is ready after about 15 s. The last step can overshoot the
	/// total by up to one frame, which still counts as ready.
	/// </summary>
	void CheckTimer ()
	{
		if (medicTimer < medicTimerTotal)
		{
			medicTimer += Time.deltaTime;
			UpdateTimers(GUIButton.buttonType.item_medic, medicTimer, medicTimerTotal);
		}
		if (mechTimer < mechTimerTotal)
		{
			mechTimer += Time.deltaTime;
			UpdateTimers(GUIButton.buttonType.item_mech, mechTimer, mechTimerTotal);
		}
		if (dummyTimer < dummyTimerTotal)
		{
			dummyTimer += Time.deltaTime;
			UpdateTimers(GUIButton.buttonType.item_dummy, dummyTimer, dummyTimerTotal);
		}
		if (mineTimer < mineTimerTotal)
		{
			mineTimer += Time.deltaTime;
			UpdateTimers(GUIButton.buttonType.item_landmine, mineTimer, mineTimerTotal);
		}
		if (magTimer < magTimerTotal)
		{
			magTimer += Time.deltaTime;
			UpdateTimers(GUIButton.buttonType.item_mag, magTimer, magTimerTotal);
		}
		if (kamaTimer < kamaTimerTotal)
		{
			kamaTimer += Time.deltaTime;
			UpdateTimers(GUIButton.buttonType.item_kamakaze, kamaTimer, kamaTimerTotal);
		}
		if (gasTimer < gasTimerTotal)
		{
			gasTimer += Time.deltaTime;
			UpdateTimers(GUIButton.buttonType.item_gas, gasTimer, gasTimerTotal);
		}
		if (flameTimer < flameTimerTotal)
		{
			flameTimer += Time.deltaTime;
			UpdateTimers(GUIButton.buttonType.item_fire, flameTimer, flameTimerTotal);
		}
		if (waterTimer < waterTimerTotal)
		{
			waterTimer += Time.deltaTime;
			UpdateTimers(GUIButton.buttonType.item_water, waterTimer, waterTimerTotal);
		}
		if (wireTimer < wireTimerTotal)
		{
			wireTimer += Time.deltaTime;
			UpdateTimers(GUIButton.buttonType.item_barbwire, wireTimer, wireTimerTotal);
		}
		
	}

	void SetUpItemButtons ()
	{
		for (int i = 0; i < itemButtons.Count; i++)
		{
			itemButtons[i].GetComponent<GUIButton>().myCont = this;
			itemButtons[i].GetComponent<GUIButton>().SetNumbers();
		}
	}

	/// <summary>
	/// Links unit button i to ant i and sets the ant's antIndex to i. unitButtonLoc.x grows by the
	/// offset for each ant, and by 1.2 times the offset for the fifth. Outside the tutorial the
	/// first button is clicked, so the first ant's button starts highlighted.
	/// </summary>
	void SetUpAntButtons ()
	{
		for (int i = 0; i < myAnts.Count; i++)
		{
			GameObject g = unitButtons[i];
			g.GetComponent<UnitButton>().myCont = this;
			if (i != 4)
				unitButtonLoc.x += unitButtonOffest;
			else
				unitButtonLoc.x += unitButtonOffest * 1.2f;
			g.GetComponent<UnitButton>().myUnit = myAnts[i].GetComponent<AntController>();
			g.GetComponent<UnitButton>().SetUnitType();
			if (!GamePlay.isTutorialOn)
				unitButtons[0].GetComponent<UnitButton>().Clicked();
			myAnts[i].GetComponent<AntController>().antIndex = i;
		}
	}

	/// <summary>
	/// Finds the other controller in gP.teamControllers. If there are several, the last one that is
	/// not this object is used. Each enemy button gets that AI or player controller, and each enemy
	/// gets a health bar under this player's GUI.
	/// </summary>
	void SetUpEnemyButtons ()
	{
		GameObject otherPlayer;
		AIController otherPlayersAIController = null;
		PlayerController otherPlayersPlayerController = null;
		for (int i = 0; i < gP.teamControllers.Count; i++)
		{
			if (gP.teamControllers[i] != gameObject)
			{
				otherPlayer = gP.teamControllers[i];
				if (otherPlayer.GetComponent<AIController>() != null)
				{
					otherPlayersAIController = otherPlayer.GetComponent<AIController>();
				}
				else
				{
					otherPlayersPlayerController = otherPlayer.GetComponent<PlayerController>();
				}
			}
		}

		for (int i = 0; i < enemyAnts.Count; i++)
		{
			GameObject g = enemyButtons[i];
			if (otherPlayersAIController != null)
				g.GetComponent<UnitButton>().aiCont = otherPlayersAIController;
			else
				g.GetComponent<UnitButton>().myCont = otherPlayersPlayerController;
			g.GetComponent<UnitButton>().enemyButton = true;
			
			g.GetComponent<UnitButton>().myUnit = enemyAnts[i].GetComponent<AntController>();
			g.GetComponent<UnitButton>().SetUnitType();
			GameObject fho = Instantiate(floatingHealthBar) as GameObject;
			fho.transform.parent = gui;
			fho.GetComponent<FloatingHealthBar>().myAnt = enemyAnts[i].GetComponent<AntController>();
			fho.GetComponent<FloatingHealthBar>().myCont = this;
			fho.GetComponent<FloatingHealthBar>().gP = gP;
			fho.GetComponent<FloatingHealthBar>().playerNum = teamNumber;
		}
	}

	void GuiColor (GameObject gB)
	{		
		gB.GetComponent<GUIButton>().myCont = this;
		gB.GetComponent<GUIButton>().SetTeamColor();
	}

	void SetUpOtherButtons ()
	{
		GuiColor(lockButton);
		GuiColor(teamButton);
		GuiColor(pauseButton);
		
		GuiColor(arrowL);
		GuiColor(arrowR);
		GuiColor(map);
		GuiColor(nextUp);
		GuiColor(nextDown);
	}

	/// <summary>
	/// The TouchCamera sits on this same object and starts aimed at the team set-up's transform.
	/// </summary>
	void GetCamera ()
	{
		myCamera = gameObject.GetComponent<TouchCamera>();
		myCamera.StartTarget = tSU.gameObject.transform;
		myCamera.HasStartTarget(); 
	}

	void GetSpawnPoints ()
	{
		sPts = tSU.spawnPoints;
	}

	/// <summary>
	/// Lower-left corner of iconBounds' world bounds with z set to 0. Every floating icon takes it
	/// as its offset.
	/// </summary>
	Vector3 SetBounds ()
	{
		return new Vector3(iconBounds.GetComponent<Renderer>().bounds.min.x, iconBounds.GetComponent<Renderer>().bounds.min.y, 0);
	}

	/// <summary>
	/// Spawns at most min(sPts.Count, antsToSpawn.Count) ants and suffixes their names _1, _2 and
	/// so on in spawn order. Each ant gets a floating icon and a health bar, and both are kept in
	/// allFloatingIcons so EndOfGame can hide them. At least one ant must spawn, because myAnts[0]
	/// becomes the selected ant.
	/// </summary>
	void SpawnAnts ()
	{
		int addNum = 1;
		string stringAdd = "";
		Vector3 bounds = SetBounds();
		for (int i = 0; i < sPts.Count; i++)
		{
			if (i == antsToSpawn.Count)
				break;
			GameObject a = Instantiate(antsToSpawn[i],sPts[i].transform.position,sPts[i].transform.rotation)as GameObject;
			myAnts.Add(a);
			myAntControllers.Add(a.GetComponent<AntController>());
			a.GetComponent<AntController>().gP = gP;
			a.GetComponent<AntController>().team = teamNumber;
			a.GetComponent<AntController>().aiCont = false;
			a.GetComponent<AntAIController>().enabled = false;
			a.GetComponent<AntController>().pC = this;
			stringAdd = a.name;
			stringAdd = stringAdd + "_" + addNum;
			addNum++;
			a.name = stringAdd;

			GameObject gFI = Instantiate(floatingIcon)as GameObject;
			allFloatingIcons.Add(gFI);
			gFI.transform.parent = gui;
			gFI.GetComponent<FloatingIcon>().myAnt = a.GetComponent<AntController>();
			gFI.GetComponent<FloatingIcon>().myCont = this;
			gFI.GetComponent<FloatingIcon>().offSet = bounds;
			gFI.GetComponent<FloatingIcon>().pCam = myCamera.GetComponent<Camera>();
			gFI.GetComponent<FloatingIcon>().guiCam = guiCam;
			gFI.GetComponent<FloatingIcon>().gP = gP;
			gFI.GetComponent<FloatingIcon>().playerNum = teamNumber;

			
			GameObject fho = Instantiate(floatingHealthBar) as GameObject;
			allFloatingIcons.Add(fho);
			fho.transform.parent = gui;
			fho.GetComponent<FloatingHealthBar>().myAnt = a.GetComponent<AntController>();
			fho.GetComponent<FloatingHealthBar>().myCont = this;
			fho.GetComponent<FloatingHealthBar>().gP = gP;
			fho.GetComponent<FloatingHealthBar>().playerNum = teamNumber;

			// Only slot 1 registers its ants with messageReceiver. Slot 2 is registered as the
			// remote side in StartGame.
			if (Multiplayer.realTimeMatch && teamNumber == 1)
			{
				messageReceiver.myAnts[i] = a;
			}
		}
		myAnt = myAnts[0].GetComponent<AntController>();
		unitTitle.SetActive(false);
		// unitTitles is indexed by antType, so it needs an entry for every type that can spawn.
		unitTitle = unitTitles[myAnt.antType];
		unitTitle.SetActive(true);
		if(!GamePlay.isTutorialOn)
			StartCoroutine(FirstAnt());
	}

	/// <summary>
	/// The bar is registered both in allFloatingIcons and in the mine's own list.
	/// SpawnFloatingBarBT and DummyHealthBar follow the same pattern.
	/// </summary>
	public void SpawnFloatingBarLM (LandMine lm)
	{
		GameObject fho = Instantiate(floatingHealthBarLM) as GameObject;
		allFloatingIcons.Add(fho);
		fho.transform.parent = gui;
		fho.GetComponent<FloatingHealthBarLandMine>().myAnt = lm;
		fho.GetComponent<FloatingHealthBarLandMine>().myCont = this;
		fho.GetComponent<FloatingHealthBarLandMine>().gP = gP;
		fho.GetComponent<FloatingHealthBarLandMine>().playerNum = teamNumber;
		lm.floatingHealthBars.Add(fho.GetComponent<FloatingHealthBarLandMine>());
	}

	public void SpawnFloatingBarBT (Beetle b)
	{
		GameObject fho = Instantiate(floatingHealthBarBT) as GameObject;
		allFloatingIcons.Add(fho);
		fho.transform.parent = gui;
		fho.GetComponent<FloatingHealthBarBeetle>().myAnt = b;
		fho.GetComponent<FloatingHealthBarBeetle>().myCont = this;
		fho.GetComponent<FloatingHealthBarBeetle>().gP = gP;
		fho.GetComponent<FloatingHealthBarBeetle>().playerNum = teamNumber;
		b.floatingHealthBars.Add(fho.GetComponent<FloatingHealthBarBeetle>());
	}

	/// <summary>
	/// Keeps one medic waiting at medicWait for the next revive. DoOrder spends it and calls this
	/// again, and nothing new spawns once medicNum is 0.
	/// </summary>
	public void SpawnMedic ()
	{
		if (medicNum > 0)
		{
			nextMedic = Instantiate(medic, tSU.supportSpawn.transform.position, tSU.supportSpawn.transform.rotation) as GameObject;

			nextMedic.GetComponent<MedicScript>().standbyTarget = tSU.medicWait.transform.position;
			nextMedic.GetComponent<MedicScript>().team = teamNumber;
		}
	}

	public void SpawnMech ()
	{
		if (mechNum > 0)
		{
			nextMech = Instantiate(mech, tSU.supportSpawn.transform.position, tSU.supportSpawn.transform.rotation) as GameObject;
			nextMech.GetComponent<MechScript>().standbyTarget = tSU.mechWait.transform.position;
			nextMech.GetComponent<MechScript>().team = teamNumber;
		}
	}

	public void DummyHealthBar (Dummy d)
	{
		GameObject fho = Instantiate(floatingHealthBarDM) as GameObject;
		allFloatingIcons.Add(fho);
		fho.transform.parent = gui;
		fho.GetComponent<FloatingHealthBarDummy>().myAnt = d;
		fho.GetComponent<FloatingHealthBarDummy>().myCont = this;
		fho.GetComponent<FloatingHealthBarDummy>().gP = gP;
		fho.GetComponent<FloatingHealthBarDummy>().playerNum = teamNumber;
		d.floatingHealthBars.Add(fho.GetComponent<FloatingHealthBarDummy>());
	}

	/// <summary>
	/// A captured flag shows the disabled overlay on the visible medic and mechanic buttons. The
	/// overlay is cleared again when capped is false.
	/// </summary>
	public void FlagChange (bool capped)
	{
		for (int i = 0; i < itemButtons.Count; i++)
		{
			if (itemButtons [i].activeSelf)
			{
				if (itemButtons [i].GetComponent<GUIButton>().button == GUIButton.buttonType.item_mech)
				{
					itemButtons [i].GetComponent<GUIButton>().disabled.SetActive(capped);
				}
				if (itemButtons [i].GetComponent<GUIButton>().button == GUIButton.buttonType.item_medic)
				{
					itemButtons [i].GetComponent<GUIButton>().disabled.SetActive(capped);
				}
			}

		}
	}

	/// <summary>
	/// Greys out the buttons of ants with antType 9, 12 or 1, which are the types the medic
	/// branches in DoOrder refuse. MechSelected greys out the complementary set.
	/// </summary>
	public void MedicSelected (bool sel)
	{
		for(int i = 0; i < myAnts.Count; i++)
		{
			if (myAnts[i].GetComponent<AntController>().antType == 9 || myAnts[i].GetComponent<AntController>().antType == 12 || myAnts[i].GetComponent<AntController>().antType == 1)
			{
				unitButtons[i].GetComponent<UnitButton>().disabled.SetActive(sel);
			}
		}
	}
	public void MechSelected (bool sel)
	{
		for(int i = 0; i < myAnts.Count; i++)
		{
			if (myAnts[i].GetComponent<AntController>().antType != 9 && myAnts[i].GetComponent<AntController>().antType != 12 && myAnts[i].GetComponent<AntController>().antType != 1)
			{
				unitButtons[i].GetComponent<UnitButton>().disabled.SetActive(sel);
			}
		}
	}

	/// <summary>
	/// DoOrder calls this on each release it treats as a click, which re-enables input after path
	/// drawing.
	/// </summary>
	public void ClickedButton ()
	{
		canClick = true;
	}

	IEnumerator DoubleTap ()
	{
		yield return new WaitForSeconds(0.2f);
		iconTap = 0;
	}

	/// <summary>
	/// killCamOn stops a second kill camera from starting. This class sets it but never clears it.
	/// </summary>
	public void ActivateKillCam (Transform tAnt)
	{
		if (killCamOn == false)
		{
			GameObject kCam = Instantiate(killCam)as GameObject;
			kCam.GetComponent<KillCamera>().targetTrans = tAnt;
			kCam.GetComponent<KillCamera>().mcam = camera;
			kCam.GetComponent<KillCamera>().killCam = true;
			killCamOn = true;
			kCam.GetComponent<KillCamera>().StartCamera();
		}
	} 

	/// <summary>
	/// Clears camMove 0.01 s after a touch ends.
	/// </summary>
	IEnumerator EndCamMove ()
	{
		yield return new WaitForSeconds(0.01f);
		camMove = false;
	}

	public void HideWaitingForPlayer ()
	{
		waitingForPlayer.SetActive(false);
		waitingPlayer1.SetActive(false);
		waitingPlayer2.SetActive(false);
	}
	
	void DoOrder ()
	{
		// The mirrored opponent in an online match takes no local input.
		if (remoteController)
			return;
		Ray ray;
		Ray ray2;
		RaycastHit hit;
		string tag = string.Empty;
		bool click = false;
		// Before the game starts, only the start tap is handled. Split-screen players each tap
		// their own half, which writes their ready key, and the game starts once both keys exist.
		// An online device sends "GetReady:" with its ping and waits in WaitForOtherPlayer. Any
		// other case starts at once.
		if (!GamePlay.started && canStart)
		{
			if(GamePlay.isTutorialOn)
			{
				theHud.SetActive(true);

				gP.StartTheGame();
			}

			if (Input.GetButtonDown("Fire1"))
			{		
				if (gP.splitScreen)
				{
					if (teamNumber == 1)
					{
						if (Input.mousePosition.x < Screen.width * 0.5f)
						{
							ConvertToES.SetInt("Player1Ready", 1);
							if (!GamePlay.isTutorialOn)
								StartCoroutine(SwitchMenu(touchToStart, waitingForPlayer));
							waitingPlayer2.SetActive(true);
						}
					}
					if (teamNumber == 2)
					{
						if (Input.mousePosition.x > Screen.width * 0.5f)
						{
							ConvertToES.SetInt("Player2Ready", 1);
							if (!GamePlay.isTutorialOn)
								StartCoroutine(SwitchMenu(touchToStart, waitingForPlayer));
							waitingPlayer1.SetActive(true);
						}
					}

					if (ConvertToES.HasKey("Player1Ready") && ConvertToES.HasKey("Player2Ready"))
					{
						foreach (GameObject g in gP.teamControllers)
						{
							PlayerController sc = g.GetComponent<PlayerController>();
							sc.HideWaitingForPlayer();
							sc.theHud.SetActive(true);
						}
						gP.StartTheGame();
					}
				}
				else if (Multiplayer.realTimeMatch && CoreXT.IsDevice)
				{
					MessageReceiver.SendData("GetReady:"+messageReceiver.ping, true);
					StartCoroutine(SwitchMenu(touchToStart, waitingForPlayer));
					if (NewMenuController.Instance.team.Equals("blue"))
						waitingPlayer2.SetActive(true);
					else
						waitingPlayer1.SetActive(true);
					StartCoroutine(WaitForOtherPlayer());
				}
				else
				{
					startTimeForAnt = Time.timeSinceLevelLoad;
					theHud.SetActive(true);
					gP.StartTheGame();
				}
			}

			// Nothing below runs until the game has started.
			return;
		}

		// A single touch checks the arrow buttons first. An arrow press outside the tutorial also
		// records "Rotated" and hides the hint. Any other touch turns both arrows off.
		if(Input.touchCount ==1 && camControlls == false)
		{
			Touch touch = Input.GetTouch(0);

			ray2 = guiCam.ScreenPointToRay(touch.position);
			if(Physics.Raycast(ray2, out hit, 300))
			{
				if (hit.transform.gameObject.tag == "ArrowButton")
				{
					if (GamePlay.isTutorialOn)
					{
						return;
					}
					else
					{
						if (tutorialObj != null)
						{
							ConvertToES.SetInt("Rotated", 1);
							
							tutorialObj.interactiveObj.SetActive(false);
						}
					}
					hit.transform.gameObject.GetComponent<GUIButton>().ClickedButton();
					return;
				}
				else
				{
					arrowL.GetComponent<GUIButton>().TurnOff();
					arrowR.GetComponent<GUIButton>().TurnOff();
				}
			}
			else
			{
				arrowL.GetComponent<GUIButton>().TurnOff();
				arrowR.GetComponent<GUIButton>().TurnOff();
			}
			if (touch.phase == TouchPhase.Began)
			{
				startTime = Time.time;
				startPanDist = touch.position;					
			}

			if (touch.phase == TouchPhase.Moved)
			{
				if (GamePlay.isTutorialOn)
				{
					return;
				}
				else
				{	
					endPanDist = touch.deltaPosition;
					// Panning starts only after the touch has lasted 0.1 s, so quick taps do not
					// move the camera. The tutorial blocks panning entirely.
					if(Time.time - startTime > 0.1f)
					{
						myCamera.Pan(touch.deltaPosition, touch.position);
					}
				}

			}
		}
		else
		{
			arrowL.GetComponent<GUIButton>().TurnOff();
			arrowR.GetComponent<GUIButton>().TurnOff();
		}
		// A pinch zoom in progress suppresses all touch handling below, including wire aiming and
		// touch releases.
		if(Input.touchCount >= 1)
		{
			if(zoomPinchInstance.isZooming)
				return;
			int touchOne = 0;
			bool doStep = false;
			// In split screen the first touch on this player's half is used. If there is none,
			// doStep stays false and only the arrows are turned off.
			if (gP.splitScreen)
			{
				for(int i = 0; i < Input.touchCount; i++)
				{
					if (teamNumber == 1)
					{
						if (Input.touches[i].position.x < Screen.width * 0.5f)
						{
							touchOne = i;
							doStep = true;
							break;				
						}
					}
					else if (teamNumber == 2)
					{
						if (Input.touches[i].position.x > Screen.width * 0.5f)
						{
							touchOne = i;
							doStep = true;
							break;
						}
					}
					
				}
				
				Touch touch = Input.GetTouch(touchOne);
				splitTouch = touch;
				ray2 = guiCam.ScreenPointToRay(touch.position);
				if(doStep && Physics.Raycast(ray2, out hit, 300))
				{
					if (hit.transform.gameObject.tag == "ArrowButton")
					{
						hit.transform.gameObject.GetComponent<GUIButton>().ClickedButton();
						return;
					}
					else
					{
						arrowL.GetComponent<GUIButton>().TurnOff();
						arrowR.GetComponent<GUIButton>().TurnOff();
					}
				}
				else
				{
					arrowL.GetComponent<GUIButton>().TurnOff();
					arrowR.GetComponent<GUIButton>().TurnOff();
				}
				if (doStep && touch.phase == TouchPhase.Moved)
				{
					myCamera.Pan(touch.deltaPosition, touch.position);
				}
			}
			else
			{
				touchOne = 0;
				doStep = true;
			}

			if (doStep)
			{

				if (Input.touches[touchOne].phase == TouchPhase.Moved)
				{
					Vector2 speed = Input.touches[touchOne].deltaPosition;
					// A touch that moved more than 5 pixels this frame either aims the wire being
					// placed or adds time to the camera's active swipe mode.
					if(Vector2.Distance(speed, new Vector2(0,0)) > 5)
					{
						if (placingWire)
						{
							ray2 = myCamera.GetComponent<Camera>().ScreenPointToRay(Input.touches[touchOne].position);
							LayerMask layerMask = 1 <<13;
							if(Physics.Raycast(ray2,out hit, 200, layerMask))
							{
								if(hit.transform.gameObject.tag == "Orderable")
								{
									myWire.transform.LookAt(hit.point);
								}
							}
						}
						else if (myCamera.zoom_mode == true && !myCamera.zoomMaxed)
						{
						}
						else if (myCamera.rotate_mode)
						{
							myCamera.swipe_time = myCamera.swipe_time + Time.deltaTime;
						}
						else if (myCamera.rotate_mode_R )
						{
							myCamera.swipe_time = myCamera.swipe_time + Time.deltaTime;
						}
						else if (myCamera.rotate_mode_L)
						{
							myCamera.swipe_time = myCamera.swipe_time + Time.deltaTime;
						}
					}
				}
				// A new touch clears every camera mode. swipe_time is reset only outside the
				// right-edge strip (x above 90%, y 10–85%) and the bottom strip (y below 10%, x
				// 10–90%), and never in split screen. For example a touch at 95% width and 50%
				// height keeps swipe_time.
				if (Input.touches[touchOne].phase == TouchPhase.Began)
				{
					myCamera.rotate_mode = false;
					myCamera.zoom_mode = false;
					myCamera.rotate_mode_R = false;
					myCamera.rotate_mode_L = false;
					if (gP.splitScreen)
					{
						
					}
					else if (
						Input.touches[touchOne].position.x / Screen.width > 0.9f &&
						(Input.touches[touchOne].position.y / Screen.height < 0.85f && Input.touches[touchOne].position.y / Screen.height > 0.1f))
					{
						
					}
					else if (
						Input.touches[touchOne].position.y / Screen.height < 0.1f &&
						(Input.touches[touchOne].position.x / Screen.width < 0.9f && Input.touches[touchOne].position.x / Screen.width > 0.1f))
					{
						
					}
					else
					{
						myCamera.swipe_time = 0;
					}

				}
				if (Input.touches[touchOne].phase == TouchPhase.Ended)
				{
					myCamera.rotate_mode = false;
					myCamera.zoom_mode = false;
					myCamera.rotate_mode_R = false;
					myCamera.rotate_mode_L = false;

					// Releasing while aiming a wire sends the ant to lay it. The ant keeps
					// backSpot to return to, the wire cooldown restarts, the wire's timer starts
					// and the next ant is selected.
					if (placingWire)
					{
						placingWire = false;
						myAnt.comeBack = true;
						myAnt.backSpot = myAnt.transform.position;
						wireTimer = 0;
						TurnOffHold();
						myWire.GetComponent<Wire>().StartTimer();
						myAnt.MoveToPlaceWire(myWire);
						SwitchAnt();
						ClickedButton();
						return;
					}
					camControlls = false;
					myCamera.rotate_mode = false;
					myCamera.zoom_mode = false;
					myCamera.rotate_mode_R = false;
					myCamera.rotate_mode_L = false;
					StartCoroutine(EndCamMove());
					// In split screen a release on this player's half counts as a click, unless
					// the camera moved or input is blocked.
					if ((gP.splitScreen) && camMove == false && canClick)
					{
						if(teamNumber == 1)
						{
							if (Input.touches[touchOne].position.x < Screen.width * 0.5f)
							{
								click = true;
								ClickedButton();
							}
						}
						
						if(teamNumber == 2)
						{
							if (Input.touches[touchOne].position.x > Screen.width * 0.5f)
							{
								click = true;
								ClickedButton();
							}
						}
					}
				}
			}
		}
		else
		{
			myCamera.rotating = false;
		}
		/////////////////////////////   PLACE WIRE
		if (Input.GetButtonDown("Fire1") && camMove == false && canClick && wireSelected)
		{
			ray2 = myCamera.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
			LayerMask layerMask = 1 << 13;
			if(Physics.Raycast(ray2,out hit, 200, layerMask))
			{
				if(hit.transform.gameObject.tag == "Orderable")
				{
					placingWire = true;
					myWire = Instantiate(wire,hit.point, wire.transform.rotation) as GameObject;
				}
			}
		}
		// Dragging turns the wire toward the pointer. Split screen aims the wire from the touch
		// code above instead.
		if (Input.GetButton("Fire1") && camMove == false && canClick && placingWire && !gP.splitScreen)
		{
			ray2 = myCamera.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
			LayerMask layerMask = 1 << 13;
			if(Physics.Raycast(ray2,out hit, 200, layerMask))
			{
				if(hit.transform.gameObject.tag == "Orderable")
				{
					myWire.transform.LookAt(hit.point);
				}
			}
		}
		// A release outside split screen either finishes the wire placement or becomes a click.
		if (Input.GetButtonUp("Fire1") && camMove == false && canClick)
		{
			if (!gP.splitScreen)
			{
				if (placingWire)
				{
					placingWire = false;
					myAnt.comeBack = true;
					myAnt.backSpot = myAnt.transform.position;
					wireTimer = 0;
					TurnOffHold();
					myWire.GetComponent<Wire>().StartTimer();
					myAnt.MoveToPlaceWire(myWire);
					SwitchAnt();
					ClickedButton();
				}
				else
				{
					click = true;
					ClickedButton();
				}
			}

		}
		else if(Input.GetButtonUp("Fire1") && GamePlay.paused)
			click = true;


		// The mouse delta since last frame drives middle-button panning. Space zooms fully onto
		// the selected ant, and the scroll wheel zooms unless the camera is at full zoom.
		// lastMousePosition is stored for the next frame's delta.
		Vector3 mouseDelta = Input.mousePosition - myCamera.lastMousePosition;

		if (Input.GetMouseButton(2))
		{
			myCamera.Pan(mouseDelta * myCamera.MousePanSpeed * 10);
		}
		

		if (Input.GetKey(KeyCode.Space))
		{
			myCamera.MaxZoomCamera(myAnt.transform.position);
		}
		if (!myCamera.zoomMaxed)
		{
			myCamera.Zoom(Input.GetAxis("Mouse ScrollWheel") * myCamera.MouseZoomSpeed, true);
		}
		myCamera.lastMousePosition = Input.mousePosition;
		
		// A click is handled only when no path is being drawn, the magnifier is off and the
		// selected ant is not in fight mode.
		if(click && !drawingPath && !myCamera.magGlassOn && !myAnt.fightMode)
		{
			if (gP.splitScreen)
			{
				ray2 = guiCam.ScreenPointToRay(splitTouch.position);
				ray = myCamera.GetComponent<Camera>().ScreenPointToRay(splitTouch.position);
			}
			else
			{
				ray2 = guiCam.ScreenPointToRay(Input.mousePosition);
				ray = myCamera.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition );
			}
			click = false;
			if (!drawingPath)
			{
				// The mask covers every layer except layer 10.
				LayerMask layerMask = 1 << 10;
				layerMask = ~layerMask;
				GameObject hitEnemy = null;
				GameObject hitCoin = null;
				Vector3 hitSpot = Vector3.zero;
				GameObject hitButton = null;

				GameObject hitLM = null;
				GameObject hitBT = null;
				GameObject hitFI = null;
				bool noItemsZone = false;
				bool water = false;
				Transform hitTransform = null;
				
				// The GUI camera gets the first ray. If it hits anything, the world ray is not
				// cast, so GUI elements other than buttons absorb the click.
				if (Physics.Raycast(ray2,out hit, 200, layerMask))
				{
					if (hit.transform.gameObject.tag == "Button")
					{
						tag = "Button";
						hitTransform = hit.transform;
					}
					else if (hit.transform.gameObject.tag == "UnitButton")
					{
						tag = "UnitButton";
						hitTransform = hit.transform;
					}

					if(tag == "Button")
					{
						// The tutorial lets a button through only at its step: medic at step 3
						// (once), lock at step 2 (once) and team at step 5. Every other button is
						// ignored.
						if (GamePlay.isTutorialOn)
						{
							if (hitTransform.gameObject.GetComponent<GUIButton>().button == GUIButton.buttonType.item_medic)
							{
								if (tutorialObj.currentStepText != Tutorial.StepWiseText.kStep3)
									return;
								if (!tutorialObj.isMedicSelected)
									tutorialObj.MedicTapped ();
								else
									return;
							}
							else if (hitTransform.gameObject.GetComponent<GUIButton>().button == GUIButton.buttonType.unit_Lock)
							{
								if (tutorialObj.currentStepText != Tutorial.StepWiseText.kStep2 || tutorialObj.isUnitLockPressed)
									return;
								if (!tutorialObj.isUnitLockPressed)
									tutorialObj.LockTouched ();
							}
							else if (hitTransform.gameObject.GetComponent<GUIButton>().button == GUIButton.buttonType.team_button)
							{
								if (tutorialObj.currentStepText != Tutorial.StepWiseText.kStep5)
									return;
							}
							else
							{
								return;
							}
						}
						hitTransform.gameObject.GetComponent<GUIButton>().ClickedButton();
					}
					else if	(tag == "UnitButton")
					{
						// In the tutorial, unit buttons work only at step 3 after the medic has
						// been selected.
						if (GamePlay.isTutorialOn)
						{
							if (tutorialObj.currentStepText == Tutorial.StepWiseText.kStep3)
							{
								if (!tutorialObj.isMedicSelected)
									return;
							}
							else
							{
								return;
							}
						}
						hitTransform.gameObject.GetComponent<UnitButton>().ClickedButton();
					}
				}	
				else if(Physics.Raycast(ray,out hit, 200, layerMask))
				{

					// Collects everything within 0.5 units of the world hit point. The first match
					// by priority decides the target: coin, then ant or living dummy, then land
					// mine, then beetle, then ground, then floating icon. noItemsZone and water
					// are recorded for any match.
					if(hit.transform.gameObject.tag != "Button" && hit.transform.gameObject.tag != "UnitButton")
					{
						Collider[] hitObjects = Physics.OverlapSphere(hit.point, 0.5f);
						foreach (Collider hits in hitObjects)
						{
							tag = hits.transform.gameObject.tag;
							if (tag == "Coin")
							{
								hitCoin = hits.transform.gameObject;
							}
							else if(tag == "Ant")
							{
								AntController antTemp = hits.GetComponent<AntController>();
								if (antTemp != null)
								{
									hitEnemy = hits.transform.gameObject;
								}
								Dummy hitDummy = hits.GetComponent<Dummy>();
								if (hitDummy != null)
								{
									if (hitDummy.health > 0)
										hitEnemy = hits.transform.gameObject;
								}
							}
							else if(tag == "Orderable")
							{
								hitSpot = hit.point;
							}
							else if(tag == "Button")
							{
								hitButton = hits.transform.gameObject;
							}
							else if (tag == "LandMine")
							{
								hitLM = hits.transform.gameObject;
							}
							else if (tag == "Beetle")
							{
								hitBT = hits.transform.gameObject;
							}
							else if (tag == "FloatingIcon")
							{
								hitFI = hits.transform.gameObject;
							}
							else if (tag == "NoItems")
							{
								noItemsZone = true;
							}
							else if (tag == "water")
							{
								water = true;
							}
						}
						if (hitCoin != null)
						{
							tag = "Coin";
							hitTransform = hitCoin.transform;
						}
						else if (hitEnemy != null)
						{
							tag = "Ant";							
							hitTransform = hitEnemy.transform;
						}
						else if (hitLM != null)
						{
							tag = "LandMine";
							hitTransform = hitLM.transform;
						}
						else if (hitBT != null)
						{
							tag = "Beetle";
							hitTransform = hitBT.transform;
						}
						else if (hitSpot != Vector3.zero)
						{
							tag = "Orderable";   
							lastobjHit = "Play Zone";
						}
						else if (hitFI != null)
						{
							hitFI.gameObject.GetComponent<FloatingIcon>().OnClick();
						}
						else
						{
							return;
						}
					}
					else
					{
						// A world hit on a button only records its name.
						lastobjHit = hit.transform.gameObject.name;
						return;
					}
					// A coin order moves the ant or team to the coin and marks the coin with this
					// team's colour. Online, the order is also written as, for example,
					// "AntMove:2;(1.0, 0.0, 3.5);7", which is the ant index, the position text and
					// the pack number.
					if (tag == "Coin")
					{
						if (hitTransform != null && myAnt.health > 0)
						{
							if (Multiplayer.realTimeMatch && !remoteController)
							{
								movePackNum++;
							}

							if (teamMove)
							{
								if (Multiplayer.realTimeMatch && !remoteController)
								{
									posToBeSent = hitTransform.position;
									message = "TeamMove:"+hitTransform.position+";"+myAnt.antIndex+";"+movePackNum;
								}
								TeamMove(hitTransform.position, false);
								myAnt.CoinTarget(hitTransform.gameObject.GetComponent<Coin>());
								hitTransform.gameObject.GetComponent<Coin>().Selected(true, teamColorString);
							}
							else
							{
								if (Multiplayer.realTimeMatch && !remoteController)
								{
									posToBeSent = hitTransform.position;
									message = "AntMove:"+myAnt.antIndex+";"+hitTransform.position+";"+movePackNum;
								}
								myAnt.Move(hitTransform.position, false);
								if (hitTransform.gameObject.GetComponent<Coin>() != null)
								{
									myAnt.CoinTarget(hitTransform.gameObject.GetComponent<Coin>());
									hitTransform.gameObject.GetComponent<Coin>().Selected(true, teamColorString);
									SwitchAnt();
								}
							}
							if (Multiplayer.realTimeMatch && !remoteController)
							{
								stopSending = true;
								// Stopping the coroutine by name before restarting it keeps only
								// one resend loop running, now carrying the newest message.
								StopCoroutine("KeepSendingInfo");
								StartCoroutine("KeepSendingInfo");
							}
						}
					}
					if (hitTransform != null)
					{
						lastobjHit = hitTransform.gameObject.name;
					}
					// World orders need a started, unpaused game.
					if (!GamePlay.paused)
					{
						if (GamePlay.started)
						{
							if (tag == "Orderable")
							{
								// A tap on the ground with a living selected ant first arms at
								// most one selected item on that ant: mines, the bomb and the
								// dummy are blocked in a no-items zone, the water mine needs
								// water, and kamikaze charges at once. The item's cooldown
								// restarts and every selection is cleared.
								if (myAnt.currentState != AntController.State.dead && myAnt.currentState != AntController.State.realDead)
								{
									if (mineSelected && !noItemsZone)
									{
										myAnt.comeBack = true;
										myAnt.backSpot = myAnt.transform.position;
										myAnt.willPlaceMine = true;
										mineSelected = false;
										mineTimer = 0;
										TurnOffHold();
									}
									else if (gasSelected && !noItemsZone)
									{
										myAnt.comeBack = true;
										myAnt.backSpot = myAnt.transform.position;
										myAnt.willPlaceGasMine = true;
										gasSelected = false;
										gasTimer = 0;
										TurnOffHold();
									}
									else if (flameSelected && !noItemsZone)
									{
										myAnt.comeBack = true;
										myAnt.backSpot = myAnt.transform.position;
										myAnt.willPlaceFlameMine = true;
										flameSelected = false;
										flameTimer = 0;
										TurnOffHold();
									}
									else if (waterSelected && water)
									{
										myAnt.comeBack = true;
										myAnt.backSpot = myAnt.transform.position;
										myAnt.willPlaceWaterMine = true;
										waterSelected = false;
										waterTimer = 0;
										TurnOffHold();
									}
									else if (kamaSelected)
									{
										myAnt.willKama = true;
										myAnt.Charge();
										
										kamaSelected = false;
										kamaTimer = 0;
										TurnOffHold();
									}
									else if (magSeclected && !noItemsZone)
									{
										myAnt.comeBack = true;
										myAnt.backSpot = myAnt.transform.position;
										myAnt.willPlaceBomb = true;
										magSeclected = false;
										magTimer = 0;
										TurnOffHold();
									}
									else if (dummySelected && !noItemsZone)
									{
										myAnt.comeBack = true;
										myAnt.backSpot = myAnt.transform.position;								
										myAnt.willPlaceDummy = true;
										dummySelected = false;
										dummyTimer = 0;
										TurnOffHold();
									}
		
									// The placement branches above do not return, so the same tap
									// also issues the move that carries the ant, or the whole
									// team, to the spot. In an online match the order gets the next pack number.
									if (Multiplayer.realTimeMatch && !remoteController)
										movePackNum++;
									if (teamMove)
									{
										// The tutorial never sends team moves.
										if(GamePlay.isTutorialOn)
											return;
										if (Multiplayer.realTimeMatch && !remoteController)
										{
											posToBeSent = hit.point;
											message = "TeamMove:"+hit.point+";"+myAnt.antIndex+";"+movePackNum;
										}
										TeamMove(hit.point, true);
									}
									else
									{
										if (GamePlay.isTutorialOn)
										{
											// In the tutorial a move needs a selected ant. At step
											// 4 it also needs the enemy to be selected and dead,
											// and at step 6 spots within 12 units of the origin
											// are ignored.
											if (!(tutorialObj.hasSelectedAnt && (!(tutorialObj.currentStepText == Tutorial.StepWiseText.kStep4) || (tutorialObj.hasEnemySelected && tutorialObj.isEnemyDead))))
												return;
											if (tutorialObj.currentStepText == Tutorial.StepWiseText.kStep6 && hitSpot.magnitude < 12)
												return;
										}
										if (Multiplayer.realTimeMatch && !remoteController)
										{
											posToBeSent = hit.point;
											message = "AntMove:"+myAnt.antIndex+";"+hit.point+";"+movePackNum;
										}
										myAnt.Move(hit.point, true);
										if (GamePlay.isTutorialOn)
											StartCoroutine(tutorialObj.AntMoved(myAnt));
										SwitchAnt();
									}
									if (Multiplayer.realTimeMatch && !remoteController)
									{
										stopSending = true;
										StopCoroutine("KeepSendingInfo");
										StartCoroutine("KeepSendingInfo");
									}
								}
							}
							else if (tag == "LandMine")
							{
								AttackLandMine(hitTransform.gameObject.GetComponent<LandMine>());
							}
							else if (tag == "Beetle")
							{
								AttackBeetle(hitTransform.gameObject.GetComponent<Beetle>());
							}
							else if (tag == "Ant")
							{
								
								// Until an ant has been selected, the tutorial accepts only the
								// ant its step allows. At step 3 this must be a dead ant with the
								// medic selected.
								if (GamePlay.isTutorialOn && !tutorialObj.hasSelectedAnt)
								{
									if (tutorialObj.currentStepText == Tutorial.StepWiseText.kStep3)
									{
										if (!tutorialObj.isMedicSelected || hitTransform.gameObject.GetComponent<AntController>().currentState != AntController.State.dead)
										{											
											return;
										}
									}
									tutorialObj.AntTouched (hitTransform.gameObject.GetComponent<AntController>().antIndex);
								}
								// A tap on one of this team's dead ants tries a revive. The medic
								// serves types other than 1, 9 and 12, and the mechanic serves
								// only those three. Both need their cooldown complete and this
								// team's flag not captured. A revive spends one unit of stock,
								// sends the waiting support unit, restarts the cooldown and spawns
								// the next support unit.
								if (hitTransform.gameObject.GetComponent<AntController>() != null && hitTransform.gameObject.GetComponent<AntController>().team == teamNumber)
								{
									if (hitTransform.gameObject.GetComponent<AntController>().currentState == AntController.State.dead)
									{
										AntController this_ant = hitTransform.gameObject.GetComponent<AntController>();
										if (medSelected && !this_ant.medicComing &&
											this_ant.currentState == AntController.State.dead &&
											medicTimer >= medicTimerTotal && !gP.MyFlagCapped(teamNumber, teamColor) &&
										    this_ant.antType != 1 &&
										    this_ant.antType != 9 &&
										    this_ant.antType != 12)
										{
											usedAMedic = true;
											medicNum--;
											hitTransform.gameObject.GetComponent<AntController>().selectedTimer = 0.2f;
											hitTransform.gameObject.GetComponent<AntController>().floatingIcon.MedicComing();
											hitTransform.gameObject.GetComponent<AntController>().unitIcons[0].MedicComing();
											nextMedic.GetComponent<MedicScript>().SetTarget(hitTransform.gameObject.GetComponent<AntController>());
											medicTimer = 0; 
											SpawnMedic();
											TurnOffHold();
											return;
										} else if (mechSelected && !this_ant.medicComing &&
											this_ant.currentState == AntController.State.dead &&
											mechTimer >= mechTimerTotal && !gP.MyFlagCapped(teamNumber, teamColor))
										{
											if (this_ant.antType == 1 ||
												this_ant.antType == 9 ||
												this_ant.antType == 12)
											{
												usedAMedic = true;
												usedAMedic = true;
												mechNum--;
												hitTransform.gameObject.GetComponent<AntController>().selectedTimer = 0.2f;
												hitTransform.gameObject.GetComponent<AntController>().floatingIcon.MedicComing();
												hitTransform.gameObject.GetComponent<AntController>().unitIcons[0].MedicComing();
												nextMech.GetComponent<MechScript>().SetTarget(hitTransform.gameObject.GetComponent<AntController>());
												mechTimer = 0;
												SpawnMech();
												TurnOffHold();
												return;
											}
										}
									}
									// With a placement item selected, tapping one of this team's
									// ants makes that ant drop the item, and the tap ends there.
									if (mineSelected && !noItemsZone)
									{
										hitTransform.gameObject.GetComponent<AntController>().Mine();
										mineSelected = false;
										mineTimer = 0;
										TurnOffHold();
										return;
									}
									else if (gasSelected && !noItemsZone)
									{
										hitTransform.gameObject.GetComponent<AntController>().GasMine();
										mineSelected = false;
										gasTimer = 0;
										TurnOffHold();
										return;
									}
									else if (flameSelected && !noItemsZone)
									{
										hitTransform.gameObject.GetComponent<AntController>().FlameMine();
										mineSelected = false;
										flameTimer = 0;
										TurnOffHold();
										return;
									}
									else if (waterSelected && water)
									{
										hitTransform.gameObject.GetComponent<AntController>().WaterMine();
										mineSelected = false;
										waterTimer = 0;
										TurnOffHold();
										return;
									}
									else if (kamaSelected)
									{
										hitTransform.gameObject.GetComponent<AntController>().Kama();
										kamaSelected = false;
										kamaTimer = 0;
										TurnOffHold();
										return;
									}
									else if (dummySelected && !noItemsZone)
									{
										hitTransform.gameObject.GetComponent<AntController>().Dummy();
										dummySelected = false;
										dummyTimer = 0;
										TurnOffHold();
										return;
									}

									// Otherwise the tap is passed to the ant's floating icon while
									// that icon is shown.
									if (hitTransform.gameObject.GetComponent<AntController>().floatingIcon.gameObject.activeSelf)
									{
										hitTransform.gameObject.GetComponent<AntController>().floatingIcon.OnClick();
									}
								}
								// The Dummy check comes before the ant check, so a tapped dummy is
								// always attacked.
								if (hitTransform.gameObject.GetComponent<Dummy>() != null)
								{
									AttackDummy(hitTransform.gameObject.GetComponent<Dummy>());
								}
								else if (hitTransform.gameObject.GetComponent<AntController>() != null)
								{
									// Tapping the living selected ant arms it with any selected
									// item. Without an item, a quick tap counts toward a double
									// tap that centres the main camera on the ant. A hold of 0.25
									// s or more ends team mode and starts a new path: a line with
									// both points at the ant, and input blocked until release.
									if (hitTransform.gameObject.GetComponent<AntController>() == myAnt && myAnt.currentState != AntController.State.dead && myAnt.currentState != AntController.State.realDead)
									{
										myAnt.selectedTimer = 0.2f;
										if (mineSelected && !noItemsZone)
										{
											myAnt.Mine();
											mineSelected = false;
											TurnOffHold();
										}
										else if (gasSelected && !noItemsZone)
										{
											myAnt.GasMine();
											mineSelected = false;
											TurnOffHold();
										}
										else if (flameSelected && !noItemsZone)
										{
											myAnt.FlameMine();													
											mineSelected = false;
											TurnOffHold();
										}
										else if (waterSelected && water)
										{
											myAnt.WaterMine();													
											mineSelected = false;
											TurnOffHold();
										}
										else if (kamaSelected && !noItemsZone)
										{
											myAnt.Kama();											
											kamaSelected = false;
											TurnOffHold();
										}
										else if (dummySelected && !noItemsZone)
										{
											myAnt.Dummy();											
											dummySelected = false;
											TurnOffHold();
										}
										else
										{
											if (holdTimer < 0.25f)
											{
												if (iconTap == 0)
												{
													iconTap ++;
													StartCoroutine(DoubleTap());
												}
												else if (iconTap == 1)
												{
													Camera.main.GetComponent<TouchCamera>().CenterUnit(myAnt.transform.position);
													iconTap = 0;
												}
											}
											else
											{
												drawingPath = true;
												if(teamMove)
												{
													TeamDeSelect();
													teamButton.GetComponent<GUIButton>().TurnOff();
												}
												myCamera.GetComponent<TouchCamera>().tracing = true;
												pathPoints.Clear();
												drawingPath = true;
												canClick = false;
												antPath = Instantiate(path, myAnt.transform.position,myAnt.transform.rotation)as LineRenderer;
												curPathNum = 0;
												antPath.SetPosition(0, myAnt.transform.position);
												antPath.SetPosition(1, myAnt.transform.position);
												pathPos = myAnt.transform.position;
												myAnt.floatingIcon.Glow(true);
											}
										}
									}
									else if (hitTransform.gameObject.GetComponent<AntController>().currentState != AntController.State.dead && hitTransform.gameObject.GetComponent<AntController>().currentState != AntController.State.realDead)
									{
										AntController theAnt = hitTransform.gameObject.GetComponent<AntController>();
										// Tutorial ants whose name contains "red" can be attacked
										// only when they are the scripted enemy. From step 3 on
										// this hands the camera to FollowAnt, and at step 5 the
										// team must be selected first.
										if (GamePlay.isTutorialOn && hitTransform.gameObject.name.Contains("red"))
										{
											if (tutorialObj.enemyAnt.antIndex != theAnt.antIndex)
												return;
											if (tutorialObj.currentStepText >= Tutorial.StepWiseText.kStep3)
											{
												if (tutorialObj.currentStepText == Tutorial.StepWiseText.kStep5 && !tutorialObj.isTeamSelected)
													return;
												tutorialObj.interactiveObj.SetActive(false);
												tutorialObj.touchCam.enabled = true;
												tutorialObj.hasEnemySelected = true;
												tutorialObj.currentAnt.hasArrived = false;
												StartCoroutine(tutorialObj.FollowAnt(tutorialObj.currentAnt));
											}
											else
											{
												return;
											}
										}
										if (!kamaSelected)
										{
											if (theAnt.team == teamNumber)
											{
												if (teamMove)
												{
													ChangeTeamStatus(theAnt);
												}
												else
												{	
													SelectedNewAnt(theAnt);
												}
											}
											else
											{
												if (Multiplayer.realTimeMatch && !remoteController)
												{	
													movePackNum++;
													message = "Attack:"+myAnt.antIndex+";"+theAnt.antIndex+";"+movePackNum;
													enemyToBeSent = theAnt;
													stopSending = true;
													StopCoroutine("KeepSendingInfo");
													StartCoroutine("KeepSendingInfo");
												}
												AttackAnt(theAnt);
											}
																	
										} 
										else
										{
											myAnt.willKama = true;
											kamaSelected = false;
											kamaTimer = 0;
											TurnOffHold();
											myAnt.Move(hitTransform.position, true);
											SwitchAnt();
										}
									}
									else if (hitTransform.gameObject.GetComponent<AntController>().currentState != AntController.State.realDead && hitTransform.gameObject.GetComponent<AntController>().canRevive && medSelected && !hitTransform.gameObject.GetComponent<AntController>().medicComing && !gP.MyFlagCapped(teamNumber, teamColor) && medicNum > 0)
									{
										AntController thisAnt = hitTransform.gameObject.GetComponent<AntController>();
										if (thisAnt.antType != 1 &&
										   thisAnt.antType != 9 &&
										   thisAnt.antType != 12)
										{
											usedAMedic = true;
											medicNum--;
											hitTransform.gameObject.GetComponent<AntController>().selectedTimer = 0.2f;
											hitTransform.gameObject.GetComponent<AntController>().floatingIcon.MedicComing();
											hitTransform.gameObject.GetComponent<AntController>().unitIcons[0].MedicComing();
											nextMedic.GetComponent<MedicScript>().SetTarget(hitTransform.gameObject.GetComponent<AntController>());
											medicTimer = 0;
											TurnOffHold();
											SpawnMedic();
										}
									}
								}
							}
						}
					}
				}
			}
		}
		else
		{
			// While the button or a touch is held, each world hit on "Orderable" ground more than
			// 1 unit from the last point extends the line. On release, more than two points hand
			// the path to the ant, which starts at the first point, and the next ant is selected.
			// Shorter paths are discarded. For example a straight 3.5-unit drag collects three
			// points and is kept.
			if (drawingPath)
			{
				if (Input.touchCount > 0 || Input.GetKey(KeyCode.Mouse0))
				{
					ray = myCamera.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
					if (Physics.Raycast(ray,out hit, 200))
					{
						tag = hit.transform.gameObject.tag;
						if(tag == "Orderable" )
						{
							if (1f < Vector3.Distance(hit.point, pathPos))
							{
								curPathNum++;
								antPath.SetVertexCount(curPathNum + 1);
								antPath.SetPosition(curPathNum, hit.point);
								pathPoints.Add(hit.point);
								pathPos = hit.point;
							}
						}
					}
				}
				else
				{
					myAnt.floatingIcon.Glow(false);
					drawingPath = false;
					canClick = true;
					myCamera.GetComponent<TouchCamera>().tracing = false;

					if(pathPoints.Count > 2)
					{
						myAnt.path = antPath;
						Destroy(myAnt.path.gameObject);
						myAnt.pathPos.Clear();
						for(int i = 0; i < pathPoints.Count; i++)
						{
							myAnt.pathPos.Add(pathPoints[i]);
						}
						myAnt.NextWayPoint(pathPoints[0]);
						pathPoints.Clear();
						SwitchAnt();
					}
					else
					{
						Destroy(antPath.gameObject);
					}
				}
			}
		}

		// Keyboard toggles for the landmine (L), kamikaze (K) and dummy (J) items. Each toggle
		// clears the other two.
		if(Input.GetKeyDown(KeyCode.L))
		{
			mineSelected = !mineSelected;
			kamaSelected = false;
			dummySelected = false;
		}
		if(Input.GetKeyDown(KeyCode.K))
		{
			kamaSelected = !kamaSelected;
			mineSelected = false;
			dummySelected = false;
		}
		if(Input.GetKeyDown(KeyCode.J))
		{
			dummySelected = !dummySelected;
			kamaSelected = false;
			mineSelected = false;
		}
	}
	/// <summary>
	/// Polls every frame until the receiver reports the match started, then waits 1 s plus the
	/// other player's ping, which is added directly as seconds, before starting the timer, hiding
	/// the waiting text and starting the game.
	/// </summary>
	IEnumerator WaitForOtherPlayer ()
	{
		while(!MessageReceiver.msSingleton.isStarted)
		{
			yield return null;
		}
		yield return new WaitForSeconds(1+ messageReceiver.otherPlayerPing);
		messageReceiver.startTimer = true;
		startTimeForAnt = Time.timeSinceLevelLoad;
		HideWaitingForPlayer();
		theHud.SetActive(true);
		gP.StartTheGame();
		StopCoroutine(WaitForOtherPlayer());

	}
	/// <summary>
	/// Same as DoubleTap but with the adjustable window dTapPause, 0.35 s by default.
	/// </summary>
	IEnumerator DoubleTapFight ()
	{
		yield return new WaitForSeconds(dTapPause);
		iconTap = 0;
	}
	/// <summary>
	/// myAnt already equals the first ant, so SelectedNewAnt takes its else branch and only calls
	/// Selected(true) on it.
	/// </summary>
	IEnumerator FirstAnt ()
	{
		yield return new WaitForSeconds(1.5f);
		SelectedNewAnt(myAnt);
	}
	public void TeamMove (Vector3 mLoc, bool showX)
	{
		// The temporary marker starts at the selected ant, faces the target and is then moved onto
		// it. The formation offsets are therefore rotated to the direction of travel: with three
		// ants, one stands 1 unit ahead and two stand 1 unit behind at ±1. A team of more than
		// five or of none gets no orders.
		GameObject marker = new GameObject();
		marker.transform.position = myAnt.transform.position;
		marker.transform.LookAt(mLoc);
		marker.transform.position = mLoc;
		teamCount = teamList.Count;
		if (teamList.Count == 1)
		{
			teamList[0].Move(marker.transform.position + marker.transform.TransformDirection(0, 0, 0), showX);
		}
		if (teamList.Count == 2)
		{		
			teamList[0].Move(marker.transform.position + marker.transform.TransformDirection(-1, 0, 0), showX);
			teamList[1].Move(marker.transform.position + marker.transform.TransformDirection(1, 0, 0), showX);
		}
		if (teamList.Count == 3)
		{
			teamList[0].Move(marker.transform.position + marker.transform.TransformDirection(0, 0, 1), showX);
			teamList[1].Move(marker.transform.position + marker.transform.TransformDirection(1, 0, -1), showX);
			teamList[2].Move(marker.transform.position + marker.transform.TransformDirection(-1, 0, -1), showX);
		}
		if (teamList.Count == 4)
		{
			teamList[0].Move(marker.transform.position + marker.transform.TransformDirection(-1, 0, 1), showX);
			teamList[1].Move(marker.transform.position + marker.transform.TransformDirection(1, 0, 1), showX);
			teamList[2].Move(marker.transform.position + marker.transform.TransformDirection(-1, 0, -1), showX);
			teamList[3].Move(marker.transform.position + marker.transform.TransformDirection(1, 0, -1), showX);
		}
		if (teamList.Count == 5)
		{
			teamList[0].Move(marker.transform.position + marker.transform.TransformDirection(-1, 0, 1), showX);
			teamList[1].Move(marker.transform.position + marker.transform.TransformDirection(1, 0, 1), showX);
			teamList[2].Move(marker.transform.position + marker.transform.TransformDirection(-2, 0, -1), showX);
			teamList[3].Move(marker.transform.position + marker.transform.TransformDirection(0, 0, -1), showX);
			teamList[4].Move(marker.transform.position + marker.transform.TransformDirection(2, 0, -1), showX);
		}
		Destroy(marker);
	}
	/// <summary>
	/// A fight zone between the two ants: this player's ant goes to its first fight point, the
	/// other ant to the second, and the "Fight Cam" runs the fight.
	/// </summary>
	public void StartFight (AntController myAnt, AntController tarAnt)
	{
		// a1 is whichever ant this controller owns, so argument order does not matter. The
		// parameter myAnt here hides the field of the same name.
		AntController a1 = myAnt.pC == this ? myAnt : tarAnt;
		AntController a2 = a1 == myAnt ? tarAnt : myAnt;
		GameObject go = Instantiate(fightZone, (a1.transform.position + a2.transform.position) * 0.5f, Quaternion.LookRotation(a2.transform.position - a1.transform.position)) as GameObject;
		FightZone fz = go.GetComponent<FightZone>();
		fz.fc = GameObject.Find("Fight Cam").GetComponent<FightController>();
		fz.cam = fz.fc.camera;
		fz.mCam = camera;
		fz.a1 = a1;
		fz.a2 = a2;
	}

	public void TeamSelect ()
	{
		if (GamePlay.isTutorialOn)
		{
			if (tutorialObj.isTeamSelected)
				return;
			if (tutorialObj.currentStepText == Tutorial.StepWiseText.kStep5)
				tutorialObj.TeamSelected ();
		}
		// The selected ant goes first and so becomes the leader. It is followed by each other ant
		// that has health and is not fighting. The team title (unitTitles[13]) and the members'
		// icons are shown only on a locally controlled side.
		teamList.Add(myAnt);
		for (int i = 0; i < myAnts.Count; i++)
		{
			if (myAnts[i].GetComponent<AntController>().health > 0 && myAnts[i].GetComponent<AntController>() != myAnt
			    && myAnts[i].GetComponent<AntController>().currentState != AntController.State.fight
			    && myAnts[i].GetComponent<AntController>().currentState != AntController.State.fightPause
			    && myAnts[i].GetComponent<AntController>().currentState != AntController.State.fightMove)
			{
				teamList.Add(myAnts[i].GetComponent<AntController>());
				myAnts[i].GetComponent<AntController>().TeamSelect(true);
			}
			
		}
		teamMove = true;
		if(!remoteController)
		{
			unitTitle.SetActive(false);
			unitTitle = unitTitles[13];
			unitTitle.SetActive(true);
			for (int i = 0; i < teamList.Count; i++)
			{
				if(teamList[i] != myAnt)
				{
					teamList[i].unitIcons[0].Clicked();
				}
			}
		}
	}

	/// <summary>
	/// A pickup under its cap adds one to the stock and logs the item's slot number under the next
	/// "Item_Gained_" key. At the cap it pays 5 coins instead. For example, a dummy picked up with
	/// dummyNum at 5 and dummyMax at 5 gives 5 coins.
	/// </summary>
	public void AddItem (Coin.Item i)
	{
		if (i == Coin.Item.coin)
			coins++;
		else if (i == Coin.Item.dummy)
		{
			if (dummyNum < dummyMax)
			{
				dummyNum++;
				ConvertToES.SetInt("Item_Gained_"+itemsThisGame, 2);
				itemsThisGame++;
			}
			else
				coins += 5;
		}
		else if (i == Coin.Item.kama)
		{
			if (kamaNum < kamaMax)
			{
				kamaNum++;
				ConvertToES.SetInt("Item_Gained_"+itemsThisGame, 8);
				itemsThisGame++;
			}
			else
				coins += 5;
		}
		else if (i == Coin.Item.landMine)
		{
			if (mineNum < mineMax)
			{
				mineNum++;
				ConvertToES.SetInt("Item_Gained_"+itemsThisGame, 4);
				itemsThisGame++;
			}
			else
				coins += 5;
		}
		else if (i == Coin.Item.mech)
		{
			if (mechNum < mechMax)
			{
				mechNum++;
				ConvertToES.SetInt("Item_Gained_"+itemsThisGame, 1);
				itemsThisGame++;
			}
			else
				coins += 5;
		}
		else if (i == Coin.Item.medic)
		{
			if (medicNum < medicMax)
			{
				medicNum++;
				ConvertToES.SetInt("Item_Gained_"+itemsThisGame, 0);
				itemsThisGame++;
			}
			else
				coins += 5;
		}
		else if (i == Coin.Item.mag)
		{
			if (magNum < magMax)
			{
				magNum++;
				ConvertToES.SetInt("Item_Gained_"+itemsThisGame, 9);
				itemsThisGame++;
			}
			else
				coins += 5;
		}
		else if (i == Coin.Item.gas)
		{
			if (gasNum < gasMax)
			{
				gasNum++;
				ConvertToES.SetInt("Item_Gained_"+itemsThisGame, 7);
				itemsThisGame++;
			}
			else
				coins += 5;
		}
		else if (i == Coin.Item.water)
		{
			if (waterNum < waterMax)
			{
				waterNum++;
				ConvertToES.SetInt("Item_Gained_"+itemsThisGame, 6);
				itemsThisGame++;
			}
			else
				coins += 5;
		}
		else if (i == Coin.Item.wire)
		{
			if (wireNum < wireMax)
			{
				wireNum++;
				ConvertToES.SetInt("Item_Gained_"+itemsThisGame, 3);
				itemsThisGame++;
			}
			else
				coins += 5;
		}
		else if (i == Coin.Item.flame)
		{
			if (flameNum < flameMax)
			{
				flameNum++;
				ConvertToES.SetInt("Item_Gained_"+itemsThisGame, 5);
				itemsThisGame++;
			}
			else
				coins += 5;
		}
	}

	/// <summary>
	/// Counts the team's ants with health above zero.
	/// </summary>
	public int LiveTeam ()
	{
		int liveOnes = 0;
		for (int i = 0; i < myAnts.Count; i++)
		{
			if (myAnts[i].GetComponent<AntController>().health > 0)
			{
				liveOnes ++;
			}
		}
		return liveOnes;
	}

	/// <summary>
	/// Releases every member except the selected ant and turns all their icons off. It then empties
	/// the list, highlights the selected ant's unit button and restores that ant's title.
	/// </summary>
	public void TeamDeSelect ()
	{
		for (int i = 0; i <teamList.Count; i++)
		{
			if (teamList[i].GetComponent<AntController>() != myAnt)
			{
				teamList[i].GetComponent<AntController>().TeamSelect(false);
			}
			teamList[i].GetComponent<AntController>().unitIcons[0].TurnOff();
		}
		teamList.Clear();
		for (int i = 0; i < myAnts.Count; i++)
		{
			if (myAnts[i].GetComponent<AntController>() == myAnt)
				unitButtons[i].GetComponent<UnitButton>().Clicked();
		}
		teamButton.GetComponent<GUIButton>().TurnOff();
		teamMove = false;
		unitTitle.SetActive(false);
		unitTitle = unitTitles[myAnt.antType];
		unitTitle.SetActive(true);
	}

	public bool PartOfTeam (AntController a)
	{
		for (int i = 0; i < teamList.Count; i++)
		{
			if (teamList[i] == a)
				return true;
		}
		return false;
	}

	/// <summary>
	/// Toggles one ant in or out of the group. If only one member remains after a removal, that ant
	/// becomes the selection and team mode ends. When the removed ant was the selected one, the
	/// first remaining member takes over as leader.
	/// </summary>
	public void ChangeTeamStatus (AntController u)
	{
		bool inTeam = false;
		UnitButton icon = u.unitIcons[0];
		for (int i = 0; i < teamList.Count; i++)
		{
			if (u == teamList[i])
				inTeam = true;
		}
		if (inTeam)
		{
			for (int i = 0; i < teamList.Count; i++)
			{
				if (teamList[i] == u)
				{
					teamList.RemoveAt(i);
					icon.TurnOff();
					u.Selected(false);
				}
			}

			if (teamList.Count == 1)
			{
				myAnt = teamList[0];
				TeamDeSelect();
			}
		}
		else
		{
			teamList.Add(u);
			u.TeamSelect(true);
			icon.Clicked();
		}

		if (myAnt == u)
		{
			myAnt = teamList[0];
			myAnt.Selected(true);
			myAnt.unitIcons[0].Clicked();
		}
	}

	/// <summary>
	/// Moves to the next ant after an order unless the lock is on and the current ant is alive. For
	/// example with five ants, index 4 wraps to 0. SelectedNewAnt skips dead or fighting ants by
	/// calling this again.
	/// </summary>
	public void SwitchAnt ()
	{
		if (!unitLock || myAnt.health <= 0)
		{
			curAntNum ++;
			if (curAntNum >= myAnts.Count)
				curAntNum = 0;
			SelectedNewAnt(myAnts[curAntNum].GetComponent<AntController>());
		}
	}

	/// <summary>
	/// Ignores unitLock. Both SwitchAntUp and SwitchAntDown select through SelectedNewAntDown, so
	/// an unavailable ant is always skipped by stepping down.
	/// </summary>
	public void SwitchAntUp ()
	{
		curAntNum ++;
		if (curAntNum >= myAnts.Count)
			curAntNum = 0;
		SelectedNewAntDown(myAnts[curAntNum].GetComponent<AntController>());
	}

	public void SwitchAntDown ()
	{
		curAntNum --;
		if (curAntNum < 0)
			curAntNum = myAnts.Count-1;
		SelectedNewAntDown(myAnts[curAntNum].GetComponent<AntController>());
	}

	/// <summary>
	/// Removes the current leader from the group rather than moving it to the end, and makes the
	/// next member the selected ant.
	/// </summary>
	public void SwitchLeaderAnt ()
	{
		AntController leader = teamList[0];
		teamList.RemoveAt(0);		
		leader.unitIcons[0].TurnOff();
		leader.Selected(false);
		myAnt = teamList[0];		
		myAnt.Selected(true);
		myAnt.unitIcons[0].Clicked();
	}

	/// <summary>
	/// Switching to an ant that is dead or fighting passes on to the next ant instead. A successful
	/// switch clears all unit buttons, moves the highlight and title to the new ant and syncs
	/// curAntNum with its index. Selecting the current ant again just refreshes it.
	/// </summary>
	public void SelectedNewAnt (AntController newAnt)
	{
		if (myAnt != newAnt)
		{
			if (newAnt.health <= 0 || newAnt.currentState == AntController.State.fight ||
			    	newAnt.currentState == AntController.State.fightPause ||
				newAnt.currentState == AntController.State.fightMove)
			{
				SwitchAnt();
				return;
			}

			for(int i = 0; i < unitButtons.Count; i++)
			{
				unitButtons[i].GetComponent<UnitButton>().TurnOff();
			}
			myAnt.Selected(false);
			myAnt = newAnt;
			myAnt.Selected(true);
			myAnt.selectedTimer = 0;
			unitTitle.SetActive(false);
			unitTitle = unitTitles[myAnt.antType];
			unitTitle.SetActive(true);
			for(int i = 0; i < myAnts.Count; i++)
			{
				if (myAnt == myAnts[i].GetComponent<AntController>())
				{
					curAntNum = i;
				}
			}
			unitButtons[curAntNum].GetComponent<UnitButton>().Clicked();
		}
		else
		{
			myAnt.Selected(true);
		}
	}
	
	/// <summary>
	/// Same as SelectedNewAnt except that an unavailable ant is skipped downward and the new ant's
	/// selectedTimer starts at 0.2 instead of 0.
	/// </summary>
	public void SelectedNewAntDown (AntController newAnt)
	{
		if (myAnt != newAnt)
		{
			if (newAnt.health <= 0 || newAnt.currentState == AntController.State.fight ||
			    newAnt.currentState == AntController.State.fightPause ||
			    newAnt.currentState == AntController.State.fightMove)
			{
				SwitchAntDown();
				return;
			}
			
			for(int i = 0; i < unitButtons.Count; i++)
			{
				unitButtons[i].GetComponent<UnitButton>().TurnOff();
			}
			myAnt.Selected(false);
			myAnt = newAnt;
			myAnt.Selected(true);
			myAnt.selectedTimer = 0.2f;
			unitTitle.SetActive(false);
			unitTitle = unitTitles[myAnt.antType];
			
			unitTitle.SetActive(true);
			for(int i = 0; i < myAnts.Count; i++)
			{
				if (myAnt == myAnts[i].GetComponent<AntController>())
				{
					curAntNum = i;
				}
			}
			unitButtons[curAntNum].GetComponent<UnitButton>().Clicked();
		}
		else
		{
			myAnt.Selected(true);
		}
	}

	/// <summary>
	/// In team mode every member attacks. Otherwise only the selected ant does. AttackDummy,
	/// AttackLandMine and AttackBeetle follow the same rule.
	/// </summary>
	public void AttackAnt (AntController target)
	{
		if (teamMove)
		{
			for (int i = 0; i < teamList.Count; i++)
			{
				teamList[i].GetComponent<AntController>().Attack(target);
			}
		}
		else
		{
			myAnt.Attack(target);
		}
	}

	void AttackDummy (Dummy target)
	{
		if (teamMove)
		{
			for (int i = 0; i < teamList.Count; i++)
			{
				teamList[i].GetComponent<AntController>().AttackDummy(target);
			}
		}
		else
		{
			myAnt.AttackDummy(target);
		}
	}

	void AttackLandMine (LandMine target)
	{
		if (teamMove)
		{
			for (int i = 0; i < teamList.Count; i++)
			{
				teamList[i].GetComponent<AntController>().AttackLandMine(target);
			}
		}
		else
		{
			myAnt.AttackLandMine(target);
		}
	}

	void AttackBeetle (Beetle target)
	{
		if (teamMove)
		{
			for (int i = 0; i < teamList.Count; i++)
			{
				teamList[i].GetComponent<AntController>().AttackBeetle(target);
			}
		}
		else
		{
			myAnt.AttackBeetle(target);
		}
	}

	public void SetItemNums ()
	{
		for (int i = 0; i < itemButtons.Count; i++)
		{
			itemButtons[i].GetComponent<GUIButton>().SetNumbers();
		}
	}
	/// <summary>
	/// Clears every item selection and button highlight, refreshes the counts and removes the
	/// grey-outs set by MedicSelected and MechSelected.
	/// </summary>
	public void TurnOffHold ()
	{
		for (int i = 0; i < itemButtons.Count; i++)
		{
			itemButtons[i].GetComponent<GUIButton>().TurnOff();
			itemButtons[i].GetComponent<GUIButton>().SetNumbers();
		}
		MedicSelected(false);
		MechSelected(false);
		medSelected = false;
		mechSelected = false;
		magSeclected = false;
		mineSelected = false;
		dummySelected = false;
		kamaSelected = false;
		gasSelected = false;
		flameSelected = false;
		waterSelected = false;
		wireSelected = false;

	}

	public void TurnOffLock ()
	{
		if (unitLock)
		{
			lockButton.GetComponent<GUIButton>().TurnOff();
			unitLock = false;
		}
	}
	public void TurnOnLock ()
	{
		if (!unitLock)
		{
			lockButton.GetComponent<GUIButton>().TurnOn();
			unitLock = true;
		}
	}

	/// <summary>
	/// The slide fraction is elapsed time × speed ÷ distance, and Vector3.Lerp clamps it at 1. For
	/// example a 200-unit slide at speed 400 arrives in 0.5 s. RaiseStart and LowerStart time from
	/// startTime, which DoOrder also overwrites at each touch start.
	/// </summary>
	void DropPause ()
	{
		float distCovered = (Time.time - pauseStartTime) * pauseSpeed;
		float fracJourney = distCovered/Vector3.Distance( pauseStartLoc,pauseEndLoc );
		pauseMenu.transform.localPosition = Vector3.Lerp(pauseStartLoc, pauseEndLoc, fracJourney);
		
	}
	void RaisePause ()
	{
		float distCovered = (Time.time - pauseUpStartTime) * pauseSpeed;
		float fracJourney = distCovered/Vector3.Distance( pauseStartLoc,pauseEndLoc );
		pauseMenu.transform.localPosition = Vector3.Lerp(pauseEndLoc, pauseStartLoc, fracJourney);
		
	}
	void RaiseStart ()
	{
		float distCovered = (Time.time - startTime) * pauseSpeed;
		float fracJourney = distCovered/Vector3.Distance( startStartLoc, startEndLoc );
		startMenu.transform.localPosition = Vector3.Lerp(startStartLoc, startEndLoc, fracJourney);		
	}

	void LowerStart ()
	{
		float distCovered = (Time.time - startTime) * pauseSpeed;
		float fracJourney = distCovered/Vector3.Distance( startStartLoc, startEndLoc );
		startMenu.transform.localPosition = Vector3.Lerp(startEndLoc, startStartLoc, fracJourney);		
	}

	/// <summary>
	/// Only waits 7 s in three steps and changes no state.
	/// </summary>
	public IEnumerator Loading ()
	{
		yield return new WaitForSeconds(4);
		yield return new WaitForSeconds(1.5f);
		yield return new WaitForSeconds(1.5f);
	}

	/// <summary>
	/// Removes the shutters, slides the touch-to-start prompt away, fades the dimming out and
	/// unpauses the game.
	/// </summary>
	public IEnumerator StartGame ()
	{
		if (!GamePlay.isTutorialOn)
			yield return new WaitForEndOfFrame ();

		shutterTop.SetActive(false);
		shutterBottom.SetActive(false);
		
		if (!GamePlay.isTutorialOn)
		{
			StartCoroutine(SwitchMenu(touchToStart, null));	
		}
		gameStarted = true;
		StartCoroutine(FadeBlack(true));
		if (GamePlay.paused)
			gP.PauseGame(false, this);


		// On an online device, slot 2 becomes the mirror of the opponent. Its five ants are
		// registered as messageReceiver's enemy ants and marked remotely controlled, and its GUI
		// and world cameras are switched off. This needs five spawned ants.
		if (Multiplayer.realTimeMatch && teamNumber == 2)
		{
			for (int i = 0; i < 5; i++)
			{

				remoteController = true;
				messageReceiver.enemyAnts[i] = myAnts[i];
				messageReceiver.enemyPlayerController = this;
				messageReceiver.enemyControllers[i] = messageReceiver.enemyAnts[i].GetComponent<AntController>();
				messageReceiver.enemyAnts[i].GetComponent<AntController>().isRemotelyControlled = true;
			}
			guiCam.gameObject.GetComponent<GUILayer>().enabled = false;
			guiCam.enabled = false;
			camera.enabled = false;
		}
		// Recording is requested, and KamCording begins it 1.5 s later. The start blocker is
		// removed after 0.25 s, or at once in the tutorial.
		if (!GamePlay.isTutorialOn)
		{
			StartCoroutine(KamCording(true));
			yield return new WaitForSeconds(0.25f);
		}
		else
		{
			yield return new WaitForSeconds(0);
		}

		startBlocker.SetActive(false);
	}
	
	/// <summary>
	/// Runs only once gameStarted is set. Fading out lowers the current alpha by 0.05 per frame
	/// until it reaches 0 or less, for example 10 frames from 0.5, and then hides the overlay and
	/// the pause blocker. Fading in shows both and raises the alpha until it reaches 0.5.
	/// </summary>
	public IEnumerator FadeBlack (bool fadeOut)
	{
		if (gameStarted)
		{
			Color c = black.GetComponent<Renderer>().material.color;
			if (fadeOut)
			{
				while (c.a > 0)
				{
					yield return new WaitForEndOfFrame();
					c.a -= 0.05f;
					black.GetComponent<Renderer>().material.color = c;
				}
				black.SetActive(false);
				pauseBlocker.SetActive(false);
			}
			else
			{
				black.SetActive(true);
				pauseBlocker.SetActive(true);
				while (c.a < 0.5f)
				{
					yield return new WaitForEndOfFrame();
					c.a += 0.05f;
					black.GetComponent<Renderer>().material.color = c;
				}
			}
		}
	}

	/// <summary>
	/// Closing drives both panels to their closed heights. Then, each time the top panel arrives
	/// within 0.001 of its target, the panels open by the bounce amount and close again, and the
	/// amount is scaled after each opening. With the defaults (100, factor 0.5, 4 bounces) they
	/// open by 100, close, open by 50 and close. Opening waits 0.2 s first, and allUp moves the
	/// targets 0.12 further apart.
	/// </summary>
	IEnumerator Shudders(bool close, bool allUp)
	{
		allDone = false;
		float bounceAmmount = startingBounceDistance;
		Vector3 wantedTopPos = topShudder.transform.localPosition;
		Vector3 wantedBottomPos = bottomShudder.transform.localPosition;
		currentShudderBounce = 0;
		bounceOpen = true;
		if (close)
		{
			wantedTopPos[1] = topclosedY;
			wantedBottomPos[1] = bottomclosedY;
		}
		else
		{
			yield return new WaitForSeconds(0.2f);
			float topopenAmmount = topopenY;
			float bottomopenAmmount = bottomopenY;
			if (allUp)
			{
				topopenAmmount += 0.12f;
				bottomopenAmmount -= 0.12f;
				wantedTopPos[1] = topopenAmmount;
			}
			else
			{
				wantedTopPos[1] = topopenY;
			}
			wantedBottomPos[1] = bottomopenAmmount;
		}
		// && binds tighter than ||, so the bounce count is checked only when closing, and an
		// opening ends when both panels reach their targets.
		while (topShudder.transform.localPosition != wantedTopPos || bottomShudder.transform.localPosition != wantedBottomPos || currentShudderBounce != shudderBounces && close)
		{
			float distance = Vector3.Distance(topShudder.transform.localPosition, wantedTopPos);
			float moveSpeed = shudderSpeed;
			if (isBouncing)
			{
				moveSpeed = bounceShudderSpeed;
			}
			// The impact effect restarts at the first arrival, and the slower bounce speed applies
			// from then on.
			if (distance <= 0.001f && currentShudderBounce < shudderBounces && close)
			{
				if (currentShudderBounce == 0)
				{
					menuImpactEffect.Stop();
					menuImpactEffect.Play();
				}
			
				isBouncing = true;
				if (bounceOpen)
				{
					wantedBottomPos[1] = bottomclosedY - bounceAmmount;
					wantedTopPos[1] = topclosedY + bounceAmmount;
					bounceAmmount *= bounceFallOff;
				}
				else
				{
					wantedBottomPos[1] = bottomclosedY;
					wantedTopPos[1] = topclosedY;
				}
				bounceOpen = !bounceOpen;
				currentShudderBounce = currentShudderBounce + 1;
			}
			
			// Straight moves at moveSpeed units per second. Lerp and Slerp use deltaTime ×
			// moveSpeed as a fraction, which at 60 fps and 1200 is 20 and clamps to 1, so the
			// panel reaches its target in one step.
			switch (shudderMoveType)
			{
			case MoveType.Lerp:
				topShudder.transform.localPosition = Vector3.Lerp(topShudder.transform.localPosition, new Vector3(topShudder.transform.localPosition.x, wantedTopPos.y, topShudder.transform.localPosition.z), Time.deltaTime * moveSpeed);
				bottomShudder.transform.localPosition = Vector3.Lerp(bottomShudder.transform.localPosition, new Vector3(bottomShudder.transform.localPosition.x, wantedBottomPos.y, bottomShudder.transform.localPosition.z), Time.deltaTime * moveSpeed);
				break;
			case MoveType.Slerp:
				topShudder.transform.localPosition = Vector3.Slerp(topShudder.transform.localPosition, new Vector3(topShudder.transform.localPosition.x, wantedTopPos.y, topShudder.transform.localPosition.z), Time.deltaTime * moveSpeed);
				bottomShudder.transform.localPosition = Vector3.Slerp(bottomShudder.transform.localPosition, new Vector3(bottomShudder.transform.localPosition.x, wantedBottomPos.y, bottomShudder.transform.localPosition.z), Time.deltaTime * moveSpeed);
				break;
			case MoveType.Straight:
				topShudder.transform.localPosition = Vector3.MoveTowards(topShudder.transform.localPosition, new Vector3(topShudder.transform.localPosition.x, wantedTopPos.y, topShudder.transform.localPosition.z), Time.deltaTime * moveSpeed);
				bottomShudder.transform.localPosition = Vector3.MoveTowards(bottomShudder.transform.localPosition, new Vector3(bottomShudder.transform.localPosition.x, wantedBottomPos.y, bottomShudder.transform.localPosition.z), Time.deltaTime * moveSpeed);
				break;
			}
			yield return null;
		}
		shuddersDone = true;
		isBouncing = false;
		allDone = true;
		menuImpactEffect.Stop();
	}

	void OnGUI ()
	{
		// Debug builds of local single-player battles get Win and Lose buttons. These zero the
		// health of every enemy or own ant and run its death check, after marking the ant remotely
		// controlled and clearing its medic timer.
		if (!Multiplayer.realTimeMatch && Debug.isDebugBuild && !GamePlay.isTutorialOn && ConvertToES.GetInt("SinglePlayer") == 1)
		{
			if (GUI.Button(new Rect(50,50,50,50),"Win"))
			{
				foreach (GameObject g in enemyAnts)
				{
					g.GetComponent<AntController>().isRemotelyControlled = true;
					g.GetComponent<AntController>().medicTimer = 0;
					g.GetComponent<AntController>().health = 0;
					g.GetComponent<AntController>().DeadCheck();
					
				}
			}
			if (GUI.Button(new Rect(50,100,50,50),"Lose"))
			{
				foreach (GameObject g in myAnts)
				{
					g.GetComponent<AntController>().isRemotelyControlled = true;
					g.GetComponent<AntController>().medicTimer = 0;
					g.GetComponent<AntController>().health = 0;
					g.GetComponent<AntController>().DeadCheck();
					
				}
			}
		}
		// OnGUI runs once per GUI event, so the overlay alpha changes once per event rather than
		// once per frame. At one event per frame at 60 fps, each step is about 0.033 and a full
		// fade takes about 30 steps.
		if (fadeIn)
		{
			alphaFadeValueScreen -= Mathf.Clamp01(Time.deltaTime * 2.0f);
			GUI.color = new Color(0, 0, 0, alphaFadeValueScreen);
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), fText);
			if (alphaFadeValueScreen <= 0)
			{
				alphaFadeValueScreen = 0.0f;
				fadeIn = false;
			}
		}
		if (fadeOut)
		{
			alphaFadeValueScreen += Mathf.Clamp01(Time.deltaTime * 2.0f);
			GUI.color = new Color(0, 0, 0, alphaFadeValueScreen);
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), fText);
			if (alphaFadeValueScreen >= 1)
			{
				alphaFadeValueScreen = 1;
			}
		}
	}

	/// <summary>
	/// Only the first call has any effect. It darkens the screen with the OnGUI overlay and then
	/// runs EndOfGame.
	/// </summary>
	public void ActivateVictoryCam (Camera e, bool won)
	{
		if (ended)
			return;
		ended = true;
		fadeIn = false;
		fadeOut = true;

		StartCoroutine(EndOfGame(won, e));
	}

	/// <summary>
	/// Marks the game over, starts the result music and, after 0.1 s, swaps to the end camera while
	/// the overlay fades back in. It hides every surviving floating icon and water ripple, swaps
	/// the HUD for the wood bar and restores the GUI camera to full screen for slot 1.
	/// </summary>
	IEnumerator EndOfGame(bool w, Camera e)
	{
		gP.isGameOver = true;
		won = w;
		PickSong();
		yield return new WaitForSeconds(0.1f);
		e.enabled = true;
		camera.enabled = false;
		fadeOut = false;
		fadeIn = true;
		int i = 0;
		while (i < allFloatingIcons.Count)
		{
			if (allFloatingIcons[i] != null)
			{
				allFloatingIcons[i].SetActive(false);	
			}
			i ++;
		}
		GameObject[] allRippleGo = GameObject.FindGameObjectsWithTag("FxWaterRipple");
		foreach (GameObject go in allRippleGo)
		{
			go.SetActive(false);
		}
		theHud.SetActive(false);
		woodBar.SetActive(true);

		if (gP.splitScreen)
		{
			gP.players[1].guiCam.enabled = false;
		}

		if (teamNumber == 1)
		{
			UndoSplitScreen();
		}
		// After 3 s the end camera glides slowly and recording stops. Item stock is saved, and
		// this battle's kills are added to the saved total, which is submitted to the leaderboard,
		// with achievement progress of 0.02 per kill (10 kills add 0.2).
		yield return new WaitForSeconds(3);
		e.gameObject.GetComponent<SmoothMove>().speed = 0.005f;
		e.gameObject.GetComponent<SmoothMove>().MoveToo();
		Everyplay.StopRecording();

		SaveItemAmounts();
		ConvertToES.SetInt("NumberOfKills",ConvertToES.GetInt("NumberOfKills",0)+kills);
		GameCenterExample.instance.SubmitScoreToLeaderboard(GameCenterExample.instance.lb_TotalKills,ConvertToES.GetInt("NumberOfKills"));
		GameCenterExample.instance.SubmitAchivementAddition(GameCenterExample.instance.ach_500Kills,0.02f*kills);

		if (won)
		{
			// Winning on the named level removes the tutorial general while round 1 on easy has
			// not been saved above 0.
			if (Application.loadedLevelName.Equals("lvl16_BBQ") && ConvertToES.GetInt("Level_state_1_EASY") <= 0 && tutorialObj.isGeneralAvailable)
			{
				tutorialObj.TakeAwayGeneral();
			}
			SaveStats();
			Everyplay.SetMetadata("level_name", Application.loadedLevelName);
			Everyplay.SetMetadata("stars", ConvertToES.GetInt("Battle_Stars"));
			Everyplay.SetMetadata("coins", ConvertToES.GetInt("Battle_Coins"));
			Everyplay.SetMetadata("won", true);
			Everyplay.StopRecording();
			yield return new WaitForSeconds(5f);
			CloseShutters();
			yield return new WaitForSeconds(2);		
			Application.LoadLevel("NewMenu");
		}
		else
		{
			SaveLostStats();
			Everyplay.SetMetadata("level_name", Application.loadedLevelName);
			Everyplay.SetMetadata("won", false);
			yield return new WaitForSeconds(5);
			CloseShutters();
			yield return new WaitForSeconds(2);
			Application.LoadLevel("NewMenu");
		}
	}

	/// <summary>
	/// Picks the win or loss clip for this team's colour at half the music volume. PlaySound
	/// multiplies by the music volume again, so a music volume of 0.2 plays at 0.5 × 0.2 × 0.2 =
	/// 0.02.
	/// </summary>
	private void PickSong()
	{
		if (won)
		{
			if (teamColorString == "Blue")
			{
				PlaySound(blueWin, 0.5f * GamePlay.musicVolume);
			}
			else
			{
				PlaySound(redWin, 0.5f * GamePlay.musicVolume);
			}
		}
		else
		{
			if (teamColorString == "Red")
			{
				PlaySound(loseRed, 0.5f * GamePlay.musicVolume);
			}
			else
			{
				PlaySound(loseBlue, 0.5f * GamePlay.musicVolume);
			}
		}
	}
	/// <summary>
	/// With a null clip, only the volume changes.
	/// </summary>
	private void PlaySound(AudioClip clip, float volume)
	{
		audio.volume = volume * GamePlay.musicVolume;
		if (clip != null)
		{
			audio.clip = clip;
			audio.Play();
		}
	}

	/// <summary>
	/// ants and points are parallel lists, and points needs at least as many entries as ants. Each
	/// living ant is stopped, set to its victory state, warped to its point and turned toward (0,
	/// 0.5, 0).
	/// </summary>
	public void PositionAnts (List<GameObject> ants, List<GameObject> points)
	{
		for (int i = 0; i < ants.Count; i++)
		{
			if (ants[i].GetComponent<AntController>().health > 0)
			{
				ants[i].GetComponent<AntController>().navAgent.Stop();
				ants[i].GetComponent<AntController>().Victory();
				ants[i].GetComponent<AntController>().navAgent.Warp(points[i].transform.position);
				ants[i].GetComponent<AntController>().navAgent.Stop();
				ants[i].transform.LookAt(Vector3.zero + new Vector3(0,0.5f,0));
				
			}
		}
	}

	/// <summary>
	/// Stars: a win gives 1, more than 2 survivors give 2 and more than 4 give 3. Coins are pickups
	/// × the difficulty rate plus a star bonus. For example, 4 pickups on hard with 3 survivors
	/// give 4 × 75 + 10000 = 10300. Stars and coins are written only in single player.
	/// </summary>
	void SaveStats()
	{
		int numCoins = 0;
		int stars = 0;
		if (won)
		{
			stars = 1;
		}
		if (antsLeft > 2)
		{
			stars = 2;
		}
		if (antsLeft > 4)
		{
			stars = 3;
		}
		if (ConvertToES.GetInt("SinglePlayer") == 1)
			ConvertToES.SetInt("Battle_Stars",stars);
		if (GamePlay.difLevel == GamePlay.DLevel.easy)
			numCoins += (int)(coins * coinEasy);
		if (GamePlay.difLevel == GamePlay.DLevel.medium)
			numCoins += (int)(coins * coinMed);
		if (GamePlay.difLevel == GamePlay.DLevel.hard)
			numCoins += (int)(coins * coinHard);
		if (GamePlay.difLevel == GamePlay.DLevel.kama)
			numCoins += (int)(coins * coinKama);

		if (GamePlay.difLevel == GamePlay.DLevel.easy)
		{
			if (stars == 1)
				numCoins += 200;
			if (stars == 2)
				numCoins += 400;
			if (stars == 3)
				numCoins += 800;
		}
		if (GamePlay.difLevel == GamePlay.DLevel.medium)
		{
			if (stars == 1)
				numCoins += 1000;
			if (stars == 2)
				numCoins += 1500;
			if (stars == 3)
				numCoins += 2000;
		}
		if (GamePlay.difLevel == GamePlay.DLevel.hard)
		{
			if (stars == 1)
				numCoins += 5000;
			if (stars == 2)
				numCoins += 10000;
			if (stars == 3)
				numCoins += 15000;
		}
		if (GamePlay.difLevel == GamePlay.DLevel.kama)
		{
			if (stars == 1)
				numCoins += 20000;
			if (stars == 2)
				numCoins += 25000;
			if (stars == 3)
				numCoins += 30000;
		}
		if (ConvertToES.GetInt("SinglePlayer") == 1)
			ConvertToES.SetInt("Battle_Coins",numCoins);

		string dL = NewMenuController.Instance.difficulty;

		ConvertToES.SetInt("Battle_Round",NewMenuController.Instance.battleRound);
		if (ConvertToES.GetInt("SinglePlayer") == 1)
		{
			// A missing level state reads as -2. A better star count is stored, and for rounds
			// below 18 the next round is set to -1 only if its state still reads -2. Two-player
			// games instead store 2 under the "_2Players" key for rounds below 19.
			if(stars > ConvertToES.GetInt("Level_state_"+NewMenuController.Instance.battleRound+"_"+dL,-2))
			{
				ConvertToES.SetInt("Level_state_"+NewMenuController.Instance.battleRound+"_"+dL,stars);
				if(NewMenuController.Instance.battleRound < 18)
					if(ConvertToES.GetInt("Level_state_"+(NewMenuController.Instance.battleRound+1)+"_"+dL,-2)==-2)
					ConvertToES.SetInt("Level_state_"+(NewMenuController.Instance.battleRound+1)+"_"+dL,-1);
			}
		}
		else if (ConvertToES.GetInt("SinglePlayer") == 2)
		{
			if (NewMenuController.Instance.battleRound < 19)
			{
				ConvertToES.SetInt("Level_state_"+NewMenuController.Instance.battleRound+"_2Players",2);	
			}
		}
	}

	/// <summary>
	/// A loss stores 0 stars only when the saved state is below 0. For example a state of -1
	/// becomes 0, while an existing star count stays.
	/// </summary>
	void SaveLostStats()
	{
		int stars = 0;
		string dL = NewMenuController.Instance.difficulty;

		ConvertToES.SetInt("Battle_Round",NewMenuController.Instance.battleRound);
		if (ConvertToES.GetInt("SinglePlayer") == 1)
		{
			if(stars > ConvertToES.GetInt("Level_state_"+NewMenuController.Instance.battleRound+"_"+dL,-2))
			{
				ConvertToES.SetInt("Level_state_"+NewMenuController.Instance.battleRound+"_"+dL,stars);
			}
		}
	}

	/// <summary>
	/// Cancels any pending MoveLocal invoke, stamps the send time, appends ";" and the sync timer
	/// to the message, and resends it every 0.01 s until the peer's acknowledgement equals
	/// movePackNum or stopSending is set. Callers set stopSending before restarting this coroutine,
	/// and this first step clears the flag again before the loop checks it, because a started
	/// coroutine runs up to its first yield at once. A full message looks like "Attack:1;3;12;"
	/// followed by the timer.
	/// </summary>
	IEnumerator KeepSendingInfo ()
	{
		CancelInvoke("MoveLocal");
		stopSending = false;
		messageReceiver.startTime = Time.time;
		message += ";" + messageReceiver.syncTimer;
		while (true)
		{
			if (messageReceiver.remoteAckNum == movePackNum || stopSending)
				break;
			MessageReceiver.SendData(messageReceiver.players, message);
			yield return new WaitForSeconds(0.01f);
		}
		stopSending = false;
		StopCoroutine("KeepSendingInfo");
	}

	/// <summary>
	/// Replays the last sent order on this device from the prefix of message, using the stored
	/// position or enemy.
	/// </summary>
	void MoveLocal ()
	{
		if (message.Contains("AntMove"))
		{
			myAnt.Move(posToBeSent, true);
		}else if (message.Contains("TeamMove"))
		{
			TeamMove(posToBeSent, true);
		}else if (message.Contains("Attack"))
		{
			AttackAnt(enemyToBeSent);
		}
	}
}
