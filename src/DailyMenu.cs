/*
 * Runs a five-day login-reward streak kept in PlayerPrefs ("Last_Day", "First_Day",
 * "Reward_Level"). Each time the panel is enabled it compares the weekday stored for the last
 * visit with the weekday of the stored date. It then starts, extends or restarts the streak, or
 * closes the panel if it was already opened that weekday. The five day titles are labelled from
 * the streak's first weekday, today and tomorrow become markers 7 and 8, and check marks show the
 * levels already earned. CollectReward pays the current level into NewMenuController, then tweens
 * the panel out and deactivates it.
 */
using UnityEngine;

public class DailyMenu : MonoBehaviour
{
    public GameObject DailyPanel;

    public GameObject[] checkMarks = new GameObject[5];

    public GameObject[] checkFlash = new GameObject[5];

    public GameObject[] dayTitles = new GameObject[5];

    public int[] dayslots = new int[5];

    private System.DateTime currentDate;

    private int lastDate;

    private string todayDay;

    private string startDay;

    private string lastDay;

    private int startDayNumber;

    private int todayDate;

    private int rewardLevel;

    private int todayNumber;

    private int tommorrowNumber;

    /// <summary>
    /// Cleared for five seconds after a collect, so repeated taps pay only once.
    /// </summary>
    private bool buttonEnabled = true;

    private void OnEnable()
    {
        // Parks the panel above view at y 600 so that SlamMenu, run 0.1 s later, can bounce it
        // down to 0.
        Vector3 t1 = DailyPanel.transform.localPosition;
        t1.y = 600f;
        DailyPanel.transform.localPosition = t1;

        Invoke("SlamMenu", 0.1f);

        // Writes today's short date only when the key is absent; the weekday below is derived from
        // the stored string.
        if (!PlayerPrefs.HasKey("Date")) {
            PlayerPrefs.SetString("Date", System.DateTime.Today.ToShortDateString());
        }
	
        currentDate = System.DateTime.Parse (PlayerPrefs.GetString("Date"));
		
        try {
            todayDay = currentDate.DayOfWeek.ToString ();
        } catch (System.Exception e) {
            print (e.GetType ().ToString () + " and " + e.Message);
        }
		
        lastDay = PlayerPrefs.GetString ("Last_Day");
		
        startDay = PlayerPrefs.GetString ("First_Day");
		
        rewardLevel = PlayerPrefs.GetInt ("Reward_Level");
		
        // With no Last_Day there is no streak yet, so a new one starts today at level 0.
        if (lastDay == string.Empty) {
            PlayerPrefs.SetString ("Last_Day", todayDay);
            PlayerPrefs.SetString ("First_Day", todayDay);
            startDay = PlayerPrefs.GetString ("First_Day");
            PlayerPrefs.SetInt ("Reward_Level", 0);
            rewardLevel = 0;
        } else if (lastDay == todayDay) {
            CloseDaily ();
            HideDaily ();
        } else if (rewardLevel == 4) {
            PlayerPrefs.SetString ("Last_Day", todayDay);
            PlayerPrefs.SetString ("First_Day", todayDay);
            startDay = PlayerPrefs.GetString ("First_Day");
            PlayerPrefs.SetInt ("Reward_Level", 0);
            rewardLevel = 0;
        } else if (NextDayInOrder () == todayDay) {
            rewardLevel++;
            PlayerPrefs.SetInt ("Reward_Level", rewardLevel);
            PlayerPrefs.SetString ("Last_Day", todayDay);
        } else {
            PlayerPrefs.SetString ("Last_Day", todayDay);
            PlayerPrefs.SetString ("First_Day", todayDay);
            startDay = PlayerPrefs.GetString ("First_Day");
            PlayerPrefs.SetInt ("Reward_Level", 0);
            rewardLevel = 0;
        }
		
        // Order matters: SetTodayTomorrow overwrites weekday labels with 7 and 8, and
        // SetCheckMarksFlashing then searches for the 7.
        SetDaysForRewards ();
        SetCheckMarks ();
        SetTodayTomorrow ();
        SetCheckMarksFlashing ();
    }
	
    /// <summary>
    /// An unrecognised lastDay gives an empty string, which never equals a DayOfWeek name, so
    /// OnEnable falls through to the restart branch.
    /// </summary>
    private string NextDayInOrder()
    {
        if (lastDay == "Sunday") {
            return "Monday";
        } else if (lastDay == "Monday") {
            return "Tuesday";
        } else if (lastDay == "Tuesday") {
            return "Wednesday";
        } else if (lastDay == "Wednesday") {
            return "Thursday";
        } else if (lastDay == "Thursday") {
            return "Friday";
        } else if (lastDay == "Friday") {
            return "Saturday";
        } else if (lastDay == "Saturday") {
            return "Sunday";
        }
        return string.Empty;
    }
	
