/*
 * Plays a two-speaker dialogue. On enable it shows one portrait per side from four 14-entry
 * picture arrays, raises the border and starts the first line. Each DisplayStage call picks a
 * speaker by stage parity and tweens that side's group in. A second later ShowLeft or ShowRight
 * shows and types the line, then advances stage. The call made after the last line slides
 * everything out and deactivates the object.
 */
using UnityEngine;

public class DialogController : MonoBehaviour
{
	/// <summary>
	/// When true, the saved team is ignored and the blue layout is used.
	/// </summary>
	public bool ambigious = false;
	
	public int firstType;
	public int secondType;
	/// <summary>
	/// Index of the next line in dialogLines. It is reset to 0 on every enable and advanced only by
	/// ShowLeft and ShowRight.
	/// </summary>
	public int stage = 0;
	public SoldierType firstAnt;
	public SoldierType secondAnt;
	
	public string[] dialogLines;
	
	public GameObject[] leftPicsBlue;
	public GameObject[] leftPicsRed;
	public GameObject[] rightPicsBlue;
	public GameObject[] rightPicsRed;
	
	public GameObject leftGroup;
	public GameObject rightGroup;
	public GameObject leftText;
	public GameObject rightText;
	public GameObject border;

	Color blue_color = Color.white;
    Color red_color = Color.white;
	string team = "blue";
	
	void OnEnable()
	{
		stage = 0;
		// Maps each soldier type to its picture index 0 to 13. A type not listed leaves firstType
		// at its previous value.
		switch (firstAnt) 
		{
		case SoldierType.Assault:
			firstType = 0;
			break;
		case SoldierType.CQC:
			firstType = 1;
			break;
		case SoldierType.Grenadier:
			firstType = 2;
			break;
		case SoldierType.Scout:
			firstType = 3;
			break;
		case SoldierType.Sniper:
			firstType = 4;
			break;
		case SoldierType.Demolition:
			firstType = 5;
			break;
		case SoldierType.Flamer:
			firstType = 6;
			break;
		case SoldierType.Pilot:
			firstType = 7;
			break;
		case SoldierType.Trencher:
			firstType = 8;
			break;
		case SoldierType.Artillery:
			firstType = 9;
			break;
		case SoldierType.Launcher:
			firstType = 10;
			break;
		case SoldierType.Tank:
			firstType = 11;
			break;
		case SoldierType.Queen:
			firstType = 12;
			break;
		case SoldierType.General:
			firstType = 13;
			break;
		}
		switch (secondAnt) 
		{
		case SoldierType.Assault:
			secondType = 0;
			break;
		case SoldierType.CQC:
			secondType = 1;
			break;
		case SoldierType.Grenadier:
			secondType = 2;
			break;
		case SoldierType.Scout:
			secondType = 3;
			break;
		case SoldierType.Sniper:
			secondType = 4;
			break;
		case SoldierType.Demolition:
			secondType = 5;
			break;
		case SoldierType.Flamer:
			secondType = 6;
			break;
		case SoldierType.Pilot:
			secondType = 7;
			break;
		case SoldierType.Trencher:
			secondType = 8;
			break;
		case SoldierType.Artillery:
			secondType = 9;
			break;
		case SoldierType.Launcher:
			secondType = 10;
			break;
		case SoldierType.Tank:
			secondType = 11;
			break;
		case SoldierType.Queen:
			secondType = 12;
			break;
		case SoldierType.General:
			secondType = 13;
			break;
		}

		team = PlayerPrefs.GetString ("Player_Team", "blue");
		if (ambigious)
        {
            team = "blue";
        }

        // For the blue team, the left speaker gets a blue picture and the right speaker a red one;
        // the else branch swaps them. Each array needs at least 14 entries, and every other
        // picture is hidden so each side shows exactly one.
        if (team == "blue")
        {
			leftText.GetComponent<UILabel> ().color = blue_color;
            rightText.GetComponent<UILabel>().color = red_color;
            for (int i = 0; i < 14; i++)
            {
                leftPicsRed[i].SetActive(false);
                leftPicsBlue[i].SetActive(false);
                rightPicsRed[i].SetActive(false);
                rightPicsBlue[i].SetActive(false);
                if (i == firstType)
                {
                    leftPicsBlue[i].SetActive(true);
                }
                if (i == secondType)
                {
                    rightPicsRed[i].SetActive(true);
                }
            }
        }
        else
        {
			leftText.GetComponent<UILabel> ().color = red_color;
            rightText.GetComponent<UILabel>().color = blue_color;
            for (int i = 0; i < 14; i++)
            {
                leftPicsRed[i].SetActive(false);
                leftPicsBlue[i].SetActive(false);
                rightPicsRed[i].SetActive(false);
                rightPicsBlue[i].SetActive(false);
                if (i == firstType)
                {
                    leftPicsRed[i].SetActive(true);
                }
                if (i == secondType)
                {
                    rightPicsBlue[i].SetActive(true);
                }
            }
        }

        // Both groups start off-screen at x -500 and 500 until DisplayStage brings one to 0. The
        // border rises from y -200 to 100.
        leftGroup.transform.localPosition = new Vector3(-500, 0, -900);
        rightGroup.transform.localPosition = new Vector3(500, 0, -900);
        border.transform.localPosition = new Vector3(0, -200, -850);
        iTween.MoveTo(border, iTween.Hash("y", 100f, "time", 0.25f, "easetype", "easeInQuad", "islocal", true));
		
        DisplayStage();
    }
	
