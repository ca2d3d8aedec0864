/*
 * Runs one level-select button. The inspector enum picks a scene name, which is both the prefix
 * for saved star flags and the scene handed to the menu controller. On start the button hides its
 * marker, works out that name, finds the MenuController object and shows earned stars one after
 * another. Pressing it shows the marker, stores the name in MainMenuController.levelToLoad and
 * tells LevelSelect this button is now selected.
 */
using UnityEngine;
using System.Collections;

public class LevelSelectButtons : MonoBehaviour {
	public enum levels{
		picnic, sidewalk, muddyTracks, parkingLot, sandbox, shallowCreek, benchWarmers,  foodStands,  picnicTable,  brokenLog,  toolShed, waterPark,  bubbleFountain, islands, playGround, blueAntHill, redAntHill, blueQueen, redQueen
	}
	public levels level;
	public string levelName;
	public GameObject star1;
	public GameObject star2;
	public GameObject star3;
	public MainMenuController mc;
	public LevelSelect ls;
	public GameObject done;
	
	// Use this for initialization
	void Start () {
		// The marker starts hidden; LoadLevel turns it on and TurnOff hides it again.
		done.SetActive(false);
		levelName = GetLevelName();
		// If no MenuController object exists, mc keeps whatever the inspector set, and LoadLevel
		// relies on that value.
		if(GameObject.Find("MenuController") != null){
			mc = GameObject.Find("MenuController").GetComponent<MainMenuController>();
		}
		StartCoroutine(StarPop());
	}
	
	 /// <summary>
	 /// A star shows only when its key, such as lvl04_sandbox_star_2, holds 1; the 0.1 s waits
	 /// stagger the three pop-ins.
	 /// </summary>
	 IEnumerator StarPop(){
		if(ConvertToES.GetInt(levelName + "_star_1") == 1){
			star1.SetActive(true);
			star1.GetComponent<ScaleImage>().ScaleUp();
		}
		yield return new WaitForSeconds(.1f);
		if(ConvertToES.GetInt(levelName + "_star_2") == 1){
			star2.SetActive(true);
			star2.GetComponent<ScaleImage>().ScaleUp();
		}
		yield return new WaitForSeconds(.1f);
		if(ConvertToES.GetInt(levelName + "_star_3") == 1){
			star3.SetActive(true);
			star3.GetComponent<ScaleImage>().ScaleUp();
		}	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void TurnOff(){
		done.SetActive(false);
	}
	
	/// <summary>
	/// Only records the scene for MainMenuController.LoadGameLevel, which does the actual loading.
	/// </summary>
	public void LoadLevel(){
		done.SetActive(true);
		mc.levelToLoad = levelName;
		ls.SwitchLevelSelected(this);
	}
	
	/// <summary>
	/// Several enum values resolve to lvl01_picnic_rush, so those buttons share its star keys and
	/// scene; "empty" comes back only for a value outside the enum, such as a cast integer.
	/// </summary>
	string GetLevelName() {
			string n = string.Empty;
			switch(level) {
				case LevelSelectButtons.levels.picnic:
					n = "lvl01_picnic_rush";
					break;
				case LevelSelectButtons.levels.sidewalk:
					n = "lvl03_sidewalk";
					break;
				case LevelSelectButtons.levels.muddyTracks:
					n = "lvl02_muddy_tracks";
					break;
				case LevelSelectButtons.levels.parkingLot:
					n = "lvl01_picnic_rush";
					break;
				case LevelSelectButtons.levels.sandbox:
					n = "lvl04_sandbox";
					break;
				case LevelSelectButtons.levels.shallowCreek:
					n = "lvl05_shallowcreek";
					break;
				case LevelSelectButtons.levels.benchWarmers:
					n = "lvl14_baseball_dugout";
					break;
				case LevelSelectButtons.levels.foodStands:
					n = "lvl10_foodstand";
					break;
				case LevelSelectButtons.levels.picnicTable:
					n = "lvl06_picnictable";
					break;
				case LevelSelectButtons.levels.brokenLog:
					n = "lvl07_brokenlog";
					break;
				case LevelSelectButtons.levels.toolShed:
					n = "lvl09_toolshed";
					break;
				case LevelSelectButtons.levels.waterPark:
					n = "lvl01_picnic_rush";
					break;
				case LevelSelectButtons.levels.bubbleFountain:
					n = "lvl13_soapy_fountain";
					break;
				case LevelSelectButtons.levels.islands:
					n = "lvl01_picnic_rush";
					break;
				case LevelSelectButtons.levels.playGround:
					n = "lvl01_picnic_rush";
					break;
				case LevelSelectButtons.levels.blueAntHill:
					n = "lvl01_picnic_rush";
					break;
				case LevelSelectButtons.levels.redAntHill:
					n = "lvl01_picnic_rush";
					break;
				case LevelSelectButtons.levels.blueQueen:
					n = "lvl01_picnic_rush";
					break;
				case LevelSelectButtons.levels.redQueen:
					n = "lvl01_picnic_rush";
					break;
				default:
					n = "empty";
					break;
			}
			return n;
		}
}
