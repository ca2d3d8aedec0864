/*
 * Turns player input into orders for one selected ant of the player's team. A click below the top
 * screen band casts a ray into the scene. Ground tagged Orderable gets a move order with a marker,
 * and selection then advances. Clicking an ant selects it, and clicking an enemy makes it the
 * target. Keys 1 to 5 select team indices 0 to 4 directly.
 */
using UnityEngine;
using System.Collections;

public class OrderScript : MonoBehaviour {
	public AntTeam team;
	private int unitNum;
	public GameObject selectedUnit;
	// Use this for initialization
	IEnumerator Start () {
		team = AntTeam.BLUE;
		yield return new WaitForSeconds(1.0f);
		SelectUnit(0);
}
	
	// Update is called once per frame
	void Update () {
		// Whenever no unit is held, including during Start's one-second wait, unit 0 of the team
		// is selected on each frame.
		if (selectedUnit == null){
			SelectUnit(0);
		}
		if(Input.GetMouseButtonDown(0))
		{	
			// Screen y counts up from the bottom, so clicks in the top 11% are ignored; at a
			// height of 1000 pixels, a y of 890 or more does nothing.
			if(Input.mousePosition.y < Screen.height-Screen.height*0.11)
			{
				DoOrder();
			}
		}
		DoInput ();
	}
	void DoOrder(){
		
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		// The masked cast only checks that something on layer 8 lies within 200 units; the second,
		// unmasked cast refills hit with the nearest collider on any layer, and that collider's
		// tag decides the order.
		if (Physics.Raycast(ray, out hit, 200, (1 << 8))){
			if (Physics.Raycast(ray, out hit, 200)){
				if (hit.collider.gameObject.tag == "Orderable")
				{	
					selectedUnit.GetComponent<AntScript>().navAgent.destination = hit.point;


					selectedUnit.GetComponent<AntScript>().movMarker.SetActive(true);
					selectedUnit.GetComponent<AntScript>().movMarker.transform.position = hit.point+new Vector3(0,0.01f,0);
					// After a move the next unit is selected, wrapping 4 back to 0, so the cycle
					// assumes five units and relies on memberNum matching the team index.
					if(unitNum == 4){
						SelectUnit(0);
					}
					else{
						SelectUnit(unitNum+1);
					}
				}
				else if (hit.collider.gameObject.tag == "Ant")
				{	
					SelectUnit(hit.collider.gameObject.GetComponent<AntScript>().memberNum);
				}

				else if (hit.collider.gameObject.tag == "Enemy")
				{	
					selectedUnit.GetComponent<AntScript>().target = hit.collider.gameObject.transform;
				}
			}
		}	
	}

	void DoInput(){
		if(Input.GetKeyDown("1")){
			SelectUnit(0);
		}
		if(Input.GetKeyDown("2")){
			SelectUnit(1);
		}
		if(Input.GetKeyDown("3")){
			SelectUnit(2);
		}
		if(Input.GetKeyDown("4")){
			SelectUnit(3);
		}
		if(Input.GetKeyDown("5")){
			SelectUnit(4);
		}
		if(Input.GetKeyDown(KeyCode.A))
			GetComponent<MatchScript>().blueTeam[0].obj.GetComponent<AntScript>().target = GetComponent<MatchScript>().blueTeam[1].obj.transform;

	}
	public void SelectUnit(int i){

		// Clearing the old flag first keeps isSelected true on at most one unit.
		if(selectedUnit)
		selectedUnit.GetComponent<AntScript>().isSelected = false;
		if(team == AntTeam.RED){
			selectedUnit = GetComponent<MatchScript>().redTeam[i].obj;
			unitNum = selectedUnit.GetComponent<AntScript>().memberNum;
		}
		else{
			selectedUnit = GetComponent<MatchScript>().blueTeam[i].obj;
			unitNum = selectedUnit.GetComponent<AntScript>().memberNum;
		}

      selectedUnit.GetComponent<AntScript>().isSelected = true;
	}
}
