/*
 * Runs the pre-battle unit screen: the player browses 13 ant classes, compares current and
 * next-level stats, upgrades or unlocks classes with coins or crystals, and fills a five-slot
 * roster. Start points classButtons, classModels and rosterGizmo at the blue or red set, copies
 * lock, level and unlock data from NewMenuController.Instance, then calls RefreshMenu. RefreshMenu
 * redraws everything for currentSelection and ends in UpdateRoster. Update polls ClickedOnClick
 * flags each frame. AddNewUnit and the clearSlot methods keep charSlot, antzAvaliable and
 * currentSlot in step, and FinishChar and SaveRoster write the roster to ConvertToES keys.
 */
using UnityEngine;

/// <summary>
/// Unity serializes these public fields, so values set on the scene object replace the array sizes
/// and defaults written here. Per-class arrays are indexed 0–12 and roster arrays 0–4.
/// </summary>
public class CharacterMenu : MonoBehaviour
{
	[Header("BACK BUTTONS")]
	public GameObject backButton;
	public GameObject shopButton;
	public GameObject shopButton2;
	public GameObject ItemMenu;
	public GameObject CharMenu;
	public GameObject BlueButtons;
	public GameObject RedButtons;

	public GameObject Lights;
	public GameObject Polaroid;
	public GameObject UpgradeYesButton;
	public GameObject UnlockYesButton;

	//data
	public int[] antHealth = new int[13];
	public int[] antAttack = new int[13];
	public int[] antSpeed = new int[13];
	public int[] antRange = new int[13];
	/// <summary>
	/// Divisors that turn each stat into a 0–1 slider value in RefreshMenu; a max of 0 would give
	/// infinite or NaN slider values.
	/// </summary>
	public float maxHealth;
	public float maxAttack;
	public float maxSpeed;
	public float maxRange;
	/// <summary>
	/// Count of units of each class still available to add. Only AddNewUnit (minus one) and the
	/// clearSlot methods (plus one) change it here.
	/// </summary>
	public int[] antzAvaliable = new int[13];
	/// <summary>
	/// One-based class level copied from NewMenuController.classLevel in Start. Lookups use level
	/// minus one, so level 1 reads entry 0 of the cost tables and of antData's level axis;
	/// RefreshMenu treats 10 as the top level.
	/// </summary>
	public int[] antzLevel = new int[13];
	/// <summary>
	/// Price of the step from level L to L+1 is stored at index L-1, e.g. upgrading from level 3
	/// reads entry 2; antzUpgradeCostCrystal follows the same indexing.
	/// </summary>
	public int[] antzUpgradeCost = new int[13];
	public int[] antzUpgradeCostCrystal = new int[13];
	public int[] antzUnlockCost = new int[13];
	public int[] antzUnlockLevel = new int[13];
	/// <summary>
	/// Copied from NewMenuController.classLocked in Start and cleared by UnlockWithStars and
	/// UnlockConfirm. It decides the lock and blocker overlays, whether the add button shows, and
	/// whether the up button works in unlock mode.
	/// </summary>
	public bool[] isClassLocked = new bool[13];
	//gui
	public GameObject[] classButtons = new GameObject[13];
	public GameObject[] blueButtons = new GameObject[13];
	public GameObject[] redButtons = new GameObject[13];
	public GameObject[] classModels = new GameObject[13];
	/// <summary>
	/// Filled by Start, which scans the first four children of each class button for the tags
	/// GUI_BLOCKER and GUI_LOCK.
	/// </summary>
	public GameObject[] blockers = new GameObject[13];
	public GameObject[] locks = new GameObject[13];
	public GameObject[] blueModels = new GameObject[13];
	public GameObject[] redModels = new GameObject[13];
	/// <summary>
	/// Entries 0–12 name each class. Entry 13 is shown instead when the selected class is locked.
	/// </summary>
	public GameObject[] classNames = new GameObject[14];
	public GameObject[] classNames2 = new GameObject[14];
	public GameObject blueUpgradeIcon; 
	public GameObject[] blueUpgradeIcon2 = new GameObject[13];
	public GameObject blueUpgradeIcon3; 
	public GameObject redUpgradeIcon;	
	public GameObject[] redUpgradeIcon2 = new GameObject[13];
	public GameObject redUpgradeIcon3;

	/// <summary>
	/// Index 0–12 of the class on display. AddNewUnit reads it as its input, so the queen setup and
	/// LoadRoster set it before each call.
	/// </summary>
	public int currentSelection = 0;
	//up stuff
	public GameObject roster;
	/// <summary>
	/// Number of filled roster slots (0–5), which is also the index the next AddNewUnit writes to.
	/// </summary>
	public int currentSlot = 0;
	public GameObject addButton;
	public GameObject upButton;
	public GameObject finishButton;
	/// <summary>
	/// Class index per roster slot, with -1 for an empty slot. Slots fill from the front, and the
	/// clearSlot methods shift later entries forward so filled slots stay together.
	/// </summary>
	public int[] charSlot = new int[5];
	public GameObject[] rosterGizmo = new GameObject[5];
	public GameObject[] blueRosterGizmo = new GameObject[5];
	public GameObject[] redRosterGizmo = new GameObject[5];

	public GameObject barHealth;
	public GameObject barAttack;
	public GameObject barSpeed;
	public GameObject barRange;

	public GameObject barHealth2;
	public GameObject barAttack2;
	public GameObject barSpeed2;
	public GameObject barRange2;

	public GameObject barHealthR;
	public GameObject barAttackR;
	public GameObject barSpeedR;
	public GameObject barRangeR;

	public GameObject barHealthR2;
	public GameObject barAttackR2;
	public GameObject barSpeedR2;
	public GameObject barRangeR2;

	public GameObject counterHealth;
	public GameObject counterAttack;
	public GameObject counterSpeed;
	public GameObject counterRange;

	public GameObject counterHealth2;
	public GameObject counterAttack2;
	public GameObject counterSpeed2;
	public GameObject counterRange2;

	public GameObject counterUnitAmount;
	public GameObject counterSlotNum;
	public GameObject counterLevel;		
	public GameObject counterLevel2;

	public GameObject medal;
	public GameObject level;
	/// <summary>
	/// While true, RefreshMenu leaves the next-level R bars visible. buttonUpUn sets it; cancel,
	/// confirm, class clicks and AddNewUnit clear it.
	/// </summary>
	public bool  upgrading = false;
	public bool unlocking = false;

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

	public int cost = 100;
	public GameObject levelPanel;

	public GameObject blackBack;

	public GameObject handOnUnit;
	public GameObject handOnAdd;
	public GameObject handOnFinish;

	public GameObject []classNames3 = new GameObject[14];
	public GameObject []blueUpgradeIcons3 = new GameObject[13];
	public GameObject []redUpgradeIcons3 = new GameObject[13];

	public AudioSource cheer;

