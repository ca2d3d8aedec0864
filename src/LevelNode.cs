/*
 * Displays one level marker on the level map and relays clicks on it to LevelMenu. LevelMenu
 * pushes starNum (-2 unset, -1 available, 0 to 3 result) and color into it. When refresh is set,
 * Update rebuilds the target visuals, and on every frame it applies the star rows and the
 * two-player overrides. In two-player mode (SinglePlayer == 2), starNum is reread from a per-round
 * key and all stars are hidden. The click handlers call into levelMenu, which Start resolves from
 * Controller, so they rely on Start having run.
 */
using UnityEngine;

public class LevelNode : MonoBehaviour {
	public GameObject Controller;
	public GameObject backButton;
	private LevelMenu levelMenu;
	public bool refresh;
	public int number;
	public bool isActive;
	public bool pinWon;
	public bool pinLost;
	public string color;
	public int round;
	public bool ant;
	public int starNum;

	public GameObject targetGroup;
	public GameObject blueTarget;
	public GameObject redTarget;

	public GameObject headGroup;
	public GameObject blueAnt;
	public GameObject redAnt;

	public GameObject starsGroup;
	public GameObject[] stars0 = new GameObject[3];
	public GameObject[] stars1 = new GameObject[3];

	public GameObject select;

	public GameObject pinGroup;
	public GameObject pinBlue;
	public GameObject pinRed;
	public GameObject pinShadow;
	public string pinColor;

	public bool canChose = true;

	// Use this for initialization
	void Start () {
		levelMenu = Controller.GetComponent<LevelMenu>();
	}
	
	void CheckTwoPlayerStatus () {
		if ( ConvertToES.GetInt("SinglePlayer") == 2 ) {
			// The key uses round rather than number, so round 3 reads "Level_state_3_2Players". A
			// value of -1 then sets the colour to blue and 0 sets it to red.
			starNum = ConvertToES.GetInt("Level_state_" + round + "_2Players", -2);

			if ( starNum == -2 ) {
				blueTarget.SetActive(false);
				redTarget.SetActive(false);
			} else {
				blueTarget.SetActive(false);
				redTarget.SetActive(false);
			}

			if ( starNum == -1 )
				color = "blue";

			if ( starNum == 0 )
				color = "red";
		}
	}
	
	void OnEnable() {
		if (GameObject.Find ("Left") != null) {
			// Only the object named exactly "LevelNode BAH" triggers MoveBack, and only when an
			// object named "Left" exists.
			if(name == "LevelNode BAH") {
				GameObject.Find ("Left").GetComponent<SmoothMove>().MoveBack ();
			}
		}

	}

	void OnDisable() {
		// Clearing select on disable means no highlight remains when the menu is shown again.
		select.SetActive (false);
	}

	public void ButtonOn() {
		select.SetActive (true);
	}

	public void ButtonOff() {
		select.SetActive (false);
	}

	public void AISelected() {
		levelMenu.selectedLevel = number;
		levelMenu.RefreshPolaroid ();
	}

	public void TargetClicked() {
		// Manual picks are ignored while LevelMenu is in AI-pick mode or while this node is not
		// choosable.
		if (!levelMenu.aiPick && canChose) {
			levelMenu.selectedLevel = number;
			levelMenu.RefreshPolaroid ();
			select.SetActive (true);
			NewMenuController.Instance.hand.SetActive(false);
		}
	}

	public void ButtonClicked() {
		// Unlike AIButtonClicked, this also pushes round to the controller and rewrites the
		// Battle_Round key before EndLevels.
		NewMenuController.Instance.battleRound = round;
		ConvertToES.DeleteKey ("Battle_Round");
		ConvertToES.SetInt ("Battle_Round", NewMenuController.Instance.battleRound);
		levelMenu.selectedLevel = number;
		levelMenu.EndLevels ();
	}

	public void AIButtonClicked() {
		levelMenu.selectedLevel = number;
		levelMenu.EndLevels ();
	}

