/*
 * Sets up and supplies a computer-controlled team. Start runs a fixed sequence. It picks five ant
 * prefabs from stored unlock flags, level and difficulty, and reads stored results to set how many
 * support units and mines are available. It then spawns the ants at the team's spawn points and
 * links each to this controller, gathers mine, defence and way points, sorts the way points by
 * distance, places one standby medic and one mechanic, and sets the flag. Later, ants call
 * CallMedic and CallMech, which send the standby unit and spawn its replacement while counts last.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AIController : MonoBehaviour 
{
	public int playersLevel = 0;
	public int teamNumber = 2;
	public int teamColor = 1;//0 blue/ 1 red
	public string teamColorString = "Blue";
	
	/// <summary>
	/// Prefabs chosen by GetAnts, one per ant; SpawnAnts instantiates them in this order.
	/// </summary>
	public List<GameObject> antsToSpawn = new List<GameObject>();
	/// <summary>
	/// Live instances created by SpawnAnts, in spawn order.
	/// </summary>
	public List<GameObject> myAnts = new List<GameObject>();
	
	
	public List<Transform> landminePoints = new List<Transform>();
	public List<Transform> dummyPoints = new List<Transform>();
	/// <summary>
	/// Positions of every object tagged WayPoint; OrderWayPoints sorts them into the three lists
	/// below.
	/// </summary>
	public List<Vector3> wayPointList = new List<Vector3>();	
	public List<Vector3> startPoints = new List<Vector3>();
	public List<Vector3> midPoints = new List<Vector3>();
	public List<Vector3> endPoints = new List<Vector3>();	
	public GameObject targetFlag;
	public GameObject myFlag;
	//classes 
	public TeamSetUp tSU;
	public TouchCamera myCamera;
	/// <summary>
	/// Prefab tables indexed by ant type number; GetAnts reads them and Start clears them right
	/// after, so they must be filled before Start runs.
	/// </summary>
	public List<GameObject> allBlueAnts = new List<GameObject>(); 
	public List<GameObject> allRedAnts = new List<GameObject>(); 
	
	public GameObject medic;
	/// <summary>
	/// The standby medic already placed in the scene; CallMedic sends it and SpawnMedic replaces
	/// it.
	/// </summary>
	public GameObject nextMedic;
	/// <summary>
	/// Thresholds compared against the summed level results in SetItemAmounts; reaching one raises
	/// the matching count from 3 to 5.
	/// </summary>
	public int unlockMed = 5;
	public int unlockMech = 7;
	public int unlockLm = 10;
	public int unlockDm = 13;
	public int unlockKm = 15;
	public int unlockGm = 20;
	public int unlockFm = 25;
	public int unlockWm = 30;
	public int unlockBW = 35;
	public int unlockB = 40;
	public List<GameObject> allMedics = new List<GameObject>();
	
	public GameObject mech;
	public GameObject nextMech;
	public List<GameObject> allMechs = new List<GameObject>();
		
	public GameObject wire;
	
	public List<Coin> healthPickUps = new List<Coin>();//when killed
	public List<SpawnPoints> sPts = new List<SpawnPoints>();
	
	public Tutorial tutorialObj;

	public GamePlay gP;
	
	/// <summary>
	/// Remaining uses of each support unit or mine; SetItemAmounts may raise them to 5, and
	/// CallMedic and CallMech decrement theirs.
	/// </summary>
	public int numOfMed = 3;
	public int numOfMech = 3;
	public int numOfLm = 3;
	public int numOfDm = 3;
	public int numOfKm = 3;
	public int numOfGm = 3;
	public int numOfFm = 3;
	public int numOfWm = 3;
	public int numOfBW = 3;
	public int numOfB = 3;
	public bool canBomb = true;
	public int deadAnts = 0;
	/// <summary>
	/// Set once FirstWin has run so Update does not trigger it again.
	/// </summary>
	private bool onlyFirstTime = false;
	
	void Start()
	{
		gP = GameObject.Find("Game_Play").GetComponent<GamePlay>();
		
		// The Tutorial object is only looked up when the tutorial flag is on.
		if(GamePlay.isTutorialOn)
		{	tutorialObj = GameObject.Find("Tutorial").GetComponent<Tutorial> ();	}
		
		if(teamColor == 0)
		{
			teamColorString = "Blue";	
		}
		else if(teamColor == 1)
		{
			teamColorString = "Red";

		}
		// GetAnts must run before the clears below because it copies prefabs out of allBlueAnts
		// and allRedAnts by index; after this the tables are empty.
		GetAnts();
		allBlueAnts.Clear();
		allRedAnts.Clear();
		
		SetItemAmounts();//medic n co
		
		// Spawn points must be fetched before SpawnAnts and OrderWayPoints, which both read sPts.
		GetSpawnPoints();
		
		SpawnAnts();
		
		AddMinePoints();
		
		AddDummyPoints();
		
		AddAllWayPoints();
		
		OrderWayPoints();
		
		// Places the first standby support units, whose prefabs were chosen in GetAnts.
		SpawnMedic();
		
		SpawnMech();
		
		SetFlags();
	}
	
	void GetAnts()
	{
		// Pool of candidate type numbers; each qualifying type goes in twice, so random draws can
		// pick it at most twice.
		List<int> allowedAnts = new List<int>();
		List<int> levelDependantList = new List<int>();
		
		//add each ant accordind to level
		
		// Assault 1
		if(ConvertToES.GetInt("Assault_0_LK") == 0)
		{
			// A type joins the pool only when its stored flag reads 0.
			allowedAnts.Add(0);//add 2 to list
			allowedAnts.Add(0);
		}
		
		
		// Cqc 2 
		if(ConvertToES.GetInt("CQC_1_LK") == 0)	
		{
			allowedAnts.Add(1);//add 2 to list
			allowedAnts.Add(1);
		}
		
		//G
		if(ConvertToES.GetInt("Grenadier_2_LK") == 0)
		{
			allowedAnts.Add(2);//add 2 to list
			allowedAnts.Add(2);
		}
		
		//S
		if(ConvertToES.GetInt("Scout_3_LK") == 0)
		{
			allowedAnts.Add(3);//add 2 to list
			allowedAnts.Add(3);
		}
		
		//S
		if(ConvertToES.GetInt("Sniper_4_LK") == 0)
		{
			allowedAnts.Add(4);//add 2 to list
			allowedAnts.Add(4);
		}
		
		//Demolition 
		if(ConvertToES.GetInt("Demolition_5_LK") == 0)
		{
			allowedAnts.Add(5);//add 2 to list
			allowedAnts.Add(5);
		}
		
		//F
		if(ConvertToES.GetInt("Flamer_6_LK") == 0)
		{
			allowedAnts.Add(6);//add 2 to list
			allowedAnts.Add(6);
		}
		
		//T
		if(ConvertToES.GetInt("Trencher_8_LK") == 0)
		{
			allowedAnts.Add(8);//add 2 to list
			allowedAnts.Add(8);
		}
		
		//A
		if(ConvertToES.GetInt("Artillery_9_LK") == 0)
		{
			allowedAnts.Add(9);
			allowedAnts.Add(9);
		}
		
		//L
		if(ConvertToES.GetInt("Launcher_10_LK") == 0)
		{
			allowedAnts.Add(10);
			allowedAnts.Add(10);
		}	
		
		// Five ants in total; each forced entry below lowers the random count by one, so
		// levelDependantList ends with five entries.
		int numOfToSpawn = 5;
		
		// Example: on lvl16_BBQ as blue on hard, types 7 and 11 are forced in first and three are
		// drawn at random, giving 2 + 3 = 5.
		if((Application.loadedLevelName == "lvl16_BBQ"&& teamColor == 0) ||
			Application.loadedLevelName == "lvl17_Rose_Garden" && teamColor == 1)
		{
			if(GamePlay.difLevel == GamePlay.DLevel.easy)
			{
				levelDependantList.Add(7);
				numOfToSpawn--;
			}
			if(GamePlay.difLevel == GamePlay.DLevel.medium)
			{
				levelDependantList.Add(11);
				numOfToSpawn--;
			}
			if(GamePlay.difLevel == GamePlay.DLevel.hard)
			{
				levelDependantList.Add(7);
				levelDependantList.Add(11);
				numOfToSpawn-=2;	
			}
			if(GamePlay.difLevel == GamePlay.DLevel.kama)
			{
				levelDependantList.Add(7);
				levelDependantList.Add(7);
				levelDependantList.Add(11);
				numOfToSpawn-=3;	
			}
		}
		
     if((Application.loadedLevelName == "lvl19_redqueens_lair" && teamColor == 1)||
		     Application.loadedLevelName == "lvl18_Blue_Queens_Lair" && teamColor == 0)
		{	
			levelDependantList.Add(12);//meditron
			numOfToSpawn--;
		}
				
		
		
		//create the right number of ants
		for(int i = 0; i < numOfToSpawn;i++)
		{
			// When the pool runs dry, type 0 fills the remaining slots.
			if(allowedAnts.Count == 0)
			{
				levelDependantList.Add(0);//if all aaunlocked, spwn seccont level ant 
			}
			else
			{
				int randomAnt = Random.Range(0,allowedAnts.Count);//get new index
				
				levelDependantList.Add(allowedAnts[randomAnt]);//add item from list at that new given list
				
				// Removing the drawn entry stops that copy from being picked again.
				allowedAnts.RemoveAt(randomAnt);
			}
		}
		
		// Forced entries sit at the start of the list, so they become the first ants spawned.
		for(int i = 0; i < 5; i++)
		{
			if(teamColor == 0)
			{
				antsToSpawn.Add( allBlueAnts[levelDependantList[i]] );
				
				medic = allMedics[0];
				
				mech = allMechs[0];
			}
			if(teamColor == 1)
			{
				// Red picks depend on stored progress. While the first easy level state reads 0 or
				// less, or in tutorials, every red ant is type 0. While level 2 or 3 easy reads 0
				// or less, type 10 is swapped for type 2. Otherwise the drawn type is used.
				if(GamePlay.isTutorialOn || ConvertToES.GetInt("Level_state_1_EASY") <= 0)
				{
					antsToSpawn.Add( allRedAnts[0]);//spawn only assault in tutorials
				}
				else if(ConvertToES.GetInt("Level_state_2_EASY") <= 0 || ConvertToES.GetInt("Level_state_3_EASY") <= 0)
				{
					int spawnThisAnt = levelDependantList[i];
					
					if(spawnThisAnt == 10)
					{
						spawnThisAnt = 2;
					}		
					
					antsToSpawn.Add( allRedAnts[spawnThisAnt]);
				}
				
				else
				{	 antsToSpawn.Add( allRedAnts[levelDependantList[i]] );	}
					
				
				// Red uses the second medic and mechanic prefab, blue the first.
				medic = allMedics[1];
				
				mech = allMechs[1];
				
			}
		}
	}
	
	void SetItemAmounts()
	{
		
		// Sum of stored values for levels 0 to 18 across all four difficulty suffixes; each read
		// passes 0 as its second argument.
		int medNum = 0;
		
		for(int i = 0 ;i < 19; i++)
		{
			//medNum  increses, after every level completed
			medNum += ConvertToES.GetInt("Level_"+i.ToString()+"_EASY",0);
			medNum += ConvertToES.GetInt("Level_"+i.ToString()+"_NORM",0);
			medNum += ConvertToES.GetInt("Level_"+i.ToString()+"_HARD",0);
			medNum += ConvertToES.GetInt("Level_"+i.ToString()+"_KAMI",0);
		}
	
		
		// Example: a sum of 11 reaches unlockMed 5, unlockMech 7 and unlockLm 10, so those three
		// counts become 5 while the rest stay 3.
		if(medNum >= unlockMed)
		{	numOfMed = 5;																}
		
		if(medNum >= unlockMech)
		{	numOfMech = 5;																}
		
		if(medNum >= unlockLm)
		{   numOfLm = 5;																}
		
		if(medNum >= unlockDm)
		{	numOfDm = 5;																}
		
		// Kama difficulty grants the Km count whatever the sum.
		if(medNum >= unlockKm || GamePlay.difLevel == GamePlay.DLevel.kama)
		{	numOfKm = 5;																}
		
		if(medNum >= unlockGm)
		{	numOfGm = 5;																}
		
		if(medNum >= unlockFm)
		{	numOfFm= 5;																}
		
		if(medNum >= unlockWm)
		{	numOfWm = 5;															}
		
		if(medNum >= unlockBW)
		{	numOfBW = 5;															}
		
		if(medNum >= unlockB)
		{	numOfB = 5;																}
	}
	
	/// <summary>
	/// Coroutine that clears canBomb for 15 seconds; it must be started with StartCoroutine, and if
	/// started again while running, the earlier run sets canBomb back first.
	/// </summary>
	public IEnumerator BombDelay()
	{
		canBomb = false;
		yield return new WaitForSeconds(15.0f);
		canBomb = true;
	}
	
	void SetFlags()
	{
		tSU.SetFlag(teamColor);
	}
	
	void GetSpawnPoints()
	{
		sPts = tSU.spawnPoints;
	}
	
	void SpawnAnts()
	{
		// Suffix counter starting at 1, so instances are renamed name_1, name_2 and so on.
		int antNum = 1;
		
		string oldString = string.Empty;
		
		for(int i = 0; i < sPts.Count; i++)//for each spawn point
		{
			// Stops once every chosen prefab is placed, so extra spawn points stay empty; with
			// fewer spawn points than prefabs, the extra prefabs are never spawned.
			if (i == antsToSpawn.Count)//break at index of ant of index is higher than tossing
			{	break;			}
			// In tutorials every spawn point gets the first prefab.
			int spawnat = 0;
			if(GamePlay.isTutorialOn==false)
				spawnat = i;

			GameObject x = Instantiate(antsToSpawn[spawnat],sPts[i].transform.position, sPts[i].transform.rotation) as GameObject;//spawn
			
			myAnts.Add(x);
			
			x.GetComponent<AntController>().gP = this.gP;
			
			x.GetComponent<AntController>().team = this.teamNumber;
			
			x.GetComponent<AntController>().aiCont = true;
			
			x.GetComponent<AntController>().aiController = this;
			
			// These fields are set before AiStart so the AI has its controller and level when it
			// starts; antIndex below matches the spawn point index.
			x.GetComponent<AntAIController>().myAIC = this;
			
			x.GetComponent<AntAIController>().playersLevel = this.playersLevel;
			
			AntAIController ga = x.GetComponent<AntAIController>();
			
			ga.AiStart();
			//set ant index in controller 
			x.GetComponent<AntController>().antIndex = i;
			
			oldString = x.name;
			
			oldString +=  "_" + antNum;
			
			antNum++;
			
			x.name = oldString;
		}
	}
	
	public void CallMedic(AntController a)//
	{
		// Requests are refused once GamePlay reports this team's own flag as captured.
		if(!gP.MyFlagCapped(teamNumber, teamColor))
		{
			// Example: with numOfMed at 1, the standby medic is sent to the ant, the count drops
			// to 0 and SpawnMedic places no replacement; later calls fail this count check.
			if(numOfMed > 0 && nextMedic != null)
			{
				numOfMed--;
				
				nextMedic.GetComponent<MedicScript>().SetTarget(a);
				
				SpawnMedic();
			}	
		}
	}
	
	public void CallMech(AntController a)//
	{
		if(!gP.MyFlagCapped(teamNumber, teamColor))
		{
			if(numOfMech > 0 && nextMech != null)
			{
				numOfMech--;
				
				nextMech.GetComponent<MechScript>().SetTarget(a);
				
				SpawnMech();
			}	
		}
	}
	
	
	
	/// <summary>
	/// Places a standby medic at the support spawn, waiting at medicWait; the count only drops on
	/// dispatch, so this only needs a positive count.
	/// </summary>
	public void SpawnMedic()
	{
		if(numOfMed > 0)
		{
			nextMedic = Instantiate(medic,tSU.supportSpawn.transform.position,tSU.supportSpawn.transform.rotation) as GameObject;
			nextMedic.GetComponent<MedicScript>().standbyTarget = tSU.medicWait.transform.position;
			nextMedic.GetComponent<MedicScript>().team = teamNumber;
		}		
	}
	
	public void SpawnMech()
	{
		if(numOfMech > 0)
		{
			nextMech = Instantiate(mech,tSU.supportSpawn.transform.position,tSU.supportSpawn.transform.rotation) as GameObject;
			nextMech.GetComponent<MechScript>().standbyTarget = tSU.mechWait.transform.position;
			nextMech.GetComponent<MechScript>().team = teamNumber;
		}		
	}
	
	void Update()//
	{
		// Checked every frame; deadAnts must equal exactly 5, and onlyFirstTime limits FirstWin to
		// one run.
		if(ConvertToES.GetInt("Level_state_1_EASY") <= 0 && deadAnts == 5 && onlyFirstTime == false)
		{
			FirstWin();
		}
	}
		
	public void FirstWin()
	{
		onlyFirstTime = true;
		
		// Looked up here because Start only finds the Tutorial object when the tutorial flag is
		// on.
		tutorialObj = GameObject.Find("Tutorial").GetComponent<Tutorial>();
		
		tutorialObj.currentStepText = Tutorial.StepWiseText.kStep7;
		
		tutorialObj.BringGeneral();
	}
	
	void AddAllWayPoints()//
	{
		GameObject[] a = GameObject.FindGameObjectsWithTag("WayPoint");
		
		foreach(GameObject wp in a)	
		{
			wayPointList.Add(wp.transform.position);
		}
	}
	
	void OrderWayPoints()//
	{
		// midOfMap holds the full distance between the Team_1 and Team_2 objects; points are
		// ranked by their distance from the first spawn point.
		float midOfMap = Vector3.Distance(GameObject.Find("Team_1").transform.position,GameObject.Find("Team_2").transform.position);
		
		for(int i = 0; i < wayPointList.Count; i++)
		{
			// Example: with midOfMap 100, a point 20 away joins startPoints and midPoints, one 45
			// away joins midPoints only, and one 70 away joins endPoints; the start test is
			// separate, so start points are always mid points too.
			if(midOfMap * 0.3f > Vector3.Distance(sPts[0].transform.position,wayPointList[i]))
			{
				startPoints.Add(wayPointList[i]);
			}
			
			if(midOfMap * 0.6f > Vector3.Distance(sPts[0].transform.position,wayPointList[i]))
			{
				midPoints.Add(wayPointList[i]);
			}
			else
			{
				endPoints.Add(wayPointList[i]);
			}
		}
	}
	
	void AddMinePoints()//
	{
		// Team colour 0 takes the blue lists and any other value takes the red ones;
		// AddDummyPoints follows the same rule.
		if(teamColor == 0)
		{
			for(int i = 0; i < gP.blue_MinePoints.Count; i++)
			{
				landminePoints.Add(gP.blue_MinePoints[i]);
			}
		}
		else
		{
			for(int i = 0; i < gP.red_MinePoints.Count; i++)
			{
				landminePoints.Add(gP.red_MinePoints[i]);
			}
		}
		
	}
	
	void AddDummyPoints()//
	{
		if(teamColor == 0)
		{
			for(int i = 0; i < gP.blue_DefencePoints.Count; i++)
			{
				dummyPoints.Add(gP.blue_DefencePoints[i]);
			}
		}
		else
		{
			for(int i = 0; i < gP.red_DefencePoints.Count;i++)
			{
				dummyPoints.Add(gP.red_DefencePoints[i]);
			}
		}
		
	}
	
}
