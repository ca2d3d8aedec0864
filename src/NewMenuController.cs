/*
 * Runs the main menu scene. On Start it loads the player's saved totals and the per-class and
 * per-item tables from the ConvertToES key store. It then reads the previous battle's result and
 * either routes to the end-of-battle or level menus or plays the intro fade that leads to the
 * title. Menu changes are chained through Invoke and coroutines, called by method name with fixed
 * delays. The string MenuState records the current screen so BackButton and OpenShop can choose
 * where to go. Crystals and coins are written back to the store each time their counters are
 * refreshed, and buttonEnabled and backButtonEnabled act as short cooldowns that delayed Invoke
 * calls re-enable.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using dalvoLia;

public class NewMenuController : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start, so it is null until a controller has started and then points to the most
    /// recently started one; several methods here reach fields through it.
    /// </summary>
    public static NewMenuController Instance;

    #region MEMBERVARS
    public GameObject characterMenu;
    public GameObject areYouSure;
    public string levelToLoad;
    public int playerLevel = 13;
    public int xp;
    public List<int> xpPerLevel = new List<int>();
    public int stars = 10;
    int starMax = 190;
    public int crystals = 123;
    /// <summary>
    /// One of the four codes EASY, NORM, HARD or KAMA as set by SetDifficulty; WinRowCheck and
    /// SetItemAmounts compare against these exact strings.
    /// </summary>
    public string difficulty = "EASY";
    public int coins = 1050;
    public GameObject crystalNums;
    public GameObject levelNums;
    public GameObject coinNums;
    public float xOut = -73;
    public float xIn = -10;
    /// <summary>
    /// This class assigns LOADING, TITLE, MAIN, LINKS, OPTIONS, TEAM, CHARACTER and LEVELS;
    /// BackButton also tests DIFFICULTY and SHOP, which are not assigned in this class.
    /// </summary>
    public string MenuState = string.Empty;
    /// <summary>
    /// Copied from the "Battle_Round" key in JumpToEndMenu, which deletes that key and writes it
    /// back with the possibly advanced value.
    /// </summary>
    public int battleRound;
    public bool needBack;
    public GameObject leftSide;
    public GameObject shopButton;
    public GameObject facebookPopup;
    public GameObject hand;
    public GameObject rateMePopup;
    public GameObject fbSharingPopup;
    public GameObject coinRewardedPopup;
    #endregion

    #region BOTTOM RIGHT BUTTON VARS
    [Header("Bottom right buttons")]
    public GameObject adsButton;
    [Header("Bottom right buttons")]
    public GameObject achButton;
    [Header("Bottom right buttons")]
    public GameObject iOSLeaderButton;
    [Header("Bottom right buttons")]
    public GameObject androidLeaderButton;
    #endregion
    int rateMeTimes = 0;
    bool canGet10 = true;

    #region SIDE A
    //Game Info
    public string[] antClasses = new string[13];
    /// <summary>
    /// Each entry is used as the prefix of every stored key for that item, so the entries must
    /// match the names used when the data was saved.
    /// </summary>
    public string[] itemClasses = new string[10];
    /// <summary>
    /// Indexed [class, stat, level]: 13 classes, the 4 stat codes HL, DM, FR, RN in that order, and
    /// 10 levels, filled by GetAntData.
    /// </summary>
    public float[,,] antData = new float[13, 4, 10];
    /// <summary>
    /// Indexed [item, stat, level]: 10 items, the 5 stat codes HL, HP, DM, DR, CD in that order,
    /// and 10 levels, filled by GetItemData.
    /// </summary>
    public float[,,] itemData = new float[10, 5, 10];


    //Level Select
    public List<int> ants = new List<int>();
    #endregion

    #region TEAM VARS
    /// <summary>
    /// Expected to be "blue" or "red"; SetTeams only persists those two values, and the unlock
    /// methods fall back to the blue dialog for anything else.
    /// </summary>
    public string team = "blue";
    public int teamSelect = 1;
    #endregion
    public string language = "ENGLISH";
    public string results = string.Empty;
    /// <summary>
    /// Stays -1 until JumpToEndMenu reads the "Battle_Level" key.
    /// </summary>
    public int lastLevel = -1;

    //Unlock info
    public bool[] classLocked = new bool[13];
    public int[] classLevel = new int[13];
    public int[] unlockLevel = new int[13];
    public int[] unlockCost = new int[13];

    /// <summary>
    /// Parallel arrays indexed like itemClasses and filled by GetItemData.
    /// </summary>
    public bool[] itemLocked = new bool[10];
    public int[] itemLevel = new int[10];
    public int[] itemUnlockLevel = new int[10];
    public int[] itemUnlockCost = new int[10];

    #region MENUS
    public GameObject EndMenu;
    public GameObject LevelMenu;
    #endregion

    #region INTRO ANCHORS
    public GameObject loadingAnchor;
    public GameObject BackgroundAnchor;
    public GameObject BackgroundBlackPanel;
    public GameObject BackgroundSunSpr;
    public GameObject ForegroundSunSpr;
    public GameObject titleAnchor;
    public GameObject titleButton;
    public GameObject touchNotice;
    public GameObject copyNotice;
    public GameObject statBarAnchor, statBarLAnchor, statBarRAnchor;
    public GameObject ShutterAssy;
    public AudioSource introSource;
    public AudioSource themeSource;
    #endregion
    #region MAINMENU
    public GameObject mainMenu;
    public GameObject teamSelectMenu;
    public GameObject optionsMenu;
    public GameObject bottomLeftMenu;
    public GameObject bottomRightMenu;
    public GameObject dailyMenu;
    public GameObject linksMenu;
    public GameObject askForCampaign;
    /// <summary>
    /// True after YesCampaign; reset to false by NoCampaign and by the two-player entry.
    /// </summary>
    public bool continueCampaign;
    public GameObject twoPlayersPopUp;
    #endregion
    /// <summary>
    /// Hidden by HideCurrentMenu when the shop opens from a non-main screen; it is not assigned in
    /// this class.
    /// </summary>
    public GameObject currentMenu;
    public GameObject jailbrokenPopUp;
    #region SHOP
    public GameObject ShopMenu;
    /// <summary>
    /// When true, OpenShop shows jailbrokenPopUp instead of opening the shop.
    /// </summary>
    public bool isJailbroken = false;
    #endregion
    #region SOUND VARS
    /// <summary>
    /// These defaults match the values GetPlayerInfo stores on a first run.
    /// </summary>
    public float soundVol = 1.0f;
    public float musicVol = 0.2f;
    #endregion

    //Unlock Info
    public GameObject unlockPanel;
    /// <summary>
    /// Chosen by UnlockClass or UnlockItem and shown by ShowDialog after the unlock panel is
    /// hidden; it keeps its last value afterwards.
    /// </summary>
    GameObject dialog;

    /// <summary>
    /// Lets a caller run any method of this component, private ones included (for example Yes,
    /// Later or MainMenuCampaign), by passing its name as a string. The call goes through Invoke
    /// with no delay. An empty name is skipped, but other names are not checked here.
    /// </summary>
    public void ActivateScript(string name)
    {
        Debug.Log("ACTIVATE: " + name);
        if (name != string.Empty)
        {
            Invoke(name, 0.0f);
        }
    }

    /// <summary>
    /// For every class i, stat j and level x it builds the key className + "_" + i + statCode + x.
    /// For example, class 2, DM stat, level 4 gives antClasses[2] + "_2_DM4". It then reads four
    /// per-class values that have no level suffix.
    /// </summary>
    public void GetAntData()
    {
        for (int i = 0; i < 13; ++i)
        {
            // Go through 4 stats for each class
            for (int j = 0; j < 4; ++j)
            {

                string stat = null ;
                // Get each stat
                switch (j)
                {
                    case 0: stat = "_HL"; break;
                    case 1: stat = "_DM"; break;
                    case 2: stat = "_FR"; break;
                    case 3: stat = "_RN"; break;
                    default: break;
                }
                // Go through each level
                for (int x = 0; x < 10; x++)
                {
                    // The index appears in the key as well as the name, so renaming or reordering
                    // antClasses changes which stored values are found.
                    antData[i, j, x] = ConvertToES.GetFloat(antClasses[i] + "_" + i + stat + x);
                }
            }
            classLevel[i] = ConvertToES.GetInt(antClasses[i] + "_" + i + "_LV");
            unlockLevel[i] = ConvertToES.GetInt(antClasses[i] + "_" + i + "_UL");
            unlockCost[i] = ConvertToES.GetInt(antClasses[i] + "_" + i + "_UC");
            int lock1 = ConvertToES.GetInt(antClasses[i] + "_" + i + "_LK");
            // Only a stored 1 marks the class as locked; any other value counts as unlocked.
            if (lock1 == 1)
                classLocked[i] = true;
            else
                classLocked[i] = false;
        }
    }

    /// <summary>
    /// Works the same way as GetAntData over 10 items and 5 stats. The HL and DM codes appear in
    /// both tables but at different stat indices: DM is j = 1 for ants and j = 2 for items.
    /// </summary>
    public void GetItemData()
    {
        for (int i = 0; i < 10; i++)
        {
            // Go through 5 stats for each item
            for (int j = 0; j < 5; j++)
            {

                string stat = null;
                // Get each stat
                switch (j)
                {
                    case 0: stat = "_HL"; break;
                    case 1: stat = "_HP"; break;
                    case 2: stat = "_DM"; break;
                    case 3: stat = "_DR"; break;
                    case 4: stat = "_CD"; break;
                    default: break;
                }
                // Go through each level
                for (int x = 0; x < 10; x++)
                {
                    // Example: item 3, CD stat (j = 4), level 9 reads itemClasses[3] + "_3_CD9".
                    itemData[i, j, x] = ConvertToES.GetFloat(itemClasses[i] + "_" + i + stat + x);
                }
            }
            itemLevel[i] = ConvertToES.GetInt(itemClasses[i] + "_" + i + "_LV");
            itemUnlockLevel[i] = ConvertToES.GetInt(itemClasses[i] + "_" + i + "_UL");
            itemUnlockCost[i] = ConvertToES.GetInt(itemClasses[i] + "_" + i + "_UC");
            int lock1 = ConvertToES.GetInt(itemClasses[i] + "_" + i + "_LK");
            if (lock1 == 1)
                itemLocked[i] = true;
            else
                itemLocked[i] = false;
        }
    }

    public void UpdateCrystalsWithTapjoy()
    {
    }

#region GAME CENTER
    /// <summary>
    /// Adds one to the stored streak without saving it, so the count includes the win being
    /// processed. Start stores the incremented streak only after this call. The test is for exactly
    /// 5, so the achievement fires on the fifth straight win and not again on the sixth or later.
    /// difficulty must already be set, which Start does first.
    /// </summary>
    void WinRowCheck()
    {
        int wins = ConvertToES.GetInt("WinInARow", 0) + 1;
        if (wins == 5)
        {
            if(difficulty == "EASY")
                GameCenterExample.instance.SubmitAchivementAmount(GameCenterExample.instance.ach_easyRow, 100.0f,true);
            else if (difficulty == "NORM")
                GameCenterExample.instance.SubmitAchivementAmount(GameCenterExample.instance.ach_normRow, 100.0f, true);
            else if (difficulty == "HARD")
                GameCenterExample.instance.SubmitAchivementAmount(GameCenterExample.instance.ach_hardRow, 100.0f, true);
            else if(difficulty == "KAMA")
                GameCenterExample.instance.SubmitAchivementAmount(GameCenterExample.instance.ach_kamaRow, 100.0f, true);
        }
    }
    /// <summary>
    /// The thresholds are cumulative: 90 stars submits the first two achievements, and 145 or more
    /// submits all three. LoadPlayerStars calls this each time it runs, so every threshold already
    /// reached is submitted again.
    /// </summary>
    void CheckStarAchivements()
    {
        if (stars >= 34)
        {
            GameCenterExample.instance.SubmitAchivementAmount(GameCenterExample.instance.ach_unlockNorm, 100.0f,true);
        }
        if (stars >= 86)
        {
            GameCenterExample.instance.SubmitAchivementAmount(GameCenterExample.instance.ach_unlockHard, 100.0f, true);
        }
        if (stars >= 145)
        {
            GameCenterExample.instance.SubmitAchivementAmount(GameCenterExample.instance.ach_unlockKama, 100.0f, true);
        }
    }
#endregion

    /// <summary>
    /// Maps 1 to 4 onto the difficulty codes; 0 or any other value leaves difficulty unchanged.
    /// </summary>
    void SetDifficulty(int d)
    {
        switch (d)
        {
            case 1:
                difficulty = "EASY";
                break;
            case 2:
                difficulty = "NORM";
                break;
            case 3:
                difficulty = "HARD";
                break;
            case 4:
                difficulty = "KAMA";
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Opens the same leaderboard view as OpenLeaderBoards.
    /// </summary>
    public void OpenGameCenter()
    {
        GameCenterExample.ShowLeaderBoard();
    }

    public void OpenLeaderBoards()
    {
        GameCenterExample.ShowLeaderBoard();
    }

    public void OpenAchievements()
    {
        GameCenterExample.ShowAchievements();
    }


    /// <summary>
    /// The order matters. GetPlayerInfo must load the saved totals before UpdateCoins and
    /// UpdateCrystals run, because those methods write the fields back to the store and would
    /// otherwise save the inspector defaults. The class and item tables are loaded before the
    /// battle result is handled.
    /// </summary>
    void Start()
    {
        Instance = this;


        // The iOS leaderboard button is destroyed whenever it is assigned, on every platform.
        if(iOSLeaderButton)
            Destroy(iOSLeaderButton);


        // Keeps the device awake and forces full screen at the current resolution.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Screen.fullScreen = true;
        Screen.SetResolution(Screen.width, Screen.height, true);

        if (!Multiplayer.realTimeMatch)
        {
            ShowShopButton(true);
        }
        // Restores normal time because the Invoke delays, WaitForSeconds and tweens used by the
        // menu all run on scaled time.
        Time.timeScale = 1;
        GetPlayerInfo();
        SetUpGUI();
        UpdateCoins();
        UpdateRank();
        UpdateCrystals();
        GetAntData();
        GetItemData();


        if (!Multiplayer.realTimeMatch)
        {
            // A missing key gives an empty result, which selects the final else branch (the fresh
            // menu entry).
            results = PlayerPrefs.GetString("Battle_Result", string.Empty);

            ConvertToES.DeleteKey("Battle_Result");

            // Difficulty is restored before WinRowCheck because the achievement chosen depends on
            // it. The streak is checked before it is incremented and saved.
            if (results == "WON")
            {
                canGet10 = true;
                SetDifficulty(ConvertToES.GetInt("Difficulty"));
                WinRowCheck();

                int wins =  ConvertToES.GetInt("WinInARow");
                wins = wins + 1;
                ConvertToES.SetInt("WinInARow", wins);


                // Load_Roster is 1 after any finished battle and 0 on a fresh menu entry.
                ConvertToES.SetInt("Load_Roster", 1);
				ConvertToES.SetInt("NumberOfWins", ConvertToES.GetInt("NumberOfWins", 0) + 1);
                Dictionary<string, object> dict = new Dictionary<string, object>();
                dict["Level"] = ConvertToES.GetInt("Battle_Round");
                dict["LevelName"] = levelToLoad;
                dict["Team"] = team;
                // Logs the completion event with the running win total as its value and the round,
                // level name and team as parameters.
                FB.AppEvents.LogEvent("LevelCompleted", ConvertToES.GetInt("NumberOfWins"), dict);

                GameCenterExample.instance.SubmitScoreToLeaderboard(GameCenterExample.instance.lb_TotalWins, ConvertToES.GetInt("NumberOfWins"));
                if (!Multiplayer.realTimeMatch)
                {
                    JumpToEndMenu();
                }
                else
                    BackToTitle();

            }
            else if (results == "LOST")
            {
                Dictionary<string, object> dict = new Dictionary<string, object>();
                dict["Level"] = ConvertToES.GetInt("Battle_Round");
                dict["LevelName"] = levelToLoad;
                dict["Team"] = team;
                FB.AppEvents.LogEvent("GameOver", ConvertToES.GetInt("NumberOfWins"), dict);
                SetDifficulty(ConvertToES.GetInt("Difficulty"));
                // A loss resets the win streak to zero.
                ConvertToES.SetInt("WinInARow", 0);

                ConvertToES.SetInt("Load_Roster", 1);
                if (!Multiplayer.realTimeMatch)
                {
                    JumpToEndMenu();

                }
                else
                    BackToTitle();

            }
            else
            {
                // No stored result: this is a fresh entry. It clears the streak and the result
                // strings of levels 0 to 18, then plays the intro fade that leads to the title.
                ConvertToES.SetInt("WinInARow", 0);
                for (int i = 0; i < 19; ++i)
                {
                    PlayerPrefs.SetString("Level_" + i + "_Result", string.Empty);
                }

                ConvertToES.SetInt("Load_Roster", 0);
                if (!Multiplayer.realTimeMatch)
                {
                    StartCoroutine(FadeIn());

                }
                else
                    BackToTitle();
            }

        }
    }

    /// <summary>
    /// Closes the rate prompt and hands control back to EndMenu. Yes also ends here.
    /// </summary>
    void Later()
    {
        rateMePopup.SetActive(false);
        EndMenu.GetComponent<EndMenu>().ExecuteAfterRate();
    }

    /// <summary>
    /// Opens the store page, stores the Rated flag, and then continues exactly like Later.
    /// </summary>
    void Yes()
    {
        RateGame();
        ConvertToES.SetInt("Rated", 1);
        Later();
    }

    public void ShowCoinPopup()
    {
        coinRewardedPopup.SetActive(true);
    }

    public void HideCoinPopup()
    {
        coinRewardedPopup.SetActive(false);
    }

    public void ShowFBPopup()
    {
        fbSharingPopup.SetActive(true);
    }

    public void HideFBPopup()
    {
        fbSharingPopup.SetActive(false);
    }

    /// <summary>
    /// Clears the stored battle result and the PlayedOnceTrailer flag. Clearing that flag lets the
    /// blue ending in JumpToEndMenu play again.
    /// </summary>
    public void AskForCampaign()
    {
        ConvertToES.DeleteKey("Battle_Result");
        ConvertToES.DeleteKey("PlayedOnceTrailer");
        SlamShutters();
        LevelMenu.SetActive(true);
    }

    /// <summary>
    /// Clears results, the result strings of levels 0 to 18, and the given menu's AI pick and
    /// selected level; -1 means no level is selected.
    /// </summary>
    public void Reset(LevelMenu l)
    {
        results = string.Empty;
        for (int i = 0; i < 19; ++i)
        {
            PlayerPrefs.SetString("Level_" + i + "_Result", string.Empty);
        }
        l.aiPick = false;
        l.selectedLevel = -1;
    }

    /// <summary>
    /// The theme source, the intro source and this object's own AudioSource get the music volume,
    /// and every other AudioSource found gets the sound volume. Only sources present at the time of
    /// the call are changed, so it must run again after new ones appear.
    /// </summary>
    public void SetSounds()
    {

        AudioSource p = gameObject.GetComponent<AudioSource>();
        AudioSource[] sources = FindObjectsOfType(typeof(AudioSource)) as AudioSource[];
        foreach (AudioSource s in sources)
        {
            if (s == themeSource || s == introSource || s == p)
            {
                s.volume = musicVol;
            }
            else
            {
                s.volume = soundVol;
            }

        }

        // NGUI's global UI sound volume follows the effects volume.
        NGUITools.soundVolume = soundVol;
    }

    public void OpenFaceBook()
    {
        Application.OpenURL("http://www.facebook.com/pages/Army-Antz/100000000000000");
    }

    public void OpenTwitter()
    {
        Application.OpenURL("https://twitter.com/ArmyAntz");
    }

    /// <summary>
    /// Also called by Yes before the Rated flag is stored.
    /// </summary>
    public void RateGame()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.armyantz");
    }

    public void OpenEveryplay()
    {
        Application.OpenURL("https://everyplay.com/army-antz/home");
    }

    public void ShowShopButton(bool show)
    {
        shopButton.SetActive(show);
    }
#region STATE CONTROL
    /// <summary>
    /// Restores the menu background, switches from intro to theme music, shows the stat bar, and
    /// consumes the Battle_Level and Battle_Round keys by reading them and then deleting them. The
    /// outcome is judged from blue's side: winning as blue or losing as red both count as a blue
    /// victory.
    /// </summary>
    void JumpToEndMenu()
    {
        BackgroundAnchor.SetActive(true);
        StopIntro();
        PlayTheme();
        StartStatBar();
        lastLevel = ConvertToES.GetInt("Battle_Level");
        LevelMenu.GetComponent<LevelMenu>().levelJustPlayed = lastLevel;
        ConvertToES.DeleteKey("Battle_Level");
        battleRound = ConvertToES.GetInt("Battle_Round");
        Debug.Log("battleRound " + battleRound);
        ConvertToES.DeleteKey("Battle_Round");
        team = PlayerPrefs.GetString("Player_Team");
        if ((results == "WON" && team == "blue") || (results == "LOST" && team == "red"))
        {
            Debug.Log(" <color=red>ALEX:</color> <color=yellow>Check Here:</color>");

            // Blue victory: the round advances. Example: round 4, team red, result LOST gives
            // round 5 and Level_<lastLevel>_Result = "blue".
            battleRound += 1;
            Debug.Log(battleRound);
            ConvertToES.SetInt("Battle_Round", battleRound);
            PlayerPrefs.SetString("Level_" + lastLevel + "_Result", "blue");
        }
        // Red victory: the round is stored unchanged and the level result is "red".
        if ((results == "WON" && team == "red") || (results == "LOST" && team == "blue"))
        {
            Debug.Log(" <color=red>ALEX:</color> <color=yellow>Check Here:</color>");
            Debug.Log(battleRound);
            ConvertToES.SetInt("Battle_Round", battleRound);
            PlayerPrefs.SetString("Level_" + lastLevel + "_Result", "red");
        }

        // In single player (SinglePlayer 1) a win that earned stars goes to the end menu. In
        // two-player mode (SinglePlayer 2) only round 19 does. Every other win returns to the
        // level menu, for example a single-player win with 0 stars.
        if (results == "WON")
        {
            if (ConvertToES.GetInt("SinglePlayer") == 1 && ConvertToES.GetInt("Battle_Stars") > 0)
            {
                EndMenu.SetActive(true);
            }
            else if (ConvertToES.GetInt("SinglePlayer") == 2 && battleRound == 19)
            {
                EndMenu.SetActive(true);
            }
           
        else
            {
            LevelMenu.SetActive(true);
                Debug.Log(" <color=red>ALEX:</color> <color=yellow>Check Here:</color>");
            }
        }


        if (results == "LOST")
        {

            // In two-player mode the loss resets that round's 2Players state to 0, using
            // battleRound after the blue/red update above.
            if (ConvertToES.GetInt("SinglePlayer") == 2)
            {
                teamSelect = 1 ;
                Debug.Log(" <color=red>ALEX:</color> <color=yellow>Check Here:</color>");
                Debug.Log(Instance.battleRound.ToString() + " Check Here For current level in two players if red wins");
                Debug.Log("Alex ********" + results);
                Debug.Log(Instance.battleRound);
                Debug.Log(" <color=red>ALEX:</color> <color=yellow>Check Here:</color>");
                Debug.Log(Instance.battleRound.ToString() + " Check Here For current level in two players if red wins");
                ConvertToES.SetInt("Level_state_" + Instance.battleRound + "_2Players", 0);
            }

            // At round 18 a blue player sees the blue ending only while PlayedOnceTrailer is 1,
            // which is also the value read when the key is absent. The flag is then set to 0, and
            // AskForCampaign deletes it again. Execution continues after LoadLevel, so EndMenu
            // below is still activated.
            if (battleRound == 18 && ConvertToES.GetInt("PlayedOnceTrailer", 1) == 1)
            {
                GameObject.Find("Camera").GetComponent<Camera>().enabled = false;
                ConvertToES.SetInt("PlayedOnceTrailer", 0);
                Debug.Log(" <color=red>ALEX:</color> <color=yellow>Check Here:</color>");
                if (PlayerPrefs.GetString("Player_Team") == "blue")
                {
                    Debug.Log(" <color=red>ALEX:</color> <color=yellow>Check Here:</color>");
                    Application.LoadLevel("Ending_Blue_Lose");
                    PlayerPrefs.SetString("Battle_Result", "LOST");
                }
            }
            // The red ending loads at round 18 every time, with no once-only flag.
            if (battleRound == 18)
            {
                Debug.Log(" <color=red>ALEX:</color> <color=yellow>Check Here:</color>");
                if (PlayerPrefs.GetString("Player_Team") == "red")
                {
                 Debug.Log(" <color=red>ALEX:</color> <color=yellow>Check Here:</color>");
                Application.LoadLevel("Ending_Red_lose");
                }
            }
            EndMenu.SetActive(true);
            Debug.Log(" <color=red>ALEX:</color> <color=yellow>Check Here:</color>");
            Debug.Log(PlayerPrefs.GetString("Battle_Result"));
            Debug.Log(Instance.battleRound);
        }
    }

    /// <summary>
    /// After 3 seconds it shows the pointer hand and ping-pongs it to a fixed local position in
    /// 1-second legs. Update hides it again whenever MenuState is not LEVELS.
    /// </summary>
    public IEnumerator ShowHand()
    {
        yield return new WaitForSeconds(3.0f);
        hand.SetActive(true);
        iTween.MoveTo(hand, iTween.Hash("position", new Vector3(-1.977f, -0.921f, -19.487f), "islocal", true, "time", 1, "looptype", "pingpong", "easetype", "easeInQuad"));
    }

    /// <summary>
    /// Timeline: at once the black panel shows; at 1 s both sun sprites appear fully transparent;
    /// they then fade over 2 s, the background to opaque and the foreground to 0.3 alpha.
    /// StartTitle is started at that point with a 2 s wait, so the title appears as the fade ends.
    /// </summary>
    public IEnumerator FadeIn()
    {
        MenuState = "LOADING";

        // A zero-second wait still yields, so the following setup runs on a later frame.
        yield return new WaitForSeconds(0.0f);
        loadingAnchor.SetActive(true);
        BackgroundAnchor.SetActive(true);
        BackgroundBlackPanel.SetActive(false);
        BackgroundSunSpr.SetActive(false);
        ForegroundSunSpr.SetActive(false);
        // The loading anchor is shown and hidden within the same frame.
        loadingAnchor.SetActive(false);

        BackgroundBlackPanel.SetActive(true);
        

        yield return new WaitForSeconds(1.0f);
        BackgroundSunSpr.SetActive(true);
        BackgroundSunSpr.GetComponent<UISprite>().color = new Color(1, 1, 1, 0);

        ForegroundSunSpr.SetActive(true);
        ForegroundSunSpr.GetComponent<UISprite>().color = new Color(1, 1, 1, 0);

        yield return new WaitForSeconds(0.0f);

        float fade_in_time = 2.0f;
        TweenColor.Begin(BackgroundSunSpr, fade_in_time, new Color(1, 1, 1, 1));
        TweenColor.Begin(ForegroundSunSpr, fade_in_time, new Color(1, 1, 1, 0.3f));


        StartCoroutine(StartTitle(2.0f));
    }

    /// <summary>
    /// A real-time match is disconnected first, so every path back to the title, including
    /// BackToTitle from a match, leaves the session. MenuState becomes TITLE before the wait, so
    /// BackButton sees TITLE during the delay.
    /// </summary>
    IEnumerator StartTitle(float waitTime)
    {
        if (Multiplayer.realTimeMatch && MessageReceiver.msSingleton != null)
            MessageReceiver.msSingleton.Disconnected();
        

        MenuState = "TITLE";
        yield return new WaitForSeconds(waitTime);
        titleAnchor.SetActive(true);

        Vector3 startpos = new Vector3(0, -200, 0);
        Vector3 endpos = new Vector3(0, 150, 0);

        Vector3 startscale = new Vector3(0, 0, 1);
        Vector3 endscale = new Vector3(425, 268, 1);

        // The notices' configured colors are saved, set to transparent, and tweened back over 2 s,
        // so the inspector colors are the targets of the fade.
        Color touchColor = touchNotice.GetComponent<UISprite>().color;
        Color copyrColor = copyNotice.GetComponent<UISprite>().color;
        copyNotice.GetComponent<UISprite>().color = new Color(1, 1, 1, 0);
        touchNotice.GetComponent<UISprite>().color = new Color(1, 1, 1, 0);

        float fade_in_time = 2.0f;
        TweenColor.Begin(copyNotice, fade_in_time, copyrColor);
        TweenColor.Begin(touchNotice, fade_in_time, touchColor);

        // Re-enables the title button's sound; EndTitle disables it again when the title is left.
        titleButton.GetComponent<UIButtonSound>().enabled = true;


        // This loop only yields every frame until ten seconds have passed; nothing runs after it.
        float timer = Time.time + 10.0f;
        while (timer > Time.time)
        {
            yield return new WaitForSeconds(0.0f);
        }
    }

    void StartStatBar()
    {
        statBarAnchor.SetActive(true);
        statBarLAnchor.SetActive(true);
        statBarRAnchor.SetActive(true);
    }

    void HideStatBar()
    {
        statBarAnchor.SetActive(false);
        statBarLAnchor.SetActive(false);
        statBarRAnchor.SetActive(false);
    }

    /// <summary>
    /// Leaves the title with staggered steps: shutters close and the intro stops at once, the title
    /// hides and the stat bar shows at 1 s, and the theme starts at 2 s. The main menu also starts
    /// at 2 s, but only outside a real-time match, because ShowMenuMultiplayer schedules its own
    /// menu.
    /// </summary>
    void EndTitle()
    {
        // Clears the button's clicked flag so it can trigger again on the next visit to the title.
        titleButton.GetComponent<ClickedOnClick>().clicked = false;
        titleButton.GetComponent<UIButtonSound>().enabled = false;
        SlamShutters();
        StopIntro();
        Invoke("HideTitle", 1.0f);
        Invoke("PlayTheme", 2.0f);
        Invoke("StartStatBar", 1.0f);
        if (!Multiplayer.realTimeMatch)
        {
            Invoke("StartMainMenu", 2.0f);
        }

        InApps i = FindObjectOfType<InApps>();
        if (i != null)
        {
            i.InitOneSignal();
        }

       
    }

    void SlamShutters()
    {
        ShutterAssy.SetActive(true);
    }

    /// <summary>
    /// Any team value other than "blue" or "red" leaves the stored Player_Team unchanged.
    /// </summary>
    public void SetTeams()
    {
        if (team == "blue")
        {
            PlayerPrefs.SetString("Player_Team", "blue");
        }
        if (team == "red")
        {
            PlayerPrefs.SetString("Player_Team", "red");
        }
    }

    void HideTitle()
    {
        titleAnchor.SetActive(false);
    }
    void StopIntro()
    {
        introSource.Stop();
    }
    void PlayTheme()
    {
        themeSource.Play();
    }

    /// <summary>
    /// The parent must be active before the child can show. The menu bounces to local y 0;
    /// EndMainMenu later slides it back to y 550. The daily menu opens only when the network is
    /// reachable.
    /// </summary>
    public void StartMainMenu()
    {
        MenuState = "MAIN";
        mainMenu.transform.parent.gameObject.SetActive(true);
        mainMenu.SetActive(true);
        iTween.MoveTo(mainMenu, iTween.Hash("y", 0f, "time", 1.0f, "easetype", "easeOutBounce", "islocal", true));
        bottomLeftMenu.SetActive(true);
        bottomRightMenu.SetActive(true);
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            dailyMenu.SetActive(true);
        }


        // The name passed to Invoke must match the method exactly, so it refers to ShowFBpopup
        // (lower-case p), not ShowFBPopup.
        Invoke("ShowFBpopup", 3.0f);
    }

    /// <summary>
    /// The HasShownFB flag limits this popup to a single showing across sessions.
    /// </summary>
    void ShowFBpopup()
    {
        if (ConvertToES.GetInt("HasShownFB") == 0)
        {
            facebookPopup.SetActive(true);
            ConvertToES.SetInt("HasShownFB", 1);
        }
    }
    /// <summary>
    /// Shutters close at once, the main menu slides out at 0.5 s, and the links appear at 1 s,
    /// after the shutters cover the change.
    /// </summary>
    public void OpenLinks()
    {
        SlamShutters();
        Invoke("EndMainMenu", 0.5f);
        Invoke("ShowLinks", 1.0f);
    }

    void ShowLinks()
    {
        MenuState = "LINKS";
        linksMenu.SetActive(true);
    }
    /// <summary>
    /// A shared tap cooldown. Callers schedule EnableButtonAgain before testing the flag, so a tap
    /// during the cooldown is ignored but still schedules another re-enable.
    /// </summary>
    bool buttonEnabled = true;
    void EnableButtonAgain()
    {
        buttonEnabled = true;
    }

    /// <summary>
    /// A stored Campaign key, written by LoadGameLevel, means a campaign exists, so the continue
    /// prompt opens. Otherwise a new single-player campaign starts at team select after the menu
    /// slides out.
    /// </summary>
    void MainMenuCampaign()
    {
        if (ConvertToES.HasKey("Campaign"))
        {
            askForCampaign.SetActive(true);

        }
        else
        {
            Invoke("EnableButtonAgain", 2.0f);
            if (buttonEnabled)
            {
                buttonEnabled = false;
                ConvertToES.SetInt("SinglePlayer", 1);
                SlamShutters();
                Invoke("EndMainMenu", 0.5f);
                Invoke("StartTeamSelect", 1.0f);
            }
        }
    }

    /// <summary>
    /// Continuing a campaign forces the blue team, restores the saved difficulty and goes straight
    /// to the level menu, skipping team select.
    /// </summary>
    void YesCampaign()
    {
        askForCampaign.SetActive(false);
        continueCampaign = true;
        buttonEnabled = false;
        team = "blue";
        ConvertToES.SetInt("SinglePlayer", 1);
        SetDifficulty(ConvertToES.GetInt("Difficulty"));
        SlamShutters();
        Invoke("EndMainMenu", 0.5f);
        LevelMenu.SetActive(true);
    }

    /// <summary>
    /// Follows the same path as starting a new campaign from MainMenuCampaign.
    /// </summary>
    void NoCampaign()
    {
        continueCampaign = false;
        askForCampaign.SetActive(false);
        Invoke("EnableButtonAgain", 2.0f);
        if (buttonEnabled)
        {
            buttonEnabled = false;
            ConvertToES.SetInt("SinglePlayer", 1);
            SlamShutters();
            Invoke("EndMainMenu", 0.5f);
            Invoke("StartTeamSelect", 1.0f);
        }
    }

    /// <summary>
    /// realTimeMatch is set before EndTitle, so EndTitle does not schedule StartMainMenu. Every
    /// menu is closed, and ShowMenu picks the screen for this player's role 1 s later.
    /// </summary>
    public void ShowMenuMultiplayer()
    {
        Multiplayer.realTimeMatch = true;
        EndTitle();
        MenuState = "MAIN";
        Invoke("SlamShutters", 0.5f);
        LevelMenu.SetActive(false);
        characterMenu.GetComponent<CharacterMenu>().ItemMenu.SetActive(false);
        characterMenu.SetActive(false);
        EndMenu.SetActive(false);
        teamSelectMenu.GetComponent<DifficultyMenu>().teamPanel.SetActive(false);
        

        teamSelectMenu.SetActive(false);
        optionsMenu.SetActive(false);
        ConvertToES.SetInt("SinglePlayer", 1);
        SlamShutters();
        Invoke("EndMainMenu", 0.5f);
        Invoke("ShowMenu", 1.0f);
    }
    /// <summary>
    /// The second player plays red and goes to the character menu; the first plays blue and picks
    /// the level.
    /// </summary>
    void ShowMenu()
    {
        if (Multiplayer.isSecondPlayer)
        {
            MenuState = "CHARACTER";
            team = "red";
            characterMenu.SetActive(true);
        }
        else
        {
            team = "blue";
            MenuState = "LEVELS";
            LevelMenu.SetActive(true);
        }

        HideButtons();
    }

    /// <summary>
    /// Uses a 3-second cooldown. The options appear at 2 s without closing the shutters.
    /// </summary>
    void MainMenuOptions()
    {
        Invoke("EnableButtonAgain", 3.0f);
        if (buttonEnabled)
        {
            buttonEnabled = false;
            Invoke("EndMainMenu", 0.5f);
            Invoke("StartOptions", 2.0f);
        }
    }
    void StartOptions()
    {
        MenuState = "OPTIONS";
        optionsMenu.SetActive(true);
    }

    /// <summary>
    /// -2 is used as the missing-key default. Level 1's EASY state is created as -1 when absent.
    /// Then for levels 1 to 18, any EASY state of 1 or more sets that level's 2Players state to -1;
    /// for example, EASY state 3 on level 5 gives Level_state_5_2Players = -1, and states 0 or -1
    /// leave it alone.
    /// </summary>
    void ResetTwoPlayer()
    {
        if (ConvertToES.GetInt("Level_state_1_EASY", -2) == -2)
        {
            ConvertToES.SetInt("Level_state_1_EASY", -1);
        }
        for (int i = 1; i <= 18; i++)
        {
            int check = ConvertToES.GetInt("Level_state_" + i + "_EASY",-2);
            if (check >= 1)
            {
                ConvertToES.SetInt("Level_state_" + i + "_2Players", -1);
            }
        }

    }
    /// <summary>
    /// Two-player mode opens only once NumberOfWins is nonzero; otherwise the popup explains the
    /// requirement. Entering fixes difficulty to EASY, copies the EASY item stock, and stores
    /// Difficulty 1.
    /// </summary>
    void MainMenuTwoPlayer()
    {
        if (ConvertToES.GetInt("NumberOfWins") == 0)
        {
            twoPlayersPopUp.SetActive(true);
        }
        else
        {
            continueCampaign = false;
            ResetTwoPlayer();
            Invoke("EnableButtonAgain", 2.0f);
            if (buttonEnabled)
            {
                buttonEnabled = false;
                ConvertToES.SetInt("SinglePlayer", 2);
                teamSelect = 1;
                SlamShutters();
                Invoke("EndMainMenu", 0.5f);
                Instance.difficulty = "EASY";
                Instance.SetItemAmounts("EASY");
                ConvertToES.SetInt("Difficulty", 1);
                MenuState = "TEAM";
                Instance.ShutterAssy.SetActive(true);
                // The first SetTeams saves whatever team was current; the second runs after team
                // is forced to blue, so the stored team ends as blue.
                Instance.SetTeams();
                Instance.team = "blue";
                Instance.SetTeams();
                LevelMenu.SetActive(true);
            }
        }
    }

    void HidePopup()
    {
        twoPlayersPopUp.SetActive(false);
    }

    void MainMenuMulti()
    {

    }

    /// <summary>
    /// Slides the menu up over 0.5 s. The corner buttons hide when the slide ends and the parent
    /// deactivates 1 s after that.
    /// </summary>
    void EndMainMenu()
    {
        iTween.MoveTo(mainMenu, iTween.Hash("y", 550f, "time", 0.5f, "easetype", "easeInQuad", "islocal", true));
        Invoke("HideButtons", 0.5f);
        Invoke("HideMainMenu", 1.5f);
    }

    void HideButtons()
    {
        bottomLeftMenu.SetActive(false);
        bottomRightMenu.SetActive(false);
    }

    void HideMainMenu()
    {
        mainMenu.transform.parent.gameObject.SetActive(false);
    }

    /// <summary>
    /// Activates the parent before the team menu for the same reason as StartMainMenu.
    /// </summary>
    void StartTeamSelect()
    {
        MenuState = "TEAM";
        mainMenu.SetActive(false);
        teamSelectMenu.transform.parent.gameObject.SetActive(true);
        teamSelectMenu.SetActive(true);
    }

    void HideTeamMenu()
    {
        teamSelectMenu.SetActive(false);
    }

    void HideLinksMenu()
    {
        linksMenu.SetActive(false);
    }

    void HideCurrentMenu()
    {
        currentMenu.SetActive(false);
    }

    /// <summary>
    /// Uses the same sequence as BackButton's MAIN branch and LoadTitle: the main menu leaves at
    /// 0.125 s, the shutters close at 0.5 s, the stat bar hides at 1.25 s, and the title appears
    /// after its own 1 s wait.
    /// </summary>
    public void BackToTitle()
    {
        Invoke("SlamShutters", 0.5f);
        Invoke("EndMainMenu", 0.5f / 4);
        Invoke("HideStatBar", 5.0f / 4);
        StartCoroutine(StartTitle(1.0f));
    }

    /// <summary>
    /// Every object tagged DialogueObject must carry a DialogController2, since EndDialog is called
    /// on each without a check.
    /// </summary>
    void CheckForDialogueIfOpen()
    {
        foreach (GameObject Obj in GameObject.FindGameObjectsWithTag("DialogueObject"))
        {
            var script = Obj.GetComponent<DialogController2>();
            script.EndDialog();
        }
    }
    bool backButtonEnabled = true;
    void EnableBackButtonAgain()
    {
        backButtonEnabled = true;
    }
    #region BACK BUTTON
    /// <summary>
    /// Uses a 1.5-second cooldown shared with OpenShop. Outside a real-time match it resets the
    /// team to blue, always resets teamSelect and closes open dialogs, then acts by MenuState.
    /// States not listed, such as TEAM, LEVELS or TITLE, get only these resets.
    /// </summary>
    public void BackButton()
    {
        if (backButtonEnabled)
        {
            backButtonEnabled = false;
            Invoke("EnableBackButtonAgain", 1.5f);
            if (!Multiplayer.realTimeMatch)
                Instance.team = "blue";
            Instance.teamSelect = 1;
            CheckForDialogueIfOpen();
            if (MenuState == "MAIN")
            {
                Invoke("SlamShutters", 0.5f);
                Invoke("EndMainMenu", 0.5f / 4);
                Invoke("HideStatBar", 5.0f / 4);
                StartCoroutine(StartTitle(1.0f));
            }

            if (MenuState == "DIFFICULTY")
            {
                Invoke("SlamShutters", 0.5f);
                Invoke("StartMainMenu", 2.0f);
            }

            if (MenuState == "SHOP")
            {
                Debug.Log("Backbutton In for Shop");
                Invoke("SlamShutters", 0.5f);

                // Leaving the shop returns to the main menu only when the shop recorded MAIN as
                // its previous state.
                if (ShopMenu.GetComponent<ShopMenu>().lastMenuState == "MAIN")
                {
                    Invoke("StartMainMenu", 2.0f);
                    Debug.Log("Lastmenustate MAIN");
                }
            }

            if (MenuState == "OPTIONS")
            {
                Debug.Log("In Options");
                Invoke("StartMainMenu", 2.0f);
            }


            if (MenuState == "LINKS")
            {
                Invoke("SlamShutters", 0.5f);
                Invoke("HideLinksMenu", 1.0f);
                Invoke("StartMainMenu", 2.0f);
            }
            
        }
    }
    #endregion
    public void OpenSure()
    {
        areYouSure.SetActive(true);
    }
    public void CloseSure()
    {
        areYouSure.SetActive(false);
    }

    /// <summary>
    /// Shuts the character menu and the confirmation prompt, then runs the same title sequence as
    /// BackToTitle.
    /// </summary>
    public void LoadTitle()
    {
        characterMenu.GetComponent<CharacterMenu>().ShutDownCharacterMenu();
        areYouSure.SetActive(false);
        Invoke("SlamShutters", 0.5f);
        Invoke("EndMainMenu", 0.5f / 4);
        Invoke("HideStatBar", 5.0f / 4);
        StartCoroutine(StartTitle(1.0f));
    }
    
    public void ExitJailBroken()
    {
        jailbrokenPopUp.SetActive(false);
    }

    //Start Supply Menu
    public void OpenShop()
    {
        // In the jailbroken case the shop button is switched to its always-false mode and a popup
        // replaces the shop.
        if (isJailbroken) 
		{
            shopButton.GetComponent<ClickedOnClick>().isAlwaysFalse =true;
            jailbrokenPopUp.SetActive(true);
		}
        else
        {
            // This shares backButtonEnabled with BackButton, so a back press within 1.5 s of
            // opening the shop is ignored.
            if (backButtonEnabled)
            {
                backButtonEnabled = false;
                Invoke("EnableBackButtonAgain", 1.5f);
                if (GameObject.Find("Left") != null)
                {
                    GameObject.Find("Left").GetComponent<SmoothMove>().MoveBack();
                }
                Debug.Log("shopBack Button Fix");
                // From MAIN the main menu slides out. From another screen currentMenu is hidden
                // instead. When already in SHOP nothing happens. The shop opens at 1.5 s in both
                // cases, and MenuState is not changed here.
                if (MenuState == "MAIN")
                {
                    Invoke("SlamShutters", 0.5f);
                    Invoke("EndMainMenu", 0.5f / 4);
                    Invoke("StartShop", 1.5f);
                }
                else if (MenuState != "SHOP")
                {
                    Invoke("SlamShutters", 0.5f);
                    Invoke("HideCurrentMenu", 1.5f);
                    Invoke("StartShop", 1.5f);
                }
            }
        }
    }

    public void StartShop()
    {
        ShopMenu.SetActive(true);
    }
    void HideShopMenu()
    {
        ShopMenu.SetActive(false);
    }
	#endregion 

    /// <summary>
    /// Runs every frame outside a real-time match. It hides the pointer hand away from the level
    /// screen and polls the store for a crystal refresh request.
    /// </summary>
    void Update()
    {
        if (!Multiplayer.realTimeMatch)
        {
            if (!MenuState.Equals("LEVELS") && hand.activeInHierarchy)
            {
                hand.SetActive(false);
            }
            // When the flag is 1, crystals are reloaded from the store, the counter is refreshed
            // and the flag is cleared to 0, so each request is handled once.
            if (ConvertToES.GetInt("Player_Crystals_Update") == 1)
            {
                crystals = ConvertToES.GetInt("Player_Crystals");
                UpdateCrystals();
                ConvertToES.SetInt("Player_Crystals_Update", 0);
            }
        }
    }

    //Start Helpers
    void GetPlayerInfo()
    {
        // A stored PlayerLoadedOnce of 0 means first launch. That run turns on the tutorial,
        // stores the marker 13 (any nonzero value passes the check), starts with 0 stars, 0 coins
        // and 25 crystals, saves default volumes and GUI alpha, and marks Item_Gained_0 to 5 as
        // -1.
        if (ConvertToES.GetInt("PlayerLoadedOnce", 0) == 0)
        {
            ConvertToES.SetInt("DoTutorial", 1);
            ConvertToES.SetInt("PlayerLoadedOnce", 13);
            stars = 0;
            coins = 0;
            crystals = 25;
            ConvertToES.SetInt("Player_Crystals", crystals);
            ConvertToES.SetInt("Player_Stars", stars);
            ConvertToES.SetInt("Player_Coins", coins);
            soundVol = 1.0f;
            musicVol = 0.2f;
            ConvertToES.SetFloat("SoundVolume", soundVol);
            ConvertToES.SetFloat("MusicVolume", musicVol);
            ConvertToES.SetFloat("GUIAlpha", 0.5f);
            SetSounds();
            ConvertToES.SetInt("Item_Gained_0", -1);
            ConvertToES.SetInt("Item_Gained_1", -1);
            ConvertToES.SetInt("Item_Gained_2", -1);
            ConvertToES.SetInt("Item_Gained_3", -1);
            ConvertToES.SetInt("Item_Gained_4", -1);
            ConvertToES.SetInt("Item_Gained_5", -1);


            
        }
        else
        {
            // Later launches turn the tutorial off and load the saved totals and volumes.
            ConvertToES.SetInt("DoTutorial", 0);
            crystals = ConvertToES.GetInt("Player_Crystals");
            stars = ConvertToES.GetInt("Player_Stars");
            coins = ConvertToES.GetInt("Player_Coins");
            soundVol = ConvertToES.GetFloat("SoundVolume");
            musicVol = ConvertToES.GetFloat("MusicVolume");
            SetSounds();
        }
        // Stars are always recomputed from the per-level results, so the loaded Player_Stars value
        // is replaced.
        LoadPlayerStars();
    }

    /// <summary>
    /// Adds the four per-difficulty entries for each of levels 0 to 18, 76 keys in all. For
    /// example, 3 EASY and 2 NORM on a single level with nothing else gives 5. The total is not
    /// written back to Player_Stars.
    /// </summary>
    public void LoadPlayerStars()
    {
        int starss = 0;

        for (int i = 0; i < 19; ++i)
        {
            starss += ConvertToES.GetInt("Level_" + i + "_EASY", 0);
            starss += ConvertToES.GetInt("Level_" + i + "_NORM", 0);
            starss += ConvertToES.GetInt("Level_" + i + "_HARD", 0);
            starss += ConvertToES.GetInt("Level_" + i + "_KAMI", 0);
        }

        stars = starss;
        UpdateRank();
        CheckStarAchivements();
    }

    /// <summary>
    /// Saves the roster as Ant_0, Ant_1, ... for the current list, plus the team and level name,
    /// and sets Campaign. Without a Tutorial key the tutorial scene loads instead. A real-time
    /// match loads the level chosen through MessageReceiver.
    /// </summary>
    public void LoadGameLevel()
    {
        FacebookManager.fbShared = false;
        for (int i = 0; i < ants.Count; ++i)
        {
            ConvertToES.SetInt("Ant_" + i, ants[i]);
        }
        PlayerPrefs.SetString("Player_Team", team);
        PlayerPrefs.SetString("LastLevelPlayed", levelToLoad);
        ConvertToES.SetInt("Campaign", 1);
        if (!ConvertToES.HasKey("Tutorial"))
        {
            Application.LoadLevel("TutorialScene");
        }
        else
        {
            if (Multiplayer.realTimeMatch)
                Application.LoadLevel(MessageReceiver.msSingleton.levelToLoad);
            else
            {
                if (!ConvertToES.HasKey("Campaign"))
                {
                    ConvertToES.SetInt("Campaign", 1);
                }
            Application.LoadLevel(levelToLoad);
            }
        }
    }
    //End Helpers
    
    //Start Update Helpers
    public void UpdateRank()
    {
        // The level counter displays the star total.
        levelNums.GetComponent<NumberCounter>().refreshNumber(stars);
    }

    // Add Crystals
    public void AddCrystals(int amt)
    {
        // A negative amount subtracts, with no lower bound, before the counter refreshes and the
        // value is saved.
        crystals += amt;
        crystalNums.GetComponent<NumberCounter>().refreshNumber(crystals);
        ConvertToES.SetInt("Player_Crystals", crystals);
    }

    /// <summary>
    /// Refreshes the counter and saves crystals without changing the amount.
    /// </summary>
    public void UpdateCrystals()
    {
        crystalNums.GetComponent<NumberCounter>().refreshNumber(crystals);
        ConvertToES.SetInt("Player_Crystals", crystals);
    }

    public void AddCoins(int c)
    {
        coins += c;
        // UpdateCoins both refreshes the display and saves the new total.
        UpdateCoins();
    }

    public void DoubleCoins()
    {

    }

    public void UpgradeLevels(int antClass)
    {
        // Saves the new level under the same _LV key that GetAntData reads.
        classLevel[antClass] += 1;
        ConvertToES.SetInt(antClasses[antClass] + "_" + antClass + "_LV", classLevel[antClass]);
    }

    /// <summary>
    /// Copies each of items 0 to 9's stock for the given difficulty into Item_i_Num; NORM reads the
    /// _NUM_MED keys. Any other code writes nothing.
    /// </summary>
    public void SetItemAmounts(string dif)
    {
        for (int i = 0; i < 10; i++)
        {
            if (dif == "EASY")
                ConvertToES.SetInt("Item_" + i + "_Num", ConvertToES.GetInt("Item_" + i + "_NUM_EASY"));
            else if (dif == "NORM")
                ConvertToES.SetInt("Item_" + i + "_Num", ConvertToES.GetInt("Item_" + i + "_NUM_MED"));
            else if (dif == "HARD")
                ConvertToES.SetInt("Item_" + i + "_Num", ConvertToES.GetInt("Item_" + i + "_NUM_HARD"));
            else if (dif == "KAMA")
                ConvertToES.SetInt("Item_" + i + "_Num", ConvertToES.GetInt("Item_" + i + "_NUM_KAMA"));
        }
    }

    public void UpgradeItemLevels(int itemClass)
    {
        // After the increment, each of nine stat codes copies the value for index newLevel - 1
        // into the key with no level suffix. Example: going from level 2 to 3 copies "..._HL2"
        // into "..._HL". Only five of these codes are loaded into itemData.
        itemLevel[itemClass] += 1;
        ConvertToES.SetInt(itemClasses[itemClass] + "_" + itemClass + "_LV", itemLevel[itemClass]);
        ConvertToES.SetFloat(itemClasses[itemClass] + "_" + itemClass + "_HL", ConvertToES.GetFloat(itemClasses[itemClass] + "_" + itemClass + "_HL" + (itemLevel[itemClass] - 1)));
        ConvertToES.SetFloat(itemClasses[itemClass] + "_" + itemClass + "_HP", ConvertToES.GetFloat(itemClasses[itemClass] + "_" + itemClass + "_HP" + (itemLevel[itemClass] - 1)));
        ConvertToES.SetFloat(itemClasses[itemClass] + "_" + itemClass + "_DM", ConvertToES.GetFloat(itemClasses[itemClass] + "_" + itemClass + "_DM" + (itemLevel[itemClass] - 1)));
        ConvertToES.SetFloat(itemClasses[itemClass] + "_" + itemClass + "_DR", ConvertToES.GetFloat(itemClasses[itemClass] + "_" + itemClass + "_DR" + (itemLevel[itemClass] - 1)));
        ConvertToES.SetFloat(itemClasses[itemClass] + "_" + itemClass + "_XR", ConvertToES.GetFloat(itemClasses[itemClass] + "_" + itemClass + "_XR" + (itemLevel[itemClass] - 1)));
        ConvertToES.SetFloat(itemClasses[itemClass] + "_" + itemClass + "_ST", ConvertToES.GetFloat(itemClasses[itemClass] + "_" + itemClass + "_ST" + (itemLevel[itemClass] - 1)));
        ConvertToES.SetFloat(itemClasses[itemClass] + "_" + itemClass + "_CD", ConvertToES.GetFloat(itemClasses[itemClass] + "_" + itemClass + "_CD" + (itemLevel[itemClass] - 1)));
        ConvertToES.SetFloat(itemClasses[itemClass] + "_" + itemClass + "_FD", ConvertToES.GetFloat(itemClasses[itemClass] + "_" + itemClass + "_FD" + (itemLevel[itemClass] - 1)));
        ConvertToES.SetFloat(itemClasses[itemClass] + "_" + itemClass + "_GD", ConvertToES.GetFloat(itemClasses[itemClass] + "_" + itemClass + "_GD" + (itemLevel[itemClass] - 1)));
    }

    /// <summary>
    /// The scene must contain an object named exactly antClasses[antClass], or GetComponent is
    /// called on null. The unlock dialog follows the team, with blue for any other value. The
    /// stored _LK becomes 0, which GetAntData reads as unlocked.
    /// </summary>
    public void UnlockClass(int antClass)
    {
        classLocked[antClass] = false;

        AntClasses ac = GameObject.Find(antClasses[antClass]).GetComponent<AntClasses>();

        if (ac != null)
        {
            if (team == "blue")
            {
                dialog = ac.unlockedDialogBlue;
            }
            else if (team == "red")
            {
                dialog = ac.unlockedDialogRed;
            }
            else
            {
                dialog = ac.unlockedDialogBlue;
            }
            ShowUnlockPanel(0, antClass);
        }

        ConvertToES.SetInt(antClasses[antClass] + "_" + antClass + "_LK", 0);
    }

    public void UnlockItem(int itemClass)
    {
        itemLocked[itemClass] = false;

        // Item objects are named index + "-" + name; for example, item 4 is found as "4-" +
        // itemClasses[4].
        ItemClasses ic = GameObject.Find(itemClass+"-"+itemClasses[itemClass]).GetComponent<ItemClasses>();

        if (ic != null)
        {
            if (team == "blue")
            {
                dialog = ic.unlockedDialogBlue;
            }
            else if (team == "red")
            {
                dialog = ic.unlockedDialogRed;
            }
            else
            {
                dialog = ic.unlockedDialogBlue;
            }
            ShowUnlockPanel(1, itemClass);
        }

        ConvertToES.SetInt(itemClasses[itemClass] + "_" + itemClass + "_LK", 0);
    }

    /// <summary>
    /// Type 0 fills the panel for characters using the current team, and type 1 fills it for items.
    /// Any other type shows the panel without filling it, as long as the panel has an
    /// UnlockedPopUp.
    /// </summary>
    public void ShowUnlockPanel(int type,int index)
    {
        UnlockedPopUp up = unlockPanel.GetComponent<UnlockedPopUp>();
        if (up != null)
        {
            if (type == 0)
            {
                up.ShowPopUpCharacters(index,team);
            }
            else if(type == 1)
            {
                up.ShowPopUpItems(index);
            }
            unlockPanel.SetActive(true);
        }
    }

    /// <summary>
    /// The chosen dialog appears 0.5 s after the panel closes.
    /// </summary>
    public void HideUnlockPanel()
    {
        unlockPanel.SetActive(false);
        Invoke("ShowDialog", 0.5f);
    }

    public void ShowDialog()
    {
        // A null dialog, for example when no unlock has chosen one, skips the call.
        if (dialog == null)
            return;

        dialog.SetActive(true);
    }

    public void AddLevel()
    {
        playerLevel++;
        UpdateRank();
    }

    public void UpdateCoins()
    {
        coinNums.GetComponent<NumberCounter>().refreshNumber(coins);
        ConvertToES.SetInt("Player_Coins", coins);
    }

    /// <summary>
    /// Places digits from least significant first: for 1050, sList[0] shows number_0, [1] number_5,
    /// [2] number_0, [3] number_1. The list needs at least as many sprites as the number has
    /// digits; unused sprites stay hidden.
    /// </summary>
    public void UpdateNumbers(List<UISprite> sList, int num)
    {
        string num_coins = num.ToString();
        int numLength = num_coins.Length;
        for (int i = 0; i < sList.Count; i++)
        {
            sList[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < numLength; i++)
        {
            sList[i].gameObject.SetActive(true);
            sList[i].spriteName = "number_" + num_coins[num_coins.Length - (i + 1)];
            sList[i].MakePixelPerfect();
        }
    }
    /// <summary>
    /// Shows the unlock cost while crystals are below the unlock amount. Otherwise it takes the
    /// price of the current count only when num is nonzero and the raised count stays within
    /// itemMax, raises the count then, and refreshes the price, total and comma display. A price
    /// above 999 shows the comma.
    /// </summary>
    public void UpdateItemButton(int num, ref int itemNum, int itemMax, GameObject priceObj, GameObject unlockObj, GameObject totalObj, List<UISprite> tNums, List<int> prices, List<UISprite> priceNums, GameObject comma, List<UISprite> uNums,int unlock)
    {
        // prices is indexed by itemNum - 1, so itemNum starts at 1. Example: itemNum 2, itemMax 5,
        // num 1, coins 500, prices[1] = 200 gives coins 300 and itemNum 3, and the display then
        // shows prices[2]. With too few coins for the current price nothing changes, not even the
        // displays.
        if (crystals >= unlock)
        {
            if (coins >= prices[itemNum - 1])
            {
                if (num != 0 && itemNum + num <= itemMax)
                {
                    coins -= prices[itemNum - 1];
                    UpdateCoins();
                }
                priceObj.SetActive(true);
                unlockObj.SetActive(false);
                totalObj.SetActive(true);
                if (itemNum + num <= itemMax)
                {
                    itemNum += num;
                }
                if (itemNum == itemMax)
                {
                    priceObj.SetActive(false);
                }
                else
                {
                    UpdateNumbers(priceNums, prices[itemNum - 1]);
                }
                UpdateNumbers(tNums, itemNum);

                if (prices[itemNum - 1] > 999)
                {
                    comma.SetActive(true);
                }
                else
                {
                    comma.SetActive(false);
                }
            }
        }
        else 
        {
            priceObj.SetActive(false);
            unlockObj.SetActive(true);
            totalObj.SetActive(false);
            UpdateNumbers(uNums, unlock);
        }
    }
    //End Update Helpers

    
    
    void SetUpGUI()
    {
    }

    /// <summary>
    /// Debug builds only, and hidden during real-time matches. These buttons wipe the store and
    /// quit, add crystals, set stars, add coins, unlock two-player mode and NORM, or connect
    /// multiplayer.
    /// </summary>
    void OnGUI()
    {

        if (Debug.isDebugBuild)
        {
            if (Multiplayer.realTimeMatch)
                return;
            if (GUI.Button(new Rect(0, 100, 100, 50), "Clear Info"))
            {
                ConvertToES.DeleteAll();
                Application.Quit();
            }
            if (GUI.Button(new Rect(0, 150, 100, 50), "Crystals"))
            {
                AddCrystals(150);
            }
            if (GUI.Button(new Rect(0, 200, 100, 50), "stars"))
            {
                // Sets the field and the stored value; the counter is not refreshed, and
                // LoadPlayerStars recomputes stars on the next start.
                stars = 100;
                ConvertToES.SetInt("Player_Stars", stars);
            }
            if (GUI.Button(new Rect(0, 250, 100, 50), "coins"))
            {
                coins += 300;
                ConvertToES.SetInt("Player_Coins", coins);
                UpdateCoins();
            }
            if (GUI.Button(new Rect(0, 300, 100, 50), "Unlock2players"))
            {
                ConvertToES.SetInt("NumberOfWins", 1);
                ConvertToES.SetInt("Level_state_1_2Players", -1);
                for (int i = 1; i < 19; i++)
                {
                    ConvertToES.SetInt("Level_state_" + i + "_2Players", -1);
                }
            }
            if (GUI.Button(new Rect(0, 350, 100, 50), "UnlockNormal"))
            {
                // Gives 3 stars on EASY for levels 1 to 18 and stores 54 stars, which is 18 × 3.
                for (int i = 1; i < 19; i++)
                {
                    ConvertToES.SetInt("Level_state_" + i + "_EASY", 3);
                    ConvertToES.SetInt("Level_" + i + "_EASY", 3);
                }
                ConvertToES.SetInt("Player_Stars", 54);
            }

            //UNITY TO UNITY MULTI
            if (GUI.Button(new Rect(0, 400, 100, 50), "Multi"))
            {
                GameObject.Find("Multiplayer").GetComponent<Multiplayer>().Connect();

            }
        }
    }
}
