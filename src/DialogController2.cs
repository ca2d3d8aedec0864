/*
 * Shows a two-speaker dialogue that can be gated. It hides itself when a saved key under the
 * object's name exists, or when it is tutorial-only and the tutorial flag is off. On enable it
 * resolves each side's team and clones a portrait from DialogManager's picture arrays into each
 * group, mirroring the right one. It then runs the same alternating-speaker sequence as
 * DialogController, starting at startStage. DisplayStage accepts at most one call per 1.5 s, and
 * HideDialog can enable the next dialogue in a CharacterMenu chain.
 */
using UnityEngine;

public class DialogController2 : MonoBehaviour
{
	
	public bool showOnlyInTutorial = false;
	public bool showOnlyOnce = false;
	/// <summary>
	/// Bypasses the tutorial check for one enable and is cleared after use.
	/// </summary>
	public bool forceShow = false;
	
	public PicTypes leftTeam;
	public PicTypes rightTeam = PicTypes.Enemy;
	public enum PicTypes
	{
		CurrentTeam,
		Enemy,
		Blue,
		Red
	}
	public SoldierType firstAnt;
	public SoldierType secondAnt;
	
	public string[] dialogLines;
	
	private int firstType;
	private int secondType;
	
	/// <summary>
	/// Stage to begin at. Its parity picks the first speaker, so 1 starts with the right side.
	/// </summary>
	public int startStage;
	
	public GameObject leftGroup;
	public GameObject rightGroup;
	public GameObject leftText;
	public GameObject rightText;
	public GameObject border;
	
	private GameObject leftPic;
	private GameObject rightPic;
	
	private int stage = 0;

	public Vector3 leftPicOffset = new Vector3(130, 148, -25);
	public Vector3 rightPicOffset = new Vector3(-130, 148, -25);
	
	public GameObject showNextDialogue;

	Color blue_color = Color.white;
    Color red_color = Color.white;
	string team = "blue";

	/// <summary>
	/// Blocks DisplayStage for 1.5 s after an accepted call, so a quick second tap cannot queue
	/// another ShowLeft or ShowRight for the same line.
	/// </summary>
	bool canTouch = true;
	
