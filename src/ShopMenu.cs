/*
 * Runs the shop screen. On enable it records the previous menu state and menu object, hides the
 * shop button and sets MenuState to "SHOP". The back button or a purchase closes the shutters,
 * hides the shop after a delay and turns the recorded menu back on. Purchases add fixed crystal
 * amounts to NewMenuController.Instance and refresh its display.
 */
using UnityEngine;

public class ShopMenu : MonoBehaviour {
public GameObject backButton;
public GameObject shopButton;
public string lastMenuState;
public GameObject mainMenu;
public GameObject ScrollPanel;
public GameObject currentButton;
public GameObject lastButton;
public GameObject difficultyMenu;
public GameObject teamMenu;
public GameObject lastMenu;
	void Start () {
	}
	void OnEnable(){
		shopButton.GetComponent<ClickedOnClick>().clicked = false;
		backButton.GetComponent<ClickedOnClick>().clicked = false;
		// The guard keeps lastMenuState from becoming "SHOP" if the shop is re-enabled while the
		// state still reads "SHOP", so back still knows where to return.
		if(NewMenuController.Instance.MenuState != "SHOP"){
			lastMenuState = NewMenuController.Instance.MenuState;
		}
		NewMenuController.Instance.MenuState = "SHOP";
		lastMenu = NewMenuController.Instance.currentMenu;
		shopButton.SetActive(false);
	}
	void SlamShutters(){
	NewMenuController.Instance.ShutterAssy.SetActive(true);
	Invoke("HideShop",1.0f);
	
	}
	void HideShop(){
	shopButton.SetActive(true);
	this.gameObject.SetActive(false);
	showLastMenu();
	}
	void showDiff(){
	difficultyMenu.SetActive(true);
	}
	void showTeam(){
	teamMenu.SetActive(true);
	}
	void showLastMenu(){
		// For "MAIN", the controller's current menu at return time is used instead of the one
		// recorded on enable. A null result falls back to mainMenu.
		if(lastMenuState == "MAIN"){
		lastMenu = NewMenuController.Instance.currentMenu;
		}
		if(lastMenu== null){
		lastMenu = mainMenu;
		}
		lastMenu.SetActive(true);
	}
	void Update () {
		if(currentButton != lastButton){
			lastButton = currentButton;
		}
		
		if(backButton.GetComponent<ClickedOnClick>().clicked){
			backButton.GetComponent<ClickedOnClick>().clicked = false;
			// Timeline: shutters close at 0.5 s, and SlamShutters schedules HideShop one second
			// after that, so HideShop also runs at 1.5 s. HideShop turns the recorded menu back
			// on. For the states listed below, MenuState is restored at once and showLastMenu runs
			// again at 2 s. Any other state, such as "MAIN", leaves MenuState at "SHOP".
			Invoke("SlamShutters",0.5f);
			Invoke("HideShop",1.5f);
			if(lastMenuState == "DIFFICULTY"){
			NewMenuController.Instance.MenuState = "DIFFICULTY";
			Invoke("showLastMenu",2f);
			}
			if(lastMenuState == "TEAM"){
			NewMenuController.Instance.MenuState = "TEAM";
			Invoke("showLastMenu",2f);
			}
			if(lastMenuState == "LEVELS"){
			NewMenuController.Instance.MenuState = "LEVELS";
			Invoke("showLastMenu",2f);
			}
			if(lastMenuState == "CHARACTER"){
			NewMenuController.Instance.MenuState = "CHARACTER";
			Invoke("showLastMenu",2f);
			}
			if(lastMenuState == "ITEMS"){
			NewMenuController.Instance.MenuState = "ITEMS";
			Invoke("showLastMenu",2f);
			}
			if(lastMenuState == "OPTIONS"){
			NewMenuController.Instance.MenuState = "OPTIONS";
			Invoke("showLastMenu",2f);
			}

		}
	}
	public void BuySmallPack(){
	// Packs add 100, 500, 900, 1900 or 6500 crystals; each then closes the shutters, and HideShop
	// runs one second later.
	NewMenuController.Instance.crystals += 100;
	NewMenuController.Instance.UpdateCrystals();	
	SlamShutters();
	}
	public void BuyMedPack(){
	NewMenuController.Instance.crystals += 500;
	NewMenuController.Instance.UpdateCrystals();	
	SlamShutters();
	}
	public void BuyLargePack(){
	NewMenuController.Instance.crystals += 900;
	NewMenuController.Instance.UpdateCrystals();	
	SlamShutters();
	}
	public void BuyJumboPack(){
	NewMenuController.Instance.crystals += 1900;
	NewMenuController.Instance.UpdateCrystals();	
	SlamShutters();
	}
	public void BuyTonPack(){
	NewMenuController.Instance.crystals += 6500;
	NewMenuController.Instance.UpdateCrystals();	
	SlamShutters();
	}
}