	/// <summary>
	/// When true, Start places class 12 in slot 0, clearSlot0 will not remove it, and FinishChar
	/// skips SaveRoster.
	/// </summary>
	public bool queenLock = false;

	public GameObject infoButton;
	public GameObject counterUnitsGroup;
	public GameObject infoDialog;

	public GameObject startWithAssault;
	public GameObject tutorialDialogBlue;
	public GameObject tutorialDialogRed;
	public GameObject removeAntsDialogBlue;
	public GameObject removeAntsDialogRed;

	public int currentDialogue=0;
	public bool showInChain = false;

	/// <summary>
	/// Holds the first instance whose Start ran; later instances leave it unchanged.
	/// </summary>
	public static CharacterMenu msSingleton=null;

    public GameObject skipDilaogueButton;

	public GameObject currentDialogueObject;
	
	/// <summary>
	/// FindGameObjectsWithTag only returns active objects, so Start records the ones it hides here.
	/// A later Start for the other team can then reactivate them.
	/// </summary>
	public System.Collections.Generic.List<GameObject> blueObjs= new System.Collections.Generic.List<GameObject>();
	public System.Collections.Generic.List<GameObject> redObjs= new System.Collections.Generic.List<GameObject>();

	/// <summary>
	/// Static gate that lets EndCharMenu run at most once per 1.5 seconds, shared by all instances.
	/// </summary>
	public static bool staticBackButtonEnabled=true;

    public GameObject blue_1;
    public GameObject blue_2;
    public GameObject blue_3;
    public GameObject blue_4;
    public GameObject red_1;
    public GameObject red_2;
    public GameObject red_3;
    public GameObject red_4;

	
	/// <summary>
	/// Five calls to clearSlot0 empty all five slots, because each call removes the front entry and
	/// shifts the others forward. The queen lock is lifted first; Start sets it again for its round.
	/// </summary>
	public void GoToStart()
	{
		queenLock=false;
		clearSlot0();
		clearSlot0();
		clearSlot0();
		clearSlot0();
		clearSlot0();
		// Both teams' models are hidden because Start reassigns classModels to one team's set, and
		// RefreshMenu only deactivates models inside that set.
		for (int i = 0; i < 13; i++)
		{
			blueModels[i].SetActive(false);
			redModels[i].SetActive(false);
		}
		Start();
	}

	/// <summary>
	/// Same reset as GoToStart, except null entries in blueModels and redModels are skipped instead
	/// of dereferenced.
	/// </summary>
	public void ReOpen()
	{
		queenLock=false;
		clearSlot0();
		clearSlot0();
		clearSlot0();
		clearSlot0();
		clearSlot0();
		for (int i = 0; i < 13; i++)
		{
			if(blueModels[i]!= null)
				blueModels[i].SetActive(false);
			if(redModels[i]!=null)
				redModels[i].SetActive(false);
		}
		Start();
	}

	/// <summary>
	/// Rebuilds the screen for the current team. The order matters: the team arrays must be swapped
	/// before button children are scanned for blockers and locks, the lock overlays must exist
	/// before UnlockWithStars and RefreshMenu use them, and the queen slot is filled before any
	/// saved roster is added.
	/// </summary>
	void Start()
	{
		if(msSingleton==null)
			msSingleton=this;
		
		currentSelection=0;
		// Clears click flags left from a previous session so Update does not act on them straight
		// away.
		backButton.GetComponent<ClickedOnClick>().clicked=false;
		shopButton.GetComponent<ClickedOnClick>().clicked=false;
		// Resets the back button's three sprite states and redraws it at its native pixel size.
		backButton.GetComponent<UIImageButton>().normalSprite = "eng_character_back";
		backButton.GetComponent<UIImageButton>().hoverSprite = "eng_character_back_highlight";
		backButton.GetComponent<UIImageButton>().pressedSprite = "eng_character_back_highlight";
		backButton.GetComponent<UIImageButton>().target.spriteName = backButton.GetComponent<UIImageButton>().normalSprite;
		backButton.GetComponent<UIImageButton>().target.MakePixelPerfect();

		StartCharMenu();

		// Single-player mode 1 slides NewMenuController's left side back through its SmoothMove.
		if(ConvertToES.GetInt("SinglePlayer") == 1)
		{
			NewMenuController.Instance.leftSide.GetComponent<SmoothMove>().MoveBack();
		}

		// show and hide gui objects depending on team
		if(NewMenuController.Instance.team == "blue")
		{
			// hide red
			GameObject []objs = GameObject.FindGameObjectsWithTag("GUI_RED");
			// Red widgets are hidden and remembered so that a later red session can show them
			// again.
			foreach(GameObject obj in objs)
			{
				redObjs.Add(obj.gameObject);
				obj.gameObject.SetActive(false);
			}

			// show blue
			if(blueObjs.Count>0)
				for(int i=0;i<blueObjs.Count;i++)
					blueObjs[i].SetActive(true);

			objs = GameObject.FindGameObjectsWithTag("GUI_BLUE");
			foreach(GameObject obj in objs)
			{
				obj.gameObject.SetActive(true);
			}	

			// all ant setup
			for (int i = 0; i < 13; i++)
			{
				classButtons[i] = blueButtons[i];
				classModels[i] = blueModels[i];
			}

			for (int i = 0; i < 5; i++)
			{
				rosterGizmo[i] = blueRosterGizmo[i];
			}
		}
		else // red
		{
			// hide blue
			GameObject []objs = GameObject.FindGameObjectsWithTag("GUI_BLUE");
			foreach(GameObject obj in objs)
			{
				blueObjs.Add(obj.gameObject);
				obj.gameObject.SetActive(false);
			}
			
			// show red
			if(redObjs.Count>0)
				for(int i=0;i<redObjs.Count;i++)
					redObjs[i].SetActive(true);
			
			objs = GameObject.FindGameObjectsWithTag("GUI_RED");
			foreach(GameObject obj in objs)
			{
				obj.gameObject.SetActive(true);
			}		

			// all ant setup
			for (int i = 0; i < 13; i++)
			{
				classButtons[i] = redButtons[i];
				classModels[i] = redModels[i];
			}

			for (int i = 0; i < 5; i++)
			{
				rosterGizmo[i] = redRosterGizmo[i];
			}
		}

		for (int i = 0; i < 13; i++)
		{
			GameObject []children = new GameObject[4];
			for (int j = 0; j < 4; j++)
			{
				// GetChild throws if a class button has fewer than four children. If no child
				// carries a tag, the blockers or locks entry keeps its previous value.
				children[j] = classButtons[i].transform.GetChild(j).gameObject;
				if(children[j].tag == "GUI_BLOCKER")
				{
					blockers[i] = children[j];
				}
				if(children[j].tag == "GUI_LOCK")
				{
					locks[i] = children[j];
				}
			}
			isClassLocked[i] = NewMenuController.Instance.classLocked[i];
			antzLevel[i] = NewMenuController.Instance.classLevel[i];
			antzUnlockCost[i] = NewMenuController.Instance.unlockCost[i];
			antzUnlockLevel[i] = NewMenuController.Instance.unlockLevel[i];
		}

		for (int i = 0; i < 13; i++)
		{
			// Locked classes show both the lock icon and the blocker over their button; unlocked
			// classes show neither.
			if(!isClassLocked[i])
			{
				locks[i].SetActive(false);
				blockers[i].SetActive(false);
			}
			else
			{
				locks[i].SetActive(true);
				blockers[i].SetActive(true);
			}
		}
		
		
		Polaroid.GetComponent<PolaroidController>().SetColor();
		
		
		// Runs before RefreshMenu so classes unlocked by stars already appear unlocked on the
		// first draw.
		UnlockWithStars();
		RefreshMenu();
		
		if(!Multiplayer.realTimeMatch)
		{
			// Outside real-time matches, blue round 0 forces the queen into the roster and red
			// round 8 clears the lock. In other rounds queenLock keeps the value it already had,
			// which GoToStart and ReOpen reset to false.
			if(NewMenuController.Instance.battleRound==0 &&
			NewMenuController.Instance.team=="blue")
			{
				queenLock=true;
			}

			if(NewMenuController.Instance.battleRound==8 &&
			NewMenuController.Instance.team=="red")
			{
				queenLock=false;
			}

		}

		if(queenLock)
		{
			// Trace: currentSlot 0, selection 12, AddNewUnit puts class 12 in slot 0, lowers its
			// available count and sets currentSlot to 1. The display then switches to class 1.
			currentSlot=0;
			currentSelection=12;
			AddNewUnit();
			currentSelection=1;
		}

		// LOAD ROSTER
		if (ConvertToES.GetInt("SinglePlayer") == 1 && ConvertToES.GetInt ("Load_Roster") == 1 && !queenLock)
		{
			LoadRoster();
		}

		if(!Multiplayer.realTimeMatch)
		{
			NewMenuController.Instance.ShowShopButton(true);
		}

		// Continuing a campaign reloads the saved roster regardless of the earlier checks.
		// AddNewUnit stops at five slots.
		if(NewMenuController.Instance.continueCampaign)
		{
			LoadRoster();
		}
	}