	void OnEnable()
	{
		// Early exits go through HideDialog, so even a skipped dialogue can enable
		// showNextDialogue in a chain.
		if (ConvertToES.HasKey (this.name)) {
			HideDialog();
			return;
		}


		if (showOnlyInTutorial && !forceShow) {
			if(ConvertToES.GetInt ("DoTutorial")!=1)
			{
				HideDialog();
				return;
			}	
		}
		// The key is saved as soon as the dialogue opens, so the next enable hides it at the check
		// above.
		if(showOnlyOnce)
		{

			ConvertToES.SetInt(this.name,1);
		}
		forceShow = false;
		
		GameObject tempPic = null;
		
		stage = startStage;
		// Enum values are used directly as indexes into DialogManager's picsBlue and picsRed.
		firstType = (int) firstAnt;
		secondType = (int) secondAnt;
		
		team = PlayerPrefs.GetString ("Player_Team", "blue");
		
		// CurrentTeam and Enemy are resolved into these copies, so each enable follows the team
		// saved then.
		PicTypes leftTeam = this.leftTeam;
		PicTypes rightTeam = this.rightTeam;
		if(leftTeam == PicTypes.CurrentTeam )
		{
			if(team == "blue")
			{
				leftTeam = PicTypes.Blue;
			}
			else
			{
				leftTeam = PicTypes.Red;
			}
		}
		// Runs after the CurrentTeam step, which never yields Enemy, so at most one of the two
		// rewrites applies.
		if(leftTeam == PicTypes.Enemy )
		{
			if(team == "blue")
			{
				leftTeam = PicTypes.Red;
			}
			else
			{
				leftTeam = PicTypes.Blue;
			}
		}
		if(leftTeam == PicTypes.Blue)
		{
			tempPic = DialogManager.Instance.picsBlue[firstType];
			
			leftText.GetComponent<UILabel> ().color = blue_color;
		}
		if(leftTeam == PicTypes.Red)
		{
			tempPic = DialogManager.Instance.picsRed[firstType];

			leftText.GetComponent<UILabel> ().color = red_color;
		}
		
		// Destroys the portrait cloned on an earlier enable so that portraits do not pile up in
		// the group.
		if(leftPic!=null)
			GameObject.Destroy(leftPic);
		
		leftPic = Instantiate(tempPic, Vector3.zero, Quaternion.identity) as GameObject;
		leftPic.transform.parent = leftGroup.transform;
		leftPic.transform.localPosition = leftPicOffset;
		leftPic.GetComponent<UISprite>().MakePixelPerfect();
		
		if(rightTeam == PicTypes.CurrentTeam )
		{
			if(team == "blue")
			{
				rightTeam = PicTypes.Blue;
			}
			else
			{
				rightTeam = PicTypes.Red;
			}
		}
		if(rightTeam == PicTypes.Enemy )
		{
			if(team == "blue")
			{
				rightTeam = PicTypes.Red;
			}
			else
			{
				rightTeam = PicTypes.Blue;
			}
		}
		if(rightTeam == PicTypes.Blue)
		{
			tempPic = DialogManager.Instance.picsBlue[secondType];
			rightText.GetComponent<UILabel> ().color = blue_color;
		}
		if(rightTeam == PicTypes.Red)
		{
			tempPic = DialogManager.Instance.picsRed[secondType];
			rightText.GetComponent<UILabel> ().color = red_color;

		}
		
		if(rightPic!=null)
			GameObject.Destroy(rightPic);
		
		rightPic = Instantiate(tempPic, Vector3.zero, Quaternion.identity) as GameObject;
		rightPic.transform.parent = rightGroup.transform;
		rightPic.transform.localPosition = rightPicOffset;
		rightPic.GetComponent<UISprite>().MakePixelPerfect();
		
		// Negating the x scale mirrors the right portrait horizontally.
		rightPic.transform.localScale = new Vector3(-rightPic.transform.localScale.x, rightPic.transform.localScale.y, rightPic.transform.localScale.z);
		
		leftPic.SetActive(true);
		rightPic.SetActive(true);

		leftGroup.transform.localPosition = new Vector3(-500,0,-900);
		rightGroup.transform.localPosition = new Vector3(500,0,-900);
        border.transform.localPosition = new Vector3(0, -200, -850);
        iTween.MoveTo(border, iTween.Hash("y", 100f, "time", 0.25f, "easetype", "easeInQuad", "islocal", true));

		
		DisplayStage();
	}
	

	void ShowRightSide()
	{
		
		rightPic.SetActive(true);
	}
	
	/// <summary>
	/// Uses the same parity and timing as DialogController. CanTouchAgain is scheduled even on the
	/// final call that ends the dialogue.
	/// </summary>
	public void DisplayStage()
	{
		if(canTouch)
		{
			canTouch = false;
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

			Invoke("CanTouchAgain", 1.5f);
		}
    }

	void CanTouchAgain()
	{
		canTouch = true;
	}
	
    public void EndDialog()
    {
        leftText.SetActive(false);
        rightText.SetActive(false);
        iTween.MoveTo(leftGroup, iTween.Hash("x", -500f, "time", 0.25f, "easetype", "easeInQuad", "islocal", true));
        iTween.MoveTo(rightGroup, iTween.Hash("x", 500f, "time", 0.25f, "easetype", "easeInQuad", "islocal", true));
        iTween.MoveTo(border, iTween.Hash("y", -200f, "time", 0.25f, "easetype", "easeInQuad", "islocal", true));
        Invoke("HideDialog", 1);
    }
	
    /// <summary>
    /// Chains only while CharacterMenu exists, showInChain is on, fewer than 7 chained steps have
    /// run and a next dialogue is set. The next dialogue is enabled before this object is switched
    /// off.
    /// </summary>
    public void HideDialog()
    {
		if(CharacterMenu.msSingleton!=null)
		if(CharacterMenu.msSingleton.showInChain && CharacterMenu.msSingleton.currentDialogue < 7 && showNextDialogue != null)
		{
			CharacterMenu.msSingleton.currentDialogue++;
			CharacterMenu.msSingleton.currentDialogueObject = showNextDialogue;
			showNextDialogue.SetActive(true);
		}

        this.gameObject.SetActive(false);
    }
	
    /// <summary>
    /// Shows and types the current line on the left, then advances stage.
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
