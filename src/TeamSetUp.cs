/*
 * Records the team color and hides one flag by it; GetTeamColor returns -1 until SetFlag runs.
 */
using UnityEngine;
using System.Collections.Generic;

public class TeamSetUp : MonoBehaviour {

	public GameObject supportSpawn;
	public GameObject medicWait;
	public GameObject mechWait;
	public GameObject blueFlag;
	public GameObject redFlag;
	public List<SpawnPoints> spawnPoints = new List<SpawnPoints>();
	public int teamColor = -1;
	
	void Start(){
		
	}
	// Update is called once per frame
	void Update () {
	
	}
	
	public void SetFlag(int teamColor){

		this.teamColor = teamColor;
		
		// Color 0 hides redFlag and color 1 hides blueFlag; both are skipped while redFlag is
		// unassigned.
		if(redFlag != null){
			if(teamColor == 0){
				redFlag.SetActive(false);
			}
			
			if(teamColor == 1){
				blueFlag.SetActive(false);
			}
		}
	}
	
	public int GetTeamColor {
		get { return teamColor; }
	}
}