	/// <summary>
	/// Blue starts the chain with startWithAssault and shows the skip button one second later; red
	/// only shows tutorialDialogRed.
	/// </summary>
	public void ShowTutorialGeneral()
	{
		currentDialogue=0;
		showInChain=true;
		if(NewMenuController.Instance.team=="blue")
		{
			currentDialogueObject=startWithAssault;
			startWithAssault.SetActive(true);
			Invoke("ActivateSkip", 1f);
		}
		else
		{
			tutorialDialogRed.SetActive(true);
		}
	}

    void ActivateSkip()
    {
        skipDilaogueButton.SetActive(true);
    }

	/// <summary>
	/// Ends the dialogue chain and hides both the dialogue stored in currentDialogueObject and the
	/// skip button.
	/// </summary>
	public void SkipDialogues()
	{
		showInChain=false;
		currentDialogueObject.SetActive(false);
        skipDilaogueButton.SetActive(false);
	}

	public void ShowRemoveAntsDialog()
	{
		if(NewMenuController.Instance.team=="blue")
		{
			removeAntsDialogBlue.SetActive(true);
		}
		else
		{
			removeAntsDialogRed.SetActive(true);
		}
	}

	/// <summary>
	/// The menu drops in after 0.1 s, and the class lists become draggable after 2 s, once the
	/// one-second bounce in SlamMenu has finished.
	/// </summary>
	public void StartCharMenu()
	{
		Invoke("SlamMenu", 0.1f);
		Invoke("EnableButtons", 2f);
	}

	void EnableBackButtonAgain()
	{
		staticBackButtonEnabled=true;
	}

	/// <summary>
	/// Closes the screen and opens the item menu. The menu starts sliding away at 0.06 s and is
	/// deactivated at 1.5 s. In single-player mode 2 the item menu opens at once with reset items;
	/// otherwise OpenItem runs at 1 s and starts the items page 0.2 s later. FinishChar runs right
	/// away, so the roster is stored before either menu changes.
	/// </summary>
	public void EndCharMenu()
	{
		if(!staticBackButtonEnabled)
			return;

		staticBackButtonEnabled=false;
		Invoke("EnableBackButtonAgain",1.5f);

		Invoke("UnslamMenu", 0.06f);
		Invoke("HideMenu", 1.5f);
		if(ConvertToES.GetInt("SinglePlayer") == 2)
		{
			ItemMenu.SetActive(true);
			ItemMenu.GetComponent<ItemMenu>().ResetItems();
		}
		else
		{
			Invoke("OpenItem", 1f);
		}
		
		FinishChar();
		
	}

	void CheckAchivements()
	{
		// Achievement check: at least 5 classes at level 5 or above, or all 13 at level 10 or
		// above.
		int countAbove5 = 0;
		int countMax = 0;
		for (int i = 0; i < antzLevel.Length; i++)
		{
			if(antzLevel[i]>=5)
				countAbove5++;
			if(antzLevel[i]>=10)
				countMax++;
		}

		if(countAbove5>=5)
			GameCenterExample.instance.SubmitAchivementAmount(GameCenterExample.instance.ach_Upgrade5,100f,true);
		if(countMax>=13)
			GameCenterExample.instance.SubmitAchivementAmount(GameCenterExample.instance.ach_UpgradeAll,100f,true);

		// Both tallies count unlocked classes. The first achievement needs at least 6 of them and
		// the second needs all 13.
		int countUnLocked4 = 0;
		int countUnLockedAll = 0;
		for (int i = 0; i < isClassLocked.Length; i++)
		{
			if(!isClassLocked[i])
				countUnLocked4++;
			if(!isClassLocked[i])
				countUnLockedAll++;
		}
		if(countUnLocked4>=6)
			GameCenterExample.instance.SubmitAchivementAmount(GameCenterExample.instance.ach_Unlock4,100f,true);
		if(countUnLockedAll>=13)
			GameCenterExample.instance.SubmitAchivementAmount(GameCenterExample.instance.ach_UnlockAll,100f,true);
	}

	/// <summary>
	/// Lets both class lists be dragged; StartCharMenu calls this 2 seconds after opening.
	/// </summary>
	void EnableButtons()
	{
		BlueButtons.GetComponent<UIDraggablePanel>().enabled = true;
		RedButtons.GetComponent<UIDraggablePanel>().enabled = true;
	}

	void DisableButtons()
	{
		BlueButtons.GetComponent<UIDraggablePanel>().enabled = false;
		RedButtons.GetComponent<UIDraggablePanel>().enabled = false;
	}
		
