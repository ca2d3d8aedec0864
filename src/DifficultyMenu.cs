/*
 * Drives the difficulty-select panel. On enable it unlocks the Normal, Hard and Kama buttons by
 * star count, picks the hint dialogue of the highest unlocked tier and bounces the panel in.
 * Update polls each button's ClickedOnClick latch while NewMenuController's MenuState is
 * "DIFFICULTY". An accepted click runs a timed sequence: shutters at 0.25 s, panel out at 0.5 s,
 * the next screen at 1 s and deactivation at 2 s. A chosen difficulty is stored as a string on
 * NewMenuController and as 1 to 4 under ConvertToES's "Difficulty" key.
 */
using UnityEngine;

public class DifficultyMenu : MonoBehaviour
{
    public GameObject shutters;
    public GameObject teamPanel;
    public GameObject difficultyPanel;
    public GameObject mainMenuPanel;
    public GameObject backButton;
	public GameObject shopButton;
    public GameObject easyButton;
    public GameObject normButton;
    public GameObject hardButton;
    public GameObject kamaButton;
    public GameObject levelPanel;
    public GameObject lock_norm;
    public GameObject lock_hard;
    public GameObject lock_kama;
	
    public GameObject blueDialogEasy;
    public GameObject redDialogEasy;
    public GameObject blueDialogNormal;
    public GameObject redDialogNormal;
    public GameObject blueDialogHard;
    public GameObject redDialogHard;
    public GameObject blueDialogKama;
    public GameObject redDialogKama;
	
    private GameObject curDialogBlue;
    private GameObject curDialogRed;


    private void OnEnable()
    {
		NewMenuController.Instance.ShowShopButton (true);
        // Clears a click left over from an earlier visit so it is not handled as soon as the state
        // matches.
        backButton.GetComponent<ClickedOnClick>().clicked = false;
        NewMenuController.Instance.currentMenu = this.gameObject;

        curDialogBlue = blueDialogEasy;
        curDialogRed = redDialogEasy;


        // Thresholds are 34, 86 and 145 stars, and each later check overwrites the dialogue. For
        // example, 90 stars unlocks Normal and Hard and selects the Hard pair.
        if (NewMenuController.Instance.stars >= 34)
        {
            lock_norm.SetActive(false);
            normButton.SetActive(true);
            curDialogBlue = blueDialogNormal;
            curDialogRed = redDialogNormal;
        }
        if (NewMenuController.Instance.stars >= 86)
        {
            lock_hard.SetActive(false);
            hardButton.SetActive(true);
            curDialogBlue = blueDialogHard;
            curDialogRed = redDialogHard;
        }
        if (NewMenuController.Instance.stars >= 145)
        {
            lock_kama.SetActive(false);
            kamaButton.SetActive(true);
            curDialogBlue = blueDialogKama;
            curDialogRed = redDialogKama;
        }
		
		
		
        this.Invoke("SlamDifficulty", 0.0f);
	    // Waits 1 s, the length of the slam tween, before showing the hint.
	    Invoke("ShowDialog", 1);
    }
	
    private void SlamDifficulty()
    {
        // Starts at y 700, above view, and bounces to 0. MenuState is set here, so Update ignores
        // the buttons until the slam has begun.
        Vector3 t1 = difficultyPanel.transform.localPosition;
        t1.y = 700f;
        difficultyPanel.transform.localPosition = t1;

        iTween.MoveTo(this.difficultyPanel, iTween.Hash(new object[] {
			"y",
			0f,
			"time",
			1f,
			"easetype",
			"easeOutBounce",
			"islocal",
			true
		}));
        NewMenuController.Instance.MenuState = "DIFFICULTY";
    }
	
