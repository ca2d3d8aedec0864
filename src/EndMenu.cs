/*
 * Runs the results screen after a battle. On enable it reads the stars, coins, fallen units and
 * gained items that the battle saved, stores a better star score, and deletes the one-shot keys.
 * It then hides the other team's buttons, drops the panel in and reveals the stars on timers.
 * EndEnd, reached at once in two-player mode, clears the battle keys and may show a rate prompt on
 * every second single-player win. ExecuteAfterRate then loads an ending scene or shows the level
 * menu, and hides this screen. The button handlers and the upload callback pay out bonuses or
 * reload the last level.
 */
using UnityEngine;
using System.Collections;

public class EndMenu : MonoBehaviour {

	public GameObject winStats;
	public GameObject loseStats;

	public int battleLevel;
	public int oldStars;
	public int newStars;
	/// <summary>
	/// Set in OnEnable when the new star count beats the stored one; SlamMenu reads it to show the
	/// new-record badge.
	/// </summary>
	public bool isRecord = false;
	public int battleCoins;

	public GameObject star1;
	public GameObject star2;
	public GameObject star3;

	public GameObject goodJob;
	public GameObject greatJob;
	public GameObject awesomeJob;
	public GameObject newRecord;

	public GameObject coinCounter;

	public GameObject polaroid;
	public GameObject endPanel;
	public GameObject levelMenu;

	/// <summary>
	/// Index i of each array matches the Dead_blue_i or Dead_red_i key that greys out that unit's
	/// button.
	/// </summary>
	public GameObject[] blueButtons;
	public GameObject[] redButtons;
	private Texture2D texCaptureScreen = null;

	/// <summary>
	/// Each icon array is indexed by the saved Ant_0 to Ant_4 values, so those values must be valid
	/// indexes into the matching array.
	/// </summary>
	public GameObject[] blue_button_1_icons;
	public GameObject[] blue_button_2_icons;
	public GameObject[] blue_button_3_icons;
	public GameObject[] blue_button_4_icons;
	public GameObject[] blue_button_5_icons;

	public GameObject[] red_button_1_icons;
	public GameObject[] red_button_2_icons;
	public GameObject[] red_button_3_icons;
	public GameObject[] red_button_4_icons;
	public GameObject[] red_button_5_icons;

	public InventoryGizmo[] itemSlots;
	public bool addedOnce;

	public static EndMenu instance;
	/// <summary>
	/// Set by the upload callback; until it is set, EveryplayRetry opens the sharing modal instead
	/// of reloading.
	/// </summary>
	public bool uploaded;
	/// <summary>
	/// Unity runs the first OnEnable before Start, so this lose-panel switch and the canGet10 reset
	/// happen after the first OnEnable pass.
	/// </summary>
	void Start()
	{		
		instance = this;

		NewMenuController.Instance.leftSide.GetComponent<SmoothMove>().MoveToo();

		Everyplay.UploadDidComplete += UploadDidCompleteDelegate;

		// canGet10 is reset only here, so AddPercent pays out once for the life of this component,
		// not once per enable.
		canGet10 = true;


		if(NewMenuController.Instance.results == "LOST")
		{
			winStats.SetActive(false);
			loseStats.SetActive(true);
		}
	}
	public void FacebookButton()
	{
		Debug.Log("Facebook");
		StartCoroutine(PostFaceBook());
	}
	public void TwitterButton()
	{
		Debug.Log("Twitter");
		StartCoroutine(PostTwitter());
	}

	public void EveryPlayButton()
	{
		Debug.Log("EveryPlay");
		Everyplay.ShowSharingModal();	
	}

	private bool canGet10 = true;
	/// <summary>
	/// Gives 10% of the battle's coins once. OnEnable has already added battleCoins, so only the
	/// bonus is added, while the counter shows the total. For example, 123 coins gives round(12.3)
	/// = 12 as the bonus and round(135.3) = 135 as the shown total.
	/// </summary>
	public void AddPercent()
	{
		if(canGet10)
		{
			canGet10 = false;
			int bonusCoins = (int)Mathf.Round(battleCoins*.1f);
			int totalCoins = (int)Mathf.Round(battleCoins*1.1f);
			coinCounter.GetComponent<NumberCounter>().targetNumber = totalCoins;
			NewMenuController.Instance.AddCoins(bonusCoins);
		}

	}

	/// <summary>
	/// Clears the saved battle result keys and reloads the level stored under LastLevelPlayed.
	/// </summary>
	public void Retry()
	{

		ConvertToES.DeleteKey("Battle_Result");
		ConvertToES.DeleteKey("PlayedOnceTrailer");
		NewMenuController.Instance.levelToLoad = PlayerPrefs.GetString("LastLevelPlayed");
		NewMenuController.Instance.LoadGameLevel();
	}

