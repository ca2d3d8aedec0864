/*
 * Runs a scripted, step-by-step tutorial on top of normal gameplay. currentStepText selects the
 * dialogue line, the pointer layout and the camera framing for each step. Gameplay callbacks
 * (AntTouched, LockTouched, AntMoved, MedicTapped, AntHealed, EnemyDead, TeamSelected) change that
 * step and call BringGeneral. BringGeneral slides the general portrait in, types texts[step] and
 * then reveals the button; Tapped runs the current step's action and mostly calls TakeAwayGeneral
 * to hand control back. EnableControllers blocks or restores player input while dialogue or
 * scripted moves play. The last steps either load a level or clear GamePlay.isTutorialOn.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Tutorial : MonoBehaviour {

	[HideInInspector]
	public GamePlay gamePlay;
	public GameObject tutorialDialog;
	/// <summary>
	/// The integer value of each member indexes texts and buttonTexts, from kStep1 = 0 to kStep7 =
	/// 6.
	/// </summary>
	public enum StepWiseText{kStep1,kStep2,kStep3,kStep4,kStep5,kStep6,kStep7}
	public UICamera tutorialCam;
	[HideInInspector]
	public UICamera playersUICam;
	[HideInInspector]
	public PlayerController playerController;
	[HideInInspector]
	public TouchCamera touchCam;
	public GameObject generalAnt;
	public GameObject border;
	public GameObject typeWriter;
	public UIImageButton imageButton;
	public UILabel buttonLabel;
	/// <summary>
	/// Indexed by (int)currentStepText. An empty entry at any step other than kStep1 makes
	/// BringGeneral skip the dialogue, so kStep4 and kStep5 need empty entries to reach the
	/// scripted enemy move.
	/// </summary>
	public string[] texts;
	public string[] buttonTexts;
	public GameObject interactiveObj;
	public GameObject arrow;
	public UILabel interactiveLabel;
	public GameObject touchFinger;
	/// <summary>
	/// WaitForDialogue and WaitForNextStep poll this reference until Unity's object test turns
	/// false, that is, until the component is destroyed. Callers therefore add a fresh
	/// TypewriterEffect before each new line.
	/// </summary>
	private TypewriterEffect currentTypeWriter;
	[HideInInspector]
	public bool hasSelectedAnt;
	GameObject duplicateArrow;
	[HideInInspector]
	public bool isMedicSelected;
	[HideInInspector]
	public bool isUnitLockPressed;
	[HideInInspector]
	public bool isCameraFollowing;
	[HideInInspector]
	public bool hasEnemySelected;
	[HideInInspector]
	public bool isEnemyDead;
	public AntController currentAnt;
	[HideInInspector]
	public bool isTeamSelected;
	public StepWiseText currentStepText;
	/// <summary>
	/// Counts finger prompts in kStep2. Four moves shift the finger, and the fifth move advances
	/// the step.
	/// </summary>
	int moveCount;
	UILabel label;
	bool isMovedEnough;
	bool hasEnemyArrived;
	[HideInInspector]
	public AntController enemyAnt;
	Vector3 originalPos;
	Vector3 originalAngles;
	[HideInInspector]
	public bool isGeneralAvailable;
	[HideInInspector]
	public List<GameObject> healthBars = new List<GameObject>();
	[HideInInspector]
	public List<GameObject> items = new List<GameObject>();
	[HideInInspector]
	public List<GameObject> unitButtons = new List<GameObject>();
	
	// Use this for initialization
	void Start ()
	{
		// The dialogue button and the tutorial camera stay off until BringGeneral runs. The
		// pointer and finger are hidden only while the tutorial is active.
		label = typeWriter.GetComponent <UILabel>();
		gamePlay = GameObject.Find ("Game_Play").GetComponent<GamePlay>();
		imageButton.gameObject.SetActive(false);
		if(GamePlay.isTutorialOn)
		{
			interactiveObj.SetActive(false);
			touchFinger.SetActive(false);
		}
		tutorialCam.enabled = false;
	}
	
	/// <summary>
	/// Setup runs at kStep1, or whenever playerController has not yet been found, and looks up the
	/// player, GUI and touch cameras. It skips copying the lists at kStep7. It then blocks input
	/// and chooses one of three branches: dialogue, scripted enemy walk, or tap-the-ant pointer.
	/// </summary>
	public void BringGeneral()
	{
		if(currentStepText == StepWiseText.kStep1 || playerController == null)
		{
			playerController = gamePlay.teamControllers[0].GetComponent<PlayerController>();
			if(currentStepText != StepWiseText.kStep7)
			{
				for(int i=0;i<playerController.allFloatingIcons.Count;i++)
				{
					if(playerController.allFloatingIcons[i].name.Contains("HealthBar"))
					{
						healthBars.Add(playerController.allFloatingIcons[i]);
					}
				}
				
				for(int i=0;i<playerController.unitButtons.Count;i++)
				{
					unitButtons.Add(playerController.unitButtons[i]);
				}
				for(int i=0;i<playerController.itemButtons.Count;i++)
				{
					items.Add(playerController.itemButtons[i]);
				}
			}
			originalPos = playerController.transform.position;
			originalAngles = playerController.transform.localEulerAngles;
			playersUICam = GameObject.Find ("Camera_GUI").GetComponent<UICamera>();
			touchCam = playerController.GetComponent<TouchCamera>();
		}
		isGeneralAvailable = true;
		tutorialCam.enabled = true;
		
		
		if(currentStepText != StepWiseText.kStep7)
		{
			EnableControllers(false);
			// Moves the camera centre to (-22.3, 0, 0); FollowAnt uses the same framing.
			touchCam.sphericalCenterTarget = Vector3.zero;
			touchCam.sphericalCenterTarget -= Vector3.right * 22.3f;
			touchCam.azimuthTarget = 15.9f;
		}
		
		isEnemyDead = false;
		hasEnemySelected = false;
		hasSelectedAnt = false;
		
		// Dialogue is shown only after kStep1, and only when the step has text.
		if(currentStepText != StepWiseText.kStep1 && texts[(int)currentStepText] != string.Empty)
		{
			// Slides the portrait to local x 118 and the border to y 100. TakeAwayGeneral reverses
			// this to -118 and -200.
			iTween.MoveTo(generalAnt,iTween.Hash("x",118f,"time",0.5f,"easetype","spring","islocal",true));
			iTween.MoveTo(border,iTween.Hash("y",100f,"time",0.25f,"easetype","easeInQuad","islocal",true));
			StartCoroutine(WaitForDialogue());
		
		}
	else if(currentStepText == StepWiseText.kStep4 || currentStepText == StepWiseText.kStep5)
		{
			playerController.camera.fieldOfView = 30;
			// TakeAwayGeneral re-enables the controllers, so input is disabled again here while
			// the enemy walks on its own.
			TakeAwayGeneral();
			EnableControllers(false);
			label.text = string.Empty;
			typeWriter.SetActive(false);
			int enemyControllerNum = -1;
			Vector3 enemyDestination = Vector3.zero;
			if(currentStepText == StepWiseText.kStep4)
			{
			    // kStep4 uses enemyAnts[0] and kStep5 uses enemyAnts[1], each with its own fixed
			    // destination. AI is turned off so that Move alone drives the ant.
			    enemyControllerNum = 0;
				enemyDestination = new Vector3(3f,0f,24f);
			}
			else if(currentStepText == StepWiseText.kStep5)
			{
				enemyControllerNum = 1;
				enemyDestination = new Vector3(7.61f,-0.02f,-2.6f);
			}
			enemyAnt = playerController.enemyAnts[enemyControllerNum].GetComponent<AntController>();
			enemyAnt.aiCont = false;
			enemyAnt.isRemotelyControlled = true;
			enemyAnt.Move(enemyDestination,false);
			StartCoroutine(FollowAnt(enemyAnt));
		}
		else
		{
			// Reached at kStep1, or at a later step whose text is empty. The pointer goes over the
			// third health bar, offset by 0.01 on x with z set to 0.
			TakeAwayGeneral();
			interactiveLabel.text = "Tap on the ant";
			Vector3 tempPos = healthBars[2].transform.position;
			tempPos.x += 0.01f;
			tempPos.z = 0f;
			interactiveObj.transform.position = tempPos;
			interactiveObj.SetActive(true);
			// Bobs the arrow up and down in a looping ping-pong until it is stopped.
			iTween.MoveTo(arrow, iTween.Hash("y",0.05f,"speed",0.1f,"easetype","easeInQuad","looptype","pingpong","islocal",true));
		}
	}
	
	/// <summary>
	/// Undoes BringGeneral and returns control to the player. At kStep1 the portrait never slid in,
	/// so it is not slid out. The unit lock is forced on, and at kStep6 the camera angles are left
	/// as they are.
	/// </summary>
	public void TakeAwayGeneral()
	{
		if(currentStepText != StepWiseText.kStep1)
		{
			iTween.MoveTo(generalAnt,iTween.Hash("x",-118f,"time",0.5f,"easetype","spring","islocal",true));
			iTween.MoveTo(border,iTween.Hash("y",-200f,"time",0.25f,"easetype","easeInQuad","islocal",true));
		}
		isGeneralAvailable = false;
		EnableControllers(true);
		if(!playerController.unitLock)
		{
			playerController.TurnOnLock();
		}
		tutorialCam.enabled = false;
		if(currentStepText != StepWiseText.kStep6)
		{
			touchCam.azimuth = 15.9f;
			touchCam.inclination = 0.9f;
		}
		playersUICam.enabled = true;
		label.text = string.Empty;
		imageButton.gameObject.SetActive(false);
	}
	
	IEnumerator WaitForDialogue()
	{
		// Waits 1.1 s, which is longer than the 0.5 s slide tweens. The step is read only after
		// the wait, so a caller that changes currentStepText right after BringGeneral gets the new
		// step's text. AntMoved does this when it moves from kStep2 to kStep3.
		yield return new WaitForSeconds(1.1f);
		label.text = texts[(int)currentStepText];
		buttonLabel.text = buttonTexts[(int)currentStepText];
		typeWriter.SetActive(true);
		currentTypeWriter = typeWriter.GetComponent<TypewriterEffect>();
		currentTypeWriter.charsPerSecond = 100;
		if(currentStepText == StepWiseText.kStep7) 
		{
			// Freezes the opposing team's AI during the last dialogue; Tapped turns it back on at
			// kStep7.
			gamePlay.teamControllers[1].GetComponent<AIController>().enabled = false;
		}
		while(currentTypeWriter)
		yield return null;
		// The button appears only after the typewriter component is gone.
		imageButton.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Alpha loops between 0.5 and 1.0. PingPong(t*0.7, 0.5) takes about 1.43 s per full cycle. The
	/// loop never ends by itself; FollowAnt starts it by name, so AntTouched can stop it by name.
	/// </summary>
	IEnumerator Fade(UIWidget widget)
	{
		var color = widget.color;
   		while (true)
    	{
       		 color.a = Mathf.PingPong(Time.time * 0.7f, 0.5f) + 0.5f;
       		 widget.color = color;
      	     yield return null;
    	}
	}
	
	
	/// <summary>
	/// antIndex indexes playerController.myAnts. Each step reacts differently, and steps not listed
	/// ignore the touch.
	/// </summary>
	public void AntTouched(int antIndex)
	{
		if(currentStepText == StepWiseText.kStep1)
		{
			hasSelectedAnt = true;
			imageButton.gameObject.SetActive(false);
			touchFinger.SetActive(true);
			interactiveObj.SetActive(false);
		}
		if(currentStepText == StepWiseText.kStep3)
		{
			hasSelectedAnt = true;
			interactiveObj.SetActive(false);
			EnableControllers(false);
		}
		if(currentStepText == StepWiseText.kStep4)
		{
			EnableControllers(true);
			hasSelectedAnt = true;
			currentAnt = playerController.myAnts[antIndex].GetComponent<AntController>();
			currentAnt.isRemotelyControlled = true;
			StopCoroutine("Fade");
			interactiveObj.SetActive(false);
			touchCam.sphericalCenterTarget = enemyAnt.transform.position + Vector3.right;
			// The layout is reset first, so tempPos reads the label's reset y of 0.05 and raises
			// it to 0.06.
			RestoreInteractiveObj();
			interactiveLabel.text = "Tap to fight";
			Vector3 tempPos = interactiveLabel.transform.localPosition;
			tempPos.y += 0.01f;
			interactiveObj.transform.position = new Vector3(4f,-5.9f,0f);
			interactiveLabel.transform.localPosition = tempPos;
			interactiveObj.SetActive(true);
			iTween.MoveTo(arrow, iTween.Hash("y",0.04f,"speed",0.1f,"easetype","easeInQuad","looptype","pingpong","islocal",true));
		}
	}
	
	/// <summary>
	/// Hides the pointer and shows the finger at a fixed position.
	/// </summary>
	public void LockTouched()
	{
		isUnitLockPressed = true;
		interactiveObj.SetActive(false);
		arrow.SetActive(false);
		touchFinger.transform.position = new Vector3(4.2f,-5.88f,2f);
		touchFinger.SetActive(true);
		hasSelectedAnt = true;
	}
	
	/// <summary>
	/// Must be started as a coroutine. In kStep1 the first completed move shifts the finger, by
	/// (-0.37, 0.06) locally, and sets isMovedEnough. The next move, once the ant arrives, moves to
	/// kStep2 and brings the dialogue.
	/// </summary>
	public IEnumerator AntMoved(AntController thisAnt)
	{
		
		if(currentStepText == StepWiseText.kStep1)
		{
		   currentAnt = thisAnt;
		   if(isMovedEnough)
		   {
			   touchFinger.SetActive(false);
			   while(! thisAnt.hasArrived)
				   yield return null;
           		// The step is changed before BringGeneral, so its kStep1-only setup is skipped.
           		currentStepText = StepWiseText.kStep2;
           		BringGeneral();
				typeWriter.SetActive(false);
				typeWriter.AddComponent<TypewriterEffect>();
		   }
		   else
		   {
			touchFinger.SetActive(false);
			while(! thisAnt.hasArrived)
				yield return null;
			touchFinger.SetActive(true);
			touchFinger.transform.localPosition += (Vector3.left * 0.37f) + (Vector3.up * 0.06f);
			isMovedEnough = true;
		   }
		}
		else if(currentStepText == StepWiseText.kStep2)
		{
			// moveCount goes 0, 1, 2, 3 over four moves, each shifting the finger 0.17 left. The
			// fifth move brings the dialogue. The step then becomes kStep3, and WaitForDialogue
			// reads it after its delay.
			if(moveCount < 4)
			{
				touchFinger.SetActive(true);
				touchFinger.transform.localPosition += (Vector3.left * 0.17f);
				moveCount++;
			}
			else
			{
				touchFinger.SetActive(false);
				BringGeneral();
				typeWriter.SetActive(false);
				typeWriter.AddComponent<TypewriterEffect>();
				currentStepText = StepWiseText.kStep3;
			}
		}
	}
	
	/// <summary>
	/// Rebuilds the pointer under the selected ant's button. Subtracting Vector3.left moves it
	/// right by antIndex * 0.06, so index 2 gives +0.12. The label y goes 0.05, then -0.02, then
	/// -0.01, and the arrow sits at 0.05 above it. The ant's remote control is released.
	/// </summary>
	public void MedicTapped()
    {
		isMedicSelected = true;
		RestoreInteractiveObj();
		arrow.transform.localEulerAngles = Vector3.zero;
		interactiveObj.transform.localPosition = new Vector3(3.75f,-5.78f,0f);
		interactiveLabel.text = "Now select ant";
		interactiveLabel.transform.localPosition -= Vector3.up * 0.07f;
		arrow.transform.localPosition = interactiveLabel.transform.localPosition;
		arrow.transform.localPosition += Vector3.up * 0.07f;
		interactiveObj.SetActive(true);
		iTween.MoveTo(arrow, iTween.Hash("y",0.02f,"speed",0.1f,"easetype","easeInQuad","looptype","pingpong","islocal",true));
		interactiveObj.transform.position -= Vector3.left * currentAnt.antIndex * 0.06f;
		interactiveLabel.transform.localPosition += Vector3.up * 0.01f;
		currentAnt.isRemotelyControlled = false;
	}
	
	/// <summary>
	/// Adds a fresh typewriter immediately, so it exists when WaitForDialogue looks it up 1.1 s
	/// later.
	/// </summary>
	public void AntHealed()
	{
		currentStepText = StepWiseText.kStep4;
		interactiveObj.SetActive(false);
		BringGeneral();
		typeWriter.SetActive(false);
		typeWriter.AddComponent<TypewriterEffect>();
	}
	
	/// <summary>
	/// Runs the action for the current step and then hides the button.
	/// </summary>
	void Tapped()
	{
		if(currentStepText == StepWiseText.kStep2)
		{
			arrow.transform.localEulerAngles = Vector3.zero;
            interactiveLabel.text = "Tap here";
			interactiveObj.transform.position = new Vector3(4.345f,-5.78f,0f);
			interactiveLabel.transform.localPosition = new Vector3(-0.01f,0f,1f);
			interactiveObj.SetActive(true);
			iTween.MoveTo(arrow, iTween.Hash("y",0.05f,"speed",0.1f,"easetype","easeInQuad","looptype","pingpong","islocal",true));
			label.text = string.Empty;
			typeWriter.SetActive(false);
			TakeAwayGeneral();
		}
		else if(currentStepText == StepWiseText.kStep3)
		{
			TakeAwayGeneral();
			RestoreInteractiveObj();
		
			// Uses the ant the player has currently selected.
			currentAnt = playerController.myAnts[playerController.curAntNum].GetComponent<AntController>();
			touchCam.enabled = true;
			touchCam.sphericalCenterTarget = currentAnt.transform.position + Vector3.right;
			
			label.text = string.Empty;
			typeWriter.SetActive(false);
			currentAnt.isRemotelyControlled = true;
			iTween.Stop(arrow);
			Vector3 tempPos = items[0].transform.position;
			tempPos.x += 0.3f;
			tempPos.y = -5.78f;
			tempPos.z = 1f;
			interactiveObj.transform.position = tempPos;
			// Setting health to 0 and calling DeadCheck makes the selected ant die for the next
			// lesson. The pointer then targets items[0], 0.3 to the right at fixed y -5.78, with
			// the arrow turned 90° and bobbing sideways.
			currentAnt.health = 0;
			currentAnt.DeadCheck();
			arrow.SetActive(true);
			arrow.transform.localEulerAngles = new Vector3(0,0,90);
			interactiveLabel.transform.localPosition += Vector3.left * 0.01f;
			arrow.transform.localPosition = new Vector3(-0.13f,interactiveLabel.transform.localPosition.y,1);
			interactiveLabel.text = "Tap here";
			iTween.MoveTo(arrow, iTween.Hash("x",-0.18f,"speed",0.1f,"easetype","linear","looptype","pingpong","islocal",true));
			interactiveObj.SetActive(true);
		}
		else if(currentStepText == StepWiseText.kStep5)
		{
			interactiveLabel.text = "Tap here";
			interactiveObj.transform.position = new Vector3(4.345f,-5.78f,0f);
			interactiveObj.SetActive(true);
			label.text = string.Empty;
			typeWriter.SetActive(false);
			typeWriter.AddComponent<TypewriterEffect>();
			currentTypeWriter = typeWriter.GetComponent<TypewriterEffect>();
			currentTypeWriter.charsPerSecond = 100;
			// Index 5 is the kStep6 text. WaitForNextStep then moves the step to kStep6.
			label.text = texts[5];
			typeWriter.SetActive(true);
			StartCoroutine(WaitForNextStep());
		}
		else if(currentStepText == StepWiseText.kStep6)
		{
			playerController.CloseShutters();
			// The level loads 2 s later, after the shutters start closing.
			StartCoroutine(WaitandLoadLevel());
			TakeAwayGeneral();
			label.text = string.Empty;
			typeWriter.SetActive(false);
		}
		else if(currentStepText == StepWiseText.kStep7)
		{
			gamePlay.teamControllers[1].GetComponent<AIController>().enabled = true;
			TakeAwayGeneral();
			label.text = string.Empty;
			typeWriter.SetActive(false);
			touchCam.enabled = true;
			// Clears the static flag, which Start checks.
			GamePlay.isTutorialOn = false;
		}
		imageButton.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Advances kStep4 to kStep5 and kStep5 to kStep6. Other steps keep their value but still bring
	/// the dialogue.
	/// </summary>
	public void EnemyDead()
	{
		isEnemyDead = true;
		if(currentStepText == StepWiseText.kStep4)
		{
			currentStepText = StepWiseText.kStep5;
		}
		else if(currentStepText == StepWiseText.kStep5)
		{
			currentStepText = StepWiseText.kStep6;
		}
		BringGeneral();
		typeWriter.SetActive(false);
		typeWriter.AddComponent<TypewriterEffect>();
		
	}
	
	/// <summary>
	/// hasArrived is cleared first, so a true value left from an earlier move cannot end the follow
	/// at once. The camera centre tracks the ant each frame until it arrives. After 0.5 s the step
	/// decides the next prompt.
	/// </summary>
	public IEnumerator FollowAnt(AntController ant)
	{
		touchCam.enabled = true;
		ant.hasArrived = false;
		isCameraFollowing = true;
		while(! ant.hasArrived)
		{
			touchCam.sphericalCenterTarget = ant.transform.position + Vector3.right;
			yield return null;	
		}
		yield return new WaitForSeconds(0.5f);
		if(currentStepText == StepWiseText.kStep4)
		{
			// If no enemy is selected yet, input is restored and a fading "Select an ant" label is
			// shown. Otherwise input stays blocked.
			if(! hasEnemySelected)
			{
				EnableControllers(true);
				enemyAnt.isRemotelyControlled = false;
				touchCam.sphericalCenterTarget = Vector3.zero;
				touchCam.sphericalCenterTarget -= Vector3.right * 22.3f;
				touchCam.azimuthTarget = 15.9f;
				interactiveObj.transform.position = new Vector3(4f,-6.3f,0f);
				interactiveLabel.text = "Select an ant";
				StartCoroutine("Fade", interactiveLabel);
				arrow.SetActive(false);
				interactiveLabel.transform.localPosition = new Vector3(-0.01f,-0.05f,1f);
				interactiveLabel.transform.localScale = Vector3.one * 0.1f;
				interactiveObj.SetActive(true);
				yield return new WaitForSeconds(1f);
			}
			else
			{
				EnableControllers(false);
			}
		}
		else if(currentStepText == StepWiseText.kStep5)
		{
			// Before the team is chosen, the player is prompted to team attack. After that, the
			// camera frames the enemy and input is blocked 1 s later.
			if(!isTeamSelected)
			{
				interactiveLabel.text = "Team attack";
				arrow.transform.localEulerAngles = Vector3.zero;
				interactiveObj.transform.position = new Vector3(4.42f,-5.78f,0f);
				interactiveLabel.transform.localPosition = new Vector3(-0.01f,0f,1f);
				interactiveObj.SetActive(true);
				iTween.MoveTo(arrow, iTween.Hash("y",0.05f,"speed",0.1f,"easetype","easeInQuad","looptype","pingpong","islocal",true));
				EnableControllers(true);
			}
			else 
			{
				enemyAnt.isRemotelyControlled = false;
				touchCam.sphericalCenterTarget = enemyAnt.transform.position + Vector3.right;
				yield return new WaitForSeconds(1f);
				EnableControllers(false);
			}
		}
		isCameraFollowing = false;
		StopCoroutine("FollowAnt");
	}
	
	/// <summary>
	/// Moves the pointer to the fight prompt and advances currentAnt cyclically over indices 0 to
	/// 4. Index 4 wraps to 0 and index 2 becomes 3. A null currentAnt starts from myAnts[0] and so
	/// ends on myAnts[1].
	/// </summary>
	public void TeamSelected()
	{
		isTeamSelected = true;
		interactiveObj.SetActive(false);
		RestoreInteractiveObj();
		interactiveLabel.text = "Tap to fight";
		Vector3 tempPos = interactiveLabel.transform.localPosition;
		tempPos.y += 0.01f;
		interactiveObj.transform.position = new Vector3(4f,-5.9f,0f);
		interactiveLabel.transform.localPosition = tempPos;
		interactiveObj.SetActive(true);
		iTween.MoveTo(arrow, iTween.Hash("y",0.04f,"speed",0.1f,"easetype","easeInQuad","looptype","pingpong","islocal",true));
		if(currentAnt == null)
		{
			currentAnt = playerController.myAnts[0].GetComponent<AntController>();
		}
		int newAntIndex = currentAnt.antIndex;
		if(newAntIndex == 4)
		{
			newAntIndex = 0;
		}
		else
		{
			newAntIndex++;
		}
		currentAnt = playerController.myAnts[newAntIndex].GetComponent<AntController>();
	}
	
	private IEnumerator WaitandLoadLevel()
	{
		yield return new WaitForSeconds(2f);
		// Clears all PlayerPrefs when the LastLevelPlayed key is absent. It then records Tutorial
		// = 1 and loads the menu controller's chosen level.
		if(!PlayerPrefs.HasKey("LastLevelPlayed")) PlayerPrefs.DeleteAll();
        ConvertToES.SetInt("Tutorial",1);
		Application.LoadLevel(NewMenuController.Instance.levelToLoad);
	}
	
	/// <summary>
	/// Once typing finishes, advances kStep1 to kStep2, kStep3 to kStep4, or kStep5 to kStep6 and
	/// sets the button caption. Other steps are left unchanged, and the button is shown in every
	/// case.
	/// </summary>
	IEnumerator WaitForNextStep()
	{
		while(currentTypeWriter)
		yield return null;
		if(currentStepText == StepWiseText.kStep1)
		{
			buttonLabel.text = "Let me try";
			currentStepText = StepWiseText.kStep2;
		}
		else if(currentStepText == StepWiseText.kStep3)
		{
			hasSelectedAnt = false;
			buttonLabel.text = buttonTexts[2];
			currentStepText = StepWiseText.kStep4;
		}
		else if(currentStepText == StepWiseText.kStep5)
		{
			hasSelectedAnt = false;
			buttonLabel.text = buttonTexts[4];
			currentStepText = StepWiseText.kStep6;
		}
		imageButton.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Needs playerController, playersUICam and touchCam, which BringGeneral looks up.
	/// </summary>
	public void EnableControllers(bool isEnabled)
	{
		playerController.enabled = isEnabled;
		playersUICam.enabled = isEnabled;
		touchCam.enabled = isEnabled;
	}
	
	/// <summary>
	/// Resets the pointer to its base layout: the arrow is rotated 180° about z and the label is
	/// scaled to 0.05. Any running arrow tween, such as the looping bob, is stopped.
	/// </summary>
	void RestoreInteractiveObj()
	{
		interactiveObj.transform.position = new Vector3(4f,-6f,0f);
		arrow.transform.localPosition = new Vector3(-0.01f,0f,1f);
		arrow.transform.localEulerAngles = Vector3.forward * 180;
		interactiveLabel.transform.localPosition = new Vector3(-0.01f,0.05f,1f);
		interactiveLabel.transform.localScale = Vector3.one * 0.05f;
		arrow.SetActive(true);
		if(iTween.Count(arrow)>0)
		iTween.Stop(arrow);
	}
}