    private void UnSlamDifficulty()
    {
        iTween.MoveTo(this.difficultyPanel, iTween.Hash(new object[] {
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
	
    private void SlamShutters()
    {
        this.shutters.SetActive(true);
    }
	
    private void HideMenu()
    {
        this.gameObject.SetActive(false);
    }
	
    /// <summary>
    /// Resets NewMenuController with the LevelMenu before activating it, then flags that menu to
    /// refresh.
    /// </summary>
    private void ShowLevels()
    {
        NewMenuController.Instance.Reset(this.levelPanel.GetComponent<LevelMenu>());
		
        levelPanel.SetActive(true);
        levelPanel.GetComponent<LevelMenu>().refresh = true;
    }
	
    private void ShowTeams()
    {
        mainMenuPanel.SetActive(false);
        teamPanel.SetActive(true);
    }
	
    private void ShowMainMenu()
    {

        NewMenuController.Instance.StartMainMenu();
    }
	
    /// <summary>
    /// The saved team picks the blue or red hint, and a tier with no assigned dialogue shows
    /// nothing.
    /// </summary>
    private void ShowDialog()
    {
        GameObject curDialog;
        string team = PlayerPrefs.GetString("Player_Team", "blue");
        if(team == "blue")
        {
            curDialog = curDialogBlue;
        }
        else
        {
            curDialog = curDialogRed;
        }

        if(curDialog == null)
        {
            return;
        }
        curDialog.SetActive(true);
    }
	
    private void Update()
    {

        // Each branch clears its latch first so a click is handled in one frame only. Back goes on
        // to the main menu, while shop only closes this panel.
        if (backButton.GetComponent<ClickedOnClick>().clicked
			&& NewMenuController.Instance.MenuState == "DIFFICULTY")
        {
            backButton.GetComponent<ClickedOnClick>().clicked = false;
            this.Invoke("SlamShutters", 0.25f);
            this.Invoke("UnSlamDifficulty", 0.5f);
            this.Invoke("ShowMainMenu", 1f);
            this.Invoke("HideMenu", 2f);


        }
		if (shopButton.GetComponent<ClickedOnClick>().clicked
			&& NewMenuController.Instance.MenuState == "DIFFICULTY")
        {
            shopButton.GetComponent<ClickedOnClick>().clicked = false;
            this.Invoke("SlamShutters", 0.25f);
            this.Invoke("UnSlamDifficulty", 0.5f);
            this.Invoke("HideMenu", 2f);
			

	    }
        if (easyButton.GetComponent<ClickedOnClick>().clicked
			&& NewMenuController.Instance.MenuState == "DIFFICULTY")
        {
            easyButton.GetComponent<ClickedOnClick>().clicked = false;
            NewMenuController.Instance.difficulty = "EASY";


            // SetItemAmounts receives the same code string that difficulty was set to.
            NewMenuController.Instance.SetItemAmounts("EASY");

            ConvertToES.SetInt("Difficulty", 1);
	        this.Invoke("UnSlamDifficulty", 0.5f);
			
	        this.Invoke("SlamShutters", 0.25f);
		
			this.Invoke("ShowTeams", 1f);

			this.Invoke("HideMenu", 2f);
			 }


        // Star thresholds are checked again, so a click on a tier that is still locked starts
        // nothing.
        if (normButton.GetComponent<ClickedOnClick>().clicked
			&& NewMenuController.Instance.MenuState == "DIFFICULTY" && NewMenuController.Instance.stars >= 34)
        {
            normButton.GetComponent<ClickedOnClick>().clicked = false;
            NewMenuController.Instance.difficulty = "NORM";

            NewMenuController.Instance.SetItemAmounts("NORM");

            ConvertToES.SetInt("Difficulty", 2);
	        this.Invoke("UnSlamDifficulty", 0.5f);
	        this.Invoke("SlamShutters", 0.25f);
	        this.Invoke("ShowTeams", 1f);
	        this.Invoke("HideMenu", 2f);
	    }
        if (hardButton.GetComponent<ClickedOnClick>().clicked
			&& NewMenuController.Instance.MenuState == "DIFFICULTY" && NewMenuController.Instance.stars >= 86)
        {
            hardButton.GetComponent<ClickedOnClick>().clicked = false;
            NewMenuController.Instance.difficulty = "HARD";
			NewMenuController.Instance.SetItemAmounts("HARD");

            ConvertToES.SetInt("Difficulty", 3);
	        this.Invoke("UnSlamDifficulty", 0.5f);
	        this.Invoke("SlamShutters", 0.25f);
	        this.Invoke("ShowTeams", 1f);
	        this.Invoke("HideMenu", 2f);
	    }
        if (kamaButton.GetComponent<ClickedOnClick>().clicked
			&& NewMenuController.Instance.MenuState == "DIFFICULTY" && NewMenuController.Instance.stars >= 145)
        {
            kamaButton.GetComponent<ClickedOnClick>().clicked = false;
            NewMenuController.Instance.difficulty = "KAMA";
			NewMenuController.Instance.SetItemAmounts("KAMA");

            ConvertToES.SetInt("Difficulty", 4);
	        this.Invoke("UnSlamDifficulty", 0.5f);
	        this.Invoke("SlamShutters", 0.25f);
	        this.Invoke("ShowTeams", 1f);
	        this.Invoke("HideMenu", 2f);


			
        }
	}
}