	public void EveryplayRetry()
	{
		if (uploaded)
		{
			NewMenuController.Instance.UpdateCrystals ();
			NewMenuController.Instance.levelToLoad = PlayerPrefs.GetString("LastLevelPlayed");
			NewMenuController.Instance.LoadGameLevel();
		}
		else
		{
			Everyplay.ShowSharingModal();
		}
	}

	void OnDestroy()
	{
		// The upload event is static, so it is released here to keep a destroyed menu from being
		// called.
		Everyplay.UploadDidComplete -= UploadDidCompleteDelegate;
	}

	/// <summary>
	/// Subscribed in Start and let go in OnDestroy. A finished video upload gives 20 crystals only
	/// after a win, but marks the upload as done either way, which lets EveryplayRetry go ahead.
	/// </summary>
	public void UploadDidCompleteDelegate (int videoId)
	{
		if(NewMenuController.Instance.results == "WON")
		{
			NewMenuController.Instance.AddCrystals(20);
		}
	
		uploaded = true;
	}
	void BackButtonFix()
	{
		if(GameObject.Find("Left") != null)
		{
			GameObject.Find("Left").GetComponent<SmoothMove>().MoveBack();
		}
	}

	/// <summary>
	/// Stars are stored per level and difficulty; for example, level 3 on HARD uses the key
	/// Level_3_HARD. Battle_Stars and Battle_Coins are deleted right after they are read, so
	/// enabling this again does not count the same battle twice.
	/// </summary>
	void OnEnable()
	{

		NewMenuController.Instance.MenuState = "LEVELS";
		
		battleLevel = NewMenuController.Instance.lastLevel;
		oldStars = ConvertToES.GetInt("Level_" + battleLevel.ToString() + "_" + NewMenuController.Instance.difficulty, 0);
		
		newStars = ConvertToES.GetInt("Battle_Stars");
		ConvertToES.DeleteKey ("Battle_Stars");
		// Only a strictly higher count is a record; matching the old score keeps the stored value
		// and shows no badge.
		if(newStars > oldStars)
		{
			isRecord = true;
			ConvertToES.SetInt("Level_" + battleLevel.ToString() + "_" + NewMenuController.Instance.difficulty, newStars);
			if(NewMenuController.Instance.difficulty == "KAMA")
			{
				ConvertToES.SetInt("Level_" + battleLevel.ToString() + "_KAMI", newStars);	
			}
		}
		else
		{
			isRecord = false;
		}
		// Runs after the write above so that the menu picks up the new best.
		NewMenuController.Instance.LoadPlayerStars();
		battleCoins = ConvertToES.GetInt("Battle_Coins");
		ConvertToES.DeleteKey ("Battle_Coins");
		NewMenuController.Instance.AddCoins(battleCoins);
		
		// FindGameObjectsWithTag returns only active objects, so opposite-team GUI items that are
		// already inactive are left as they are.
		if(NewMenuController.Instance.team == "blue")
		{
			GameObject[] redTags = GameObject.FindGameObjectsWithTag("GUI_RED");
			foreach(GameObject theKiller in redTags)
			{
				theKiller.gameObject.SetActive(false);
			}
		}
		else
		{
			GameObject[] blueTags = GameObject.FindGameObjectsWithTag("GUI_BLUE");
			foreach(GameObject theKiller in blueTags)
			{
				theKiller.gameObject.SetActive(false);
			}
		}



		// The polaroid receives the five saved unit choices, and its refresh flag is raised so it
		// redraws them.
		polaroid.GetComponent<PolaroidController>().slot[0] = ConvertToES.GetInt("Ant_0");
		polaroid.GetComponent<PolaroidController>().slot[1] = ConvertToES.GetInt("Ant_1");
		polaroid.GetComponent<PolaroidController>().slot[2] = ConvertToES.GetInt("Ant_2");
		polaroid.GetComponent<PolaroidController>().slot[3] = ConvertToES.GetInt("Ant_3");
		polaroid.GetComponent<PolaroidController>().slot[4] = ConvertToES.GetInt("Ant_4");
		polaroid.GetComponent<PolaroidController>().refresh = true;

		if(NewMenuController.Instance.team == "blue")
		{
			for(int i =0;i<redButtons.Length;i++)
			{
				redButtons[i].SetActive(false);
			}
			
			for(int i =0;i<blueButtons.Length;i++)
			{
				blueButtons[i].SetActive(true);
				
				// The grey background marks a unit lost in this battle; its Dead key is deleted
				// once it has been shown, so the mark does not carry over.
				Transform tGrey = blueButtons[i].transform.FindChild("Background_grey");
				if(tGrey != null)
				{
					if(ConvertToES.HasKey("Dead_blue_" + i.ToString()))
					{
						tGrey.gameObject.SetActive(true);
						ConvertToES.DeleteKey("Dead_blue_" + i.ToString());
					}
					else
					{
						tGrey.gameObject.SetActive(false);
					}
				}
			}
			
			blue_button_1_icons[ConvertToES.GetInt("Ant_0")].SetActive(true);
			blue_button_2_icons[ConvertToES.GetInt("Ant_1")].SetActive(true);
			blue_button_3_icons[ConvertToES.GetInt("Ant_2")].SetActive(true);
			blue_button_4_icons[ConvertToES.GetInt("Ant_3")].SetActive(true);
			blue_button_5_icons[ConvertToES.GetInt("Ant_4")].SetActive(true);
			
		}
		else if(NewMenuController.Instance.team == "red")
		{
			for(int i =0;i<redButtons.Length;i++)
			{
				redButtons[i].SetActive(true);
				
				Transform tGrey = redButtons[i].transform.FindChild("Background_grey");
				if(tGrey != null)
				{
					if(ConvertToES.HasKey("Dead_red_" + i.ToString()))
					{
						tGrey.gameObject.SetActive(true);
						ConvertToES.DeleteKey("Dead_red_" + i.ToString());
					}
					else
					{
						tGrey.gameObject.SetActive(false);
					}
				}
				
			}
			
			for(int i =0;i<blueButtons.Length;i++)
			{
				blueButtons[i].SetActive(false);
			}
			
			red_button_1_icons[ConvertToES.GetInt("Ant_0")].SetActive(true);
			red_button_2_icons[ConvertToES.GetInt("Ant_1")].SetActive(true);
			red_button_3_icons[ConvertToES.GetInt("Ant_2")].SetActive(true);
			red_button_4_icons[ConvertToES.GetInt("Ant_3")].SetActive(true);
			red_button_5_icons[ConvertToES.GetInt("Ant_4")].SetActive(true);
		}
		// A slot whose key is missing keeps its previous value, but the key is deleted in every
		// case.
		for(int i =0;i<itemSlots.Length;i++)
		{
			if(ConvertToES.HasKey("Item_Gained_" + i.ToString()))
			{
				itemSlots[i].value = ConvertToES.GetInt("Item_Gained_" + i.ToString());
				itemSlots[i].RefreshSlot();
			}

			
			
			ConvertToES.DeleteKey("Item_Gained_" + i.ToString());
		}
		
		NewMenuController.Instance.ShowShopButton(false);

		// Invoke with a zero delay defers SlamMenu instead of calling it inline.
		Invoke("SlamMenu", 0f);


	
		// In two-player mode the animated results are skipped, and EndEnd runs before this object
		// is deactivated.
		if(ConvertToES.GetInt("SinglePlayer") == 2)
		{
			EndEnd();
			this.gameObject.SetActive(false);
		}


	}