    /// <summary>
    /// Each line after the first needs another outside call, because stage moves only inside
    /// ShowLeft and ShowRight. The leaving group moves at once and the arriving one after 0.3 s, so
    /// both tweens end before the text appears at 1 s. With three lines the order is stage 0 left,
    /// 1 right, 2 left, and the call at stage 3 ends the dialogue.
    /// </summary>
    public void DisplayStage()
    {
        if (stage != dialogLines.Length)
        {
            if (stage % 2 == 0)
            {
                leftText.SetActive(false);
                rightText.SetActive(false);
                iTween.MoveTo(leftGroup, iTween.Hash("delay", 0.3f, "x", 0f, "time", 0.25f, "easetype", "easeInQuad", "islocal", true));
                iTween.MoveTo(rightGroup, iTween.Hash("x", 500f, "time", 0.25f, "easetype", "easeInQuad", "islocal", true));
                Invoke("ShowLeft", 1);
            }
            else
            {
                leftText.SetActive(false);
                rightText.SetActive(false);
                iTween.MoveTo(leftGroup, iTween.Hash("x", -500f, "time", 0.25f, "easetype", "easeInQuad", "islocal", true));
                iTween.MoveTo(rightGroup, iTween.Hash("delay", 0.3f, "x", 0f, "time", 0.25f, "easetype", "easeInQuad", "islocal", true));
                Invoke("ShowRight", 1);
            }
        }
        else
        {
            Invoke("EndDialog", 1);
        }
    }
	
    /// <summary>
    /// Reverses the opening: groups go back to x -500 and 500 and the border drops to -200.
    /// Deactivation waits one second, past the 0.25 s tweens.
    /// </summary>
    public void EndDialog()
    {
        leftText.SetActive(false);
        rightText.SetActive(false);
        iTween.MoveTo(leftGroup, iTween.Hash("x", -500f, "time", 0.25f, "easetype", "easeInQuad", "islocal", true));
        iTween.MoveTo(rightGroup, iTween.Hash("x", 500f, "time", 0.25f, "easetype", "easeInQuad", "islocal", true));
        iTween.MoveTo(border, iTween.Hash("y", -200f, "time", 0.25f, "easetype", "easeInQuad", "islocal", true));
        Invoke("HideDialog", 1);
    }
	
    public void HideDialog()
    {
        this.gameObject.SetActive(false);
    }
	
    /// <summary>
    /// Shows only the left label, fills it with the current line, types it at 100 characters per
    /// second and then advances stage. dialogLines[stage] must exist when this runs.
    /// </summary>
    public void ShowLeft()
    {
        leftText.SetActive(true);
        rightText.SetActive(false);
        leftText.GetComponent<UILabel>().text = dialogLines[stage];
        leftText.AddComponent("TypewriterEffect");
        leftText.GetComponent<TypewriterEffect>().charsPerSecond = 100;
        stage++;
		
    }
	
    /// <summary>
    /// Mirror of ShowLeft for the right speaker.
    /// </summary>
    public void ShowRight()
    {
        leftText.SetActive(false);
        rightText.SetActive(true);
        rightText.GetComponent<UILabel>().text = dialogLines[stage];
        rightText.AddComponent("TypewriterEffect");
        rightText.GetComponent<TypewriterEffect>().charsPerSecond = 100;
        stage++;
    }
    void Update()
    {
    }
}
