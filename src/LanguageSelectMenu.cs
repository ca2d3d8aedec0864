/*
 * Drops a back panel and a flag panel into place with a bounce whenever this menu is shown, and
 * lights the indicator dot of whichever of three pages is centred in a scroll view. Each frame it
 * polls fourteen language buttons and a back button. Picking a language writes its name to
 * NewMenuController.Instance.language, and that or the back button schedules UnSlamMenu half a
 * second later. UnSlamMenu raises both panels, then after one second sets the menu state to
 * OPTIONS, deactivates this object and calls SlamOptions on the options menu. All panel motion
 * uses iTween in local coordinates, between y=0 and y=700.
 */
using UnityEngine;

public class LanguageSelectMenu : MonoBehaviour {
	public GameObject BackPanel;
	public GameObject FlagPanel;
	public GameObject DotPanel;

	public GameObject centerer;
	
	public GameObject currentButton;

	public GameObject lastButton;
	
	public GameObject BackButton;
	public GameObject OptionsMenu;


	/// <summary>
	/// buttons and dots are parallel arrays: dots[i] is shown only while buttons[i] is the centred
	/// object, and UpdateButtons reads exactly three entries of each.
	/// </summary>
	public GameObject[] buttons = new GameObject[3];
	public GameObject[] dots = new GameObject[3];
	/// <summary>
	/// The index of each entry fixes the language string Update writes for it, so entries 0 to 13
	/// must stay in the order Update expects.
	/// </summary>
	public GameObject[] langButtons = new GameObject[14];

	// Use this for initialization
	void Start () {
		UpdateButtons();
		// A zero-delay Invoke runs SlamMenu through Unity's invoke scheduler rather than inline in
		// Start.
		Invoke("SlamMenu", 0);
	}

	void OnEnable() {
		Invoke("SlamMenu", 0);
	}

	void SlamMenu() {
		// Both panels are snapped to y=700 before tweening to 0, so every drop starts from the
		// same height wherever UnSlamMenu last left them.
		Vector3 p = BackPanel.transform.localPosition;
		Vector3 p2 = FlagPanel.transform.localPosition;
		p.y = 700;
		p2.y = 700;
		BackPanel.transform.localPosition = p;
		FlagPanel.transform.localPosition = p2;
		// The dots stay hidden for the whole one-second drop, and DotsOn shows them again when the
		// tween's time has run out.
		DotPanel.SetActive (false);
		iTween.MoveTo (BackPanel, iTween.Hash("y", 0.0f, "time", 1.0f, "easetype", "easeOutBounce", "islocal", true));
		iTween.MoveTo (FlagPanel, iTween.Hash("y", 0.0f, "time", 1.0f, "easetype", "easeOutBounce", "islocal", true));
		Invoke ("DotsOn", 1);
	}
	
	void UnSlamMenu() {
		DotPanel.SetActive (false);
		iTween.MoveTo (BackPanel, iTween.Hash("y", 700.0f, "time", 0.5f, "easetype", "easeInQuad", "islocal", true));
		iTween.MoveTo (FlagPanel, iTween.Hash("y", 700.0f, "time", 0.5f, "easetype", "easeInQuad", "islocal", true));
		// HideMenu and Options both fire one second after the raise starts, which is after the 0.5
		// second raise tween has finished.
		Invoke ("HideMenu", 1);
		Invoke ("Options", 1);
	}

	void Options() {
		OptionsMenu.GetComponent<OptionsMenu> ().SlamOptions ();
	}

	void HideMenu() {
		NewMenuController.Instance.MenuState = "OPTIONS";
		gameObject.SetActive(false);
	}

	void DotsOn() {
		DotPanel.SetActive (true);
	}

	void UpdateButtons() {
		for (int i = 0; i < 3; i++) {
			if (currentButton == buttons[i]) {
				dots[i].SetActive(true);
			} else {
				dots[i].SetActive(false);
			}
		}
	}

	void SlamShutters () { 
		NewMenuController.Instance.ShutterAssy.SetActive(true);
	}