	void SlamMenu()
	{

		// The panel is placed 700 units up, then bounces down to y 0 over one second.
		Vector3 tempPos = endPanel.transform.localPosition;
		tempPos.y = 700;
		
		endPanel.transform.localPosition = tempPos;
		iTween.MoveTo(endPanel, iTween.Hash("y", 0f, "time", 1f, "easetype", "easeOutBounce", "islocal", true));
		iTween.MoveTo(loseStats, iTween.Hash("y", 0f, "time", 1f, "easetype", "easeOutBounce", "islocal", true));



		if(isRecord ){
			newRecord.SetActive(true);
		}
		else
		{
			newRecord.SetActive(false);
		}

		// Stars appear one per second. A newStars value outside 1 to 3 matches no case, which
		// leaves the stars and messages as they were.
		switch(newStars)
		{
		case 1:
			Invoke("Star1", 1);
			star2.SetActive(false);
			star3.SetActive(false);
			goodJob.SetActive(true);
			greatJob.SetActive(false);
			awesomeJob.SetActive(false);
			break;
		case 2:
			Invoke("Star1", 1);
			Invoke("Star2", 2);
			star3.SetActive(false);
			goodJob.SetActive(false);
			greatJob.SetActive(true);
			awesomeJob.SetActive(false);
			
			break;
		case 3:
			Invoke("Star1", 1);
			Invoke("Star2", 2);
			Invoke("Star3", 3);
			goodJob.SetActive(false);
			greatJob.SetActive(false);
			awesomeJob.SetActive(true);
			break;
		}
		
		coinCounter.GetComponent<NumberCounter>().targetNumber = battleCoins;	
	}

