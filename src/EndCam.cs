/*
 * Runs the end-of-match screen. SetUpAnts, guarded by setUp, reads the saved player level, XP and
 * coins through ConvertToES, parks the living ants at the victory points, plays a win or lose
 * clip, writes this match's XP and coins back and starts FirstPage. Update then advances curMenu
 * on a timer, sliding menus in with SwitchMenu and opening the coin page and then the XP page.
 * Each page rebuilds killAmts, a shared ordered list of reward rows, and counting coroutines pass
 * control from row to row through NextSpinnerCoins or NextSpinnerXP until coinDone or xpDone is
 * set. UpdateNumbers draws every number as one sprite per digit.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Uses the AudioSource and Camera on its own GameObject through the audio and camera shortcuts, so
/// both components must be on this object.
/// </summary>
public class EndCam : MonoBehaviour
{
    /// <summary>
    /// Win and lose clips. SetUpAnts picks one by comparing the winning team with the player's
    /// team.
    /// </summary>
    public AudioClip blueWin;
    public AudioClip redWin;
    public AudioClip loseBlue;
    public AudioClip loseRed;
    /// <summary>
    /// Gameplay camera that SwitchCam deactivates when this object's camera takes over.
    /// </summary>
    public Camera mcam;
    /// <summary>
    /// Listener that SwitchCam turns on along with this object's camera.
    /// </summary>
    public AudioListener al;

    /// <summary>
    /// Read from the saved Player_Level. It indexes xpNeedPerLevel and is raised by NextLevel each
    /// time the XP counters pass a requirement.
    /// </summary>
    public int playerLevel;
    public int stars;
    public int coins;
    public int xpEarned;
    public int coinsPickedUp;
    /// <summary>
    /// PlaySound plays a clip only while this equals 1.
    /// </summary>
    public int soundOn = 1;
    /// <summary>
    /// Set by the first SetUpAnts call, so later calls do nothing. Update does no menu stepping,
    /// fireworks or shake until it is true.
    /// </summary>
    public bool setUp = false;
    public string teamColor;
    /// <summary>
    /// Victory spots matched to the ants list by index, so it needs at least as many entries as the
    /// ants passed to SetUpAnts.
    /// </summary>
    public List<GameObject> points = new List<GameObject>();
    /// <summary>
    /// Each entry gets StartCheering with teamColor when SwitchCam runs.
    /// </summary>
    public List<Cheering> cheer = new List<Cheering>();
    public Camera guiCam;


    //These are the differences
    public int kills;
    /// <summary>
    /// Per-type kill counts from the match. SaveTotals, StatsPageCoins and StatsPage multiply each
    /// one by its coin or XP multiplier. A mine type with zero kills gets no row on the stats
    /// pages.
    /// </summary>
    public int killsLM;
    public int killsGM;
    public int killsFM;
    public int killsWM;
    public int killsK;
    public int killsB;

    /// <summary>
    /// Coin targets per kill type, set by StatsPageCoins as the int-cast multiplier times the
    /// kills. The coin spinners count up to these.
    /// </summary>
    public int coinskills;
    public int coinskillsLM;
    public int coinskillsGM;
    public int coinskillsFM;
    public int coinskillsWM;
    public int coinskillsK;
    public int coinskillsB;
    /// <summary>
    /// Coin target for the star bonus row: numOfStars times starMulti, so 2 stars at 500 give 1000.
    /// </summary>
    public int coinsVicCoins;
    public int coinsTotal;

    /// <summary>
    /// XP targets per kill type, set by StatsPage. With killMultiLM at 130 and 3 land-mine kills,
    /// xpkillsLM is 390.
    /// </summary>
    public int xpkills;
    public int xpkillsLM;
    public int xpkillsGM;
    public int xpkillsFM;
    public int xpkillsWM;
    public int xpkillsK;
    public int xpkillsB;
    /// <summary>
    /// XP target for the star bonus row, numOfStars times starMulti.
    /// </summary>
    public int xpVicCoins;


    //Stats Page

    public int cur_kills;
    /// <summary>
    /// Running values of the coin spinners, never reset here. The coin total shown is the sum of
    /// these counters up to the current row; rows that never started add their zero.
    /// </summary>
    public int cur_killsLM;
    public int cur_killsGM;
    public int cur_killsFM;
    public int cur_killsWM;
    public int cur_killsK;
    public int cur_killsB;
    public int cur_VicCoins;

    /// <summary>
    /// Running values of the XP spinners. xpCurrent is xpAtStart plus the sum of these counters up
    /// to the current row.
    /// </summary>
    public int cur_xpkills;
    public int cur_xpkillsLM;
    public int cur_xpkillsGM;
    public int cur_xpkillsFM;
    public int cur_xpkillsWM;
    public int cur_xpkillsK;
    public int cur_xpkillsB;
    public int cur_xpVicCoins;

    /// <summary>
    /// True while SpinKillCoins is counting. It turns false just before that spinner hands over to
    /// the next row.
    /// </summary>
    public bool still_kills;
    public bool still_killsLM;
    public bool still_killsGM;
    public bool still_killsFM;
    public bool still_killsWM;
    public bool still_killsK;
    public bool still_killsB;
    public bool still_VicCoins;


    /// <summary>
    /// Coins per kill for each type, cast to int before multiplying. coinMulti 100 with 4 kills
    /// gives 400.
    /// </summary>
    public float coinMulti = 100f;
    public float coinMultiLM = 130f;
    public float coinMultiGM = 140f;
    public float coinMultiFM = 150f;
    public float coinMultiWM = 175f;
    public float coinMultiK = 200f;
    public float coinMultiB = 300f;
    public float coinStarMulti = 1500;
    /// <summary>
    /// XP per kill for each type, also cast to int. killMultiB 300 with 2 bomb kills gives 600 XP.
    /// </summary>
    public float killMulti = 100f;  
    public float killMultiLM = 130f;
    public float killMultiGM = 140f;
    public float killMultiFM = 150f;
    public float killMultiWM = 175f;
    public float killMultiK = 200f;
    public float killMultiB = 300f;
    /// <summary>
    /// Per-star bonus. SaveTotals and both stats pages use it for the XP and the coins alike, so 3
    /// stars give 1500 of each.
    /// </summary>
    public float starMulti = 500f;

    /// <summary>
    /// Digit sprites for each row, filled lowest digit first by UpdateNumbers. killCount shows the
    /// kill count, amtCount shows the spun coin or XP amount, and the Coma objects are its
    /// thousands separators.
    /// </summary>
    public List<UISprite> killCount = new List<UISprite>();
    public List<GameObject> killComa = new List<GameObject>();
    public List<UISprite> amtCount = new List<UISprite>();

    public List<UISprite> killCountLM = new List<UISprite>();
    public List<GameObject> killLMComa = new List<GameObject>();
    public List<UISprite> amtCountLM = new List<UISprite>();

    public List<UISprite> killCountGM = new List<UISprite>();
    public List<GameObject> killGMComa = new List<GameObject>();
    public List<UISprite> amtCountGM = new List<UISprite>();

    public List<UISprite> killCountFM = new List<UISprite>();
    public List<GameObject> killFMComa = new List<GameObject>();
    public List<UISprite> amtCountFM = new List<UISprite>();

    public List<UISprite> killCountWM = new List<UISprite>();
    public List<GameObject> killWMComa = new List<GameObject>();
    public List<UISprite> amtCountWM = new List<UISprite>();

    public List<UISprite> killCountK = new List<UISprite>();
    public List<GameObject> killKComa = new List<GameObject>();
    public List<UISprite> amtCountK = new List<UISprite>();

    public List<UISprite> killCountB = new List<UISprite>();
    public List<GameObject> killBComa = new List<GameObject>();
    public List<UISprite> amtCountB = new List<UISprite>();

    /// <summary>
    /// Reward rows in spin order: each mine type with kills, then vBonus last. StatsPageCoins and
    /// StatsPage both clear and rebuild it, and NextSpinnerCoins and NextSpinnerXP index into it.
    /// </summary>
    public List<GameObject> killAmts = new List<GameObject>();
    /// <summary>
    /// Positions the rows are moved to by index, which packs the shown rows together. It needs at
    /// least as many entries as killAmts, which can hold up to seven.
    /// </summary>
    public List<Transform> killAmtsSpots = new List<Transform>();

    /// <summary>
    /// Digits of the star bonus amount, shared by the coin and XP pages.
    /// </summary>
    public List<UISprite> starBonus = new List<UISprite>();
    public List<GameObject> starBonusComa = new List<GameObject>();

    /// <summary>
    /// First-panel coin counter. SaveTotals sets the target to the coins earned this match, and
    /// SpinCoinFirstPanel counts from zero up to it.
    /// </summary>
    public int cur_amtFirst;
    public int need_amtFirst;

    public GameObject killCoins;

    public GameObject killCoinsLM;

    public GameObject killCoinsGM;

    public GameObject killCoinsFM;

    public GameObject killCoinsWM;

    public GameObject killCoinsK;

    public GameObject killCoinsB;

    public GameObject statsS1;

    public GameObject statsS2;

    public GameObject statsS3;

    public List<UISprite> xpStats = new List<UISprite>();
    public List<UISprite> xpStatsNext = new List<UISprite>();
    public List<GameObject> cointotalComa = new List<GameObject>();
    public List<UISprite> cointotal = new List<UISprite>();

    /// <summary>
    /// Star count from 0 to 3. SaveTotals sets it, and FirstPage sets it again on a win. It drives
    /// the star bonus and picks the message.
    /// </summary>
    public int numOfStars;

    public GameObject lmKill;

    public GameObject gmKill;

    public GameObject fmKill;

    public GameObject wmKill;

    public GameObject kKill;

    public GameObject bKill;

    public GameObject vBonus;

    public GameObject xpTotal;

    /// <summary>
    /// Turned on by UpdateXPBar only when xpCurrent exactly equals the level requirement.
    /// </summary>
    public GameObject xpBarTip;

    /// <summary>
    /// Stats bar scaled on x by level progress. startScale, captured in SetUpAnts, is its
    /// full-width scale.
    /// </summary>
    public Transform xpStatsBar;
    public Vector3 startScale;

    /// <summary>
    /// Top-bar version of the XP bar and tip. UpdateTopXPBar scales it from startTopScale.
    /// </summary>
    public GameObject xpTopBarTip;
    public Transform xpTopBar;
    public Vector3 startTopScale;

    /// <summary>
    /// Saved XP, read before SaveTotals adds this match's XP, so the spinners count up from the old
    /// value. NextLevel lowers it by each requirement passed.
    /// </summary>
    public int xpAtStart;
    /// <summary>
    /// Displayed XP, rebuilt by every XP spinner step from xpAtStart and the running counters.
    /// </summary>
    public int xpCurrent;
    public int xpNeededAtStart;
    

    public GameObject coinTotal;

    /// <summary>
    /// Top-bar level digits, coin digits with separators, and gem digits.
    /// </summary>
    public List<UISprite> tbLevelNum = new List<UISprite>();
    public List<UISprite> tbcoins = new List<UISprite>();
    public List<GameObject> tbcoinsComa = new List<GameObject>();
    public Transform tbStatsBar;
    public Vector3 tbstartScale;
    public List<UISprite> tbgem = new List<UISprite>();

    /// <summary>
    /// Digits of the first panel's coin counter.
    /// </summary>
    public List<UISprite> fCoins = new List<UISprite>();
    public List<GameObject> fCoinsCom = new List<GameObject>();

    /// <summary>
    /// Coin icons. They are shown on the coin page and hidden on the XP page.
    /// </summary>
    public List<GameObject> coinImg = new List<GameObject>();

    /// <summary>
    /// Indexed by numOfStars - 1 in FirstPage, so it needs one entry for each possible star count
    /// from 1 to 3.
    /// </summary>
    public List<GameObject> message = new List<GameObject>();

    public ParticleSystem star1Part;

    public ParticleSystem star2Part;

    public ParticleSystem star3Part;

    public List<ParticleSystem> fireworks = new List<ParticleSystem>();

    /// <summary>
    /// Parallel to fireworks. An entry is true while RandomPlay is waiting to play that firework,
    /// so Update does not queue it twice. Both lists need the same length.
    /// </summary>
    public List<bool> fireworksQued = new List<bool>();

    public ParticleSystem paneldust;

    /// <summary>
    /// Side-panel anchors. SetGUI uses only the phone4 pair.
    /// </summary>
    public Transform l_phone5;

    public Transform l_phone4;

    public Transform l_pad;

    public Transform r_phone5;

    public Transform r_phone4;

    public Transform r_pad;

    public Transform lside;

    public Transform rside;

    /// <summary>
    /// Toggled by numAlive in SaveTotals: one survivor hides c2 and c3, and two survivors hide c3.
    /// </summary>
    public GameObject c1;

    public GameObject c2;
    public GameObject c3;

    public GameObject social;

    public GameObject inGameHud;
    public GameObject endGameHud;

    /// <summary>
    /// XP requirement for each level, indexed by playerLevel. It needs an entry for the level
    /// reached after any level-up, and entries must be nonzero because the bars divide by them.
    /// </summary>
    public List<int> xpNeedPerLevel = new List<int>();
    /// <summary>
    /// Makes EndGame start EndTheGame only once.
    /// </summary>
    public bool ended;

    public GameObject topPanel;

    public GameObject botPanel;

    public GUIButton doneButton;

    /// <summary>
    /// True while NextLevel runs. The XP spinners skip their counting while it is set.
    /// </summary>
    private bool levelUp = false;

    /// <summary>
    /// Seconds until Update's next automatic menu step. It starts at 5 and is reset to 8 after each
    /// step.
    /// </summary>
    private float timer = 5f;

    /// <summary>
    /// Fraction of a star's current scale removed per second while Update shrinks it back.
    /// </summary>
    public float scaleSpeed = 0.01f;

    /// <summary>
    /// Remaining shake time, set by CameraShake. Update lowers it five times faster than real time.
    /// </summary>
    public float shakeTimer = 3f;

    public ParticleSystem sparks1;

    public ParticleSystem sparks2;

    /// <summary>
    /// Set three seconds after SetUpAnts by StopKamCord.
    /// </summary>
    private bool stoped;

    /// <summary>
    /// Alpha of the full-screen black overlay drawn by OnGUI. 1 is opaque.
    /// </summary>
    public float alphaFadeValueScreen = 1f;

    public Camera playerguiCam;

    public bool fadeIn;

    public bool fadeOut;

    /// <summary>
    /// Menu panels in page order. curMenu indexes this list, and SwitchMenu slides between
    /// neighbouring entries.
    /// </summary>
    public List<GameObject> menus = new List<GameObject>();

    /// <summary>
    /// Cleared for one second after each ChangeMenu, so menu changes are spaced at least a second
    /// apart.
    /// </summary>
    public bool canChange = true;

    /// <summary>
    /// Index of the page being shown in menus. Update and ChangeMenu both move it.
    /// </summary>
    public int curMenu = 0;

    public Texture fText;

    public Transform vTant;

    public bool won;

    /// <summary>
    /// Number of ants left alive. It decides the star count and which of c1 to c3 stay shown.
    /// </summary>
    public int numAlive;


    public GameObject star1;

    public GameObject star2;

    public GameObject star3;

    /// <summary>
    /// Full star scales, saved by FirstPage before the stars are shrunk, and restored by Update.
    /// </summary>
    public Vector3 star1_s;

    public Vector3 star2_s;

    public Vector3 star3_s;

    public GameObject winText;

    public GameObject loseText;

    /// <summary>
    /// While true, Update shrinks the matching star each frame.
    /// </summary>
    public bool scale1;

    public bool scale2;

    public bool scale3;

    private float dTapTimer = 0.4f;

    /// <summary>
    /// Rate factor for the shake cosine, set by CameraShake from a horizontal distance.
    /// </summary>
    private float shakeAmount = 30f;

    public bool camShake;
    /// <summary>
    /// Offset applied in the last shake frame. The next frame takes it back before applying a new
    /// one.
    /// </summary>
    private Vector3 shakeOffset;
    /// <summary>
    /// Shake requests accepted since the last shake ended, capped by numberOfShakes.
    /// </summary>
    private int camShakeCount = 0;
    public int numberOfShakes = 2;

    public GameObject backBut;

    public GameObject forBut;

    private bool fireworksActive;

    /// <summary>
    /// Set by PlayerGetsControl. Once it is true, Update stops stepping menus and runs only the
    /// star scaling.
    /// </summary>
    private bool playerControl;
    /// <summary>
    /// Set when the coin or XP chain runs past its last row. Update waits on them before leaving
    /// menu 2 and menu 3.
    /// </summary>
    public bool coinDone;
    public bool xpDone;
    /// <summary>
    /// Index in killAmts of the next row each chain will start.
    /// </summary>
    public int curCoinSpinner = 0;
    public int curxpSpinner = 0;

    /// <summary>
    /// Last coin total drawn by the coin spinners.
    /// </summary>
    private int cur_totalCoins;
    private int cur_totalxp;

    /// <summary>
    /// Coin balance before and after this match. SpinCoinTopBar counts the first up to the second.
    /// </summary>
    public int coinsTopBarStart;
    public int coinsTopBarNeeded;

    /// <summary>
    /// Moves the two side panels to the phone4 anchors.
    /// </summary>
    void SetGUI()
    {
        

        lside.position = l_phone4.position;
        rside.position = r_phone4.position;
    }

    /// <summary>
    /// tColor is the winning team and playerColor the player's team, each compared with "Blue" and
    /// "Red"; any other tColor plays no clip. Only the first call does anything, and it also
    /// unlocks Update.
    /// </summary>
    public void SetUpAnts(string tColor, List<GameObject> ants, string playerColor)
    {
        if (!setUp)
        {
            SetGUI();
            
            // These reads happen before SaveTotals writes this match's gains, so they hold the
            // pre-match values.
            playerLevel = ConvertToES.GetInt("Player_Level");
            stars = ConvertToES.GetInt("Player_Stars");
            coins = ConvertToES.GetInt("Player_Coins");
            coinsTotal = ConvertToES.GetInt("Player_Coins");
            coins += coinsPickedUp;
            doneButton.endCam = this;

            xpAtStart = ConvertToES.GetInt("Player_XP");

            social.SetActive(true);

            // Full-width bar scales, captured before anything rescales the bars, so the bar
            // updates can scale from them.
            startScale = xpStatsBar.localScale;
            startTopScale = xpTopBar.localScale;

            // Draws the top bar from whatever xpCurrent holds before any spinner has run.
            UpdateTopXPBar();

            guiCam.enabled = false;

            inGameHud.SetActive(false);
            endGameHud.SetActive(true);
            
            teamColor = tColor;
            setUp = true;
            // ants[i] is parked at points[i]. Dead ants are skipped but keep their index, so their
            // spot stays empty.
            for (int i = 0; i < ants.Count; i++)
            {
                if (ants[i].GetComponent<AntController>().health > 0)
                {
                    // Stops the agent before Warp, moves it onto the point, then stops it again so
                    // it stays there.
                    ants[i].GetComponent<AntController>().navAgent.Stop();
                    ants[i].GetComponent<AntController>().Victory();
                    print(" ant pos = " + ants[i].transform.position + "     ponit pos = " + points[i].transform.position);
                    ants[i].GetComponent<AntController>().navAgent.Warp(points[i].transform.position);
                    ants[i].GetComponent<AntController>().navAgent.Stop();
                    print(" ant pos = " + ants[i].transform.position + "     ponit pos = " + points[i].transform.position);
                    // Turns each ant toward the world point (0, 0.5, 0).
                    ants[i].transform.LookAt(Vector3.zero + new Vector3(0, 0.5f, 0));
                }
            }
            // A matching team plays that team's win clip; otherwise the lose clip for the player's
            // side plays.
            if (tColor == "Blue")
            {
                if (playerColor == "Blue")
                {
                    // PlaySound multiplies by GamePlay.musicVolume again, so the clip plays at
                    // half the square of that volume: a volume of 0.8 gives 0.32.
                    PlaySound(blueWin, 0.5f * GamePlay.musicVolume);
                }
                else
                {
                    PlaySound(loseRed, 0.5f * GamePlay.musicVolume);
                }
                
            }
            else if(tColor == "Red")
            {
                if (playerColor == "Red")
                {
                    PlaySound(redWin, 0.5f * GamePlay.musicVolume);
                }
                else
                {
                    PlaySound(loseBlue, 0.5f * GamePlay.musicVolume);
                }
            }

            // StopKamCord sets stoped after three seconds.
            base.StartCoroutine(StopKamCord());

            StatsPageCoins();
            // SaveTotals sets need_amtFirst before FirstPage starts, since on a loss FirstPage
            // starts SpinCoinFirstPanel at once.
            SaveTotals();
            base.StartCoroutine(FirstPage());

            

            // Sparks stay off here; NextSpinnerXP also turns them off when the XP chain ends.
            sparks1.enableEmission = false;
            sparks2.enableEmission = false;
        }

    }


    /// <summary>
    /// The ended flag makes repeat calls do nothing until the scene reloads.
    /// </summary>
    public void EndGame()//End the game
    {
        if (!ended)
        {
            print("EndGame");
        ended = true;
        base.StartCoroutine(EndTheGame());

        }
    }

    /// <summary>
    /// Shows both panels, starts their MoveBack slides together, then reloads the running scene
    /// after three seconds.
    /// </summary>
    private IEnumerator EndTheGame()
    {
        this.topPanel.SetActive(true);
        this.botPanel.SetActive(true);
        base.StartCoroutine(this.SwitchMenu(this.topPanel, null));
        base.StartCoroutine(this.SwitchMenu(this.botPanel, null));
        yield return new WaitForSeconds(3.0f);
        Application.LoadLevel(Application.loadedLevel);


    }



    /// <summary>
    /// Started by an XP spinner when xpCurrent reaches the requirement. levelUp is set before the
    /// first yield, so the spinners pause at once and the same overflow cannot start this again.
    /// Example: with xpAtStart at 800 and a requirement of 1000, xpAtStart becomes -200, so 300
    /// spun XP later shows as 100 into the new level.
    /// </summary>
    IEnumerator NextLevel()//Get next level
    {
        print("NextLevel levelUp");
        levelUp = true;
        yield return new WaitForSeconds(1.5f);
        // The spinners rebuild xpCurrent from xpAtStart, so the XP of the level passed leaves it.
        xpAtStart -= xpNeedPerLevel[playerLevel];
        playerLevel++;
        //Set new level in XP area
        UpdateNumbers(tbLevelNum, playerLevel, null);
        UpdateNumbers(xpStatsNext, xpNeedPerLevel[playerLevel], null);
        // The label and bar show zero until the next spinner step rebuilds xpCurrent from the
        // lowered xpAtStart.
        xpCurrent = 0;
        UpdateNumbers(xpStats, xpCurrent, null);
        UpdateXPBar();
        yield return new WaitForSeconds(1.5f);
        levelUp = false;
        
    }

    /// <summary>
    /// Scales the stats bar on x by xpCurrent over this level's requirement: 250 of 1000 with a
    /// full x of 2 gives 0.5. The tip turns on only at an exact match and is not turned off here.
    /// The top bar is updated too.
    /// </summary>
    void UpdateXPBar()
    {
        Vector3 vec = startScale;
        float cur = xpCurrent;
        float need = xpNeedPerLevel[playerLevel];
        vec.x = (cur / need) * startScale.x;

        if (cur == need)
        {
            xpBarTip.SetActive(true);
        }
        xpStatsBar.localScale = vec;

        UpdateTopXPBar();
    }

    /// <summary>
    /// Same scaling for the top bar, from startTopScale. For example, 600 of 1000 with a full x of
    /// 1 gives 0.6.
    /// </summary>
    void UpdateTopXPBar()
    {
        Vector3 vec = startTopScale;
        float cur = xpCurrent;
        float need = xpNeedPerLevel[playerLevel];
        vec.x = (cur / need) * startTopScale.x;
        if (cur == need)
        {
            xpTopBarTip.SetActive(true);
        }
        xpTopBar.localScale = vec;
    }

    /// <summary>
    /// After 1.5 seconds, starts an Everyplay recording if on is true and stops it otherwise.
    /// </summary>
    public IEnumerator KamCording(bool on)
    {
        yield return new WaitForSeconds(1.5f);
        if (on)
        {
            Everyplay.StartRecording();
        }
        else
        {
            Everyplay.StopRecording();
        }
    }

    /// <summary>
    /// Writes the match's XP and coins to the save and sets the targets the first-panel and top-bar
    /// counters spin toward. SetUpAnts calls it after reading the old values, so those reads still
    /// see the save from before this match.
    /// </summary>
    void SaveTotals()
    {
        int ply_level = ConvertToES.GetInt("Player_Level");
        int ply_xp = ConvertToES.GetInt("Player_XP");
        int ply_stars = ConvertToES.GetInt("Player_Stars");
        int cur_coin = 0;
        int ply_gems = ConvertToES.GetInt("Player_Gems");
        coinsTopBarStart = ConvertToES.GetInt("Player_Coins");
        // The three checks run one after another, and the last one that matches sets the count.
        // numAlive 5 gives 3 stars, numAlive 3 gives 2, and won with numAlive 1 gives 1. If none
        // matches, numOfStars keeps its earlier value.
        if (won)
        {
            numOfStars = 1;
        }
        if (numAlive > 2)
        {
            numOfStars = 2;
        }
        if (numAlive > 4)
        {
            numOfStars = 3;
        }

        // Survivor markers follow numAlive; three or more leave all of them shown.
        if (numAlive == 1)
        {
            c2.SetActive(false);
            c3.SetActive(false);
        }
        else if (numAlive == 2)
        {
            c3.SetActive(false);
        }

        // With the default multipliers, 3 plain kills, 1 land-mine kill and 2 stars add 300 + 130
        // + 1000 = 1430 XP.
        ply_xp += ((int)killMulti) * kills;
        ply_xp += ((int)killMultiLM) * killsLM;
        ply_xp += ((int)killMultiGM) * killsGM;
        ply_xp += ((int)killMultiFM) * killsFM;
        ply_xp += ((int)killMultiWM) * killsWM;
        ply_xp += ((int)killMultiK) * killsK;
        ply_xp += ((int)killMultiB) * killsB;
        ply_xp += (int)(numOfStars * starMulti);

        ConvertToES.SetInt("Player_XP", ply_xp);
        print("total xp " + ply_xp);
        // Kills use the coin multipliers, but the star part uses starMulti, the same bonus as the
        // XP.
        cur_coin += ((int)coinMulti) * kills;
        cur_coin += ((int)coinMultiLM) * killsLM;
        cur_coin += ((int)coinMultiGM) * killsGM;
        cur_coin += ((int)coinMultiFM) * killsFM;
        cur_coin += ((int)coinMultiWM) * killsWM;
        cur_coin += ((int)coinMultiK) * killsK;
        cur_coin += ((int)coinMultiB) * killsB;
        cur_coin += ((int)(numOfStars * starMulti));

        // Resets playerLevel to the saved level, so the XP spinners level up from there.
        playerLevel = ply_level;
        tbstartScale = tbStatsBar.localScale;
        Vector3 vec = tbstartScale;
        float cur = ply_xp - ((1000f * (ply_level-1))*1.5f);
        print(cur);
        tbStatsBar.localScale = vec;
        UpdateNumbers(tbLevelNum, ply_level, null);

        UpdateNumbers(fCoins, 0, fCoinsCom);
        // Only this match's coins. The saved balance is added afterwards, so with 600 earned and
        // 2000 saved, the first panel spins to 600 while the top-bar target is 2600.
        need_amtFirst = cur_coin;
        cur_coin += ConvertToES.GetInt("Player_Coins");
        coinsTopBarNeeded = cur_coin;
        ConvertToES.SetInt("Player_Coins", cur_coin);

        // The top bar shows the new total at once. SpinCoinTopBar later redraws it, counting up
        // from the old balance.
        UpdateNumbers(tbcoins, ConvertToES.GetInt("Player_Coins"), tbcoinsComa);
        UpdateNumbers(tbgem, ply_gems, null);
    }

    /// <summary>
    /// Sets stoped three seconds after it starts.
    /// </summary>
    private IEnumerator StopKamCord()
    {
        yield return new WaitForSeconds(3f);
        stoped = true;

    }

    /// <summary>
    /// Sets the volume even when nothing plays. A null clip, or soundOn other than 1, leaves the
    /// current clip untouched.
    /// </summary>
    private void PlaySound(AudioClip clip, float volume)
    {
        this.audio.volume = volume * GamePlay.musicVolume;
        if (this.soundOn == 1 && clip != null)
        {
            this.audio.clip = clip;
            this.audio.Play();
        }
    }

    /// <summary>
    /// teamColor is assigned in SetUpAnts, so calling this first hands the cheerers whatever
    /// teamColor already holds.
    /// </summary>
    public void SwitchCam()//Switch the camera from game to final camera
    {
        print("CamSwitch  ");
        mcam.camera.active = false;
        camera.enabled = true;
        al.enabled = true;
        fadeIn = true;
        for (int i = 0; i < cheer.Count; i++)
        {
            cheer[i].StartCheering(teamColor);
        }
    }

    /// <summary>
    /// Draws fText over the whole screen, tinted black with alphaFadeValueScreen as alpha. Fading
    /// in lowers the alpha by up to twice the frame time per call and stops at zero. Fading out
    /// raises it with no upper stop and keeps drawing while fadeOut is set. Unity can call OnGUI
    /// more than once per frame, and each call changes the alpha again.
    /// </summary>
    void OnGUI()
    {
        if (fadeIn)
        {
            alphaFadeValueScreen -= Mathf.Clamp01((Time.deltaTime * 2));
            GUI.color = new Color(0, 0, 0, alphaFadeValueScreen);
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), this.fText);

            if (alphaFadeValueScreen <= 0)
            {
                alphaFadeValueScreen = 0;
                fadeIn = false;

            }

        }
        if (fadeOut)
        {
            alphaFadeValueScreen += Mathf.Clamp01((Time.deltaTime * 2));

            GUI.color = new Color(0, 0, 0, alphaFadeValueScreen);

            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), fText);
        }

    }

    /// <summary>
    /// up is the panel leaving through its SmoothMove MoveBack, and down is the one arriving
    /// through MoveToo. With both, down waits until up's lerp flag clears, then moves, and the dust
    /// plays a second later. With only up, up just moves back; with only down, down moves and the
    /// dust follows.
    /// </summary>
    public IEnumerator SwitchMenu(GameObject up, GameObject down)
    {
        print("Switch " + up +"    "+ down);
        if (up != null)
        {
            up.GetComponent<SmoothMove>().MoveBack();
        }
        else if (down != null)
        {
            down.GetComponent<SmoothMove>().MoveToo();
            yield return new WaitForSeconds(1f);
            paneldust.Play();
        }

        if (up != null)
        {
            // Checks once per frame until the leaving panel's SmoothMove reports that its lerp is
            // finished.
            while (up.GetComponent<SmoothMove>().lerp)
            {
                yield return new WaitForEndOfFrame();
            }
            if (down != null)
            {
                down.GetComponent<SmoothMove>().MoveToo();
                yield return new WaitForSeconds(1f);
                paneldust.Play();
            }
        }
    }

    /// <summary>
    /// On a loss, shows loseText and goes straight to the coin count. On a win, saves each star's
    /// scale, sets all three to a small fixed size, waits 5.5 seconds after winText, then reveals
    /// up to three stars 0.3 seconds apart according to numAlive. Update then shrinks each revealed
    /// star until it drops below its saved scale and snaps it there.
    /// </summary>
    IEnumerator FirstPage()
    {
        if (!won)
        {
            print("Lose");
            loseText.SetActive(true);

        }
        else {
            star1_s = star1.transform.localScale;
            star2_s = star2.transform.localScale;
            star3_s = star3.transform.localScale;

            star3.transform.localScale = new Vector3(0.01235f, 0.01235f, 0.01235f);
            star2.transform.localScale = new Vector3(0.01235f, 0.01235f, 0.01235f);
            star1.transform.localScale = new Vector3(0.01235f, 0.01235f, 0.01235f);

            winText.SetActive(true);


            yield return new WaitForSeconds(5.5f);

            // won is always true inside this branch, so the first star always shows and numOfStars
            // is at least 1 when the message index is taken.
            if (won)
            {
                star1.SetActive(true);
                scale1 = true;
                statsS1.SetActive(true);
                numOfStars = 1;
            }
            yield return new WaitForSeconds(0.3f);
            if (numAlive > 2)
            {
                star2.SetActive(true);
                scale2 = true;
                statsS2.SetActive(true);
                numOfStars = 2;
            }

            yield return new WaitForSeconds(0.3f);
            if (numAlive > 4)
            {
                star3.SetActive(true);
                scale3 = true;
                statsS3.SetActive(true);
                numOfStars = 3;
            }
            // One star shows message[0] and three stars show message[2].
            message[numOfStars-1].SetActive(true);
        }
        // Reset so the first panel always counts from zero up to need_amtFirst.
        cur_amtFirst = 0;
        base.StartCoroutine(SpinCoinFirstPanel());
    }


    /// <summary>
    /// Accepts at most numberOfShakes requests until the running shake ends and resets the count;
    /// further requests are ignored. amount becomes the shake timer.
    /// </summary>
    public void CameraShake(float amount, Vector3 loc)
    {
        if (camShakeCount < numberOfShakes)
        {
            camShakeCount++;
            camShake = true;
            shakeTimer = amount;
            // The horizontal distance from the camera to loc sets the cosine's rate. A camera at
            // (0, 10, 0) and loc at (3, 0, 4) give 5.
            this.shakeAmount = Vector3.Distance(new Vector3(transform.position.x, 0, transform.position.z), new Vector3(loc.x, 0, loc.z));
        }
    
    }


    /// <summary>
    /// Five seconds after Update opens the XP page, hands the menus to ChangeMenu. Update stops
    /// stepping, the back button shows, and curMenu is set to 2, the XP page's index.
    /// </summary>
    IEnumerator PlayerGetsControl()
    {
        yield return new WaitForSeconds(5);
        this.playerControl = true;
        this.backBut.SetActive(true);
        curMenu = 2;
    }

    /// <summary>
    /// Keeps canChange false for one second.
    /// </summary>
    IEnumerator ChangePause()
    {
        canChange = false;
        yield return new WaitForSeconds(1f);
        canChange = true;
    }

    /// <summary>
    /// Moves one page forward or back, at most once a second through canChange. Entering page 1
    /// restarts the coin page, and entering page 2 restarts the XP page. The slide goes from the
    /// page left to the page entered. Both directions index menus with curMenu and its neighbour,
    /// so curMenu must stay within the menus list.
    /// </summary>
    public void ChangeMenu(bool forward)
    {
        if (canChange)
        {
            canChange = false; //eliminate extra calls with this
            base.StartCoroutine(ChangePause());
            if (forward)
            {
                print("change menu forawrd");
                curMenu++;
                // This is tested after the increment, so it only matches when curMenu was -1.
                if (curMenu == 0)
                {
                    this.backBut.SetActive(false);
                }
                if (curMenu == 1)
                {
                    print("Start Coins co");
                    base.StartCoroutine(StatsPageCoins());
                    this.backBut.SetActive(true);
                    this.forBut.SetActive(true);
                }
                
                if (curMenu == 2)
                {
                    print("Start xp co");
                    base.StartCoroutine(StatsPage());
                    this.forBut.SetActive(false);
                }
                if (curMenu != 0)
                {
                    // Skipped when curMenu is 0, since there would be no earlier page to slide
                    // out.
                    base.StartCoroutine(SwitchMenu(menus[curMenu - 1], menus[curMenu]));
                }
            }
            else
            {
                print("change menu backward");
                curMenu--;
                if (curMenu == 0)
                {
                    this.backBut.SetActive(false);
                }
                if (curMenu == 1)
                {
                    print("Start Coins co");
                    base.StartCoroutine(StatsPageCoins());
                    this.backBut.SetActive(true);
                    this.forBut.SetActive(true);
                }
                if (curMenu == 2)
                {
                    print("Start xp co");
                    base.StartCoroutine(StatsPage());
                    this.forBut.SetActive(false);
                }
                // Slides the page just left out and the page now at curMenu in.
                base.StartCoroutine(SwitchMenu(menus[curMenu + 1], menus[curMenu]));
            }
        }

    }


   


    /// <summary>
    /// Drives the automatic page steps, fireworks and camera shake until the player gets control.
    /// The star scaling below runs on every frame that does not return early.
    /// </summary>
    void Update()
    {
        if (setUp && !playerControl)
        {
            

            // Index of the page that slides out when curMenu's page slides in.
            int pre = curMenu - 1;
            timer -= Time.deltaTime;
            // Menu 0 slides in first, menu 1 opens the coin page, menu 2 waits for coinDone and
            // then opens the XP page and PlayerGetsControl, and menu 3 waits for good. With the
            // timer starting at 5 and resetting to 8, page 0 slides in at about 5 seconds and the
            // coin page starts at about 13 seconds.
            if (timer <= 0f)
            {
                // Returning here leaves timer at or below zero, so the check repeats every frame.
                // It also skips the fireworks, shake and star scaling below on those frames.
                if (curMenu == 2 && !coinDone)
                {
                    return;
                }
                if (curMenu == 3 && !xpDone)
                {
                    return;
                }
                if (curMenu == 1)
                {
                    base.StartCoroutine(StatsPageCoins());
                }
                if (curMenu == 2)
                {
                    base.StartCoroutine(StatsPage());
                    base.StartCoroutine(PlayerGetsControl());
                }

                if (curMenu == 3)
                {
                    return;
                }

                if (curMenu == 0)
                {
                    base.StartCoroutine(this.SwitchMenu(null, menus[curMenu]));
                }
                else if (won)
                {
                    base.StartCoroutine(this.SwitchMenu(menus[pre--], menus[curMenu]));
                }
               
                curMenu++;

                timer = 8f;
            }
            // Any firework that is idle and not already queued gets a RandomPlay.
            if (fireworksActive)
            {
                for (int i = 0; i < fireworks.Count; i++)
                {
                    if (!fireworks[i].isPlaying && !fireworksQued[i])
                    {
                        base.StartCoroutine(RandomPlay(i));
                    }
                }
            }
            if (camShake)
            {
                // The shake timer runs down five times faster than real time. The camera is offset
                // along all three axes by the cosine of the timer times shakeAmount times 0.5. Each
                // frame first takes back the frame before's offset, so the shake ends where it began.
                shakeTimer -= Time.deltaTime * 5;
                transform.position -= shakeOffset;
                shakeOffset = Vector3.zero;
                if (shakeTimer <= 0)
                {
                    camShake = false;
                    camShakeCount = 0;
                }
                else
                {
                    float x = Mathf.Cos(shakeTimer * shakeAmount * 0.5f);
                    shakeOffset = new Vector3(x, x, x);
                    transform.position += shakeOffset;
                }
            }
        }

        // Each frame removes scaleSpeed times the frame time of the star's current scale, so it
        // shrinks by a fraction: at 0.5 with a 0.02-second frame, that is 1% per frame. Once x
        // drops below the saved scale, it snaps to it and plays the star's particles. Only star 1
        // turns on the fireworks.
        if (scale1)
        {
            fireworksActive = true;
            star1.transform.localScale -= (star1.transform.localScale * scaleSpeed * Time.deltaTime);
            if (star1.transform.localScale.x < star1_s.x)
            {
                star1.transform.localScale = star1_s;
                scale1 = false;
                star1Part.Play();
            }
        }
        if (scale2)
        {
            star2.transform.localScale -= (star2.transform.localScale * scaleSpeed * Time.deltaTime);
            if (star2.transform.localScale.x < star2_s.x)
            {
                star2.transform.localScale = star2_s;
                scale2 = false;
                star2Part.Play();
            }
        }
        if (scale3)
        {
            star3.transform.localScale -= (star3.transform.localScale * scaleSpeed * Time.deltaTime);
            if (star3.transform.localScale.x < star3_s.x)
            {
                star3.transform.localScale = star3_s;
                scale3 = false;
                star3Part.Play();
            }
        }
    }

    /// <summary>
    /// Marks firework p as queued, waits a random 0.5 to 2.5 seconds, plays it, then clears the
    /// mark so Update can queue it again.
    /// </summary>
    private IEnumerator RandomPlay(int p)
    {
        fireworksQued[p] = true;
        yield return new WaitForSeconds(UnityEngine.Random.Range(0.5f, 2.5f));
        fireworks[p].Play();
        fireworksQued[p] = false;
    }

    /// <summary>
    /// Fills the XP page. It computes each type's XP target, rebuilds killAmts by the same rules as
    /// the coin page so the row order matches, places and hides the rows, and a second later starts
    /// SpinKillXP, which drives the chain through NextSpinnerXP. The cur_xp counters are not reset
    /// here, so a later visit resumes from their last values.
    /// </summary>
    private IEnumerator StatsPage()
    {
        print("Stats page cor--------------");
        // Shows the requirement for the current level before any spinner runs.
        UpdateNumbers(xpStatsNext, xpNeedPerLevel[playerLevel] , null);
        coinTotal.SetActive(false);
        xpTotal.SetActive(true);
        killAmts.Clear();
        foreach (GameObject a in coinImg)
        {
            a.SetActive(false);
        }
        int mul = 0;
        UpdateNumbers(killCount, kills, null);
        mul = ((int)killMulti) * kills;
        // xpEarned is only added to, here and below, never cleared.
        xpEarned += mul;
        xpkills = mul;


        UpdateNumbers(killCountLM, killsLM, null);
        mul = ((int)killMultiLM) * killsLM;
        xpEarned += mul;
        xpkillsLM = mul;

        UpdateNumbers(killCountGM, killsGM, null);
        mul = ((int)killMultiGM) * killsGM;
        xpEarned += mul;
        xpkillsGM = mul;

        UpdateNumbers(killCountFM, killsFM, null);
        mul = ((int)killMultiFM) * killsFM;
        xpEarned += mul;
        xpkillsFM = mul;

        UpdateNumbers(killCountWM, killsWM, null);
        mul = ((int)killMultiWM) * killsWM;
        xpEarned += mul;
        xpkillsWM = mul;

        UpdateNumbers(killCountK, killsK, null);
        mul = ((int)killMultiK) * killsK;
        xpEarned += mul;
        xpkillsK = mul;

   
        UpdateNumbers(killCountB, killsB, null);
        mul = ((int)killMultiB) * killsB;
        xpEarned += mul;
        xpkillsB = mul;
        if (killsLM > 0)
        {
            killAmts.Add(lmKill);
        }
        else
        {
            lmKill.SetActive(false);
        }
        if (killsGM > 0)
        {
            killAmts.Add(gmKill);
        }
        else
        {
            gmKill.SetActive(false);
        }
        if (killsFM > 0)
        {
            killAmts.Add(fmKill);
        }
        else
        {
            fmKill.SetActive(false);
        }
        if (killsWM > 0)
        {
            killAmts.Add(wmKill);
        }
        else
        {
            wmKill.SetActive(false);
        }
        if (killsK > 0)
        {
            killAmts.Add(kKill);
        }
        else
        {
            kKill.SetActive(false);
        }

        if (killsB > 0)
        {
            killAmts.Add(bKill);
        }
        else
        {
            bKill.SetActive(false);
        }
        // vBonus is always added, and always last, so every chain ends on the star bonus row.
        killAmts.Add(vBonus);

        xpEarned += (int)(numOfStars * starMulti);
        xpVicCoins = (int)(numOfStars * starMulti);

        UpdateNumbers(starBonus, 0, starBonusComa);
        // Row i goes to spot i. With only land-mine and bomb kills, the bomb row moves up to the
        // second spot and vBonus to the third.
        for (int i = 0; i < killAmts.Count; i++)
        {   
              killAmts[i].transform.position = killAmtsSpots[i].position;
        }
        // All rows start hidden. NextSpinnerXP shows each one as its spinner starts.
        for (int i = 0; i < killAmts.Count; i++)
        {
            killAmts[i].SetActive(false);
        }

        yield return new WaitForSeconds(1f);
        // Restarts the chain at the first row; the plain-kill row is not in killAmts and is
        // started directly.
        curxpSpinner = 0;
        base.StartCoroutine(SpinKillXP());


    }

    /// <summary>
    /// Fills the coin page. It computes each type's coin target, draws every amount and the total
    /// as zero, rebuilds killAmts from the mine types with kills plus vBonus, places and hides the
    /// rows, then after a second starts SpinKillCoins for the plain-kill row, which begins the
    /// chain.
    /// </summary>
    private IEnumerator StatsPageCoins()
    {
        print("COIN page cor+++++++++++++++++");
        coinTotal.SetActive(true);
        xpTotal.SetActive(false);
        this.killAmts.Clear();
        foreach (GameObject img in this.coinImg)
        {
            img.SetActive(true);
        }
        int mul = 0;
        int coinsEarned = 0;
        this.UpdateNumbers(this.killCount, this.kills, null);
        mul = (int)this.coinMulti * this.kills;
        coinsEarned += mul;
        this.coinskills = mul;
        this.UpdateNumbers(this.amtCount, 0, this.killComa);
        this.UpdateNumbers(this.killCountLM, this.killsLM, null);
        mul = (int)this.coinMultiLM * this.killsLM;
        coinsEarned += mul;
        this.coinskillsLM = mul;
        this.UpdateNumbers(this.amtCountLM, 0, this.killLMComa);
        this.UpdateNumbers(this.killCountGM, this.killsGM, null);
        mul = (int)this.coinMultiGM * this.killsGM;
        coinsEarned += mul;
        this.coinskillsGM = mul;
        this.UpdateNumbers(this.amtCountGM, 0, this.killGMComa);
        this.UpdateNumbers(this.killCountFM, this.killsFM, null);
        mul = (int)this.coinMultiFM * this.killsFM;
        coinsEarned += mul;
        this.coinskillsFM = mul;
        this.UpdateNumbers(this.amtCountFM, 0, this.killFMComa);
        this.UpdateNumbers(this.killCountWM, this.killsWM, null);
        mul = (int)this.coinMultiWM * this.killsWM;
        coinsEarned += mul;
        this.coinskillsWM = mul;
        this.UpdateNumbers(this.amtCountWM, 0, this.killWMComa);
        this.UpdateNumbers(this.killCountK, this.killsK, null);
        mul = (int)this.coinMultiK * this.killsK;
        coinsEarned += mul;
        this.coinskillsK = mul;
        this.UpdateNumbers(this.amtCountK, 0, this.killKComa);
        this.UpdateNumbers(this.killCountB, this.killsB, null);
        mul = (int)this.coinMultiB * this.killsB;
        coinsEarned += mul;
        this.coinskillsB = mul;
        this.UpdateNumbers(this.amtCountB, 0, this.killBComa);
        if (this.killsLM > 0)
        {
            this.killAmts.Add(this.lmKill);
        }
        else
        {
            this.lmKill.SetActive(false);
        }
        if (this.killsGM > 0)
        {
            this.killAmts.Add(this.gmKill);
        }
        else
        {
            this.gmKill.SetActive(false);
        }
        if (this.killsFM > 0)
        {
            this.killAmts.Add(this.fmKill);
        }
        else
        {
            this.fmKill.SetActive(false);
        }
        if (this.killsWM > 0)
        {
            this.killAmts.Add(this.wmKill);
        }
        else
        {
            this.wmKill.SetActive(false);
        }
        if (this.killsK > 0)
        {
            this.killAmts.Add(this.kKill);
        }
        else
        {
            this.kKill.SetActive(false);
        }
        if (this.killsB > 0)
        {
            this.killAmts.Add(this.bKill);
        }
        else
        {
            this.bKill.SetActive(false);
        }
        this.killAmts.Add(this.vBonus);

        // Same star bonus as SaveTotals: 2 stars at 500 give 1000 coins.
        int starCoins = (int)(this.numOfStars * this.starMulti);
        coinsEarned += starCoins;
        this.coinsVicCoins = starCoins;
        this.UpdateNumbers(this.starBonus, 0, this.starBonusComa);
        this.UpdateNumbers(this.cointotal, 0, this.cointotalComa);
        for (int i = 0; i < this.killAmts.Count; i++)
        {
            print(i);
            this.killAmts[i].transform.position = this.killAmtsSpots[i].position;
        }
        for (int j = 0; j < this.killAmts.Count; j++)
        {
            this.killAmts[j].SetActive(false);
        }

        yield return new WaitForSeconds(1f);
        // Restarts the chain at the first killAmts row.
        this.curCoinSpinner = 0;
        base.StartCoroutine(SpinKillCoins());
    }
    


    /// <summary>
    /// Shows row curCoinSpinner, starts its spinner and moves the index on; each spinner calls back
    /// here when it finishes. Rows are matched by object identity against the row fields. When the
    /// index passes the last row, vBonus, coinDone lets Update continue.
    /// </summary>
    public void NextSpinnerCoins()
    {
        print("current Coin spinner number  " + curCoinSpinner);
        if (curCoinSpinner >= killAmts.Count)
        {
            coinDone = true;
            return;
        }
        
        killAmts[curCoinSpinner].SetActive(true);
        if (killAmts[curCoinSpinner] == lmKill)
        {
            base.StartCoroutine(SpinLandMineCoins());
        }
        else if (killAmts[curCoinSpinner] == gmKill)
        {
            base.StartCoroutine(SpinGasMineCoins());
        }
        else if (killAmts[curCoinSpinner] == fmKill)
        {
            base.StartCoroutine(SpinFlameMineCoins());
        }
        else if (killAmts[curCoinSpinner] == wmKill)
        {
            base.StartCoroutine(SpinWaterMineCoins());
        }
        else if (killAmts[curCoinSpinner] == kKill)
        {
            base.StartCoroutine(SpinKamaCoins());
        }
        else if (killAmts[curCoinSpinner] == bKill)
        {
            base.StartCoroutine(SpinBombCoins());
        }
        else if (killAmts[curCoinSpinner] == vBonus)
        {
            base.StartCoroutine(SpinVicCoins());
        }
        curCoinSpinner++;
    }

    /// <summary>
    /// Same chain for the XP page. When it runs out of rows, it sets xpDone and turns off both
    /// spark emitters.
    /// </summary>
    public void NextSpinnerXP()
    {
        if (curxpSpinner >= killAmts.Count)
        {
            xpDone = true;
            sparks1.enableEmission = false;
            sparks2.enableEmission = false;
            return;
        }
        killAmts[curxpSpinner].SetActive(true);
        if (killAmts[curxpSpinner] == lmKill)
        {
            base.StartCoroutine(SpinLandMineXP());
        }
        else if (killAmts[curxpSpinner] == gmKill)
        {
            base.StartCoroutine(SpinGasMineXP());
        }
        else if (killAmts[curxpSpinner] == fmKill)
        {
            base.StartCoroutine(SpinFlameMineXP());
        }
        else if (killAmts[curxpSpinner] == wmKill)
        {
            base.StartCoroutine(SpinWaterMineXP());
        }
        else if (killAmts[curxpSpinner] == kKill)
        {
            base.StartCoroutine(SpinKamaXP());
        }
        else if (killAmts[curxpSpinner] == bKill)
        {
            base.StartCoroutine(SpinBombXP());
        }
        else if (killAmts[curxpSpinner] == vBonus)
        {
            base.StartCoroutine(SpinVicXP());
        }
        curxpSpinner++;
    }

    /// <summary>
    /// Counting step shared by the coin spinners: each frame adds 25, 10, 5 and 1 in turn, each
    /// only if it does not pass the target, so it adds at most 41 per frame and never overshoots.
    /// From 0 to 130 the values are 41, 82, 123, then 129 (only +5 and +1 fit), then 130. The loop
    /// tests &lt;= so a zero target still runs one pass and hands on.
    /// </summary>
    IEnumerator SpinKillCoins()
    {
        while (cur_kills <= coinskills)
        {
            still_kills = true;
            yield return new WaitForEndOfFrame();

            if (cur_kills + 25 <= coinskills)
            {
                cur_kills += 25;
            }
            if (cur_kills + 10 <= coinskills)
            {
                cur_kills += 10;
            }
            if (cur_kills + 5 <= coinskills)
            {
                cur_kills += 5;
            }
            if (cur_kills + 1 <= coinskills)
            {
                cur_kills += 1;
            }
            UpdateNumbers(amtCount, cur_kills, killComa);
            // This is the first row, so the total is just this counter.
            cur_totalCoins = cur_kills;
            UpdateNumbers(cointotal, cur_totalCoins, cointotalComa);
            if (cur_kills == coinskills)
            {
                yield return new WaitForSeconds(0.25f);
                still_kills = false;
                NextSpinnerCoins();
                yield break;
            }

        }

    }


    /// <summary>
    /// Uses &lt; because it is only started for a type with kills. Once the counter lands on the
    /// target, it waits 0.25 seconds, starts the next row, and the loop condition ends it.
    /// </summary>
    IEnumerator SpinLandMineCoins()
    {
        while (cur_killsLM < coinskillsLM)
        {
            yield return new WaitForEndOfFrame();
            if (cur_killsLM + 25 <= coinskillsLM)
            {
                cur_killsLM += 25;
            }
            if (cur_killsLM + 10 <= coinskillsLM)
            {
                cur_killsLM += 10;
            }
            if (cur_killsLM + 5 <= coinskillsLM)
            {
                cur_killsLM += 5;
            }
            if (cur_killsLM + 1 <= coinskillsLM)
            {
                cur_killsLM += 1;
            }
            UpdateNumbers(amtCountLM, cur_killsLM, killLMComa);
            // The total adds the earlier rows' finished counters to this one.
            cur_totalCoins = cur_kills + cur_killsLM;
            UpdateNumbers(cointotal, cur_totalCoins, cointotalComa);
            if (cur_killsLM == coinskillsLM)
            {
                
                yield return new WaitForSeconds(0.25f);
                NextSpinnerCoins();
            }
        }

    }

    /// <summary>
    /// Gas-mine coin row. Its total includes the plain and land-mine counters.
    /// </summary>
    IEnumerator SpinGasMineCoins()
    {
        while (cur_killsGM < coinskillsGM)
        {
            yield return new WaitForEndOfFrame();
            if (cur_killsGM + 25 <= coinskillsGM)
            {
                cur_killsGM += 25;
            }
            if (cur_killsGM + 10 <= coinskillsGM)
            {
                cur_killsGM += 10;
            }
            if (cur_killsGM + 5 <= coinskillsGM)
            {
                cur_killsGM += 5;
            }
            if (cur_killsGM + 1 <= coinskillsGM)
            {
                cur_killsGM += 1;
            }
            UpdateNumbers(amtCountGM, cur_killsGM, killGMComa);
            cur_totalCoins = cur_kills + cur_killsLM + cur_killsGM;
            UpdateNumbers(cointotal, cur_totalCoins, cointotalComa);
            if (cur_killsGM == coinskillsGM)
            {
                
                yield return new WaitForSeconds(0.25f);
                NextSpinnerCoins();
            }
        }

    }

    /// <summary>
    /// Flame-mine coin row. Its total adds the gas-mine counter as well.
    /// </summary>
    IEnumerator SpinFlameMineCoins()
    {
        while (cur_killsFM < coinskillsFM)
        {
            yield return new WaitForEndOfFrame();
            if (cur_killsFM + 25 <= coinskillsFM)
            {
                cur_killsFM += 25;
            }
            if (cur_killsFM + 10 <= coinskillsFM)
            {
                cur_killsFM += 10;
            }
            if (cur_killsFM + 5 <= coinskillsFM)
            {
                cur_killsFM += 5;
            }
            if (cur_killsFM + 1 <= coinskillsFM)
            {
                cur_killsFM += 1;
            }
            UpdateNumbers(amtCountFM, cur_killsFM, killFMComa);
            cur_totalCoins = cur_kills + cur_killsLM + cur_killsGM + cur_killsFM;
            UpdateNumbers(cointotal, cur_totalCoins, cointotalComa);
            if (cur_killsFM == coinskillsFM)
            {
                
                yield return new WaitForSeconds(0.25f);
                NextSpinnerCoins();
            }
        }

    }

    /// <summary>
    /// Water-mine coin row. Its total runs through the flame-mine counter.
    /// </summary>
    IEnumerator SpinWaterMineCoins()
    {
        while (cur_killsWM < coinskillsWM)
        {
            yield return new WaitForEndOfFrame();
            if (cur_killsWM + 25 <= coinskillsWM)
            {
                cur_killsWM += 25;
            }
            if (cur_killsWM + 10 <= coinskillsWM)
            {
                cur_killsWM += 10;
            }
            if (cur_killsWM + 5 <= coinskillsWM)
            {
                cur_killsWM += 5;
            }
            if (cur_killsWM + 1 <= coinskillsWM)
            {
                cur_killsWM += 1;
            }
            UpdateNumbers(amtCountWM, cur_killsWM, killWMComa);
            cur_totalCoins = cur_kills + cur_killsLM + cur_killsGM + cur_killsFM + cur_killsWM;
            UpdateNumbers(cointotal, cur_totalCoins, cointotalComa);
            if (cur_killsWM == coinskillsWM)
            {
              
                yield return new WaitForSeconds(0.25f);
                NextSpinnerCoins();
            }
        }

    }

    /// <summary>
    /// Coin row for killsK. Its total includes every mine counter.
    /// </summary>
    IEnumerator SpinKamaCoins()
    {
        while (cur_killsK < coinskillsK)
        {
            yield return new WaitForEndOfFrame();
            if (cur_killsK + 25 <= coinskillsK)
            {
                cur_killsK += 25;
            }
            if (cur_killsK + 10 <= coinskillsK)
            {
                cur_killsK += 10;
            }
            if (cur_killsK + 5 <= coinskillsK)
            {
                cur_killsK += 5;
            }
            if (cur_killsK + 1 <= coinskillsK)
            {
                cur_killsK += 1;
            }
            UpdateNumbers(amtCountK, cur_killsK, killKComa);
            cur_totalCoins = cur_kills + cur_killsLM + cur_killsGM + cur_killsFM + cur_killsWM + cur_killsK;
            UpdateNumbers(cointotal, cur_totalCoins, cointotalComa);
            if (cur_killsK == coinskillsK)
            {
                
                yield return new WaitForSeconds(0.25f);
                NextSpinnerCoins();
            }
        }

    }

    /// <summary>
    /// Bomb coin row, the last kill row before the star bonus.
    /// </summary>
    IEnumerator SpinBombCoins()
    {
        while (cur_killsB < coinskillsB)
        {
            yield return new WaitForEndOfFrame();
            if (cur_killsB + 25 <= coinskillsB)
            {
                cur_killsB += 25;
            }
            if (cur_killsB + 10 <= coinskillsB)
            {
                cur_killsB += 10;
            }
            if (cur_killsB + 5 <= coinskillsB)
            {
                cur_killsB += 5;
            }
            if (cur_killsB + 1 <= coinskillsB)
            {
                cur_killsB += 1;
            }
            UpdateNumbers(amtCountB, cur_killsB, killBComa);
            cur_totalCoins = cur_kills + cur_killsLM + cur_killsGM + cur_killsFM + cur_killsWM + cur_killsK + cur_killsB;
            UpdateNumbers(cointotal, cur_totalCoins, cointotalComa);
            if (cur_killsB == coinskillsB)
            {
               
                yield return new WaitForSeconds(0.25f);
                NextSpinnerCoins();
            }
        }

    }


    /// <summary>
    /// Last coin row. It tests &lt;= so zero stars still finish. On reaching the target, it starts
    /// the top-bar count and waits five seconds before NextSpinnerCoins, which finds no rows left
    /// and sets coinDone.
    /// </summary>
    IEnumerator SpinVicCoins()
    {
        while(cur_VicCoins <= coinsVicCoins)
        {
            yield return new WaitForEndOfFrame();
            if (cur_VicCoins + 25 <= coinsVicCoins)
            {
                cur_VicCoins += 25;
            }
            if (cur_VicCoins + 10 <= coinsVicCoins)
            {
                cur_VicCoins += 10;
            }
            if (cur_VicCoins + 5 <= coinsVicCoins)
            {
                cur_VicCoins += 5;
            }
            if (cur_VicCoins + 1 <= coinsVicCoins)
            {
                cur_VicCoins += 1;
            }
            UpdateNumbers(starBonus, cur_VicCoins, starBonusComa);
            // The full coin total, covering every row.
            cur_totalCoins = cur_kills + cur_killsLM + cur_killsGM + cur_killsFM + cur_killsWM + cur_killsK + cur_killsB + cur_VicCoins;
            UpdateNumbers(cointotal, cur_totalCoins, cointotalComa);
            if (cur_VicCoins == coinsVicCoins)
            {
                base.StartCoroutine(SpinCoinTopBar());

                yield return new WaitForSeconds(5f);
                NextSpinnerCoins();
                yield break;
            }
        }

    }

    /// <summary>
    /// XP version of the counting step, with steps of 15, 10, 5 and 1 (at most 31 per frame); the
    /// whole step is skipped while levelUp is set. From 0 to 100 the values are 31, 62, 93, 99,
    /// then 100.
    /// </summary>
    IEnumerator SpinKillXP()
    {
        while (cur_xpkills <= xpkills)
        {
            yield return new WaitForEndOfFrame();
            if (!levelUp)
            {

            if (cur_xpkills + 15 <= xpkills)
            {
                cur_xpkills += 15;
            }
            if (cur_xpkills + 10 <= xpkills)
            {
                cur_xpkills += 10;
            }
            if (cur_xpkills + 5 <= xpkills)
            {
                cur_xpkills += 5;
            }
            if (cur_xpkills + 1 <= xpkills)
            {
                cur_xpkills += 1;
            }
            UpdateNumbers(amtCount, cur_xpkills, killComa);
            // Rebuilt from xpAtStart on every step, so a lowered xpAtStart after NextLevel carries
            // the overflow into the new level.
            xpCurrent = xpAtStart + cur_xpkills;
            UpdateNumbers(xpStats, xpCurrent, null);
            UpdateXPBar();
            // NextLevel starts once xpCurrent reaches the requirement for the current level.
            if (xpCurrent >= xpNeedPerLevel[playerLevel])
            {
                base.StartCoroutine(NextLevel());
            }
            // Reaching the target ends this spinner and, after a quarter second, starts the next
            // row.
            if (cur_xpkills == xpkills)
            {
                
                yield return new WaitForSeconds(0.25f);
                NextSpinnerXP();
                yield break;
            }
        }
        }

    }


    /// <summary>
    /// Land-mine XP row. It is only started when there are land-mine kills, so the &lt; test always
    /// runs at least once.
    /// </summary>
    IEnumerator SpinLandMineXP()
    {
        while (cur_xpkillsLM < xpkillsLM)
        {
            yield return new WaitForEndOfFrame();
            if (!levelUp)
            {
            if (cur_xpkillsLM + 15 <= xpkillsLM)
            {
                cur_xpkillsLM += 15;
            }
            if (cur_xpkillsLM + 10 <= xpkillsLM)
            {
                cur_xpkillsLM += 10;
            }
            if (cur_xpkillsLM + 5 <= xpkillsLM)
            {
                cur_xpkillsLM += 5;
            }
            if (cur_xpkillsLM + 1 <= xpkillsLM)
            {
                cur_xpkillsLM += 1;
            }
            UpdateNumbers(amtCountLM, cur_xpkillsLM, killLMComa);
            // Adds the finished plain-kill XP to this row's counter.
            xpCurrent = xpAtStart + cur_xpkills + cur_xpkillsLM;
            UpdateNumbers(xpStats, xpCurrent, null);
            UpdateXPBar();
            if (xpCurrent >= xpNeedPerLevel[playerLevel])
            {
                base.StartCoroutine(NextLevel());
            }
            if (cur_xpkillsLM == xpkillsLM)
            {
                
                yield return new WaitForSeconds(0.25f);
                NextSpinnerXP();
            }
        }
        }

    }

    /// <summary>
    /// Gas-mine XP row, the same as the rows around it apart from its fields.
    /// </summary>
    IEnumerator SpinGasMineXP()
    {
        while (cur_xpkillsGM < xpkillsGM)
        {
            yield return new WaitForEndOfFrame();
            if (!levelUp)
            {
            if (cur_xpkillsGM + 15 <= xpkillsGM)
            {
                cur_xpkillsGM += 15;
            }
            if (cur_xpkillsGM + 10 <= xpkillsGM)
            {
                cur_xpkillsGM += 10;
            }
            if (cur_xpkillsGM + 5 <= xpkillsGM)
            {
                cur_xpkillsGM += 5;
            }
            if (cur_xpkillsGM + 1 <= xpkillsGM)
            {
                cur_xpkillsGM += 1;
            }
            UpdateNumbers(amtCountGM, cur_xpkillsGM, killGMComa);
            xpCurrent = xpAtStart + cur_xpkills + cur_xpkillsLM + cur_xpkillsGM;
            UpdateNumbers(xpStats, xpCurrent, null);
            UpdateXPBar();
            if (xpCurrent >= xpNeedPerLevel[playerLevel])
            {
                base.StartCoroutine(NextLevel());
            }
            if (cur_xpkillsGM == xpkillsGM)
            {
                
                yield return new WaitForSeconds(0.25f);
                NextSpinnerXP();
            }
        }
        }

    }

    /// <summary>
    /// Flame-mine XP row. xpCurrent here sums four counters.
    /// </summary>
    IEnumerator SpinFlameMineXP()
    {
        while (cur_xpkillsFM < xpkillsFM)
        {
            yield return new WaitForEndOfFrame();
            if (!levelUp)
            {
            if (cur_xpkillsFM + 15 <= xpkillsFM)
            {
                cur_xpkillsFM += 15;
            }
            if (cur_xpkillsFM + 10 <= xpkillsFM)
            {
                cur_xpkillsFM += 10;
            }
            if (cur_xpkillsFM + 5 <= xpkillsFM)
            {
                cur_xpkillsFM += 5;
            }
            if (cur_xpkillsFM + 1 <= xpkillsFM)
            {
                cur_xpkillsFM += 1;
            }
            UpdateNumbers(amtCountFM, cur_xpkillsFM, killFMComa);
            xpCurrent = xpAtStart + cur_xpkills + cur_xpkillsLM + cur_xpkillsGM + cur_xpkillsFM;
            UpdateNumbers(xpStats, xpCurrent, null);
            UpdateXPBar();
            if (xpCurrent >= xpNeedPerLevel[playerLevel])
            {
                base.StartCoroutine(NextLevel());
            }
            if (cur_xpkillsFM == xpkillsFM)
            {
                
                yield return new WaitForSeconds(0.25f);
                NextSpinnerXP();
            }
        }
        }

    }

    /// <summary>
    /// Water-mine XP row. xpCurrent here sums five counters.
    /// </summary>
    IEnumerator SpinWaterMineXP()
    {
        while (cur_xpkillsWM < xpkillsWM)
        {
            yield return new WaitForEndOfFrame();
            if (!levelUp)
            {
            if (cur_xpkillsWM + 15 <= xpkillsWM)
            {
                cur_xpkillsWM += 15;
            }
            if (cur_xpkillsWM + 10 <= xpkillsWM)
            {
                cur_xpkillsWM += 10;
            }
            if (cur_xpkillsWM + 5 <= xpkillsWM)
            {
                cur_xpkillsWM += 5;
            }
            if (cur_xpkillsWM + 1 <= xpkillsWM)
            {
                cur_xpkillsWM += 1;
            }
            UpdateNumbers(amtCountWM, cur_xpkillsWM, killWMComa);
            xpCurrent = xpAtStart + cur_xpkills + cur_xpkillsLM + cur_xpkillsGM + cur_xpkillsFM + cur_xpkillsWM;
            UpdateNumbers(xpStats, xpCurrent, null);
            UpdateXPBar();
            if (xpCurrent >= xpNeedPerLevel[playerLevel])
            {
                base.StartCoroutine(NextLevel());
            }
            if (cur_xpkillsWM == xpkillsWM)
            {
                
                yield return new WaitForSeconds(0.25f);
                NextSpinnerXP();
            }
        }
        }

    }

    /// <summary>
    /// XP row for killsK. xpCurrent here sums six counters.
    /// </summary>
    IEnumerator SpinKamaXP()
    {
        while (cur_xpkillsK < xpkillsK)
        {
            yield return new WaitForEndOfFrame();
            if (!levelUp)
            {
            if (cur_xpkillsK + 15 <= xpkillsK)
            {
                cur_xpkillsK += 15;
            }
            if (cur_xpkillsK + 10 <= xpkillsK)
            {
                cur_xpkillsK += 10;
            }
            if (cur_xpkillsK + 5 <= xpkillsK)
            {
                cur_xpkillsK += 5;
            }
            if (cur_xpkillsK + 1 <= xpkillsK)
            {
                cur_xpkillsK += 1;
            }
            UpdateNumbers(amtCountK, cur_xpkillsK, killKComa);
            xpCurrent = xpAtStart + cur_xpkills + cur_xpkillsLM + cur_xpkillsGM + cur_xpkillsFM + cur_xpkillsWM + cur_xpkillsK;
            UpdateNumbers(xpStats, xpCurrent, null);
            UpdateXPBar();
            if (xpCurrent >= xpNeedPerLevel[playerLevel])
            {
                base.StartCoroutine(NextLevel());
            }
            if (cur_xpkillsK == xpkillsK)
            {
                
                yield return new WaitForSeconds(0.25f);
                NextSpinnerXP();
            }
        }
        }

    }

    /// <summary>
    /// Bomb XP row, the last kill row before the star bonus.
    /// </summary>
    IEnumerator SpinBombXP()
    {
        while (cur_xpkillsB < xpkillsB)
        {
            yield return new WaitForEndOfFrame();
            if (!levelUp)
            {
            if (cur_xpkillsB + 15 <= xpkillsB)
            {
                cur_xpkillsB += 15;
            }
            if (cur_xpkillsB + 10 <= xpkillsB)
            {
                cur_xpkillsB += 10;
            }
            if (cur_xpkillsB + 5 <= xpkillsB)
            {
                cur_xpkillsB += 5;
            }
            if (cur_xpkillsB + 1 <= xpkillsB)
            {
                cur_xpkillsB += 1;
            }
            UpdateNumbers(amtCountB, cur_xpkillsB, killBComa);
            xpCurrent = xpAtStart + cur_xpkills + cur_xpkillsLM + cur_xpkillsGM + cur_xpkillsFM + cur_xpkillsWM + cur_xpkillsK + cur_xpkillsB;
            UpdateNumbers(xpStats, xpCurrent, null);
            UpdateXPBar();
            if (xpCurrent >= xpNeedPerLevel[playerLevel])
            {
                base.StartCoroutine(NextLevel());
            }
            if (cur_xpkillsB == xpkillsB)
            {
                
                yield return new WaitForSeconds(0.25f);
                NextSpinnerXP();
            }
        }
        }

    }

    /// <summary>
    /// Star bonus XP row, using steps of 25 like the coin spinners. &lt;= lets a zero bonus finish.
    /// It waits five seconds on the target before NextSpinnerXP ends the chain and sets xpDone.
    /// </summary>
    IEnumerator SpinVicXP()
    {
        while (cur_xpVicCoins <= xpVicCoins)
        {
            yield return new WaitForEndOfFrame();
            if (!levelUp)
            {
            if (cur_xpVicCoins + 25 <= xpVicCoins)
            {
                cur_xpVicCoins += 25;
            }
            if (cur_xpVicCoins + 10 <= xpVicCoins)
            {
                cur_xpVicCoins += 10;
            }
            if (cur_xpVicCoins + 5 <= xpVicCoins)
            {
                cur_xpVicCoins += 5;
            }
            if (cur_xpVicCoins + 1 <= xpVicCoins)
            {
                cur_xpVicCoins += 1;
            }
            UpdateNumbers(starBonus, cur_xpVicCoins, starBonusComa);
            xpCurrent = xpAtStart + cur_xpkills + cur_xpkillsLM + cur_xpkillsGM + cur_xpkillsFM + cur_xpkillsWM + cur_xpkillsK + cur_xpkillsB + cur_xpVicCoins;
            UpdateNumbers(xpStats, xpCurrent, null);
            UpdateXPBar();
            if (xpCurrent >= xpNeedPerLevel[playerLevel])
            {
                base.StartCoroutine(NextLevel());
            }
            if (cur_xpVicCoins == xpVicCoins)
            {
                yield return new WaitForSeconds(5f);
                NextSpinnerXP();
                yield break;
            }
        }
        }

    }

    /// <summary>
    /// Steps of 100, 25, 10, 5 and 1 per frame, up to 141, never past need_amtFirst. To 300 the
    /// values are 141, 282, 298, 299, then 300. A target of zero or less leaves the zero drawn by
    /// SaveTotals.
    /// </summary>
    IEnumerator SpinCoinFirstPanel()
    {
        while(cur_amtFirst < need_amtFirst)
        {
            yield return new WaitForEndOfFrame();
            if (cur_amtFirst + 100 <= need_amtFirst)
            {
                cur_amtFirst += 100;
            }
            if (cur_amtFirst + 25 <= need_amtFirst)
            {
                cur_amtFirst += 25;
            }
            if (cur_amtFirst + 10 <= need_amtFirst)
            {
                cur_amtFirst += 10;
            }
            if (cur_amtFirst + 5 <= need_amtFirst)
            {
                cur_amtFirst += 5;
            }
            if (cur_amtFirst + 1 <= need_amtFirst)
            {
                cur_amtFirst += 1;
            }
            UpdateNumbers(fCoins, cur_amtFirst, fCoinsCom);
        }
    }

    /// <summary>
    /// Counts coinsTopBarStart itself up, so afterwards it equals coinsTopBarNeeded and a second
    /// run has nothing to count.
    /// </summary>
    IEnumerator SpinCoinTopBar()
    {
        while (coinsTopBarStart < coinsTopBarNeeded)
        {
            yield return new WaitForEndOfFrame();
            if (coinsTopBarStart + 100 <= coinsTopBarNeeded)
            {
                coinsTopBarStart += 100;
            }
            if (coinsTopBarStart + 25 <= coinsTopBarNeeded)
            {
                coinsTopBarStart += 25;
            }
            if (coinsTopBarStart + 10 <= coinsTopBarNeeded)
            {
                coinsTopBarStart += 10;
            }
            if (coinsTopBarStart + 5 <= coinsTopBarNeeded)
            {
                coinsTopBarStart += 5;
            }
            if (coinsTopBarStart + 1 <= coinsTopBarNeeded)
            {
                coinsTopBarStart += 1;
            }
            UpdateNumbers(tbcoins, coinsTopBarStart, tbcoinsComa);
        }
    }

    /// <summary>
    /// Shows num as digit sprites with the ones digit in sList[0]. For 1234, sList[0] to sList[3]
    /// get number_4, number_3, number_2 and number_1, and comas[0] turns on. All sprites and
    /// separators are hidden first, so extra digits from a longer earlier number disappear. sList
    /// needs one sprite per digit.
    /// </summary>
    public void UpdateNumbers(List<UISprite> sList, int num, List<GameObject> comas)
    {
        string s = num.ToString();
        int leng = s.Length;

        if (comas != null && comas.Count > 0)
        {
            for (int i = 0; i < comas.Count; i++)
            {
                comas[i].SetActive(false);
            }

            // More than 3 digits (1000 and up) shows the first separator, and more than 6 digits
            // (1000000 and up) shows the second, so comas needs two entries for numbers that
            // large.
            if (leng > 3)
            {
                comas[0].SetActive(true);
            }
            if (leng > 6)
            {
                comas[1].SetActive(true);
            }
            
        }

        for (int i = 0; i < sList.Count; i++)
        {
            sList[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < leng; i++)
        {

            sList[i].gameObject.SetActive(true);
            // Reads the string from its end, so i = 0 takes the last character.
            sList[i].spriteName = "number_" + s[s.Length - (i + 1)];
            sList[i].MakePixelPerfect();
        }

    }

}