	// Update is called once per frame
	void Update () {
		// The centred child is read each frame, but UpdateButtons only runs when it differs from
		// the previous frame's value.
		currentButton = centerer.GetComponent<UICenterOnChild> ().centeredObject;
		if (currentButton != lastButton) {
			lastButton = currentButton;
			UpdateButtons();
		}

		// The back button only counts while the menu state is LANGUAGE, and its clicked flag is
		// cleared so one click schedules exactly one UnSlamMenu.
		if (BackButton.GetComponent<ClickedOnClick>().clicked && NewMenuController.Instance.MenuState == "LANGUAGE") {
			BackButton.GetComponent<ClickedOnClick>().clicked = false;
			Invoke("UnSlamMenu", 0.5f);
		}
		// Every language button follows the same pattern: consume the clicked flag, store the
		// language name, and schedule UnSlamMenu. If several flags are set in one frame, the
		// highest index is written last and wins.
		if (langButtons [0].GetComponent<ClickedOnClick> ().clicked) {
			langButtons [0].GetComponent<ClickedOnClick> ().clicked = false;
			NewMenuController.Instance.language = "BRAZILIAN";
			Invoke("UnSlamMenu", 0.5f);
		}
		
		if (langButtons [1].GetComponent<ClickedOnClick> ().clicked) {
			langButtons [1].GetComponent<ClickedOnClick> ().clicked = false;
			NewMenuController.Instance.language = "GERMAN";
			Invoke("UnSlamMenu", 0.5f);
		}
		
		if (langButtons  [2].GetComponent<ClickedOnClick> ().clicked) {
			langButtons [2].GetComponent<ClickedOnClick> ().clicked = false;
			NewMenuController.Instance.language = "ENGLISH";
			Invoke("UnSlamMenu", 0.5f);
		}
		
		if (langButtons [3].GetComponent<ClickedOnClick> ().clicked) {
			langButtons [3].GetComponent<ClickedOnClick> ().clicked = false;
			NewMenuController.Instance.language = "SPANISH";
			Invoke("UnSlamMenu", 0.5f);
		}
		
		if (langButtons [4].GetComponent<ClickedOnClick> ().clicked) {
			langButtons [4].GetComponent<ClickedOnClick> ().clicked = false;
			NewMenuController.Instance.language = "FRENCH";
			Invoke("UnSlamMenu", 0.5f);
		}
		
		if (langButtons [5].GetComponent<ClickedOnClick> ().clicked) {
			langButtons [5].GetComponent<ClickedOnClick> ().clicked = false;
			NewMenuController.Instance.language = "ITALIAN";
			Invoke("UnSlamMenu", 0.5f);
		}
		
		if (langButtons [6].GetComponent<ClickedOnClick> ().clicked) {
			langButtons [6].GetComponent<ClickedOnClick> ().clicked = false;
			NewMenuController.Instance.language = "JAPANESE";
			Invoke("UnSlamMenu", 0.5f);
		}
		
		if (langButtons [7].GetComponent<ClickedOnClick> ().clicked) {
			langButtons [7].GetComponent<ClickedOnClick> ().clicked = false;
			NewMenuController.Instance.language = "KOREAN";
			Invoke("UnSlamMenu", 0.5f);
		}
		
		if (langButtons [8].GetComponent<ClickedOnClick> ().clicked) {
			langButtons [8].GetComponent<ClickedOnClick> ().clicked = false;
			NewMenuController.Instance.language = "DUTCH";
			Invoke("UnSlamMenu", 0.5f);
		}
		
		if (langButtons [9].GetComponent<ClickedOnClick> ().clicked) {
			langButtons [9].GetComponent<ClickedOnClick> ().clicked = false;
			NewMenuController.Instance.language = "POLISH";
			Invoke("UnSlamMenu", 0.5f);
		}
		
		if (langButtons [10].GetComponent<ClickedOnClick> ().clicked) {
			langButtons [10].GetComponent<ClickedOnClick> ().clicked = false;
			NewMenuController.Instance.language = "RUSSIAN";
			Invoke("UnSlamMenu", 0.5f);
		}
		
		if (langButtons [11].GetComponent<ClickedOnClick> ().clicked) {
			langButtons [11].GetComponent<ClickedOnClick> ().clicked = false;
			NewMenuController.Instance.language = "THAI";
			Invoke("UnSlamMenu", 0.5f);
		}
		
		if (langButtons [12].GetComponent<ClickedOnClick> ().clicked) {
			langButtons [12].GetComponent<ClickedOnClick> ().clicked = false;
			NewMenuController.Instance.language = "SCHINESE";
			Invoke("UnSlamMenu", 0.5f);
		}
		
		// Index 13 is the last one checked, which matches the fourteen-element langButtons array.
		if (langButtons [13].GetComponent<ClickedOnClick> ().clicked) {
			langButtons [13].GetComponent<ClickedOnClick> ().clicked = false;
			NewMenuController.Instance.language = "TCHINESE";
			Invoke("UnSlamMenu", 0.5f);
		}
	}

}