	// Update is called once per frame
	void Update () {
		if (refresh) {
			refresh = false;
			CheckTwoPlayerStatus ();
			// The colour picks the target first, then the starNum checks override it; for example,
			// color "red" with starNum -1 ends with the blue target showing child 1.
			targetGroup.SetActive(true);
			starsGroup.transform.localScale = new Vector3(1,1,1);
			if (color == "blue") {
				blueTarget.SetActive (true);
				redTarget.SetActive (false);
			}
			if (color == "red") {
				blueTarget.SetActive (false);
				redTarget.SetActive (true);
			}
			if (starNum == -2) {
				select.SetActive(false);
				starsGroup.SetActive (false);
				blueTarget.SetActive(false);
				redTarget.SetActive(false);
				starsGroup.SetActive (false);
			}
			if ( starNum == -1 ) {
				starsGroup.SetActive (false);
				blueTarget.SetActive(true);
				redTarget.SetActive(false);
				blueTarget.transform.GetChild(0).gameObject.SetActive(false);
				blueTarget.transform.GetChild(1).gameObject.SetActive(true);
			}
			if (starNum == 0) {
				blueTarget.SetActive (false);
				redTarget.SetActive (true);
			}
		}
		// These checks sit outside the refresh block, so they run every frame and the stars follow
		// starNum without a refresh.
		if (starNum == 0) {
			starsGroup.SetActive(false);
		}
		if (starNum == 1) {
			blueTarget.SetActive(true);
			blueTarget.transform.GetChild(0).gameObject.SetActive(true);
			blueTarget.transform.GetChild(1).gameObject.SetActive(false);
			starsGroup.SetActive (true);
			// For results 1 to 3, stars0 is always full and stars1 shows its first starNum
			// entries; for example, starNum 2 turns on stars1[0] and stars1[1].
			stars0 [0].SetActive (true);
			stars0 [1].SetActive (true);
			stars0 [2].SetActive (true);
			stars1[0].SetActive(true);
			stars1[1].SetActive(false);
			stars1[2].SetActive(false);
		}
		if (starNum == 2) {
			blueTarget.SetActive(true);
			blueTarget.transform.GetChild(0).gameObject.SetActive(true);
			blueTarget.transform.GetChild(1).gameObject.SetActive(false);
			starsGroup.SetActive (true);
			stars0 [0].SetActive (true);
			stars0 [1].SetActive (true);
			stars0 [2].SetActive (true);
			stars1[0].SetActive(true);
			stars1[1].SetActive(true);
			stars1[2].SetActive(false);
		}
		if (starNum == 3) {
			blueTarget.SetActive(true);
			blueTarget.transform.GetChild(0).gameObject.SetActive(true);
			blueTarget.transform.GetChild(1).gameObject.SetActive(false);
			starsGroup.SetActive (true);
			stars0 [0].SetActive (true);
			stars0 [1].SetActive (true);
			stars0 [2].SetActive (true);
			stars1[0].SetActive(true);
			stars1[1].SetActive(true);
			stars1[2].SetActive(true);
		}
		
		// This runs last in the frame, so in two-player mode it overrides the star rows set above
		// and uses child 0 or child 1 to show whether the level has a result.
		if ( ConvertToES.GetInt("SinglePlayer") == 2 ) {
			if ( starNum == -1 ) {
				blueTarget.transform.GetChild(0).gameObject.SetActive(false);
				blueTarget.transform.GetChild(1).gameObject.SetActive(true);
			} else if ( starNum > -1 ) {
				blueTarget.transform.GetChild(0).gameObject.SetActive(true);
				blueTarget.transform.GetChild(1).gameObject.SetActive(false);
			}
			
			starsGroup.SetActive(false);
			stars0 [0].SetActive (false);
			stars0 [1].SetActive (false);
			stars0 [2].SetActive (false);
			stars1[0].SetActive(false);
			stars1[1].SetActive(false);
			stars1[2].SetActive(false);
		}
	}
}
