/*
 * Spawns both teams on the first frame of the match. Update calls each spawn routine once, guarded
 * by the two public flags, and stores the created objects in blueTeam and redTeam. Each side
 * places five copies of its p_Artillary or e_Artillary prefab at scene objects named Start_B1 to
 * Start_B5 or Start_R1 to Start_R5.
 */
using UnityEngine;

public class MatchScript : MonoBehaviour {
	
	
	public bool hasInstantiatedBlue = false;
	public bool hasInstantiatedRed = false;
	
	public AntData[] redTeam = new AntData[5];
	public AntData[] blueTeam = new AntData[5];
	public GameObject p_Artillary;
	public GameObject p_Launcher;
	public GameObject p_Assault;
	public GameObject p_CQC;
	public GameObject p_Grenadier;
	public GameObject p_Mechanic;
	public GameObject p_Scout;
	public GameObject p_Sniper;
	public GameObject p_Demolition;
	public GameObject p_Medic;
	public GameObject p_Pyro;
	public GameObject p_Shotgun;
	
	public GameObject e_Artillary;
	public GameObject e_Launcher;
	public GameObject e_Assault;
	public GameObject e_CQC;
	public GameObject e_Grenadier;
	public GameObject e_Mechanic;
	public GameObject e_Scout;
	public GameObject e_Sniper;
	public GameObject e_Demolition;
	public GameObject e_Medic;
	public GameObject e_Pyro;
	public GameObject e_Shotgun;
	
	[System.Serializable]
	public class AntData{
		public int hp;
		public int maxhp;
		public AntClass antClass;
		public GameObject obj;
	}
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Clearing a flag makes the next frame spawn that team again.
		if (hasInstantiatedBlue != true) {
			InstantiateUnits ();
			hasInstantiatedBlue = true;
		}
		if(hasInstantiatedRed != true) {
			InstatiateEnemies ();
			hasInstantiatedRed = true;
		}
		
	}
	
	void InstantiateUnits(){
		for(int i = 0; i < 5; i++){
			// blueTeam needs five non-null entries and each start marker must exist, because the
			// Find results are used without checks; memberNum gets the slot index, 0 to 4.
			blueTeam[i].obj = Instantiate(p_Artillary, GameObject.Find("Start_B" + (i + 1)).transform.position, GameObject.Find("Start_B" + (i + 1)).transform.rotation) as GameObject;
			blueTeam[i].obj.GetComponent<AntScript>().memberNum = i;
		}
	}
	
	void InstatiateEnemies(){
		for(int i = 0; i < 5; i++){
			redTeam[i].obj = Instantiate(e_Artillary, GameObject.Find("Start_R" + (i + 1)).transform.position, GameObject.Find("Start_R" + (i + 1)).transform.rotation) as GameObject;
			// Red units get the Enemy tag but no memberNum.
			redTeam[i].obj.tag = "Enemy";
		}
	}
	
	void GetUnit(int i){
	}
}
