/*
 * Drives the level-selection screen for levels 1 to 18 at the current difficulty. On enable it
 * resets the back button, sets the menu state to LEVELS, copies each level's saved state from the
 * "Level_state_<n>_<difficulty>" keys into its LevelNode, and schedules the panel drop and a
 * refresh flag. Update consumes that flag to unlock levels and colour the nodes by team and last
 * result. LevelNode callbacks set selectedLevel and call RefreshPolaroid, which shows the matching
 * picture and records the level to load. EndLevels saves the choice and chains the raise, the
 * character menu and the hide.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelMenu : MonoBehaviour {

	public int round = 1;
	public bool refresh;

	public GameObject shutters;
	public GameObject diffPanel;
	public GameObject levelsPanel;
	public GameObject characterMenu;
	public GameObject backButton;
	public GameObject[] levelNodes = new GameObject[20];
	/// <summary>
	/// These per-level arrays have twenty slots and are indexed by level number; the loops use 1 to
	/// 18 or 0 to 18.
	/// </summary>
	public bool[] isActive = new bool[20];
	public bool[] isPinned = new bool[20];
	public string[] color = new string[20];
	public bool[] ant = new bool[20];
	public int[] stars = new int[20];
	public GameObject[] pictures = new GameObject[20];
	public GameObject[] names = new GameObject[20];
	/// <summary>
	/// nameStrings has only nineteen entries, so RefreshPolaroid needs selectedLevel between 0 and
	/// 18.
	/// </summary>
	public string[] nameStrings = new string[19];

	public int selectedLevel;
	public bool aiPick = false;
	public List<LevelNode> aiNodes = new List<LevelNode>();

	public int levelJustPlayed;

	public GameObject blueDialog;
	public GameObject redDialog;
	
	// Are You Sure? Text
	[Header("Sure Text")]
	public UILabel[] sureTexts;
	public GameObject areYouSure;
	
	
	/// <summary>
	/// Repeats the whole enable setup two seconds later, without the object being toggled.
	/// </summary>
	public void OnComeBack () {
		Invoke ("OnEnable", 2);
	}

	public void OnEnable() {
		foreach ( UILabel lbl in sureTexts ) {
			if ( Multiplayer.realTimeMatch )
				lbl.text = "This will disconnect current match.\nStill want to back out?";
			else
				lbl.text = "Brave soldiers never give up.\nStill want to back out?";
		}
		
		backButton.GetComponent<ClickedOnClick>().enabled = true;
		backButton.GetComponent<ClickedOnClick>().clicked = false;
		backButton.GetComponent<UIImageButton>().normalSprite = "eng_character_exit"; 
		backButton.GetComponent<UIImageButton>().hoverSprite = "eng_character_exit_highlight"; 
		backButton.GetComponent<UIImageButton>().pressedSprite = "eng_character_exit_highlight";	 
		backButton.GetComponent<UIImageButton>().target.spriteName = backButton.GetComponent<UIImageButton>().normalSprite; 
		backButton.GetComponent<UIImageButton>().target.MakePixelPerfect();
		NewMenuController.Instance.ShowShopButton(true);
		NewMenuController.Instance.MenuState = "LEVELS";
		NewMenuController.Instance.currentMenu = gameObject;
		round = NewMenuController.Instance.battleRound;
		string difficulty = NewMenuController.Instance.difficulty;

		// -2 is the "never saved" default. Seeding level 1 with -1 at a fresh difficulty makes
		// Update's refresh treat it as choosable.
		if (ConvertToES.GetInt("Level_state_1_" + difficulty, -2) == -2) {
			ConvertToES.SetInt("Level_state_1_" + difficulty, -1);
		}


		for (int i = 1; i <= 18; i++) {
			// starNum takes the raw saved state, where -2 is unset, -1 is available and 0 to 3 is
			// a result that LevelNode turns into target and star visuals.
			levelNodes[i].GetComponent<LevelNode>().starNum = ConvertToES.GetInt("Level_state_" + i + "_" + difficulty, -2);
			levelNodes[i].GetComponent<LevelNode>().refresh = true;
		}

		Invoke ("SlamMenu", 1);
		// Refresh runs through the invoke scheduler, and the flag it sets is handled by the next
		// Update.
		Invoke ("Refresh", 0);

		// The intro dialog, any win/lose dialog and the hint hand only appear in single-player
		// mode outside a real-time match. The hand shows if either the Tutorial key or the
		// LastLevelPlayed key is missing.
		if ( ConvertToES.GetInt("SinglePlayer") == 1 && !Multiplayer.realTimeMatch ) {
			Invoke("ShowDialog", 1f);
			if ( NewMenuController.Instance.results != string.Empty )
				ShowWinLoseDialog();
			
			if ( !ConvertToES.HasKey("Tutorial") || !ConvertToES.HasKey("LastLevelPlayed") )
				StartCoroutine(NewMenuController.Instance.ShowHand ());
		}
	}

	void Refresh() {
		refresh = true;
	}

	void SlamMenu() {
		iTween.MoveTo (levelsPanel, iTween.Hash("y", 0.0f, "time", 1.0f, "easetype", "easeOutBounce", "islocal", true));
	}

	void UnSlamMenu() {
		iTween.MoveTo (levelsPanel, iTween.Hash("y", 700.0f, "time", 0.5f, "easetype", "easeInQuad", "islocal", true));
	}

	public void ShowDialog () {
		GameObject dObj;
		// The team comes from PlayerPrefs with "blue" as the default, and any value other than
		// "blue" selects the red dialog.
		string myTeam = PlayerPrefs.GetString ("Player_Team", "blue");
		if (myTeam == "blue")
			dObj = blueDialog;
		else
			dObj = redDialog;
		
		if (dObj == null)
			return;
		
		dObj.SetActive(true);
	}
	
	/// <summary>
	/// Passes the colour of the winning side, so a blue player who WON gets "blue", a blue player
	/// who did not gets "red", and the red player gets the mirror of these.
	/// </summary>
	public void ShowWinLoseDialog () {
		string myTeam = PlayerPrefs.GetString ("Player_Team", "blue");
		if ( myTeam == "blue" ) {
			if ( NewMenuController.Instance.results == "WON" )
				DialogManager.Instance.ShowRandomWinDialog("blue");
			else 
				DialogManager.Instance.ShowRandomWinDialog("red");
		} else {
			if ( NewMenuController.Instance.results == "WON" )
				DialogManager.Instance.ShowRandomWinDialog("red");
			else 
				DialogManager.Instance.ShowRandomWinDialog("blue");
		}
	}

	public void ShowDialogInfo () {
		GameObject dObj;
		string myTeam = PlayerPrefs.GetString ("Player_Team", "blue");

		if (myTeam == "blue")
			dObj = blueDialog;
		else
			dObj = redDialog;

		if (dObj == null)
			return;

		// forceShow is set before SetActive(true), so it is already in place when the dialog
		// object becomes active.
		DialogController2 dCon = dObj.GetComponent<DialogController2> ();
		if (dCon)
			dCon.forceShow = true;

		dObj.SetActive(true);
	}

	/// <summary>
	/// Sequence: the raise starts at 0.25s and lasts 0.5s, the character menu opens at 1.5s, and
	/// this menu is hidden at 2s.
	/// </summary>
	public void EndLevels() {
		ConvertToES.SetInt("Battle_Level", selectedLevel);
		Invoke ("UnSlamMenu", 0.25f);
		Invoke ("ShowChar", 1.5f);
		Invoke ("HideMenu", 2f);
	}

	void SlamShutters () { 
		shutters.SetActive(true);
	}

	void HideMenu() {
		gameObject.SetActive(false);
	}

	void ShowChar() {
		characterMenu.SetActive (true);
		characterMenu.GetComponent<CharacterMenu> ().ReOpen ();
	}
	
	void ShowDiff() {
		backButton.GetComponent<ClickedOnClick>().clicked = false;
		diffPanel.SetActive (true);
	}

	public void RefreshPolaroid() {
		// Walks indices 0 to 18 and turns on only the node, picture and name at selectedLevel. A
		// negative selectedLevel turns all of them off.
		for (int i = 0; i < 19; i++) {
			if (i != selectedLevel) {
				pictures [i].SetActive (false);
				names [i].SetActive (false);
				levelNodes [i].GetComponent<LevelNode> ().ButtonOff ();
			} else {
				pictures [i].SetActive (true);
				names [i].SetActive (true);
				levelNodes [i].GetComponent<LevelNode> ().ButtonOn();
			}
		}

		// Negative selections store nothing. Otherwise the level name is stored and, in a
		// real-time match, sent as "levelToLoad:<name>".
		if ( selectedLevel >= 0 ) {
			NewMenuController.Instance.levelToLoad = nameStrings[selectedLevel];
			
			if ( Multiplayer.realTimeMatch )
				MessageReceiver.SendData("levelToLoad:" + NewMenuController.Instance.levelToLoad, true);
		}
	}

	void AIPick() {
		// The integer Random.Range excludes its upper bound, so this picks a valid index, but
		// aiNodes must be non-empty.
		int i = Random.Range (0, aiNodes.Count);
		selectedLevel = aiNodes[i].number;
		aiNodes [i].ButtonOn ();
		RefreshPolaroid ();
	}
	
	void AISelect() {

	}

	void BackToTitle() {
		NewMenuController.Instance.BackToTitle ();
	}

	public void Back() {
		// Disabling the click component makes OpenSure ignore further back clicks while the exit
		// sequence of raise, confirmation close, hide and title runs.
		backButton.GetComponent<ClickedOnClick>().enabled = false;
		NewMenuController.Instance.hand.SetActive(false);
		Invoke ("UnSlamMenu", 0.5f);
		Invoke ("CloseSure", 0.7f);
		Invoke ("HideMenu", 2f );
		Invoke ("BackToTitle", 2f);
	}
	
	public void CloseSure() {
		areYouSure.SetActive(false);
	}
	
	public void OpenSure() {
		if ( backButton.GetComponent<ClickedOnClick>().enabled )
			areYouSure.SetActive(true);
	}

	// Update is called once per frame
	void Update () {
		// A back click during LEVELS opens the confirmation instead of leaving directly, and the
		// flag is consumed so it opens only once.
		if (backButton.GetComponent<ClickedOnClick> ().clicked && NewMenuController.Instance.MenuState == "LEVELS") {
			backButton.GetComponent<ClickedOnClick> ().clicked = false;
			OpenSure();
		}
		if (refresh) {
			refresh = false;
			string difficulty = NewMenuController.Instance.difficulty;
			aiNodes.Clear ();
			for (int i = 1; i <= 18; i++) {
				// Only a saved state of exactly -1 unlocks a node here, and this step never locks
				// a node.
				if (ConvertToES.GetInt("Level_state_" + i + "_" + difficulty, -2) == -1 ) {
					levelNodes[i].GetComponent<LevelNode>().canChose = true;
					levelNodes[i].GetComponent<LevelNode>().isActive = true;
				}
				levelNodes[i].GetComponent<LevelNode>().number = i;
				// After a LOST result, nodes take the opposing team's colour, and a team that is
				// neither blue nor red leaves them unchanged. Otherwise they take the player's own
				// team colour.
				if (NewMenuController.Instance.results == "LOST") {
					if(NewMenuController.Instance.team == "blue") {
						color [i] =  "red";
						levelNodes[i].GetComponent<LevelNode>().color = "red";
					} else if( NewMenuController.Instance.team == "red") {
						color [i] =  "blue";
						levelNodes[i].GetComponent<LevelNode>().color = "blue";
					}
				} else {
					color [i] = NewMenuController.Instance.team;
					levelNodes[i].GetComponent<LevelNode>().color = NewMenuController.Instance.team;
				}
			}
		}
	}
}