	void Star1()
	{

		star1.SetActive(true);
	}
	void Star2()
	{
		
		star2.SetActive(true);
	}
	void Star3()
	{
		
		star3.SetActive(true);
	}
	void UnSlamMenu()
	{
		iTween.MoveTo(endPanel, iTween.Hash("y", 700f, "time", .5f, "easetype", "easeInQuad", "islocal", true));
		iTween.MoveTo(loseStats, iTween.Hash("y", 700f, "time", .5f, "easetype", "easeInQuad", "islocal", true));
	}

	/// <summary>
	/// Clears the battle keys and decides whether to show the rate prompt. The panel slides out
	/// 0.25 s later on every path.
	/// </summary>
	void EndEnd()
	{

		
		
		ConvertToES.DeleteKey("Battle_Result");
		ConvertToES.DeleteKey("PlayedOnceTrailer");
		
		if(NewMenuController.Instance.results == "WON")
		{
			// Rate counts single-player wins until the Rated key exists. A count of 1 goes
			// straight on, 2 brings up the prompt after one second, 3 goes straight on, and so on.
			// When the prompt is shown, ExecuteAfterRate is not called from here.
			if(!ConvertToES.HasKey("Rated") && ConvertToES.GetInt("SinglePlayer")==1)
			{
				if(!ConvertToES.HasKey("Rate"))
				{
					ConvertToES.SetInt("Rate", 1);
				}
				else
				{
					int rate = ConvertToES.GetInt("Rate");
					rate++;
					ConvertToES.SetInt("Rate",rate);
				}

				if(ConvertToES.GetInt("Rate")%2 == 0)
				{
					Invoke("BringRateMe", 1f);
				}
				else
				{
					ExecuteAfterRate();
				}

			}
			else
			{
				ExecuteAfterRate();
			}
			
			if(ConvertToES.GetInt("SinglePlayer")==2)
			{
				ExecuteAfterRate();
			}
			
			
		}
		else
		{
			ExecuteAfterRate();
		}
		
		Invoke("UnSlamMenu", .25f);
	}

	void BringRateMe()
	{
		NewMenuController.Instance.rateMePopup.SetActive(true);
	}

	public void ExecuteAfterRate()
	{
		// Round -1 and round 19 load ending scenes chosen by Player_Team. On those, the Campaign
		// key is deleted and an achievement is submitted at 100 for one team. Rounds 0 to 18 show
		// the level menu after 1.5 s.
		if(NewMenuController.Instance.battleRound == -1)
		{
			if(PlayerPrefs.GetString("Player_Team") == "red")
			{			
				ConvertToES.DeleteKey ("Campaign");
				GameCenterExample.instance.SubmitAchivementAmount(GameCenterExample.instance.ach_blueQueen,100f,true);		
				Application.LoadLevel("Ending_Blue_Lose");
			}
			else
			{
				Application.LoadLevel("Ending_Blue_lose");
			}
		}
		
		if(NewMenuController.Instance.battleRound == 19)
		{
			if(PlayerPrefs.GetString("Player_Team") == "blue")
			{
				ConvertToES.DeleteKey ("Campaign");
				GameCenterExample.instance.SubmitAchivementAmount(GameCenterExample.instance.ach_redQueen,100f,true);
				Application.LoadLevel("Ending_Blue");
			}
			else
			{ // Lost Ending Cut scene Red
				Application.LoadLevel("Ending_Red_lose");
			}
		}
		
		if(NewMenuController.Instance.battleRound > -1 && NewMenuController.Instance.battleRound < 19)
		{
			Invoke("ShowLevels", 1.5f);
		}
		
		
		Invoke("HideMenu", 2f);

	}

	void ShowLevels()
	{
		// While the rate popup is active, the level menu is not opened.
		if(NewMenuController.Instance.rateMePopup.activeInHierarchy)
		{
			return;
		}
		levelMenu.SetActive(true);
	}
	
	void HideMenu()
	{
		this.gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	/// <summary>
	/// Builds the share message from newStars and battleCoins into text, then yields until the end
	/// of the frame.
	/// </summary>
	IEnumerator PostTwitter()
	{
		text = "Look at my awesome score of " + newStars + " stars and " + battleCoins + " coins in Army Antz on iOS!";
		yield return new WaitForEndOfFrame();
	}
	
	string text   = "Text";
	string url    = "https://www.assetstore.unity3d.com/#/content/9277";
	
	
	IEnumerator PostFaceBook()
	{
		text = "Look at my awesome score of " + newStars + " stars and " + battleCoins + " coins in Army Antz on iOS!";
		yield return new WaitForEndOfFrame();
	}
}