	/// <summary>
	/// Deactivating the menu object also stops its Update polling.
	/// </summary>
	void HideMenu()
	{
		gameObject.SetActive(false);
		blackBack.SetActive(false);
	}

	void OpenItem()
	{
		ItemMenu.SetActive(true);
		Invoke("StartItemsPage", 0.2f);
	}

	void StartItemsPage()
	{
		ItemMenu.GetComponent<ItemMenu>().GotToMenu();
	}

	/// <summary>
	/// Snaps the menu to y = 700, the position UnslamMenu tweens to, with no animation.
	/// </summary>
	void CockMenu()
	{
		Vector3 pos = CharMenu.transform.localPosition;
		pos.y = 700;
		CharMenu.transform.localPosition = pos;
	}

	/// <summary>
	/// Unlocks every locked class whose unlock level is at or below the star count and stores it
	/// through NewMenuController.UnlockClass. Example: 12 stars with antzUnlockLevel[4] = 10
	/// unlocks class 4. The lock overlays and the menu are redrawn after each unlock.
	/// </summary>
	void UnlockWithStars()
	{
		for (int i = 0; i < 13; i++)
		{
			if(NewMenuController.Instance.stars >= antzUnlockLevel[i] && isClassLocked[i])
			{
				isClassLocked[i] = false;
				NewMenuController.Instance.UnlockClass(i);
				for (int j = 0; j < 13; j++)
				{
					if(!isClassLocked[j])
					{
						locks[j].SetActive(false);
						blockers[j].SetActive(false);
					}
					else
					{
						locks[j].SetActive(true);
						blockers[j].SetActive(true);
					}
				}
				RefreshMenu();
			}
		}

		if(!Multiplayer.realTimeMatch)
			CheckAchivements();
	}

	/// <summary>
	/// Bounces the menu down to local y 0 over one second. It also sets MenuState to "CHARACTER",
	/// which Update requires before it handles the back and shop buttons.
	/// </summary>
	void SlamMenu()
	{
		iTween.MoveTo(CharMenu, iTween.Hash("y",0f  ,"time", 1f,"easetype","easeOutBounce", "islocal", true));
		NewMenuController.Instance.MenuState = "CHARACTER";
		NewMenuController.Instance.currentMenu = gameObject;
	}

	void UnslamMenu()
	{
		iTween.MoveTo(CharMenu, iTween.Hash("y",700f  ,"time", 0.5f,"easetype","easeInQuad", "islocal", true));
	}

	/// <summary>
	/// If NewMenuController reports isJailbroken, the shop button's ClickedOnClick is marked
	/// isAlwaysFalse and nothing else happens; otherwise any open upgrade dialog is closed.
	/// </summary>
	public void OnShopClicked()
	{
		if(NewMenuController.Instance.isJailbroken)
		{
			shopButton.GetComponent<ClickedOnClick>().isAlwaysFalse = true;
			return;
		}
		
		UpgradeCancel();
	}

	/// <summary>
	/// Closes all three upgrade dialogs together with the dim backdrop, whichever of them was open.
	/// </summary>
	public void UpgradeCancel()
	{
		upgrading = false;
		upgradeConfirm.SetActive(false);
		upgradeCrystalsConfirm.SetActive(false);
		upgradeNoCrystals.SetActive(false);
		blackBack.SetActive(false);
	}

	public void EarnMore()
	{
		UpgradeCancel();
	}
    
    /// <summary>
    /// Buys one level, paying in coins if the player has enough, otherwise in crystals. Before the
    /// increment the step's price is at index level-1, and after it the same entry is at level-2.
    /// Example: level 3, coin price entry 2 is 500, 600 coins: the level becomes 4, entry 2 is read
    /// again and 500 coins are taken.
    /// </summary>
    public void UpgradeConfirm()
    {
		NewMenuController NMC = NewMenuController.Instance;
        upgrading = false;
		upgradeConfirm.SetActive(false);
		blackBack.SetActive(false);
		// Neither price covered: the class stays at its level.
		if(antzUpgradeCost[antzLevel[currentSelection] - 1] > NMC.coins && antzUpgradeCostCrystal[antzLevel[currentSelection] - 1] > NMC.crystals)
			return;
        antzLevel[currentSelection]++;
        NMC.UpgradeLevels(currentSelection);
		if(antzUpgradeCost[antzLevel[currentSelection] - 2] <= NMC.coins)
		{
			NMC.coins -= antzUpgradeCost[antzLevel[currentSelection] - 2];
			NMC.UpdateCoins();
		}
		else if(antzUpgradeCostCrystal[antzLevel[currentSelection] - 2] <= NMC.crystals)
		{
			NMC.crystals -= antzUpgradeCostCrystal[antzLevel[currentSelection] - 2];
			NMC.UpdateCrystals();
		}
        
        cheer.Play();
		if(!Multiplayer.realTimeMatch)
			CheckAchivements();
        RefreshMenu();
        
    }

	/// <summary>
	/// Buys one level and always pays in crystals, reading the price at level-2 after the
	/// increment. Unlike UpgradeConfirm it plays no cheer.
	/// </summary>
	public void UpgradeCrystalsConfirm()
	{
		NewMenuController NMC = NewMenuController.Instance;
        upgrading = false;
		upgradeCrystalsConfirm.SetActive(false);
		blackBack.SetActive(false);
        antzLevel[currentSelection]++;
        NMC.UpgradeLevels(currentSelection);
		
		NMC.crystals -= antzUpgradeCostCrystal[antzLevel[currentSelection] - 2];
		NMC.UpdateCrystals();

		if(!Multiplayer.realTimeMatch)
			CheckAchivements();
        RefreshMenu();
	}

	public void UnlockCancel()
	{
		unlocking = false;
		unlockConfirm.SetActive(false);
		blackBack.SetActive(false);
	}

	/// <summary>
	/// NewMenuController records the unlock and takes the crystals first. The local lock flag, the
	/// overlays and RefreshMenu follow, so the add and up buttons leave unlock mode at once.
	/// </summary>
	public void UnlockConfirm()
	{
		NewMenuController NMC = NewMenuController.Instance;
		unlocking = false;
		unlockConfirm.SetActive(false);
		blackBack.SetActive(false);
		NMC.UnlockClass(currentSelection);
		NMC.crystals -= antzUnlockCost[currentSelection];
		NMC.UpdateCrystals();
		
		cheer.Play();
		isClassLocked[currentSelection] = false;

		for (int i = 0; i < 13; i++)
		{
			if(!isClassLocked[i])
			{
				locks[i].SetActive(false);
				blockers[i].SetActive(false);
			}
			else
			{
				locks[i].SetActive(true);
				blockers[i].SetActive(true);
			}
		}
		
		if(!Multiplayer.realTimeMatch)
			CheckAchivements();
		RefreshMenu();

	}
    
