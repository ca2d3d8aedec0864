/*
 * Runs the main menu's player panel. It loads or seeds the saved level, XP, stars and coins, draws
 * those numbers as rows of digit sprites, and manages six purchasable items through one shared
 * routine. Start must call GetPlayerInfo first because every display routine reads the fields it
 * fills. Level-select buttons write levelToLoad, and LoadGameLevel saves the ant choices and team
 * before it opens that scene. Update slides the ls panel between xIn and xOut depending on
 * needBack, which BackButton sets after a delay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MainMenuController : MonoBehaviour {
	public enum DeviceTest{ipad, iphone5, iphone4}
	public DeviceTest testDevice;
	public string levelToLoad;
	public int xp;
	
	/// <summary>
	/// GetPlayerInfo replaces these starting values in Start, either from saved data or from
	/// first-run defaults.
	/// </summary>
	public int playerLevel = 13;
	public List<int> xpPerLevel = new List<int>();
	public int stars = 123;
	public int coins = 1050;
	public GameObject ls;
	
	public float xOut = -73;
	public float xIn = -10;
	
	public GameObject comma1;
	public GameObject comma2;
	
	
	/// <summary>
	/// Digit sprite rows keep the ones digit at index 0; each list needs at least as many entries
	/// as its largest number has digits.
	/// </summary>
	public List<UISprite> starNums = new List<UISprite>();
	public List<UISprite> levelNums = new List<UISprite>();
	public List<UISprite> coinNumbers = new List<UISprite>();
	
	
	public GameObject iPad_ls;
	public GameObject iPad_rs;
	public List<UISprite> iPad_coinNumbers = new List<UISprite>();
	public List<UISprite> iPad_levelNumbers = new List<UISprite>();
	public List<UISprite> iPad_starNumbers = new List<UISprite>();
	public GameObject iPad_comma1;
	public GameObject iPad_comma2;
	
	public GameObject iPhone4_ls;
	public GameObject iPhone4_rs;
	public List<UISprite> iPhone4_coinNumbers = new List<UISprite>();
	public List<UISprite> iPhone4_levelNumbers = new List<UISprite>();
	public List<UISprite> iPhone4_starNumbers = new List<UISprite>();
	public GameObject iPhone4_comma1;
	public GameObject iPhone4_comma2;
	
	public GameObject iPhone5_ls;
	public GameObject iPhone5_rs;
	public List<UISprite> iPhone5_coinNumbers = new List<UISprite>();
	public List<UISprite> iPhone5_levelNumbers = new List<UISprite>();
	public List<UISprite> iPhone5_starNumbers = new List<UISprite>();
	public GameObject iPhone5_comma1;
	public GameObject iPhone5_comma2;
	
	public List<int> ants = new List<int>();
	public string team = "blue";
	public bool needBack = false;
	
	/// <summary>
	/// Each item has an owned count starting at 1, a cap, a star count needed to unlock it, and a
	/// price list indexed by count minus one.
	/// </summary>
	public int medic = 1;
	public int medicMax = 5;
	public int medicUnlock = 5;
	public List<int> medicPrices = new List<int>();
	public List<UISprite> medicPriceNums = new List<UISprite>();
	public List<UISprite> medicUnlockNums = new List<UISprite>();
	public List<UISprite> medicTotalsNums = new List<UISprite>();
	public GameObject medicUnlockObj;
	public GameObject medicPriceObj;
	public GameObject medicTotalObj;
	public GameObject medicComma;
	
	public int dummy = 1;
	public int dummyMax = 5;
	public int dummyUnlock = 5;
	public List<int> dummyPrices = new List<int>();
	public List<UISprite> dummyPriceNums = new List<UISprite>();
	public List<UISprite> dummyUnlockNums = new List<UISprite>();
	public List<UISprite> dummyTotalsNums = new List<UISprite>();
	public GameObject dummyUnlockObj;
	public GameObject dummyPriceObj;
	public GameObject dummyTotalObj;
	public GameObject dummyComma;
	
	public int landMine = 1;
	public int landMineMax = 5;
	public int landMineUnlock = 5;
	public List<int> landMinePrices = new List<int>();
	public List<UISprite> landMinePriceNums = new List<UISprite>();
	public List<UISprite> landMineUnlockNums = new List<UISprite>();
	public List<UISprite> landMineTotalsNums = new List<UISprite>();
	public GameObject landMineUnlockObj;
	public GameObject landMinePriceObj;
	public GameObject landMineTotalObj;
	public GameObject landMineComma;
	
	public int mech = 1;
	public int mechMax = 5;
	public int mechUnlock = 5;
	public List<int> mechPrices = new List<int>();
	public List<UISprite> mechPriceNums = new List<UISprite>();
	public List<UISprite> mechUnlockNums = new List<UISprite>();
	public List<UISprite> mechTotalsNums = new List<UISprite>();
	public GameObject mechUnlockObj;
	public GameObject mechPriceObj;
	public GameObject mechTotalObj;
	public GameObject mechComma;
	
	public int mag = 1;
	public int magMax = 5;
	public int magUnlock = 5;
	public List<int> magPrices = new List<int>();
	public List<UISprite> magPriceNums = new List<UISprite>();
	public List<UISprite> magUnlockNums = new List<UISprite>();
	public List<UISprite> magTotalsNums = new List<UISprite>();
	public GameObject magUnlockObj;
	public GameObject magPriceObj;
	public GameObject magTotalObj;
	public GameObject magComma;
	
	public int kama = 1;
	public int kamaMax = 5;
	public int kamaUnlock = 5;
	public List<int> kamaPrices = new List<int>();
	public List<UISprite> kamaPriceNums = new List<UISprite>();
	public List<UISprite> kamaUnlockNums = new List<UISprite>();
	public List<UISprite> kamaTotalsNums = new List<UISprite>();
	public GameObject kamaUnlockObj;
	public GameObject kamaPriceObj;
	public GameObject kamaTotalObj;
	public GameObject kamaComma;
	
	// Use this for initialization
	void Start () {
		GetPlayerInfo();
		SetUpGUI();
		UpdateCoins();
		UpdateRank();
		UpdateStars();
		// Passing 0 only redraws each item button; nothing is bought.
		UpdateMedic(0);
		UpdateDummy(0);
		UpdateLandMine(0);
		UpdateMech(0);
		UpdateMag(0);
		UpdateKama(0);
	}

	/// <summary>
	/// Runs through StartCoroutine; the 1.25 s wait delays the slide that Update begins once
	/// needBack changes.
	/// </summary>
	public IEnumerator BackButton(bool b){
		yield return new WaitForSeconds(1.25f);
		needBack = b;
	}
	
	// Update is called once per frame
	void Update () {
		if(needBack){
		// Moves 2 units per second along the panel's own x axis until it reaches or passes the
		// target, then snaps exactly onto it.
		if(ls.transform.localPosition.x > xOut){
		ls.transform.Translate(new Vector3(-2f * Time.deltaTime, 0.0f, 0.0f));
		} else {
		ls.transform.localPosition = new Vector3(xOut, ls.transform.localPosition.y, ls.transform.localPosition.z);
		}
		} else {
		if(ls.transform.localPosition.x < xIn){
		ls.transform.Translate(new Vector3(2f * Time.deltaTime, 0.0f, 0.0f));
		} else {
		ls.transform.localPosition = new Vector3(xIn, ls.transform.localPosition.y, ls.transform.localPosition.z);
		}
		}
	}
	
	void GetPlayerInfo(){
		// A stored 0 marks a first run; the flag is then set to 13, and any nonzero value later
		// means saved values are read. A first run seeds level 1, 0 XP, 0 stars and 1000 coins,
		// then saves them.
		if(ConvertToES.GetInt("PlayerLoadedOnce") == 0){
			ConvertToES.SetInt("PlayerLoadedOnce", 13);
			playerLevel = 1;
			xp = 0;
			stars = 0;
			coins = 1000;

			ConvertToES.SetInt("Player_Level", playerLevel);
			ConvertToES.SetInt("Player_XP", xp);
			ConvertToES.SetInt("Player_Stars", stars);
			ConvertToES.SetInt("Player_Coins", coins);
		} else {
			playerLevel = ConvertToES.GetInt("Player_Level");
			xp = ConvertToES.GetInt("Player_XP");
			stars = ConvertToES.GetInt("Player_Stars");
			coins = ConvertToES.GetInt("Player_Coins");
		}
	}
	
	public void LoadGameLevel(){
		// Each ant entry is saved under its index (Ant_0, Ant_1 and so on) before the scene
		// changes; levelToLoad comes from LevelSelectButtons.LoadLevel.
		for(int i = 0; i < ants.Count; i++){
			ConvertToES.SetInt("Ant_" + i.ToString(), ants[i]);
		}
		PlayerPrefs.SetString("Player_Team", team);
		Application.LoadLevel(levelToLoad);
	}
	
	public void UpdateRank(){
		// Hides every digit sprite, then fills from the ones digit: a playerLevel of 13 puts
		// number_3 on levelNums[0] and number_1 on levelNums[1].
		string numStr = playerLevel.ToString();
		int num = numStr.Length;
		
		for(int i = 0; i < levelNums.Count; i++){
			levelNums[i].gameObject.SetActive(false);
		}
		for(int i = 0; i < num; i++) {
			levelNums[i].gameObject.SetActive(true);
			levelNums[i].spriteName = "number_" + numStr[numStr.Length - (i +1)].ToString();
			levelNums[i].MakePixelPerfect();
		}
	}
	
	public void UpdateStars(){
		string numStr = stars.ToString();
		int num = numStr.Length;
		
		for(int i = 0; i < starNums.Count; i++){
			starNums[i].gameObject.SetActive(false);
		}
		for(int i = 0; i < num; i++) {
			starNums[i].gameObject.SetActive(true);
			starNums[i].spriteName = "number_" + numStr[numStr.Length - (i +1)].ToString();
			starNums[i].MakePixelPerfect();
		}
	}
	
	/// <summary>
	/// Changes only the field and the display; this method stores nothing.
	/// </summary>
	public void AddCoins(int c){
		coins += c;
		UpdateCoins();
	}
	
	public void DoubleCoins(){
	}
	
	public void AddLevel(){
		playerLevel++;
		UpdateRank();
	}
	
	public void UpdateCoins(){
		
		string numStr = coins.ToString();
		int num = numStr.Length;
		for(int i = 0; i < coinNumbers.Count; i++){
			coinNumbers[i].gameObject.SetActive(false);
		}
		comma1.SetActive(false);
		comma2.SetActive(false);
		
		for(int i = 0; i < num; i++) {
			coinNumbers[i].gameObject.SetActive(true);
			coinNumbers[i].spriteName = "number_" + numStr[numStr.Length - (i +1)].ToString();
			coinNumbers[i].MakePixelPerfect();
		}
		// Commas follow the digit count: 1050 has four digits, so comma1 shows; seven or more
		// digits also show comma2.
		if(num > 3)
			comma1.SetActive(true);
		if(num > 6)
			comma2.SetActive(true);
		
	}
	
	
	/// <summary>
	/// Uses the same digit layout as the fixed displays, for any sprite row; the row needs at least
	/// as many sprites as num has digits.
	/// </summary>
	public void UpdateNumbers(List<UISprite> sList, int num){
		string numStr = num.ToString();
		int n = numStr.Length;
		for(int i = 0; i < sList.Count; i++){
			sList[i].gameObject.SetActive(false);
		}
		
		for(int i = 0; i < n; i++) {
			sList[i].gameObject.SetActive(true);
			sList[i].spriteName = "number_" + numStr[numStr.Length - (i +1)].ToString();
			sList[i].MakePixelPerfect();
		}
	}

	public void UpdateMedic(int num){
		UpdateItemButton(num, ref medic, medicMax, medicPriceObj, medicUnlockObj, medicTotalObj, medicTotalsNums, medicPrices, medicPriceNums, medicComma, medicUnlockNums, medicUnlock);
	}
	
	public void UpdateDummy(int num){
		UpdateItemButton(num, ref dummy, dummyMax, dummyPriceObj, dummyUnlockObj, dummyTotalObj, dummyTotalsNums, dummyPrices, dummyPriceNums, dummyComma, dummyUnlockNums, dummyUnlock);
	}
	
	public void UpdateLandMine(int num){
		UpdateItemButton(num, ref landMine, landMineMax, landMinePriceObj, landMineUnlockObj, landMineTotalObj, landMineTotalsNums, landMinePrices, landMinePriceNums, landMineComma, landMineUnlockNums, landMineUnlock);
	}
	
	public void UpdateMech(int num){
		UpdateItemButton(num, ref mech, mechMax, mechPriceObj, mechUnlockObj, mechTotalObj, mechTotalsNums, mechPrices, mechPriceNums, mechComma, mechUnlockNums, mechUnlock);
	}
	
	public void UpdateMag(int num){
		UpdateItemButton(num, ref mag, magMax, magPriceObj, magUnlockObj, magTotalObj, magTotalsNums, magPrices, magPriceNums, magComma, magUnlockNums, magUnlock);
	}
	
	public void UpdateKama(int num){
		UpdateItemButton(num, ref kama, kamaMax, kamaPriceObj, kamaUnlockObj, kamaTotalObj, kamaTotalsNums, kamaPrices, kamaPriceNums, kamaComma, kamaUnlockNums, kamaUnlock);
	}
	
	
	/// <summary>
	/// itemNum is a 1-based owned count and prices[itemNum-1] is the cost of the next step, so
	/// prices needs at least itemMax entries. When stars reach unlock and coins cover that cost, a
	/// nonzero num charges it, raises the count if the cap allows, and redraws price, total and
	/// comma; with too few coins nothing changes. Example: medic 1, prices 100 then 200, coins
	/// 1050; UpdateMedic(1) leaves 950 coins, medic 2 and a shown price of 200.
	/// </summary>
	public void UpdateItemButton(int num, ref int itemNum, int itemMax, GameObject priceObj, GameObject unlockObj, GameObject totalObj, List<UISprite> tNums, List<int> prices, List<UISprite> priceNums, GameObject comma, List<UISprite> uNums, int unlock) {
		if(stars >= unlock) {
			if(coins >= prices[itemNum-1]){
				if(num != 0){
					coins -= prices[itemNum-1];
					UpdateCoins();
				}
				priceObj.SetActive(true);
				unlockObj.SetActive(false);
				totalObj.SetActive(true);
				if(itemNum + num <= itemMax){
					itemNum += num;
				}
				// At the cap the price row hides; otherwise it shows the next step's cost.
				if(itemNum == itemMax){
					priceObj.SetActive(false);
				} else {
					
					UpdateNumbers(priceNums, prices[itemNum-1]);
				}
				UpdateNumbers(tNums, itemNum);
				// The comma tracks the price at the current count and shows once that price passes
				// 999.
				if(prices[itemNum-1] > 999){
					comma.SetActive(true);
				} else {
					comma.SetActive(false);
				}
			}
		} else {
			// When locked, hides price and total and shows the star count needed to unlock.
			priceObj.SetActive(false);
			unlockObj.SetActive(true);
			totalObj.SetActive(false);
			UpdateNumbers(uNums, unlock);
		}
	}
	
	/// <summary>
	/// Turns on the side panels of every device layout; testDevice is not read here.
	/// </summary>
	private void SetUpGUI(){
		iPad_ls.SetActive(true);
		iPad_rs.SetActive(true);
		
		iPhone5_ls.SetActive(true);
		iPhone5_rs.SetActive(true);
		
		iPhone4_ls.SetActive(true);
		iPhone4_rs.SetActive(true);
	}
}