    /// <summary>
    /// Uses the same Monday 0 to Sunday 6 numbering as DayNumber, wrapping after 6. A Friday start
    /// labels the five titles 4, 5, 6, 0, 1.
    /// </summary>
    private void SetDaysForRewards()
    {
        int _startDay = 0;
        if (startDay == "Sunday") {
            _startDay = 6;
        }
        if (startDay == "Monday") {
            _startDay = 0;
        }
        if (startDay == "Tuesday") {
            _startDay = 1;
        }
        if (startDay == "Wednesday") {
            _startDay = 2;
        }
        if (startDay == "Thursday") {
            _startDay = 3;
        }
        if (startDay == "Friday") {
            _startDay = 4;
        }
        if (startDay == "Saturday") {
            _startDay = 5;
        }
		
        for (int i = 0; i < dayTitles.Length; i++) {
            dayTitles [i].GetComponent<DayTitle> ().SetDay (_startDay);
            _startDay++;
            if (_startDay > 6) {
                _startDay = 0;
            }
        }
    }

	
    /// <summary>
    /// Clears every mark, then lights one per earned level, so level 3 shows the first three.
    /// rewardLevel stays within 0 to 4 here, below the five marks.
    /// </summary>
    private void SetCheckMarks()
    {
        for (int i = 0; i < checkMarks.Length; i++) {
            checkMarks [i].SetActive (false);
        }
        for (int i = 0; i < rewardLevel; i++) {
            checkMarks [i].SetActive (true);
        }
    }
	
    /// <summary>
    /// Flashes the slot holding marker 7, which SetTodayTomorrow gives to today. dayTitles must be
    /// at least as long as checkFlash.
    /// </summary>
    private void SetCheckMarksFlashing()
    {
        for (int i = 0; i < checkFlash.Length; i++) {
            if (dayTitles [i].GetComponent<DayTitle> ().myDay == 7) {
                checkFlash [i].SetActive (true);
            } else {
                checkFlash [i].SetActive (false);
            }
        }
    }
	
    /// <summary>
    /// The tomorrow test reads myDay after a possible change to 7, but 7 never equals a 0 to 6
    /// weekday, so no slot is marked twice. Example: titles 4, 5, 6, 0, 1 with today Sunday (6)
    /// become 4, 5, 7, 8, 1.
    /// </summary>
    private void SetTodayTomorrow()
    {
        for (int i = 0; i < dayTitles.Length; i++) {
            if (dayTitles [i].GetComponent<DayTitle> ().myDay == DayNumber (todayDay)) {
                dayTitles [i].GetComponent<DayTitle> ().SetDay (7);
            }
            if (dayTitles [i].GetComponent<DayTitle> ().myDay == FindTomorrow (DayNumber (todayDay))) {
                dayTitles [i].GetComponent<DayTitle> ().SetDay (8);
            }
        }
    }
    private int FindTomorrow(int t)
    {
        if (t == 6) {
            return 0;	
        }
        return t + 1;
    }
	
    /// <summary>
    /// Unknown names fall back to 0, the Monday index.
    /// </summary>
    private int DayNumber(string d)
    {
        if (d == "Sunday") {
            return 6;
        } 
        if (d == "Monday") {
            return 0;
        } 
        if (d == "Tuesday") {
            return 1;
        } 
        if (d == "Wednesday") {
            return 2;
        } 
        if (d == "Thursday") {
            return 3;
        } 
        if (d == "Friday") {
            return 4;
        } 
        if (d == "Saturday") {
            return 5;
        } 
        return 0;
    }

    private void EnableButtonAgain()
    {
        this.buttonEnabled = true;
    }


    /// <summary>
    /// Levels 0 to 3 pay 500, 1000, 1500 and 3000 coins, and level 4 pays 50 crystals. Any other
    /// level pays nothing, but the counters are still refreshed and the panel still closes.
    /// </summary>
    public void CollectReward()
    {
        if (!this.buttonEnabled)
        {
            return;
        }
        this.buttonEnabled = false;
        base.Invoke("EnableButtonAgain", 5f);

        switch (this.rewardLevel)
        {
		
            case 0:
                NewMenuController.Instance.coins += 500;
                break;
            case 1:
                NewMenuController.Instance.coins += 1000;
                break;
            case 2:
                NewMenuController.Instance.coins += 1500;
                break;
            case 3:
                NewMenuController.Instance.coins += 3000;
                break;
            case 4:
                NewMenuController.Instance.crystals += 50;
                break;
            default:
                break;
        }
		
        NewMenuController.Instance.UpdateCoins();
        NewMenuController.Instance.UpdateCrystals();
        // The 0.5 s out-tween starts at 1 s and finishes before the panel is deactivated at 2 s.
        base.Invoke("CloseDaily", 1f);
        base.Invoke("HideDaily", 2f);
    }
	
    public void CloseDaily()
    {
        iTween.MoveTo(this.DailyPanel, iTween.Hash(new object[] {
			"y",
			700f,
			"time",
			0.5f,
			"easetype",
			"easeInQuad",
			"islocal",
			true
		}));
    }
	
    /// <summary>
    /// Hands menu control back by setting MenuState to MAIN before switching this object off.
    /// </summary>
    public void HideDaily()
    {
        NewMenuController.Instance.MenuState = "MAIN";
        base.gameObject.SetActive(false);
    }
	
    private void Update()
    {
    }
	
    /// <summary>
    /// Bounces the panel from the y 600 set in OnEnable down to 0.
    /// </summary>
    private void SlamMenu()
    {
        iTween.MoveTo(this.DailyPanel, iTween.Hash(new object[] {
			"y",
			0f,
			"time",
			1f,
			"easetype",
			"easeOutBounce",
			"islocal",
			true
		}));
    }
	
    private void UnslamMenu()
    {
        iTween.MoveTo(this.DailyPanel, iTween.Hash(new object[] {
			"y",
			700f,
			"time",
			0.5f,
			"easetype",
			"easeInQuad",
			"islocal",
			true
		}));
    }
}