    /// <summary>
    /// Fills the upgrade dialog: only the selected class's name and icon are shown, the blue_ or
    /// red_ widget group matching the team is shown, and the level counter shows the level the
    /// purchase would reach (current + 1).
    /// </summary>
    void SetUpgradeMenuInfo()
    {
		blackBack.SetActive(true);

		for (int i = 0; i < classNames2.Length; i++)
        {
            classNames2[i].SetActive(false);
        }
        classNames2[currentSelection].SetActive(true);

        if(NewMenuController.Instance.team == "blue")
        {
            blueUpgradeIcon.SetActive(true);
            redUpgradeIcon.SetActive(false);
            for (int i = 0; i < blueUpgradeIcon2.Length; i++)
            {
                blueUpgradeIcon2[i].SetActive(false);
            }
            for (int i = 0; i < redUpgradeIcon2.Length; i++)
            {
                redUpgradeIcon2[i].SetActive(false);
            }
						blueUpgradeIcon2[currentSelection].SetActive(true);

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
            blueUpgradeIcon.SetActive(false);
            redUpgradeIcon.SetActive(true);
            for (int i = 0; i < blueUpgradeIcon2.Length; i++)
            {
                blueUpgradeIcon2[i].SetActive(false);
            }
            for (int i = 0; i < redUpgradeIcon2.Length; i++)
            {
                redUpgradeIcon2[i].SetActive(false);
            }
						redUpgradeIcon2[currentSelection].SetActive(true);

			 blue_1.SetActive(false);
            blue_2.SetActive(false);
            blue_3.SetActive(false);
            blue_4.SetActive(false);
            red_1.SetActive(true);
            red_2.SetActive(true);
            red_3.SetActive(true);
            red_4.SetActive(true);
        }        

        counterLevel2.GetComponent<NumberCounter>().targetNumber = antzLevel[currentSelection] + 1;
    }

	/// <summary>
	/// Fills the unlock dialog with the selected class's name and team icon from the third set of
	/// arrays, and also sets counterLevel2 to level + 1.
	/// </summary>
	void SetUnlockMenuInfo()
    {
		blackBack.SetActive(true);

		for (int i = 0; i < classNames3.Length; i++)
        {
            classNames3[i].SetActive(false);
        }
        classNames3[currentSelection].SetActive(true);

        if(NewMenuController.Instance.team == "blue")
        {
            blueUpgradeIcon3.SetActive(true);
            redUpgradeIcon3.SetActive(false);
            for (int i = 0; i < blueUpgradeIcons3.Length; i++)
            {
                blueUpgradeIcons3[i].SetActive(false);
            }
            for (int i = 0; i < redUpgradeIcons3.Length; i++)
            {
                redUpgradeIcons3[i].SetActive(false);
            }
            blueUpgradeIcons3[currentSelection].SetActive(true);
        
        }
        else
        {
            blueUpgradeIcon3.SetActive(false);
            redUpgradeIcon3.SetActive(true);
            for (int i = 0; i < blueUpgradeIcons3.Length; i++)
            {
                blueUpgradeIcons3[i].SetActive(false);
            }
            for (int i = 0; i < redUpgradeIcons3.Length; i++)
            {
                redUpgradeIcons3[i].SetActive(false);
            }
            redUpgradeIcons3[currentSelection].SetActive(true);
        }        

        counterLevel2.GetComponent<NumberCounter>().targetNumber = antzLevel[currentSelection] + 1;
    }

    /// <summary>
    /// Writes the roster to Ant_0..Ant_4. In single-player mode 2, team 1 uses these keys and the
    /// other team uses keys ending in _2. In real-time matches the five values are sent to the
    /// other side, e.g. slots {12,1,1,3,-1} become "Char:12,1,1,3,-1". SaveRoster is skipped under
    /// the queen lock.
    /// </summary>
    public void FinishChar()
    {   
		NewMenuController NMC = NewMenuController.Instance;
        if(ConvertToES.GetInt("SinglePlayer") == 2)
        {
            if(NMC.teamSelect == 1)
            {
                ConvertToES.SetInt ("Ant_0", charSlot[0]);
                ConvertToES.SetInt ("Ant_1", charSlot[1]);
                ConvertToES.SetInt ("Ant_2", charSlot[2]);
                ConvertToES.SetInt ("Ant_3", charSlot[3]);
                ConvertToES.SetInt ("Ant_4", charSlot[4]);
            }
            else
            {
                ConvertToES.SetInt ("Ant_0_2", charSlot[0]);
                ConvertToES.SetInt ("Ant_1_2", charSlot[1]);
                ConvertToES.SetInt ("Ant_2_2", charSlot[2]);
                ConvertToES.SetInt ("Ant_3_2", charSlot[3]);
                ConvertToES.SetInt ("Ant_4_2", charSlot[4]);
            }
        }
        else
        {
            ConvertToES.SetInt ("Ant_0", charSlot[0]);
            ConvertToES.SetInt ("Ant_1", charSlot[1]);
            ConvertToES.SetInt ("Ant_2", charSlot[2]);
            ConvertToES.SetInt ("Ant_3", charSlot[3]);
            ConvertToES.SetInt ("Ant_4", charSlot[4]);

			if(Multiplayer.realTimeMatch)
			{
				MessageReceiver.SendData( "Char:" + ConvertToES.GetInt("Ant_" + 0) + "," + ConvertToES.GetInt("Ant_" + 1) + "," + ConvertToES.GetInt("Ant_" + 2) + "," +  ConvertToES.GetInt("Ant_" + 3) + "," +  ConvertToES.GetInt("Ant_" + 4));
			}
        }
       
        if(ConvertToES.GetInt ("DoTutorial") == 1)
        {
            handOnAdd.SetActive(false);
            handOnUnit.SetActive(false);
            handOnFinish.SetActive(false);
        }

		if(!queenLock)
        	SaveRoster();

		Lights.SetActive(true);
    }

