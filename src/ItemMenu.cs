/*
 * Runs the unit-picking screen. Start reads lock state and levels from NewMenuController.Instance
 * and per-item counts from ConvertToES, then calls RefreshMenu, which redraws the stat bars,
 * counters and buttons for the item at currentSelection. Update polls the ClickedOnClick flags
 * each frame to change the selection. AddNewUnit and the clearSlot methods fill and compact the
 * six-entry itemSlot roster. EndItemMenu writes that roster through FinishItems and SaveRoster,
 * then uses Invoke calls, which look methods up by name, to slide the panel out, close the
 * shutters and load the level.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Arrays sized 10 are indexed by item number 0 to 9. itemSlot holds six roster entries, each an
/// item index or -1 for an empty slot, packed from slot 0 with currentSlot counting the filled
/// ones.
/// </summary>
public class ItemMenu : MonoBehaviour {
	#region GUI objects
	public GameObject ItemPanel;
	public GameObject backButton;
	public GameObject shopButton;

	public GameObject Buttons;
	public GameObject Lights;

	public GameObject counterInvCurrent;
	public GameObject counterInvMax;
	
	/// <summary>
	/// These are the divisors that scale stats into slider values in RefreshMenu. For example,
	/// health 50 with maxHealth 200 gives 0.25.
	/// </summary>
	public float maxHealth;
	public float maxDamage;
	public float maxRange;
	/// <summary>
	/// The cooldown bars use |60 - cooldown| / maxCooldown. For example, cooldown 20 with
	/// maxCooldown 60 fills the bar to 40/60, about 0.67, so a shorter cooldown gives a longer bar.
	/// </summary>
	public float maxCooldown;

    /// <summary>
    /// RefreshMenu hides this while stepping over each unselected item. It shows it instead of the
    /// model when the selected model's name contains "FX_Char_Kam" and that item is locked.
    /// </summary>
    public GameObject kamiHack;

	/// <summary>
	/// This is the index of the shown item. Update sets it on a click, and LoadRoster sets it to
	/// each stored roster entry before calling AddNewUnit.
	/// </summary>
	public int currentSelection = 0;
	
	public GameObject roster;
	/// <summary>
	/// This is the count of filled roster slots and the next index AddNewUnit writes to. Each
	/// clearSlot call lowers it by one, and RefreshMenu clamps it back to 0 if it goes negative.
	/// </summary>
	public int currentSlot = 0;

	public GameObject addButton;
	public GameObject upButton;
	public GameObject finishButton;

	/// <summary>
	/// This is the number of unlocked items, capped at 6. RefreshMenu hides the add button once
	/// currentSlot reaches it.
	/// </summary>
	public int itemCount;
	
	public GameObject barGroup0;
	public GameObject barGroup1;
	public GameObject barGroup2;
	public GameObject barGroup3;
	
	public GameObject upBarGroup0;
	public GameObject upBarGroup1;
	public GameObject upBarGroup2;
	public GameObject upBarGroup3;
	
	public GameObject bar0; 
	public GameObject bar1; 
	public GameObject bar2; 
	public GameObject bar3;
	
	public GameObject bar0R; 
	public GameObject bar1R; 
	public GameObject bar2R; 
	public GameObject bar3R;
	
	public GameObject bar0_u; 
	public GameObject bar1_u; 
	public GameObject bar2_u; 
	public GameObject bar3_u;
	
	public GameObject bar0R_u; 
	public GameObject bar1R_u; 
	public GameObject bar2R_u; 
	public GameObject bar3R_u;
	
	public GameObject counter0; 
	public GameObject counter1; 
	public GameObject counter2; 
	public GameObject counter3;
	
	public GameObject counter0_u; 
	public GameObject counter1_u; 
	public GameObject counter2_u; 
	public GameObject counter3_u;

	public GameObject counterLevel; 
	public GameObject counterLevel_u; 
	
	public GameObject counterMax;
	public GameObject counterCurrent;
	
	public GameObject[] upgradeIcon;
	public GameObject[] upgradeNames;
	public GameObject medal;
	public GameObject level;
	
	/// <summary>
	/// While false, RefreshMenu hides the bar*R sliders that show next-level values. buttonUpUn
	/// sets it true for the upgrade path.
	/// </summary>
	public bool upgrading = false;
	public bool unlocking = false;
	public GameObject[] unlockIcon;
	public GameObject[] unlockNames;
	
	public GameObject upgradeConfirm;
	public GameObject upgradeCrystalsConfirm;
	public GameObject upgradeNoCrystals;
	public GameObject unlockConfirm;
	
	public GameObject upgradeConfirmCost;	
	public GameObject upgradeConfirmCrystalsCost;
	public GameObject upgradeNoCrystalsCost;
	
	public GameObject upgradeConfirmCoinIcon;
	public GameObject upgradeConfirmCrystalIcon;	
	public GameObject unlockConfirmCost;
	
	public GameObject shutters;
	public GameObject topBar;
	public GameObject topLeft;
	public GameObject topRight;
	public GameObject loadIn;
	public GameObject loadOut;

	public int cost;

	public GameObject characterMenu;
	public GameObject blackBack;
	public GameObject handOnUnit;
	public GameObject handOnAdd;
	public GameObject handOnFinish;

	public AudioSource cheer;
	
	public GameObject infoButton;
	public GameObject counterCurrentMaxGroup;

	public GameObject infoDialog;
	public GameObject blueMedicInfoDialogue;
	public GameObject redMedicInfoDialogue;
	
	public HideArrow[] guiObjs;

	#endregion
	
	//Array of values
	#region Values
	public float[]  itemHealth = new float[10];
	public float[]  itemHealthPercent = new float[10];
	public float[]  itemDamage = new float[10];
	public float[]  itemRange = new float[10];
	public float[]  itemCooldown = new float[10];
	public int[]  itemTotals = new int[10];
	public int[] itemAvaliable = new int[10];
	public int[]  itemAmount = new int[10];
	public int[]  itemLevel = new int[10];
	public int[]  itemUnlockLevel = new int[10];
	/// <summary>
	/// This is indexed by the item's current level minus 1, not by item, so every item at level L
	/// pays itemUpgradeCost[L-1] to reach L+1. itemUpgradeCostCrystals is indexed the same way.
	/// </summary>
	public int[]  itemUpgradeCost = new int[10];
	public int[]  itemUpgradeCostCrystals = new int[10];
	/// <summary>
	/// This is indexed by item number and charged in crystals by UnlockConfirm.
	/// </summary>
	public int[]  itemUnlockCost = new int[10];
	public int[]  itemLimit = new int[10];
	public bool[]  isItemLocked = new bool[10];
	public GameObject[] itemButtons = new GameObject[10];
	public GameObject[] itemModels = new GameObject[10];
	public GameObject[] blueModels = new GameObject[10];
	public GameObject[] redModels = new GameObject[10];

	[Header ("Label for multiplayer")] public UILabel waitingLabel;

	/// <summary>
	/// RefreshMenu also reads itemNames[10] as the entry shown when no item name is on, so this
	/// array needs eleven entries set in the Inspector.
	/// </summary>
	public GameObject[] itemNames = new GameObject[10];
	public int[] itemSlot = new int[6];
	public GameObject[] inventoryGizmo = new GameObject[6];
	public GameObject[]  blockers =  new GameObject[10];

	public GameObject blue_1; public GameObject blue_2; public GameObject blue_3; public GameObject blue_4;
	public GameObject red_1; public GameObject red_2; public GameObject red_3; public GameObject red_4;
	public GameObject[]  locks =  new GameObject[10];
	/// <summary>
	/// Start appends the objects it finds by tag without clearing these lists. Later Start runs
	/// re-show them from here, because FindGameObjectsWithTag returns only active objects.
	/// </summary>
	public List<GameObject> blueObjs = new List<GameObject>();
	public List<GameObject> redObjs = new List<GameObject>();
	#endregion 


	public void ResetItems(){
		Lights.SetActive(true);
		// Each call empties slot 0, shifts the rest left and lowers currentSlot. For example,
		// [3,5,7,-1,-1,-1] with currentSlot 3 becomes [5,7,...] then [7,...] then all -1. The
		// extra calls push currentSlot below 0, and the RefreshMenu inside each call clamps it
		// back to 0.
		clearSlot0();
		clearSlot0();
		clearSlot0();
		clearSlot0();
		clearSlot0();
		clearSlot0();
        // Every model entry must be assigned here. GotToMenu, by contrast, checks each entry for
        // null.
        for (int i = 0; i < 10; i++)
        {
            blueModels[i].SetActive(false);
            redModels[i].SetActive(false);
        }
		// Start reloads lock state, levels and counts from the controller and ConvertToES, and
		// redraws the menu.
		Start();

	}

	/// <summary>
	/// This hides both model sets now and reruns Start after 0.5 seconds. Invoke finds Start by its
	/// name string, so renaming Start would break this.
	/// </summary>
	public void GotToMenu () {
		Lights.SetActive(true);
		for (int i = 0; i < 10; i++) {
			if (blueModels[i] != null) {
				blueModels[i].SetActive(false);
			}
			if (redModels[i] != null) {
				redModels[i].SetActive(false);
			}
		}
		Invoke("Start",.5f);
	}

	/// <summary>
	/// Besides Unity's first-enable call, ResetItems, GotToMenu and RefreshMenu (when a model entry
	/// is null) also call this.
	/// </summary>
	void Start () {
		currentSelection = 0;

		var mc = NewMenuController.Instance;
		Lights.SetActive(true);
        // Counts must be loaded before StartItemMenu and RefreshMenu read itemAmount and
        // itemTotals. StartItemMenu only schedules the panel slide, 0.25 seconds later.
        GetItemCounts();
		StartItemMenu();
        
		itemCount = 0;

		// Any team value other than "blue" takes the red branch. itemModels is pointed at the
		// matching model set so that RefreshMenu shows the right team.
		if (mc.team == "blue")
		{
			GameObject[] redlist = GameObject.FindGameObjectsWithTag("GUI_RED");
			foreach (GameObject p in redlist)
			{
				redObjs.Add(p.gameObject);
				p.gameObject.SetActive(false);
			}
			if (blueObjs.Count > 0)
			{
				for (int i = 0; i < blueObjs.Count; i++)
				{
					blueObjs[i].SetActive( true );
				}
			}
		    for (int i = 0; i < 10; i++)
		    {
		        itemModels[i] = blueModels[i];
		    }

		}
		else
		{
			GameObject[] bluelist = GameObject.FindGameObjectsWithTag("GUI_BLUE");
			foreach (GameObject p in bluelist)
			{
				blueObjs.Add(p.gameObject);
				// Objects found here are moved into blueObjs, so a later blue Start can re-show
				// them.
				if (p.gameObject.tag != "GUI_LOCK")
				{
					p.gameObject.SetActive(false);
				}
			}
			if (redObjs.Count > 0)
			{
				for (int i = 0; i < redObjs.Count; i++)
				{
					redObjs[i].SetActive( true );
				}
			}
		    for (int i = 0; i < 10; i++)
		    {
		        itemModels[i] = redModels[i];
		    }
		}

		// This copies lock flags, levels and unlock thresholds from the controller for all ten
		// items.
		for (int i = 0; i < 10; i++)
		{
			GameObject[] barsGUI = new GameObject[4];
			if (mc.itemLocked[i])
			{
				isItemLocked[i] = true;
			}
			else
			{
				isItemLocked[i] = false;
			}
			itemLevel[i] = mc.itemLevel[i];
			itemUnlockLevel[i] = mc.itemUnlockLevel[i];
					
		}
		
		// This is the same lock, blocker and count pass as UpdateButtons, done inline before
		// UnlockWithStars.
		for (int i = 0; i < 10; i++){
			if (isItemLocked[i] == false){
				locks[i].SetActive(false);
				blockers[i].SetActive(false);
				itemCount++;
			}
			else {
				locks[i].SetActive(true);
				blockers[i].SetActive(true);
			}
		}

		// For example, 8 unlocked items give itemCount 6, the roster size.
		if (itemCount > 6){
			itemCount = 6;
		}
		// This runs after the lock flags are set, so items whose star requirement is met are
		// unlocked for free before the first full redraw.
		UnlockWithStars();
		RefreshMenu();
		// Load the roster
        if (ConvertToES.GetInt("SinglePlayer") == 1)
        {
            // The saved roster is restored only when both SinglePlayer and Load_Roster are stored
            // as 1.
            if (ConvertToES.GetInt("Load_Roster") == 1)
            {
                LoadRoster();
            }
        }


		if (ConvertToES.GetInt("DoTutorial") == 1){
			ShowMedicInfo();
			handOnUnit.SetActive(true);
			handOnAdd.SetActive(false);
			handOnFinish.SetActive(false);
		}
        // This adds whatever currentSelection holds at this point. That is 0, or the last item
        // LoadRoster restored; AddNewUnit skips it if it is already in the roster.
        if (NewMenuController.Instance.continueCampaign)
        {
            AddNewUnit();
        }
	}

	/// <summary>
	/// It shows one dialog for "blue" and one for "red". Any other team value shows neither.
	/// </summary>
	public void ShowMedicInfo(){
		if (NewMenuController.Instance.team == "blue"){
			blueMedicInfoDialogue.SetActive(true);
		}
		if (NewMenuController.Instance.team == "red"){
			redMedicInfoDialogue.SetActive(true);
		}

	}
	
	#region Get/Update Function
	/// <summary>
	/// itemAmount comes from "Item_&lt;i&gt;_Num". itemTotals comes from a key chosen by
	/// difficulty; for example, item 3 on "NORM" reads "Item_3_NUM_MED". An unmatched difficulty
	/// leaves itemTotals unchanged.
	/// </summary>
	public void GetItemCounts () {
		var mc = NewMenuController.Instance;
		for (int i = 0; i < 10; i++) {
			itemAmount[i] = ConvertToES.GetInt("Item_" + i.ToString()+"_Num");
			if (mc.difficulty == "EASY") {
				itemTotals[i] = ConvertToES.GetInt("Item_" + i.ToString()+"_NUM_EASY");
			}
			else if (mc.difficulty == "NORM") {
				itemTotals[i] = ConvertToES.GetInt("Item_" + i.ToString()+"_NUM_MED");
			}
			else if (mc.difficulty == "HARD") {
				itemTotals[i] = ConvertToES.GetInt("Item_" + i.ToString()+"_NUM_HARD");
			}
			else if (mc.difficulty == "KAMA") {
				itemTotals[i] = ConvertToES.GetInt("Item_" + i.ToString()+"_NUM_KAMA");
			}
		}
	}
	
	/// <summary>
	/// This recounts unlocked items from zero, so it must run after any change to isItemLocked, as
	/// UnlockConfirm and UnlockWithStars do.
	/// </summary>
	public void UpdateButtons(){
		itemCount = 0;

		for (int i = 0; i < 10; i++){
			if (isItemLocked[i] == false){
				locks[i].SetActive(false);
				blockers[i].SetActive(false);
				itemCount++;
			}
			else {
				locks[i].SetActive(true);
				blockers[i].SetActive(true);
			}
		}
		if (itemCount > 6){
			itemCount = 6;
		}
		RefreshMenu();
	}
	
	/// <summary>
	/// mc.itemData is indexed [item, stat, level-1], with stats 0 to 4 as health, health percent,
	/// damage, range and cooldown. Every mc.itemLevel entry must be at least 1 for the index to be
	/// valid. For example, level 3 reads column 2.
	/// </summary>
	public void RefreshStats(){
		var mc = NewMenuController.Instance;
		for (int i = 0; i < 10; i++){
			itemLevel[i] = mc.itemLevel[i];
			for (int j = 0; j < 5;j++){
				switch(j){ 
				case 0:
					itemHealth[i] = mc.itemData[i,j, itemLevel[i] - 1];
					break;
				case 1:
					itemHealthPercent[i] = mc.itemData[i,j, itemLevel[i] - 1];

					break;
				case 2:
					itemDamage[i] = mc.itemData[i,j, itemLevel[i] - 1];
					break;
				case 3:
					itemRange[i] = mc.itemData[i,j, itemLevel[i] - 1];
					break;
				case 4:
					itemCooldown[i] = mc.itemData[i,j, itemLevel[i] - 1];
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Only the name and icon at currentSelection stay on. The level counter shows the level the
	/// upgrade would reach, for example 4 for an item at level 3.
	/// </summary>
	private void SetUpgradeMenuInfo(){
		blackBack.SetActive(true);
		for ( int i = 0; i <  upgradeNames.Length; i++){
			upgradeNames[i].SetActive(false);
		}
		upgradeNames[currentSelection].SetActive(true);
		for ( int i = 0; i <  upgradeIcon.Length; i++){
			upgradeIcon[i].SetActive(false);
		}
		upgradeIcon[currentSelection].SetActive(true);
		counterLevel_u.GetComponent<NumberCounter>().targetNumber = itemLevel[currentSelection] + 1;
		if (NewMenuController.Instance.team == "blue")
		{
			blue_1.SetActive(true);
			blue_2.SetActive(true);
			blue_3.SetActive(true);
			blue_4.SetActive(true);
			red_1.SetActive(false);
			red_2.SetActive(false);
			red_3.SetActive(false);
			red_4.SetActive(false);
		}
		else
		{
			blue_1.SetActive(false);
			blue_2.SetActive(false);
			blue_3.SetActive(false);
			blue_4.SetActive(false);
			red_1.SetActive(true);
			red_2.SetActive(true);
			red_3.SetActive(true);
			red_4.SetActive(true);
		}
	}

	/// <summary>
	/// This repeats the name and icon setup for the unlock dialog; the level counter is set to the
	/// current level plus one.
	/// </summary>
	private void SetUnlockMenuInfo(){
		blackBack.SetActive(true);
		for ( int i = 0; i <  unlockNames.Length; i++){
			unlockNames[i].SetActive(false);
		}
		unlockNames[currentSelection].SetActive(true);
		for ( int i = 0; i <  unlockIcon.Length; i++){
			unlockIcon[i].SetActive(false);
		}
		unlockIcon[currentSelection].SetActive(true);
		counterLevel_u.GetComponent<NumberCounter>().targetNumber = itemLevel[currentSelection] + 1;
	}
	#endregion

	public void StartItemMenu(){
		Invoke("SlamMenu", .25f);
	}
	
	/// <summary>
	/// This re-enables EndItemMenu 1.5 seconds after each accepted call, so that calls inside that
	/// window are ignored.
	/// </summary>
	void EnableBackButtonAgain(){
		CharacterMenu.staticBackButtonEnabled = true;
	}
	
	/// <summary>
	/// The static flag acts as a short lock. FinishItems runs before any teamSelect change, so the
	/// first player's roster is saved under the unsuffixed keys. The panel slides out at once, and
	/// HideMenu follows after two seconds unless it is a real-time match.
	/// </summary>
	public void EndItemMenu(){
		
		if (CharacterMenu.staticBackButtonEnabled == false) {
			return;
		}
		else{
			CharacterMenu.staticBackButtonEnabled = false;
			Invoke("EnableBackButtonAgain", 1.5f);
		}

		// After one second, this moves the object named "Left" back through SmoothMove, if such an
		// object exists.
		Invoke("TwoPlayersBackButtonFix", 1f);
		
		blackBack.SetActive(false);
		var mc = NewMenuController.Instance;
		Invoke("UnslamMenu",0);
		if (!Multiplayer.realTimeMatch)
		{
			Invoke("HideMenu", 2f);
		}
		FinishItems();
		// In two-player mode, the first finish flips the team, sets teamSelect to 2 and reopens
		// the character menu for the second player. The second finish flips the team again and
		// then loads: shutters at 1 second, loading swap at 1.5 seconds, LoadGame at 5 seconds.
		if (ConvertToES.GetInt("SinglePlayer") == 2) {
			if (mc.teamSelect == 1){
				mc.teamSelect = 2;
				mc.leftSide.GetComponent<SmoothMove>().MoveToo ();
				if (mc.team == "blue") {
					mc.team = "red";
				}
				else if (mc.team == "red") {
					mc.team = "blue";
				}

				characterMenu.SetActive(true);
				characterMenu.GetComponent<CharacterMenu>().GoToStart();
			}
			else {				
				if (mc.team == "blue") {
					mc.team = "red";
				}
				else if (mc.team == "red") {
					mc.team = "blue";
				}

				Invoke("SlamShutters", 1f);
				Invoke("SwapLoading", 1.5f);
				Invoke("LoadGame", 5f);
			}
		}
		else 
		{
			if (!Multiplayer.realTimeMatch)
			{
				Invoke("SlamShutters", 1f);
				Invoke("SwapLoading", 1.5f);
				Invoke("SlamShutters", 4f);
				Invoke("LoadGame", 5f);
			}else{
				Invoke("SlamShutters", 1f);
				Invoke("SwapLoading", 1.5f);
				StartCoroutine(WaitingForOtherPlayer());
			}
		}

		if (ConvertToES.GetInt("DoTutorial") == 1){
			handOnUnit.SetActive(false);
			handOnAdd.SetActive(false);
			handOnFinish.SetActive(false);
		}
	}

	void TwoPlayersBackButtonFix(){
		if(GameObject.Find("Left")!=null)
		GameObject.Find("Left").GetComponent<SmoothMove>().MoveBack();
	}

	public void LoadGame(){
		NewMenuController.Instance.LoadGameLevel();
	}
	
	/// <summary>
	/// This sends the chosen team, then waits one frame at a time until MessageReceiver reports
	/// isSelectionDone. After another 1.1 seconds it closes the shutters, and HideMenu (1.1 seconds
	/// later) calls LoadGame because the match is real-time.
	/// </summary>
	IEnumerator WaitingForOtherPlayer()
	{
		MessageReceiver.SendData("Selected:" + NewMenuController.Instance.team, true);
		while (!MessageReceiver.msSingleton.isSelectionDone) 
		{
			yield return null;
		}
		
		yield return new WaitForSeconds(1.1f);
		waitingLabel.gameObject.SetActive(false);
		Invoke("SlamShutters", 0f);
		Invoke("HideMenu",1.1f);
		StopCoroutine(WaitingForOtherPlayer());
	}

	public void SlamShutters () {
		shutters.SetActive(true);
		topBar.SetActive(false);
		topLeft.SetActive(false);
		topRight.SetActive(false);
	}
	
	/// <summary>
	/// In a real-time match this starts the level load before deactivating this menu and the dark
	/// backdrop.
	/// </summary>
	void HideMenu() {
		if (Multiplayer.realTimeMatch)
		{
			LoadGame();
		}
		gameObject.SetActive(false);
		blackBack.SetActive(false);
	}
	
	/// <summary>
	/// This tweens the panel down to local y 0 over one second. It also sets MenuState to "ITEMS",
	/// which Update requires before it acts on the back and shop buttons.
	/// </summary>
	void SlamMenu () {
		iTween.MoveTo (ItemPanel, iTween.Hash ("y", 0f, "time", 1f, "easetype", "easeOutBounce", "islocal", true));
		NewMenuController.Instance.MenuState = "ITEMS";
		NewMenuController.Instance.currentMenu = gameObject;
	}

	/// <summary>
	/// This tweens the panel up to local y 700 over half a second; HideMenu deactivates it later.
	/// </summary>
	void UnslamMenu() {
		iTween.MoveTo (ItemPanel, iTween.Hash ("y", 700f, "time", .5f, "easetype", "easeInQuad", "islocal", true));
	}

	/// <summary>
	/// The waiting label is shown only in real-time matches, where loading waits on the other
	/// player.
	/// </summary>
	public void SwapLoading () {
		if (Multiplayer.realTimeMatch)
		{
			waitingLabel.gameObject.SetActive(true);
		}
		loadIn.SetActive(false);
		loadOut.SetActive(true);

	}
	
	#region Shop Functions
	private void OnShopClicked() {
		if (NewMenuController.Instance.isJailbroken == true) {
			return;
		}
		UpgradeCancel();
	}
	
	/// <summary>
	/// This closes the three upgrade dialogs but not unlockConfirm, which UnlockCancel closes.
	/// </summary>
	public void UpgradeCancel() {
		upgrading = false;
		upgradeConfirm.SetActive(false);
		upgradeCrystalsConfirm.SetActive(false);
		upgradeNoCrystals.SetActive(false);

		blackBack.SetActive(false);

	}
	
	public void EarnMore() {
		UpgradeCancel();
	}
	
	/// <summary>
	/// Coins are preferred when both balances cover the price, matching buttonUpUn, which offers
	/// the coin dialog first. For example, at level 2 with itemUpgradeCost[1] = 500 and 300 coins,
	/// the crystal price itemUpgradeCostCrystals[1] is charged instead.
	/// </summary>
	public void UpgradeConfirm() {
		var mc = NewMenuController.Instance;
		upgrading = false;
		upgradeConfirm.SetActive(false);
		blackBack.SetActive(false);
		// Neither price covered: the item stays at its level.
		if (itemUpgradeCost[itemLevel[currentSelection] - 1] > mc.coins && itemUpgradeCostCrystals[itemLevel[currentSelection] - 1] > mc.crystals){
			return;
		}

		// The level is raised before payment, so the level-2 indices below point at the price of
		// the level just left. For example, going 3 to 4 charges entry 2.
		itemLevel[currentSelection] += 1;
		mc.UpgradeItemLevels(currentSelection);
		if (itemUpgradeCost[itemLevel[currentSelection] - 2] <= mc.coins){
			mc.coins -= itemUpgradeCost[itemLevel[currentSelection] - 2];
			mc.UpdateCoins();
		}
		else if (itemUpgradeCostCrystals[itemLevel[currentSelection] -2] <= mc.crystals){
			mc.crystals -= itemUpgradeCostCrystals[itemLevel[currentSelection] - 2];
			mc.UpdateCrystals();
		}
		cheer.Play();
		RefreshMenu();
	}
	
	/// <summary>
	/// This charges the crystal price of the level just left, which is index level-2 after the
	/// increment, and does not touch coins.
	/// </summary>
	public void UpgradeCrystalsConfirm() {
		var mc = NewMenuController.Instance;
		upgrading = false;
		upgradeCrystalsConfirm.SetActive(false);
		blackBack.SetActive(false);
		
		itemLevel[currentSelection] += 1;
		mc.UpgradeItemLevels(currentSelection);
		mc.crystals -= itemUpgradeCostCrystals[itemLevel[currentSelection] - 2];
		mc.UpdateCrystals();
		RefreshMenu();
	}
	
	public void UnlockCancel () {
		unlocking = false;
		unlockConfirm.SetActive(false);
		blackBack.SetActive(false);
	}
	
	/// <summary>
	/// Unlocking sets the item to level 1 and charges itemUnlockCost for that item in crystals.
	/// UpdateButtons then recounts itemCount and hides that item's lock and blocker.
	/// </summary>
	public void UnlockConfirm() {
		var mc = NewMenuController.Instance;
		unlocking = false;
		unlockConfirm.SetActive(false);
		blackBack.SetActive(false);
		itemLevel[currentSelection] = 1;
		itemAvaliable[currentSelection] = 1;
		isItemLocked[currentSelection] = false;
		mc.UnlockItem(currentSelection);
		mc.crystals -= itemUnlockCost[currentSelection];
		mc.UpdateCrystals();
		RefreshMenu();
		UpdateButtons();
	}

	/// <summary>
	/// This writes the six roster entries to "Item_0" to "Item_5". In two-player mode the second
	/// player's entries get a "_2" suffix, chosen by teamSelect. SaveRoster then writes the same
	/// values under the "Roster_" keys.
	/// </summary>
	public void FinishItems () {
		var mc = NewMenuController.Instance;
		if (ConvertToES.GetInt("SinglePlayer") == 2) {
			if (mc.teamSelect == 1) {
				ConvertToES.SetInt("Item_0",itemSlot[0]);
				ConvertToES.SetInt("Item_1",itemSlot[1]);
				ConvertToES.SetInt("Item_2",itemSlot[2]);
				ConvertToES.SetInt("Item_3",itemSlot[3]);
				ConvertToES.SetInt("Item_4",itemSlot[4]);
				ConvertToES.SetInt("Item_5",itemSlot[5]);
			}
			else {
				ConvertToES.SetInt("Item_0_2",itemSlot[0]);
				ConvertToES.SetInt("Item_1_2",itemSlot[1]);
				ConvertToES.SetInt("Item_2_2",itemSlot[2]);
				ConvertToES.SetInt("Item_3_2",itemSlot[3]);
				ConvertToES.SetInt("Item_4_2",itemSlot[4]);
				ConvertToES.SetInt("Item_5_2",itemSlot[5]);
			}
		}
		else {
			ConvertToES.SetInt("Item_0",itemSlot[0]);
			ConvertToES.SetInt("Item_1",itemSlot[1]);
			ConvertToES.SetInt("Item_2",itemSlot[2]);
			ConvertToES.SetInt("Item_3",itemSlot[3]);
			ConvertToES.SetInt("Item_4",itemSlot[4]);
			ConvertToES.SetInt("Item_5",itemSlot[5]);
		}
		
		SaveRoster();
		Lights.SetActive(true);
	}
	
	/// <summary>
	/// isUnlock on upButton, set by RefreshMenu, picks the path. An upgrade opens the coin dialog
	/// if coins cover the price, else the same dialog with a crystal icon if crystals cover it,
	/// else the not-enough dialog showing the crystal price. An unlock opens unlockConfirm only if
	/// crystals cover itemUnlockCost.
	/// </summary>
	public void buttonUpUn() {
		SetUpgradeMenuInfo();
		SetUnlockMenuInfo();
		var mc = NewMenuController.Instance;
		
		if (upButton.GetComponent<UpButton>().isUnlock == false) {
			upgrading = true;
			
			// The next-level bars are shown directly here, because RefreshMenu is not rerun after
			// upgrading becomes true.
			bar0R.SetActive(true);
			bar1R.SetActive(true);
			bar2R.SetActive(true);
			bar3R.SetActive(true);
			if (itemUpgradeCost[itemLevel[currentSelection] - 1] <= mc.coins) {
				upgradeConfirm.SetActive(true);
				upgradeConfirmCoinIcon.SetActive(true);
				upgradeConfirmCrystalIcon.SetActive(false);
				upgradeConfirmCost.GetComponent<NumberCounter>().targetNumber = itemUpgradeCost[itemLevel[currentSelection] - 1];
			}
			else if  (itemUpgradeCostCrystals[itemLevel[currentSelection] - 1] <= mc.crystals) {
				upgradeConfirm.SetActive(true);
				upgradeConfirmCoinIcon.SetActive(false);
				upgradeConfirmCrystalIcon.SetActive(true);
				upgradeConfirmCost.GetComponent<NumberCounter>().targetNumber = itemUpgradeCostCrystals[itemLevel[currentSelection] - 1];
			}
			else {
				upgradeNoCrystals.SetActive(true);
				upgradeNoCrystalsCost.GetComponent<NumberCounter>().targetNumber = itemUpgradeCostCrystals[itemLevel[currentSelection] -1];
			}
		}
		else if (itemUnlockCost[currentSelection] <= mc.crystals) {
			unlocking = true;
			unlockConfirm.SetActive(true);
			unlockConfirmCost.GetComponent<NumberCounter>().targetNumber = itemUnlockCost[currentSelection];
		}
		else {
			upgradeNoCrystals.SetActive(true);
			upgradeNoCrystalsCost.GetComponent<NumberCounter>().targetNumber = itemUnlockCost[currentSelection];
		}
	}
	#endregion
	
	#region Item Menu Functions
	/// <summary>
	/// Each locked item whose itemUnlockLevel is at or below the controller's star count is
	/// unlocked at level 1 without charging crystals. The menu is redrawn once for each item
	/// unlocked this way.
	/// </summary>
	void UnlockWithStars () {
		for (int i = 0; i < 10; i++) {
			if (NewMenuController.Instance.stars >= itemUnlockLevel[i] && isItemLocked[i]) {
				unlocking = false;
				unlockConfirm.SetActive(false);
				blackBack.SetActive(false);
				itemLevel[i] = 1;
				itemAvaliable[i] = 1;
				isItemLocked[i] = false;
				NewMenuController.Instance.UnlockItem(i);
				RefreshMenu();
				UpdateButtons();
			}
		}
	}
	
	/// <summary>
	/// This writes currentSelection at index currentSlot only if no roster entry already holds it.
	/// currentSlot must be below 6 here. RefreshMenu hides the add button at 6, but LoadRoster and
	/// Start call this directly.
	/// </summary>
	public void AddNewUnit() {
		
		bool inList = false;
		for (int i = 0; i < 6; i++) {
			if (itemSlot[i] == currentSelection) {
				inList = true;
			}
		}
		if (!inList) {
			itemSlot[currentSlot] = currentSelection;
			currentSlot += 1;
			upgrading = false;
			RefreshMenu();
		}
		if (ConvertToES.GetInt("DoTutorial") == 1){
			handOnAdd.SetActive(false);
			handOnUnit.SetActive(false);
			handOnFinish.SetActive(true);
		}
	}

	/// <summary>
	/// This searches all six roster entries, empty ones included.
	/// </summary>
	bool ItemInList(int i) {
		for (int j = 0; j < itemSlot.Length; j++) {
			if (itemSlot[j] == i) {
				return (true);
			}
		}
		return (false);
	}
	
	void RefreshMenu() {
		var mc = NewMenuController.Instance;

		mc.ShowShopButton(true);
		RefreshStats();
		// This hides the model and name of every unselected item. kamiHack is hidden too, so only
		// the selected-item pass can turn it back on.
		for (int i = 0; i < 10; i++) {
			if (currentSelection!=i) {
				// A null entry makes Start repopulate itemModels from the team's model set, and
				// Start runs RefreshMenu itself, before the entry is used below.
				if (itemModels[i] == null)
				{
					Start();
				}
				kamiHack.SetActive(false);
				itemModels[i].SetActive(false);
				itemNames[i].SetActive(false);
			}
		}
		
		// isOn ends at 1 for an unlocked selection and 0 for a locked one, since the locked branch
		// below removes the name again. A 0 switches on the itemNames[10] placeholder.
		int isOn = 0;
		for (int i = 0; i < 10; i++) {
			if (currentSelection == i) {
				if (itemModels[i] == null) {
					Start();
				}
				if (itemModels[i].name.Contains("FX_Char_Kam") &&
				    isItemLocked[currentSelection])
				{
                    kamiHack.SetActive(true);
				}else{
					itemModels[i].SetActive(true);
				}
				itemNames[i].SetActive(true);
				isOn += 1;
			}
			// Every item button's icon counter shows that item's owned amount, whether or not it
			// is selected.
			itemButtons[i].GetComponentInChildren<IconCounter>().targetNumber = itemAmount[i];
		}
		
		if (isItemLocked[currentSelection]) {
			Lights.SetActive(false);
			itemNames[currentSelection].SetActive(false);
			isOn -= 1;
		}
		else {
			Lights.SetActive(true);
		}
		if (isOn == 0) {
			itemNames[10].SetActive(true);
		} 
		else {
			itemNames[10].SetActive(false);
		}

		if (!isItemLocked[currentSelection]) {
			counterCurrentMaxGroup.SetActive(true);
			infoButton.SetActive(true);

			// The lookup name is the index, a dash and the item's class, for example "2-" followed
			// by mc.itemClasses[2]. An object with that exact name must exist; the check below
			// handles one lacking an ItemClasses component.
			ItemClasses found = GameObject.Find(currentSelection + "-" + mc.itemClasses[currentSelection]).GetComponent<ItemClasses>();

			if (found != null){

				if (mc.team == "blue"){
					infoDialog = found.unlockedDialogBlue;
				}
				else {
					infoDialog = found.unlockedDialogRed;
				}
			}
		}
		else {
			counterCurrentMaxGroup.SetActive(false);
			infoButton.SetActive(false);
			
		}
		
		// These are the current-level stats, read at column level-1.
		float health = mc.itemData[currentSelection, 0, itemLevel[currentSelection] - 1];
		float healthPercent = mc.itemData[currentSelection, 1, itemLevel[currentSelection] - 1];
		float damage = mc.itemData[currentSelection, 2, itemLevel[currentSelection] - 1];
		float range = mc.itemData[currentSelection, 3, itemLevel[currentSelection] - 1];
		float cooldown = mc.itemData[currentSelection, 4, itemLevel[currentSelection] - 1];
		
		
		float health2 = 0;
		float healthPercent2 = 0;
		float damage2 = 0;
		float range2 = 0;
		float cooldown2 = 0;
		
		// These are the next-level stats. At level 10, the top level here, they repeat the current
		// values; for example, level 4 reads column 4 while the current stats come from column 3.
		if (itemLevel[currentSelection] < 10) {
			health2 = mc.itemData[currentSelection, 0, itemLevel[currentSelection]];
			healthPercent2 = mc.itemData[currentSelection, 1, itemLevel[currentSelection]];
			damage2 = mc.itemData[currentSelection, 2, itemLevel[currentSelection]];
			range2 = mc.itemData[currentSelection, 3, itemLevel[currentSelection]];
			cooldown2 = mc.itemData[currentSelection, 4, itemLevel[currentSelection]];
		}
		else {
			health2 = mc.itemData[currentSelection, 0, itemLevel[currentSelection] - 1];
			healthPercent2 = mc.itemData[currentSelection, 1, itemLevel[currentSelection] - 1];
			damage2 = mc.itemData[currentSelection, 2, itemLevel[currentSelection] - 1];
			range2 = mc.itemData[currentSelection, 3, itemLevel[currentSelection] - 1];
			cooldown2 = mc.itemData[currentSelection, 4, itemLevel[currentSelection] - 1];
		}
		barGroup0.SetActive(true);
		barGroup1.SetActive(true);
		barGroup2.SetActive(true);
		barGroup3.SetActive(true);
		upBarGroup0.SetActive(true);
		upBarGroup1.SetActive(true);
		upBarGroup2.SetActive(true);
		upBarGroup3.SetActive(true);

		
		// A stat group is hidden when its next-level value is 0. Health uses both health and
		// health percent, so an item with only a percent value still shows it.
		if (health2 == 0.0f && healthPercent2 == 0.0f){
			barGroup0.SetActive (false);
			upBarGroup0.SetActive (false);
		}
		
		if (damage2 == 0){
			barGroup1.SetActive (false);
			upBarGroup1.SetActive (false);
		}
		
		if (range2 == 0){
			barGroup2.SetActive (false);
			upBarGroup2.SetActive (false);
		}
		
		if (cooldown2 == 0){
			barGroup3.SetActive (false);
			upBarGroup3.SetActive (false);
		}
		
		// Visible groups are restacked 60 units apart below the first group's height. For example,
		// if health is hidden, damage takes its place at the first group's y and range sits 60
		// lower. x and z are reset to 0.
		float newy = barGroup0.transform.localPosition.y;
		
		
		if (barGroup0.activeSelf){
			newy -= 60;
		}
		
		barGroup1.transform.localPosition = new Vector3(0, newy, 0);
		upBarGroup1.transform.localPosition = new Vector3(0, newy, 0);
		
		if (barGroup1.activeSelf){
			newy -= 60;
		}
		barGroup2.transform.localPosition = new Vector3(0, newy, 0);
		upBarGroup2.transform.localPosition = new Vector3(0, newy, 0);
		
		if (barGroup2.activeSelf){
			newy -= 60;
		}
		
		barGroup3.transform.localPosition = new Vector3(0, newy, 0);
		upBarGroup3.transform.localPosition = new Vector3(0, newy, 0);


		// When flat health is 0, the health bar shows the percent instead. For example, 40 gives
		// 0.4.
		if (health == 0.0f){
			bar0.GetComponent<UISlider>().sliderValue = (healthPercent/100.0f);
			bar0_u.GetComponent<UISlider>().sliderValue = (healthPercent/100.0f);
		}
		else {
			bar0.GetComponent<UISlider>().sliderValue = (health / maxHealth);
			bar0_u.GetComponent<UISlider>().sliderValue = (health / maxHealth);
		}
		
		bar1.GetComponent<UISlider>().sliderValue = (damage / maxDamage);
		bar2.GetComponent<UISlider>().sliderValue = (range / maxRange);
		bar3.GetComponent<UISlider>().sliderValue = (Mathf.Abs((60f - (cooldown + 0))) / (maxCooldown));
		
		bar1_u.GetComponent<UISlider>().sliderValue = (damage / maxDamage);
		bar2_u.GetComponent<UISlider>().sliderValue = (range / maxRange);
		bar3_u.GetComponent<UISlider>().sliderValue = (Mathf.Abs((60f - (cooldown + 0))) / (maxCooldown));
		
		// The R sliders hold next-level values and stay visible afterwards only while upgrading is
		// true.
		bar0R.SetActive(true);
		bar1R.SetActive(true);
		bar2R.SetActive(true);
		bar3R.SetActive(true);



		// The flat-or-percent choice for the next-level bars follows the current health value, not
		// health2.
		if (health == 0.0f){
			bar0R.GetComponent<UISlider>().sliderValue = (healthPercent2/100.0f);
			bar0R_u.GetComponent<UISlider>().sliderValue = (healthPercent2/100.0f);
		}
		else {
			bar0R.GetComponent<UISlider>().sliderValue = (health2 / maxHealth);
			bar0R_u.GetComponent<UISlider>().sliderValue = (health2 / maxHealth);
		}
		
		bar1R.GetComponent<UISlider>().sliderValue = (damage2 / maxDamage);
		bar2R.GetComponent<UISlider>().sliderValue = (range2 / maxRange);
		bar3R.GetComponent<UISlider>().sliderValue = (Mathf.Abs((60f - (cooldown2 + 0))) / (maxCooldown));
		bar1R_u.GetComponent<UISlider>().sliderValue = (damage2 / maxDamage);
		bar2R_u.GetComponent<UISlider>().sliderValue = (range2 / maxRange);
		bar3R_u.GetComponent<UISlider>().sliderValue = (Mathf.Abs((60f - (cooldown2 + 0))) / (maxCooldown));
		
		if (!upgrading) {
			bar0R.SetActive(false);
			bar1R.SetActive(false);
			bar2R.SetActive(false);
			bar3R.SetActive(false);
		}

		// The _u counters show next-level numbers. The casts to int drop any fraction, so 12.9
		// shows as 12.
		if (health == 0.0f){
			counter0.GetComponent<NumberCounter>().targetNumber = (int)healthPercent;
			counter0_u.GetComponent<NumberCounter>().targetNumber = (int)healthPercent2;
		}
		else {
			counter0.GetComponent<NumberCounter>().targetNumber = (int)health;
			counter0_u.GetComponent<NumberCounter>().targetNumber = (int)health2;
		}

		counter1.GetComponent<NumberCounter>().targetNumber = (int)damage;
		counter2.GetComponent<NumberCounter>().targetNumber = (int)range;
		counter3.GetComponent<NumberCounter>().targetNumber = (int)cooldown;
		
		counter1_u.GetComponent<NumberCounter>().targetNumber = (int)damage2;
		counter2_u.GetComponent<NumberCounter>().targetNumber = (int)range2;
		counter3_u.GetComponent<NumberCounter>().targetNumber = (int)cooldown2;

		if (currentSlot < 6 && !isItemLocked[currentSelection] && !ItemInList(currentSelection)) {
			addButton.SetActive(true);
		}
		else {
			addButton.SetActive(false);
		}
		
		// For a locked item, upButton becomes an unlock button priced in crystals. The medal and
		// counterLevel then show the star level needed, not the item level.
		if (isItemLocked[currentSelection]) {
			upButton.SetActive(true);
			upButton.GetComponent<UpButton>().isUnlock = true;
			upButton.GetComponent<UpButton>().valueCrystals = itemUnlockCost[currentSelection];
			upButton.GetComponent<UpButton>().update = true;
			medal.SetActive(true);
			level.SetActive(false);
			counterLevel.GetComponent<NumberCounter>().targetNumber = itemUnlockLevel[currentSelection];
		}
		else {
			// At level 10 no upgrade is offered. Below that, upButton gets both prices for the
			// current level, indexed by level-1.
			if (itemLevel[currentSelection] == 10) {
				upButton.SetActive(false);
			}
			else {
				upButton.SetActive(true);
				upButton.GetComponent<UpButton>().isUnlock = false;
				upButton.GetComponent<UpButton>().valueCoins = itemUpgradeCost[itemLevel[currentSelection] - 1];
				upButton.GetComponent<UpButton>().valueCrystals = itemUpgradeCostCrystals[itemLevel[currentSelection] - 1];
				upButton.GetComponent<UpButton>().update = true;
			}
			medal.SetActive(false);
			level.SetActive(true);
			counterLevel.GetComponent<NumberCounter>().targetNumber = itemLevel[currentSelection];
		}
		
		// This check sets the final state of the add button. It is hidden when the roster is full
		// or holds as many entries as there are unlocked items (at most 6), and is otherwise shown
		// for any unlocked selection.
		if ((currentSlot == 6) || (currentSlot == itemCount)) {
			addButton.SetActive(false);
		}
		else if (!isItemLocked[currentSelection]) {
			addButton.SetActive(true);
		}
			// counterInvCurrent is given itemCount and counterInvMax is given currentSlot.
			counterInvCurrent.GetComponent<NumberCounter>().targetNumber = itemCount;
			counterInvMax.GetComponent<NumberCounter>().targetNumber = currentSlot;
			
		counterMax.GetComponent<IconCounter>().targetNumber = itemTotals[currentSelection];
		counterCurrent.GetComponent<IconCounter>().targetNumber = itemAmount[currentSelection];
		
		UpdateInventory();
			
		// The clearSlot methods lower currentSlot even on an empty roster, so it is pulled back to
		// 0 here.
		if (currentSlot < 0) {
			currentSlot = 0;
		}
		
	}

		/// <summary>
		/// This opens the dialog RefreshMenu last picked for an unlocked selection, starting at
		/// stage 1.
		/// </summary>
		public void ClickedInfoButton(){
			infoDialog.GetComponent<DialogController2>().startStage = 1;
			infoDialog.SetActive(true);
		}
	
	/// <summary>
	/// Each gizmo receives the slot's item index, with -1 for empty. The owned amount is updated
	/// only for filled slots, so an empty slot keeps its previous amount.
	/// </summary>
	public void UpdateInventory () {
		for (int i = 0; i < 6; i++) {
			inventoryGizmo[i].SetActive(true);
			inventoryGizmo[i].GetComponent<InventoryGizmo>().value = itemSlot[i];
			if (itemSlot[i] != -1){
				inventoryGizmo[i].GetComponent<InventoryGizmo>().amount = itemAmount[itemSlot[i]];
			}
			inventoryGizmo[i].GetComponent<InventoryGizmo>().RefreshSlot();
		}
	}

	#endregion

	//Almost all events in main update
	void Update () {
		
		// Each click flag is cleared once read, so a click is handled once. RefreshMenu runs only
		// when the clicked item differs from the current one, and clicking the current item only
		// resets upgrading.
		bool changeMenuFFS = false;
		for (int i = 0; i < 10; i++) {
			if (itemButtons[i].GetComponent<ClickedOnClick>().clicked) {
				
				itemButtons[i].GetComponent<ClickedOnClick>().clicked = false;
				
				upgrading = false;
				if (i != currentSelection) {
					currentSelection = i;
					changeMenuFFS = true;
				}

				if (ConvertToES.GetInt("DoTutorial") == 1){
					handOnUnit.SetActive(false);
					handOnAdd.SetActive(true);
					handOnFinish.SetActive(false);
				}
			}
			// Hover state is pushed every frame, so the selected button stays highlighted and the
			// others stay plain.
			if (i == currentSelection) {
				itemButtons[i].GetComponent<UIImageButton>().OnHover(true);
			}
			else {
				itemButtons[i].GetComponent<UIImageButton>().OnHover(false);
			}
		}
		if (changeMenuFFS) {
			changeMenuFFS = false;
			RefreshMenu();
		}

		// Back works only while MenuState is "ITEMS". It slides the panel out, hides the menu at 2
		// seconds and reopens the character menu at 2.5 seconds.
		if (backButton.GetComponent<ClickedOnClick>().clicked && NewMenuController.Instance.MenuState == "ITEMS") {
			backButton.GetComponent<ClickedOnClick>().clicked = false;
			Invoke("UnslamMenu",0);
			Invoke("HideMenu", 2f);
			Invoke("RestartCharacter",2.5f);

				
		}
		
		// Shop also needs the "ITEMS" state and hides the menu after one second.
		if (shopButton.GetComponent<ClickedOnClick>().clicked && NewMenuController.Instance.MenuState == "ITEMS") {
			shopButton.GetComponent<ClickedOnClick>().clicked = false;
			Invoke("HideMenu", 1);
		}
		
	}

	public void RestartCharacter() {
		characterMenu.SetActive (true);
		characterMenu.GetComponent<CharacterMenu>().GoToStart();
	}
	
	/// <summary>
	/// Removing slot 0 shifts the later entries left only if slot 1 is filled. Because entries are
	/// packed from the left, an empty slot 1 means nothing follows. For example, [3,5,7,-1,-1,-1]
	/// becomes [5,7,-1,-1,-1,-1] and currentSlot goes from 3 to 2.
	/// </summary>
	public void clearSlot0() {
		itemSlot[0] = -1;
		if (itemSlot[1] != -1) {
			itemSlot[0] = itemSlot[1];
			itemSlot[1] = itemSlot[2];
			itemSlot[2] = itemSlot[3];
			itemSlot[3] = itemSlot[4];
			itemSlot[4] = itemSlot[5];
			itemSlot[5] = -1;
		}
		currentSlot -= 1;
		UpdateInventory();
		RefreshMenu();
	}

	/// <summary>
	/// This is the same compaction starting at slot 1. For example, [3,5,7,-1,-1,-1] becomes
	/// [3,7,-1,-1,-1,-1].
	/// </summary>
	public void clearSlot1() {
		itemSlot[1] = -1;
		if (itemSlot[2] != -1) {
			itemSlot[1] = itemSlot[2];
			itemSlot[2] = itemSlot[3];
			itemSlot[3] = itemSlot[4];
			itemSlot[4] = itemSlot[5];
			itemSlot[5] = -1;
		}
		currentSlot -= 1;
		UpdateInventory();
		RefreshMenu();
	}

	/// <summary>
	/// This is the same compaction starting at slot 2, pulling slots 3 to 5 down by one.
	/// </summary>
	public void clearSlot2() {
		itemSlot[2] = -1;
		if (itemSlot[3] != -1) {
			itemSlot[2] = itemSlot[3];
			itemSlot[3] = itemSlot[4];
			itemSlot[4] = itemSlot[5];
			itemSlot[5] = -1;
		}
		currentSlot -= 1;
		UpdateInventory();
		RefreshMenu();
	}

	/// <summary>
	/// This is the same compaction starting at slot 3, pulling slots 4 and 5 down by one.
	/// </summary>
	public void clearSlot3() {
		itemSlot[3] = -1;
		if (itemSlot[4] != -1) {
			itemSlot[3] = itemSlot[4];
			itemSlot[4] = itemSlot[5];
			itemSlot[5] = -1;
		}
		currentSlot -= 1;
		UpdateInventory();
		RefreshMenu();
	}

	/// <summary>
	/// This copies slot 5 down without a check, because an empty slot 5 already holds -1.
	/// </summary>
	public void clearSlot4() {
		itemSlot[4] = itemSlot[5];
		itemSlot[5] = -1;
		currentSlot -= 1;
		UpdateInventory();
		RefreshMenu();
	}

	/// <summary>
	/// The last slot has nothing after it to shift.
	/// </summary>
	public void clearSlot5() {
		itemSlot[5] = -1;
		currentSlot -= 1;
		UpdateInventory();
		RefreshMenu();
	}
	
	//save n load
	private void SaveRoster () {
		var mc = NewMenuController.Instance;
		if (ConvertToES.GetInt("SinglePlayer") == 2) {
			if (mc.teamSelect == 1) {
				ConvertToES.SetInt("Roster_Item_0",itemSlot[0]);
				ConvertToES.SetInt("Roster_Item_1",itemSlot[1]);
				ConvertToES.SetInt("Roster_Item_2",itemSlot[2]);
				ConvertToES.SetInt("Roster_Item_3",itemSlot[3]);
				ConvertToES.SetInt("Roster_Item_4",itemSlot[4]);
				ConvertToES.SetInt("Roster_Item_5",itemSlot[5]);
			}
			else {
				ConvertToES.SetInt("Roster_Item_0_2",itemSlot[0]);
				ConvertToES.SetInt("Roster_Item_1_2",itemSlot[1]);
				ConvertToES.SetInt("Roster_Item_2_2",itemSlot[2]);
				ConvertToES.SetInt("Roster_Item_3_2",itemSlot[3]);
				ConvertToES.SetInt("Roster_Item_4_2",itemSlot[4]);
				ConvertToES.SetInt("Roster_Item_5_2",itemSlot[5]);
			}
		}
		else {
			ConvertToES.SetInt("Roster_Item_0",itemSlot[0]);
			ConvertToES.SetInt("Roster_Item_1",itemSlot[1]);
			ConvertToES.SetInt("Roster_Item_2",itemSlot[2]);
			ConvertToES.SetInt("Roster_Item_3",itemSlot[3]);
			ConvertToES.SetInt("Roster_Item_4",itemSlot[4]);
			ConvertToES.SetInt("Roster_Item_5",itemSlot[5]);
		}
	}

	private void LoadRoster () {
		var mc = NewMenuController.Instance;
		if (ConvertToES.GetInt("SinglePlayer") == 2) {
			if (mc.teamSelect == 1) {
				// Reads Roster_Item_0 to Roster_Item_5, the keys SaveRoster writes. Each kept value
				// goes through AddNewUnit, which skips units already in itemSlot.
				for (int i = 0; i < 6; i++) {
					if (ConvertToES.GetInt("Roster_Item_"+i.ToString()) >= 0){
						currentSelection = ConvertToES.GetInt("Roster_Item_"+i.ToString());
						AddNewUnit();
					}	
				}
			}
			else {
				for (int i = 0; i < 6; i++) {
					if (ConvertToES.GetInt("Roster_Item_"+i.ToString()) >= 0){
						currentSelection = ConvertToES.GetInt("Roster_Item_"+i.ToString());
						AddNewUnit();
					}	
				}
			}
		}
		else {
			// Negative stored values, such as -1 for an empty slot, are skipped. Because each
			// stored index is placed in currentSelection before AddNewUnit, the last restored item
			// stays selected after the loop.
			for (int i = 0; i < 6; i++) {
				if (ConvertToES.GetInt("Roster_Item_"+i.ToString()) >= 0){
					currentSelection = ConvertToES.GetInt("Roster_Item_"+i.ToString());
					AddNewUnit();
				}	
			}
		}		
	}

}
