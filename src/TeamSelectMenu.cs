/*
 * Runs the team-selection screen. Each frame it reads which button UICenterOnChild has centered,
 * and when that changes it updates the page dots and arrows. It also checks the back, shop and two
 * team buttons each frame. Each of these closes the shutters, hides this menu and opens the next
 * one: difficulty for back, levels for a team pick, nothing for shop. Only back and shop are gated
 * by MenuState "TEAM".
 */
using UnityEngine;

public class TeamSelectMenu : MonoBehaviour {
public GameObject backButton;
public GameObject shopButton;
public GameObject centerer;
public GameObject currentButton;
public GameObject lastButton;
public GameObject questionButton;
public GameObject infoWindow;
public GameObject infoWindowClose;
public GameObject difficultyMenu;
public GameObject levelMenu;
public GameObject dialog;
public GameObject rightArrow;
public GameObject leftArrow;
public GameObject[] buttons = new GameObject[3];
public GameObject[] lodots = new GameObject[3];
public GameObject[] hidots = new GameObject[3];
public GameObject[] teamButtons = new GameObject[2];
private int curButton;
	void Start () {
	backButton.GetComponent<ClickedOnClick>().clicked = false;
	shopButton.GetComponent<ClickedOnClick>().clicked = false;
	
	// Sets the back button's sprite names and applies the normal one at once; MakePixelPerfect
	// resizes the sprite to its native size.
	backButton.GetComponent<UIImageButton>().normalSprite = "eng_character_back";
	backButton.GetComponent<UIImageButton>().hoverSprite = "eng_character_back_highlight";
	backButton.GetComponent<UIImageButton>().pressedSprite = "eng_character_back_highlight";
	backButton.GetComponent<UIImageButton>().target.spriteName = backButton.GetComponent<UIImageButton>().normalSprite;
	backButton.GetComponent<UIImageButton>().target.MakePixelPerfect();
		
	NewMenuController.Instance.MenuState = "TEAM";
	NewMenuController.Instance.currentMenu = this.gameObject;
	Invoke("ShowDialog",1.0f);
	}
	void OnEnable(){
		NewMenuController.Instance.ShowShopButton(true);
		backButton.GetComponent<ClickedOnClick>().clicked = false;
		shopButton.GetComponent<ClickedOnClick>().clicked = false;
		NewMenuController.Instance.MenuState = "TEAM";
		NewMenuController.Instance.currentMenu = this.gameObject;
		// The dialog shows one second after each enable; ShowDialog does nothing when dialog is
		// unassigned.
		Invoke("ShowDialog",1.0f);
	}
	/// <summary>
	/// The centered page gets its hidots entry and the others get lodots, and curButton records the
	/// centered index. If the centered object matches no button, curButton keeps its previous
	/// value.
	/// </summary>
	void UpdateButtons(){
		for(int i = 0;i<3;i++){
			if(currentButton == buttons[i]){
				hidots[i].SetActive(true);
				lodots[i].SetActive(false);
				curButton = i;
			}else{
				lodots[i].SetActive(true);
				hidots[i].SetActive(false);
			}
		}
		// Page 0 shows only the right arrow, and pages 1 and 2 show only the left arrow.
		if(curButton == 0){
		rightArrow.SetActive(true);
		leftArrow.SetActive(false);
		}else if(curButton == 2){
		rightArrow.SetActive(false);
		leftArrow.SetActive(true);
		}else if(curButton == 1){
		rightArrow.SetActive(false);
		leftArrow.SetActive(true);
		}
	}
	void SlamShutters(){
	NewMenuController.Instance.ShutterAssy.SetActive(true);
	}
	void HideTeam(){
	this.gameObject.SetActive(false);
	NewMenuController.Instance.SetTeams();
	}
	void ShowLevel(){
	levelMenu.SetActive(true);
	}
	void ShowDifficulty(){
	difficultyMenu.SetActive(true);
	}
	void ShowDialog(){
		if(dialog == null){
		return ;
		}
	   dialog.SetActive(true);
	}
	void Update () {
		currentButton  = centerer.GetComponent<UICenterOnChild>().centeredObject;
		
		if(currentButton != lastButton){
			lastButton = currentButton;
			UpdateButtons();
		}
		
		if(backButton.GetComponent<ClickedOnClick>().clicked && NewMenuController.Instance.MenuState == "TEAM"){
			backButton.GetComponent<ClickedOnClick>().clicked = false;
			// The shutters start at 0.25 s and, by ShutterAction's timing, stay shut until 1.35 s.
			// The menu is hidden behind them at 1.25 s, and difficulty opens at 2 s.
			Invoke("SlamShutters",0.25f);
			Invoke("HideTeam",1.25f);
			Invoke("ShowDifficulty",2.0f);
		}
		if(shopButton.GetComponent<ClickedOnClick>().clicked && NewMenuController.Instance.MenuState == "TEAM"){
			shopButton.GetComponent<ClickedOnClick>().clicked = false;
			Invoke("SlamShutters",0.25f);
			Invoke("HideTeam",1.25f);
		}
		// Team buttons ignore MenuState. The team is set and SetTeams runs right away, and
		// HideTeam calls SetTeams again at 1.25 s.
		if(teamButtons[0].GetComponent<ClickedOnClick>().clicked){
			teamButtons[0].GetComponent<ClickedOnClick>().clicked = false;
			NewMenuController.Instance.team = "blue";
			NewMenuController.Instance.SetTeams();
			Invoke("SlamShutters",0.5f);
			Invoke("HideTeam",1.25f);
			Invoke("ShowLevel",2.0f);
		}
		if(teamButtons[1].GetComponent<ClickedOnClick>().clicked){
			teamButtons[1].GetComponent<ClickedOnClick>().clicked = false;
			NewMenuController.Instance.team = "red";
			NewMenuController.Instance.SetTeams();
			Invoke("SlamShutters",0.5f);
			Invoke("HideTeam",1.25f);
			Invoke("ShowLevel",2.0f);
		}
		
	}
}