    /// <summary>
    /// Both dialogs are filled first, then the mode set on UpButton by RefreshMenu picks one of
    /// them. Upgrades prefer coins, fall back to crystals, and otherwise show the not-enough dialog
    /// with the crystal price. Unlocks can only be paid in crystals. Example: at level 2 every
    /// price is read from index 1.
    /// </summary>
    public void buttonUpUn()
    {
		SetUpgradeMenuInfo();
		SetUnlockMenuInfo();

		NewMenuController NMC = NewMenuController.Instance;

		if(!upButton.GetComponent<UpButton>().isUnlock)
		{
			upgrading = true;
			
			barHealthR.SetActive(true);
			barAttackR.SetActive(true);
			barSpeedR.SetActive(true);
			barRangeR.SetActive(true);

			if(antzUpgradeCost[antzLevel[currentSelection] - 1] <= NMC.coins)
			{
				upgradeConfirm.SetActive(true);
				upgradeConfirmCoinIcon.SetActive(true);
				upgradeConfirmCrystalIcon.SetActive(false);
				upgradeConfirmCost.GetComponent<NumberCounter>().targetNumber = antzUpgradeCost[antzLevel[currentSelection] - 1];
				SetUnlockMenuInfo();
			}
			else if(antzUpgradeCostCrystal[antzLevel[currentSelection] - 1] <= NMC.crystals)
			{
				upgradeConfirm.SetActive(true);
				upgradeConfirmCoinIcon.SetActive(false);
				upgradeConfirmCrystalIcon.SetActive(true);
			
				upgradeConfirmCost.GetComponent<NumberCounter>().targetNumber = antzUpgradeCostCrystal[antzLevel[currentSelection] - 1];
				SetUnlockMenuInfo();
			}
			else
			{
				upgradeNoCrystals.SetActive(true);
				upgradeNoCrystalsCost.GetComponent<NumberCounter>().targetNumber = antzUpgradeCostCrystal[antzLevel[currentSelection] - 1];
			}
		}
		else
		{
			
			if(antzUnlockCost[currentSelection] <= NMC.crystals)
			{
				unlocking = true;
				unlockConfirm.SetActive(true);
				unlockConfirmCost.GetComponent<NumberCounter>().targetNumber = antzUnlockCost[currentSelection];
			}
			else
			{
				upgradeNoCrystals.SetActive(true);
				upgradeNoCrystalsCost.GetComponent<NumberCounter>().targetNumber = antzUnlockCost[currentSelection];
			}
		}
    }

    /// <summary>
    /// Only checks that a slot is free. The add button is shown only for unlocked classes with
    /// units available, but the queen setup and LoadRoster call this directly without those checks.
    /// </summary>
    public void AddNewUnit()
    {
        if(currentSlot < 5)
        { 
            if(ConvertToES.GetInt ("DoTutorial") == 1)
            {
                handOnFinish.SetActive(false);
                handOnUnit.SetActive(false);
                handOnAdd.SetActive(false);
            }

            charSlot[currentSlot] = currentSelection;
            antzAvaliable[currentSelection] -= 1;
            currentSlot++;
			upgrading = false;

			RefreshMenu();
        }
    }

	/// <summary>
	/// Maps a rate value v to 99 - 99·v/6, so 0 gives 99, 2 gives 66 and 6 gives 0. A larger input
	/// gives a shorter speed bar.
	/// </summary>
	float ConvertRoF(float value)
	{
		value = 99 - (value * 99) / 6; 
		return value;
	}

    void RefreshMenu()
    {
        for (int i = 0; i < 13; i++)
        {

            if(currentSelection != i)
            { 
                classModels[i].SetActive(false);
				classNames[i].SetActive(false);
            }

        }
		// t ends as 1 when the selected class's name is showing and 0 when the class is locked. At
		// 0 the placeholder name in slot 13 is shown.
		int t = 0;
        for (int i = 0; i < 13; i++)
        {
            if(currentSelection == i)
            { 
                classModels[i].SetActive(true);
				classNames[i].SetActive(true);
				t++;
            }            
        }        

		if(isClassLocked[currentSelection])
		{
			Lights.SetActive(false);
			classNames[currentSelection].SetActive(false);
			t--;
		}
		else
		{
			Lights.SetActive(true);
		}

		if(t == 0)
		{
			classNames[13].SetActive(true);
		}
		else
		{
			classNames[13].SetActive(false);
		}

        NewMenuController NMC = NewMenuController.Instance;
		
		if(!isClassLocked[currentSelection])
		{
			counterUnitsGroup.SetActive(true);
			infoButton.SetActive(true);

			// The info dialog comes from the AntClasses component on the scene object named after
			// the class's antClasses entry. If that component is missing, infoDialog keeps its
			// previous value.
			AntClasses ac = GameObject.Find(NMC.antClasses[currentSelection].ToString()).GetComponent<AntClasses>();
			if(ac!=null)
			{
				if(NMC.team=="blue")
					infoDialog = ac.unlockedDialogBlue;
				else
					infoDialog = ac.unlockedDialogRed;
			}
		}
		else
		{
			counterUnitsGroup.SetActive(false);
			infoButton.SetActive(false);
		}

        // antData is indexed [class, stat, level-1], with stat 0 health, 1 attack, 2 speed and 3
        // range. Only speed is passed through ConvertRoF.
        float health = NMC.antData[currentSelection, 0, antzLevel[currentSelection] - 1];
        float attack = NMC.antData[currentSelection, 1, antzLevel[currentSelection] - 1];
        float speed = NMC.antData[currentSelection, 2, antzLevel[currentSelection] - 1];
        float range = NMC.antData[currentSelection, 3, antzLevel[currentSelection] - 1];
		speed = ConvertRoF(speed);

        float health2 = 0;
        float attack2 = 0;
        float speed2 = 0;
        float range2 = 0;

        //unlocked meter crap

        if(antzLevel[currentSelection] != 10)
        {
            health2 = NMC.antData[currentSelection, 0, antzLevel[currentSelection]];
            attack2 = NMC.antData[currentSelection, 1, antzLevel[currentSelection]];
            speed2 = NMC.antData[currentSelection, 2, antzLevel[currentSelection]];
            range2 = NMC.antData[currentSelection, 3, antzLevel[currentSelection]];
			speed2 = ConvertRoF(speed2);
        }

        // Each bar is the stat divided by its max, e.g. health 150 with maxHealth 300 gives 0.5.
        barHealth.GetComponent<UISlider>().sliderValue = (health/maxHealth);
        barAttack.GetComponent<UISlider>().sliderValue = (attack/maxAttack);
        barSpeed.GetComponent<UISlider>().sliderValue = (speed/maxSpeed);
        barRange.GetComponent<UISlider>().sliderValue = (range/maxRange);

        barHealth2.GetComponent<UISlider>().sliderValue = (health/maxHealth);
        barAttack2.GetComponent<UISlider>().sliderValue = (attack/maxAttack);
        barSpeed2.GetComponent<UISlider>().sliderValue = (speed/maxSpeed);
        barRange2.GetComponent<UISlider>().sliderValue = (range/maxRange);

		// The R bars are switched on before their values are set and switched off again afterwards
		// unless an upgrade dialog is in progress.
		barHealthR.SetActive(true);
        barAttackR.SetActive(true);
        barSpeedR.SetActive(true);
        barRangeR.SetActive(true);
        
		barHealthR.GetComponent<UISlider>().sliderValue = (health2/maxHealth);
        barAttackR.GetComponent<UISlider>().sliderValue = (attack2/maxAttack);
        barSpeedR.GetComponent<UISlider>().sliderValue = (speed2/maxSpeed);
        barRangeR.GetComponent<UISlider>().sliderValue = (range2/maxRange);

		barHealthR2.GetComponent<UISlider>().sliderValue = (health2/maxHealth);
        barAttackR2.GetComponent<UISlider>().sliderValue = (attack2/maxAttack);
        barSpeedR2.GetComponent<UISlider>().sliderValue = (speed2/maxSpeed);
        barRangeR2.GetComponent<UISlider>().sliderValue = (range2/maxRange);

		if(!upgrading)
		{
			barHealthR.SetActive(false);
			barAttackR.SetActive(false);
			barSpeedR.SetActive(false);
			barRangeR.SetActive(false);
		}

		//numbers

		counterHealth.GetComponent<NumberCounter>().targetNumber = (int)health;
        counterAttack.GetComponent<NumberCounter>().targetNumber = (int)attack;
        counterSpeed.GetComponent<NumberCounter>().targetNumber = (int)speed;
        counterRange.GetComponent<NumberCounter>().targetNumber = (int)range;

		counterHealth2.GetComponent<NumberCounter>().targetNumber = (int)health2;
        counterAttack2.GetComponent<NumberCounter>().targetNumber = (int)attack2;
        counterSpeed2.GetComponent<NumberCounter>().targetNumber = (int)speed2;
        counterRange2.GetComponent<NumberCounter>().targetNumber = (int)range2;

        counterUnitAmount.GetComponent<NumberCounter>().targetNumber = antzAvaliable[currentSelection];
        counterSlotNum.GetComponent<NumberCounter>().targetNumber = currentSlot;


        if(antzAvaliable[currentSelection] > 0 && currentSlot < 5 && !isClassLocked[currentSelection])
        {
            addButton.SetActive(true);
        }
        else
        {
            addButton.SetActive(false);
        }

        // Up button modes: a locked class shows the unlock price and a medal with the required
        // star level; a class below level 10 shows the next step's coin and crystal prices; at
        // level 10 the button is hidden.
        if(isClassLocked[currentSelection])
        {
            upButton.SetActive(true);
            upButton.GetComponent<UpButton>().isUnlock = true;
            upButton.GetComponent<UpButton>().valueCrystals = antzUnlockCost[currentSelection];
			medal.SetActive(true);
			level.SetActive(false);
			counterLevel.GetComponent<NumberCounter>().targetNumber = antzUnlockLevel[currentSelection];
            
        }
        else if(antzLevel[currentSelection] < 10)
        {
            upButton.SetActive(true);
            upButton.GetComponent<UpButton>().isUnlock = false;
            upButton.GetComponent<UpButton>().valueCoins = antzUpgradeCost[antzLevel[currentSelection] - 1];
            upButton.GetComponent<UpButton>().valueCrystals = antzUpgradeCostCrystal[antzLevel[currentSelection] - 1];
			upButton.GetComponent<UpButton>().SetPrice();
			medal.SetActive(false);
			level.SetActive(true);
			counterLevel.GetComponent<NumberCounter>().targetNumber = antzLevel[currentSelection];
			
        }
        else
        {
            upButton.SetActive(false);
			medal.SetActive(false);
			level.SetActive(true);
			counterLevel.GetComponent<NumberCounter>().targetNumber = antzLevel[currentSelection];
        }
        // A full roster (5) swaps the add button for the finish button, and the tutorial hand then
        // points at finish.
        if(currentSlot == 5)
        {
            finishButton.SetActive(true);
            if(ConvertToES.GetInt ("DoTutorial") == 1)
            {
                handOnFinish.SetActive(true);
                handOnAdd.SetActive(false);
                handOnUnit.SetActive(false);
            }
            addButton.SetActive(false);
        }
        else
        {
            finishButton.SetActive(false);
            if(ConvertToES.GetInt ("DoTutorial") == 1)
            {
                handOnFinish.SetActive(false);
                handOnAdd.SetActive(false);
                handOnUnit.SetActive(false);
            }
        }

        UpdateRoster();
    }

	/// <summary>
	/// Opens the info dialog chosen by the last RefreshMenu, starting at stage 1.
	/// </summary>
	public void ClickedInfoButton()
	{
		
		infoDialog.GetComponent<DialogController2>().startStage = 1;
		infoDialog.SetActive(true);
	}

    /// <summary>
    /// Roster slots map to polaroid slots out of order: 0→0, 1→2, 2→4, 3→1, 4→3. Setting refresh
    /// tells the polaroid to redraw.
    /// </summary>
    public void UpdateRoster()
    {
        for (int i = 0; i < 5; i++)
        {
            rosterGizmo[i].SetActive(true);

            if(i == 0)
            {
                Polaroid.GetComponent<PolaroidController>().slot[0] = charSlot[i];
            }
            if(i == 1)
            {
                Polaroid.GetComponent<PolaroidController>().slot[2] = charSlot[i];
            }
            if(i == 2)
            {
                Polaroid.GetComponent<PolaroidController>().slot[4] = charSlot[i];
            }
            if(i == 3)
            {
                Polaroid.GetComponent<PolaroidController>().slot[1] = charSlot[i];
            }
            if(i == 4)
            {
                Polaroid.GetComponent<PolaroidController>().slot[3] = charSlot[i];
            }

            rosterGizmo[i].GetComponent<RosterGizmo>().value = charSlot[i];
            rosterGizmo[i].GetComponent<RosterGizmo>().RefreshSlot();
        }
        Polaroid.GetComponent<PolaroidController>().refresh = true;
    }

    void Update()
    {
		bool updatemenu = false;
        // A click is consumed by clearing its flag. Only a change of class flags the up button for
        // update and changes currentSelection. Highlighting is reapplied every frame so the
        // selected button stays hovered.
        for (int i = 0; i < 13; i++)
        {
            if(classButtons[i].GetComponent<ClickedOnClick>().clicked)
            {
                classButtons[i].GetComponent<ClickedOnClick>().clicked = false;
            
                if(ConvertToES.GetInt ("DoTutorial") == 1)
                {
                    handOnUnit.SetActive(false);
                    handOnFinish.SetActive(false);
                    handOnAdd.SetActive(true);
                }
                upgrading = false;
            
                if(i != currentSelection)
                {
                    upButton.GetComponent<UpButton>().update = true;
                    currentSelection = i;
					updatemenu = true;
                }
            }
            if(i == currentSelection)
            {
            	classButtons[i].GetComponent<UIImageButton>().OnHover(true);
            }
            else
            {
            	classButtons[i].GetComponent<UIImageButton>().OnHover(false);
            }
        }

		// notdisplayed is fixed at 1, so RefreshMenu runs on every frame while the menu is active,
		// and changes to currentSelection or upgrading show up on the next frame.
		int notdisplayed = 1;
		updatemenu = notdisplayed != 0;

		if(notdisplayed != 0)
		{
			updatemenu = false;
			RefreshMenu();
		}
        if(backButton.GetComponent<ClickedOnClick>().clicked && NewMenuController.Instance.MenuState == "CHARACTER")
        {
			backButton.GetComponent<ClickedOnClick>().clicked = false;

            // In a real-time match the second player gets NewMenuController's OpenSure dialog.
            // Everyone else closes this screen and gets the level panel, whose OnEnable is called
            // directly.
            if(Multiplayer.realTimeMatch && Multiplayer.isSecondPlayer )
            {
                NewMenuController.Instance.OpenSure();
            }
            else
            {
                ShutDownCharacterMenu();  
                levelPanel.SetActive(true);
                levelPanel.GetComponent<LevelMenu>().OnEnable();
            }
        }
        if(shopButton.GetComponent<ClickedOnClick>().clicked && NewMenuController.Instance.MenuState == "CHARACTER")
        {
            shopButton.GetComponent<ClickedOnClick>().clicked = false;
           
            Invoke("HideMenu", 1f);
        }
        // The second shop button is ignored when NewMenuController reports isJailbroken.
        if(shopButton2.GetComponent<ClickedOnClick>().clicked && NewMenuController.Instance.MenuState == "CHARACTER" && !NewMenuController.Instance.isJailbroken)
        {
			shopButton2.GetComponent<ClickedOnClick>().clicked = false;
            
            Invoke("HideMenu", 1f);
        }
    }
    /// <summary>
    /// Plays the same slide-out as EndCharMenu but deactivates at 2 s, without opening the item
    /// menu or saving the roster.
    /// </summary>
    public void ShutDownCharacterMenu()
    {
        Invoke("UnslamMenu", 0.06f);
        Invoke("HideMenu", 2f);
    }
    /// <summary>
    /// Removes the front unit unless slot 0 is empty or the queen lock holds, and returns it to its
    /// class's available count. Example: {3,5,7,-1,-1} with currentSlot 3 becomes {5,7,-1,-1,-1}
    /// with currentSlot 2. If slot 1 was already empty, slot 0 simply stays -1.
    /// </summary>
    public void clearSlot0()
    {
		if(charSlot[0] == -1 || queenLock)
		{
			return;
		}
        antzAvaliable[charSlot[0]] += 1;
        charSlot[0] = -1;

        if(charSlot[1] != -1)
        {
            charSlot[0] = charSlot[1];
            charSlot[1] = charSlot[2];
            charSlot[2] = charSlot[3];
            charSlot[3] = charSlot[4];
            charSlot[4] = -1;
        }
        currentSlot -= 1;
        UpdateRoster();
    }

    /// <summary>
    /// Same shift-forward removal from slot 1. There is no empty-slot or queen check, so slot 1
    /// must hold a class; indexing antzAvaliable with -1 would throw.
    /// </summary>
    public void clearSlot1()
    {
        antzAvaliable[charSlot[1]] += 1;
        charSlot[1] = -1;

        if(charSlot[2] != -1)
        {
            charSlot[1] = charSlot[2];
            charSlot[2] = charSlot[3];
            charSlot[3] = charSlot[4];
            charSlot[4] = -1;
        }
        currentSlot -= 1;
        UpdateRoster();
    }

    /// <summary>
    /// Removes slot 2 and moves slots 3 and 4 forward if slot 3 is filled; slot 2 must hold a
    /// class.
    /// </summary>
    public void clearSlot2()
    {
        antzAvaliable[charSlot[2]] += 1;
        charSlot[2] = -1;

        if(charSlot[3] != -1)
        {
            charSlot[2] = charSlot[3];
            charSlot[3] = charSlot[4];
            charSlot[4] = -1;
        }
        currentSlot -= 1;
        UpdateRoster();
    }

    /// <summary>
    /// Removes slot 3 and moves slot 4 forward if it is filled; slot 3 must hold a class.
    /// </summary>
    public void clearSlot3()
    {
        antzAvaliable[charSlot[3]] += 1;
        charSlot[3] = -1;

        if(charSlot[4] != -1)
        {
            charSlot[3] = charSlot[4];
            charSlot[4] = -1;
        }
        currentSlot -= 1;
        UpdateRoster();
    }

    /// <summary>
    /// Last slot, so there is nothing to shift; slot 4 must hold a class.
    /// </summary>
    public void clearSlot4()
    {
        antzAvaliable[charSlot[4]] += 1;
        charSlot[4] = -1;
        currentSlot -= 1;
        UpdateRoster();
    }

	/// <summary>
	/// Stores the roster under Roster_Ant_ keys, using the same team-suffix rule as FinishChar so
	/// that LoadRoster reads back the matching set.
	/// </summary>
	void SaveRoster()
	{
		NewMenuController NMC = NewMenuController.Instance;
		if(ConvertToES.GetInt("SinglePlayer") == 2)
		{
			if(NMC.teamSelect == 1)
			{
				ConvertToES.SetInt ("Roster_Ant_0", charSlot[0]);
				ConvertToES.SetInt ("Roster_Ant_1", charSlot[1]);
				ConvertToES.SetInt ("Roster_Ant_2", charSlot[2]);
				ConvertToES.SetInt ("Roster_Ant_3", charSlot[3]);
				ConvertToES.SetInt ("Roster_Ant_4", charSlot[4]);
			}
			else
			{
				ConvertToES.SetInt ("Roster_Ant_0_2", charSlot[0]);
				ConvertToES.SetInt ("Roster_Ant_1_2", charSlot[1]);
				ConvertToES.SetInt ("Roster_Ant_2_2", charSlot[2]);
				ConvertToES.SetInt ("Roster_Ant_3_2", charSlot[3]);
				ConvertToES.SetInt ("Roster_Ant_4_2", charSlot[4]);
			}
		}
		else
		{
			ConvertToES.SetInt ("Roster_Ant_0", charSlot[0]);
			ConvertToES.SetInt ("Roster_Ant_1", charSlot[1]);
			ConvertToES.SetInt ("Roster_Ant_2", charSlot[2]);
			ConvertToES.SetInt ("Roster_Ant_3", charSlot[3]);
			ConvertToES.SetInt ("Roster_Ant_4", charSlot[4]);
		}
	}

	/// <summary>
	/// Re-adds the five saved classes through AddNewUnit, which advances currentSlot.
	/// currentSelection is left at the last loaded class.
	/// </summary>
	void LoadRoster()
	{
		NewMenuController NMC = NewMenuController.Instance;
			if(ConvertToES.GetInt("SinglePlayer") == 2)
			{
				if(NMC.teamSelect == 1)
				{
					for (int i = 0; i < 5; i++)
					{
						currentSelection = ConvertToES.GetInt("Roster_Ant_"+i.ToString());
						AddNewUnit();
					}
				}
				else
				{
					for (int i = 0; i < 5; i++)
					{
						currentSelection = ConvertToES.GetInt("Roster_Ant_"+i.ToString()+"_2");
						AddNewUnit();
					}
				}
			}
			else
			{
				for (int i = 0; i < 5; i++)
				{
					currentSelection = ConvertToES.GetInt("Roster_Ant_"+i.ToString());
					AddNewUnit();
				}
			}
	}

}
