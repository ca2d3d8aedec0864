/*
 * Drives one on-screen button of the in-game HUD, pause menu, fight screen or end screen, and the
 * buttonType chosen for the instance decides what it does. Start and SetTeamColor fill
 * normalButton and highLightButton with sprite names. The rest of the class shows a press by
 * swapping the UISprite between those two names and between normScale and hlScale. ClickedButton
 * is called from outside, for example by GUIButtonController's raycast. It plays the click sound,
 * then acts on myCont, the GamePlay object, the fight camera or endCam. Quick presses are undone
 * by the ToggleClick coroutines, while item, lock, team and pause selections stay highlighted
 * until TurnOff.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GUIButton : MonoBehaviour 
{
	/// <summary>
	/// Selects the behaviour in Start, SetTeamColor, SetNumbers and ClickedButton; item_* values
	/// also become sprite names.
	/// </summary>
	public buttonType button;
	/// <summary>
	/// Set when an item selection is accepted in ClickedButton and cleared by TurnOff; TurnOn
	/// leaves it unchanged.
	/// </summary>
	public bool bOn;
	public PlayerController myCont;
	/// <summary>
	/// When assigned, SetTeamColor takes the team color from this instead of from myCont.
	/// </summary>
	public AIController aiCont;

	/// <summary>
	/// normal, hover and click are filled by SetTeamColor from the bg lists at the team-color
	/// index.
	/// </summary>
	public GameObject normal;
	public GameObject hover;
	public GameObject click;
	public GameObject disabled;
	public GameObject ten;
	public GameObject one;
	public GameObject uIcon;
	public GameObject healthBar;
	public GameObject hbarBox;
	/// <summary>
	/// Width the health bar had in Start; UpdateBar scales it by the fraction t/n.
	/// </summary>
	public float healthBarScale;
	public bool enemyButton;
	/// <summary>
	/// Keeps touch_Start from calling TouchedStart more than once per instance.
	/// </summary>
	public bool touchedOnce;
	/// <summary>
	/// Optional background pair; when backNorm is set, backHigh must be set too, because both are
	/// toggled together.
	/// </summary>
	public GameObject backNorm;
	public GameObject backHigh;
	public FightController fC;
	/// <summary>
	/// num10 shows the tens digit, or the only digit for counts below 10; num1 shows the ones digit
	/// and is hidden below 10.
	/// </summary>
	public UISprite num1;
	public UISprite num10;
	public AudioClip clickSound;
	public EndCam endCam;

	public List<GameObject> nums = new List<GameObject>();
	public List<GameObject> icons = new List<GameObject>();
	/// <summary>
	/// bgColor, bgHigh and bgClick are indexed by team color, so each needs an entry at every team
	/// index in use.
	/// </summary>
	public List<GameObject> bgColor = new List<GameObject>();
	public List<GameObject> bgHigh = new List<GameObject>();
	public List<GameObject> bgClick = new List<GameObject>();
	public List<GameObject> ones = new List<GameObject>();
	public List<GameObject> tens = new List<GameObject>();

	public UISprite sprite;

	/// <summary>
	/// Sprite names for the resting and pressed looks, set in Start for items and in SetTeamColor
	/// for team-colored buttons; other types keep their inspector values.
	/// </summary>
	public string normalButton;
	public string highLightButton;
	/// <summary>
	/// Only team indices 0 and 1 map to a color; any other index keeps the previous string.
	/// </summary>
	public string color = "blue";
	/// <summary>
	/// When false, Clicked changes only the background and leaves the sprite as is.
	/// </summary>
	public bool useHighlight = true;
	
	public Vector3 normScale;
	public Vector3 hlScale;
	
	
	/// <summary>
	/// Cleared by DoubleTap after 0.2 s.
	/// </summary>
	int iconTap;

	void Start ()
	{
		// In a real-time multiplayer match the pause button is deactivated at startup.
		if(button.Equals(buttonType.pause_button) && Multiplayer.realTimeMatch)
		{//deactivate pause button
			gameObject.SetActive(false);
		}

		if(healthBar != null)
		{
			// Caching the original x scale makes UpdateBar's fraction relative to the authored
			// width.
			healthBarScale = healthBar.transform.localScale.x;
		}

		// Item buttons name their sprites after the enum member: item_gas uses "item_gas" and
		// glows with "item_gas_glow".
		if (button == buttonType.item_medic ||
			button == buttonType.item_gas ||
			button == buttonType.item_kamakaze ||
			button == buttonType.item_landmine ||
			button == buttonType.item_mag ||
			button == buttonType.item_mech ||
			button == buttonType.item_water ||
			button == buttonType.item_barbwire ||
			button == buttonType.item_fire ||
			button == buttonType.item_dummy)
		{
			normalButton = button.ToString();
			highLightButton = normalButton + "_glow";
			sprite.spriteName = normalButton;
		}

		// The lock button starts highlighted, matching unitLock being set true just below.
		if (button == buttonType.unit_Lock)
		{
			sprite.spriteName = highLightButton;
			sprite.transform.localScale = hlScale;
		}

		// Runs for every button type, so myCont has to be assigned on every instance or Start
		// throws.
		myCont.unitLock = true;
	}

	/// <summary>
	/// Looks up the FightController on the object named "Fight Cam"; the fight cases in
	/// ClickedButton repeat this lookup on each press.
	/// </summary>
	void GetFightControll()
	{
		fC = GameObject.Find("Fight Cam").GetComponent<FightController>();
	}

	/// <summary>
	/// Restores the resting look and clears bOn; callers use it to drop a selection or lock
	/// highlight.
	/// </summary>
	public void TurnOff ()
	{
		bOn = false;
		sprite.spriteName = normalButton;
		sprite.transform.localScale = normScale;
		if(backNorm != null)
		{
			backNorm.SetActive(true);
			backHigh.SetActive(false);
		}
	}

	/// <summary>
	/// Only swaps to the highlight sprite and scale; bOn and the backgrounds are left untouched.
	/// </summary>
	public void TurnOn ()
	{
		sprite.spriteName = highLightButton;
		sprite.transform.localScale = hlScale;
	}

	/// <summary>
	/// Sets the bar width to t/n of its Start width; for example, t=30, n=120 and a start width of
	/// 2 give 0.5. n must be nonzero or the width becomes infinite or NaN.
	/// </summary>
	public void UpdateBar(float t, float n)
	{
		healthBar.transform.localScale = new Vector3(t /n * healthBarScale , healthBar.transform.localScale.y, healthBar.transform.localScale.z);
	}

	public void SetTeamColor()
	{

		// Index 0 is the fallback, then replaced by the controller's team color, with aiCont
		// preferred when it is set.
		normal = bgColor[0];
		hover = bgHigh[0];
		click = bgClick[0];

		if (aiCont != null)
		{
			normal = bgColor[aiCont.teamColor];
			hover = bgHigh[aiCont.teamColor];
			click = bgClick[aiCont.teamColor];

			sprite.spriteName = normalButton;
			if (aiCont.teamColor == 0)
				color = "blue";
			if (aiCont.teamColor == 1)
				color = "red";
		}
		else
		{
			normal = bgColor[myCont.teamColor];
			hover = bgHigh[myCont.teamColor];
			click = bgClick[myCont.teamColor];

			if (myCont.teamColor == 0)
				color = "blue";
			if (myCont.teamColor == 1)
				color = "red";
		}

		// Team-colored buttons build names from color; for example, team 1 with pause_button gives
		// "icon_red_pause" and "icon_red_pause_highlight". Types not listed here keep their names.
		if (button == buttonType.arrowL || button == buttonType.arrowR)
		{
			normalButton = color + "_arrow_cam";
			highLightButton = color + "_arrow_cam_hl";
		}
		else if (button == buttonType.unit_Lock)
		{
			normalButton = "icon_" + color + "_lock";
			highLightButton = "icon_" + color + "_lock_highlight";
		}
		else if (button == buttonType.pause_button)
		{
			normalButton = "icon_" + color + "_pause";
			highLightButton = "icon_" + color + "_pause_highlight";
		}
		else if (button == buttonType.team_button)
		{
			normalButton = "icon_" + color + "_team";
			highLightButton = "icon_" + color + "_team_highlight";
		}
		else if (button == buttonType.map)
		{
			normalButton = color + "_button_manual";
			highLightButton = color + "_button_manual_hl";
		}
		else if (button == buttonType.prevUnit ||
			button == buttonType.nextUnit)
		{
			normalButton = color + "_arrow";
			highLightButton = color + "_arrow_hl";
		}

		sprite.spriteName = normalButton;
		sprite.transform.localScale = normScale;

		// The map sprite is then sized to its sprite's pixel dimensions by MakePixelPerfect.
		if (button == buttonType.map)
			sprite.MakePixelPerfect();

	}

	public void SetNumbers()
	{
		// Non-item types leave numButt at 0 and show "number_0".
		int numButt = 0;
		switch (button)
		{
		case buttonType.item_medic:
			numButt = myCont.medicNum;
			break;
		case buttonType.item_landmine:
			numButt = myCont.mineNum;
			break;
		case buttonType.item_kamakaze:
			numButt = myCont.kamaNum;
			break;
		case buttonType.item_mag:
			numButt = myCont.magNum;
			break;
		case buttonType.item_mech:
			numButt = myCont.mechNum;
			break;
		case buttonType.item_dummy:
			numButt = myCont.dummyNum;
			break;
		case buttonType.item_gas:
			numButt = myCont.gasNum;
			break;
		case buttonType.item_fire:
			numButt = myCont.flameNum;
			break;
		case buttonType.item_water:
			numButt = myCont.waterNum;
			break;
		case buttonType.item_barbwire:
			numButt = myCont.wireNum;
			break;
		}

		// Two digits are split into tens and ones: 23 gives ten 2 and one 3, so num10 shows
		// "number_2" and num1 shows "number_3".
		if (numButt > 9)
		{
			int ten = numButt /10;
			int one = numButt - ten * 10;
			num1.gameObject.SetActive(true);
			num1.spriteName = "number_" + one.ToString();
			num1.MakePixelPerfect();

			num10.spriteName = "number_" + ten.ToString();
			num10.MakePixelPerfect();
		}

		else
		{
			// Below 10, for example 7, the ones sprite is hidden and num10 alone shows "number_7".
			num1.gameObject.SetActive(false);
			num10.spriteName = "number_" + numButt.ToString();
			num10.MakePixelPerfect();
		}
	}

	/// <summary>
	/// Waits until the end of the current frame, then shows the selected background and, if
	/// useHighlight is set, the highlight sprite; deferring places this after the rest of the
	/// frame's updates.
	/// </summary>
	public IEnumerator Clicked()
	{
		yield return new WaitForEndOfFrame();

		if(backNorm != null)
		{
			backNorm.SetActive(false);
			backHigh.SetActive(true);
		}

		if (useHighlight)
		{
			sprite.spriteName = highLightButton;
			sprite.transform.localScale = hlScale;
		}
		if (button == buttonType.map)
			sprite.MakePixelPerfect();
	}

	//function for when button is being pressed and set off related items
	public void ClickedButton()
	{
		// The sound plays for every press, including presses that the case below then ignores.
		PlaySound(clickSound, 1.0f);

		switch (button)
		{
		// Item cases share one pattern. A second press on a selected item calls TurnOffHold. A new
		// selection needs a stock above 0 and a cooldown timer at or past its total; for example,
		// medicNum 2 with medicTimer 3 of medicTimerTotal 5 only plays the sound.
		case buttonType.item_medic:

			if (myCont.medSelected)
				myCont.TurnOffHold();
			else
			{
				if (myCont.medicNum > 0 && myCont.medicTimer >= myCont.medicTimerTotal)
				{
					// TurnOffHold runs before the new selected flag is set, so earlier holds are
					// cleared first; medic, like mech, also notifies the controller through its
					// Selected method.
					myCont.TurnOffHold();
					bOn = true;
					myCont.medSelected = true;
					myCont.MedicSelected(true);

					sprite.spriteName = highLightButton;
					sprite.transform.localScale = hlScale;

					StartCoroutine(Clicked());
					
				}
			}
			break;

			
		case buttonType.item_landmine:

			// These item cases, unlike medic, mag and mech, first leave team move mode and reset
			// this button's look.
			if (myCont.teamMove)
			{
				myCont.TeamDeSelect();
				TurnOff();
			}

			if (myCont.mineSelected)
				myCont.TurnOffHold();
			else
			{
				if (myCont.mineNum > 0 && myCont.mineTimer >= myCont.mineTimerTotal)
				{
					myCont.TurnOffHold();
					bOn = true;

					sprite.spriteName = highLightButton;
					sprite.transform.localScale = hlScale;

					StartCoroutine(Clicked());

					myCont.mineSelected = true;
				}
			}
			break;
			
			
		case buttonType.item_kamakaze:
			if (myCont.teamMove)
			{
				myCont.TeamDeSelect();
				TurnOff();
			}

			if (myCont.kamaSelected)
				myCont.TurnOffHold();
			else
			{
				if (myCont.kamaNum > 0 && myCont.kamaTimer >= myCont.kamaTimerTotal)
				{
					myCont.TurnOffHold();
					bOn = true;

					sprite.spriteName = highLightButton;
					sprite.transform.localScale = hlScale;

					StartCoroutine(Clicked());

					myCont.kamaSelected = true;
				}
			}
			break;
			
			
		case buttonType.item_mag:
			
			if(myCont.magSeclected)
				myCont.TurnOffHold();
			else
			{
				if (myCont.magNum > 0 &&  myCont.magTimer >= myCont.magTimerTotal)
				{
					myCont.TurnOffHold();
					bOn = true;

					sprite.spriteName = highLightButton;
					sprite.transform.localScale = hlScale;

					StartCoroutine(Clicked());

					myCont.magSeclected = true;
				}
			}
			break;
			
		case buttonType.item_mech:
			
			if(myCont.mechSelected)
				myCont.TurnOffHold();
			else
			{
				if( myCont.mechNum > 0 &&  myCont.mechTimer >= myCont.mechTimerTotal)
				{
					myCont.TurnOffHold();
					bOn = true;
					myCont.mechSelected = true;
					myCont.MechSelected(true);
					
					sprite.spriteName = highLightButton;
					sprite.transform.localScale = hlScale;

					StartCoroutine(Clicked());
				}
			}
			break;

		case buttonType.item_dummy:
			if (myCont.teamMove)
			{
				myCont.TeamDeSelect();
				TurnOff();
			}

			if (myCont.dummySelected)
				myCont.TurnOffHold();
			else
			{
				if (myCont.dummyNum > 0 && myCont.dummyTimer >= myCont.dummyTimerTotal)
				{
					myCont.TurnOffHold();
					bOn = true;

					sprite.spriteName = highLightButton;
					sprite.transform.localScale = hlScale;

					StartCoroutine(Clicked());

					myCont.dummySelected = true;
				}
			}
			break;

		case buttonType.item_gas:
			if (myCont.teamMove)
			{
				myCont.TeamDeSelect();
				TurnOff();
			}

			if (myCont.gasSelected)
				myCont.TurnOffHold();
			else
			{
				if (myCont.gasNum > 0 && myCont.gasTimer >= myCont.gasTimerTotal)
				{
					myCont.TurnOffHold();
					bOn = true;

					sprite.spriteName = highLightButton;
					sprite.transform.localScale = hlScale;

					StartCoroutine(Clicked());

					myCont.gasSelected = true;
				}
			}
			break;

		case buttonType.item_fire:
			if (myCont.teamMove)
			{
				myCont.TeamDeSelect();
				TurnOff();
			}

			if (myCont.flameSelected)
				myCont.TurnOffHold();
			else
			{
				if (myCont.flameNum > 0 && myCont.flameTimer >= myCont.flameTimerTotal)
				{
					myCont.TurnOffHold();
					bOn = true;

					sprite.spriteName = highLightButton;
					sprite.transform.localScale = hlScale;

					StartCoroutine(Clicked());

					myCont.flameSelected = true;
				}
			}
			break;

		case buttonType.item_water:
			if (myCont.teamMove)
			{
				myCont.TeamDeSelect();
				TurnOff();
			}

			if (myCont.waterSelected)
				myCont.TurnOffHold();
			else
			{
				if (myCont.waterNum > 0 && myCont.waterTimer >= myCont.waterTimerTotal)
				{
					myCont.TurnOffHold();
					bOn = true;

					sprite.spriteName = highLightButton;
					sprite.transform.localScale = hlScale;

					StartCoroutine(Clicked());

					myCont.waterSelected = true;
				}
			}
			break;

		case buttonType.item_barbwire:
			if (myCont.teamMove)
			{
				myCont.TeamDeSelect();
				TurnOff();
			}

			if (myCont.wireSelected)
				myCont.TurnOffHold();
			else
			{
				if (myCont.wireNum > 0 && myCont.wireTimer >= myCont.wireTimerTotal)
				{
					myCont.TurnOffHold();
					bOn = true;

					sprite.spriteName = highLightButton;
					sprite.transform.localScale = hlScale;

					StartCoroutine(Clicked());

					myCont.wireSelected = true;
				}
			}
			break;

			
		// Toggles unitLock; team move mode is left first, and turning the lock on highlights the
		// button through Clicked.
		case buttonType.unit_Lock:
			if(myCont.teamMove)
				myCont.TeamDeSelect();
				
			if (myCont.unitLock)
			{
				TurnOff();
				myCont.unitLock = false;
			}
			else
			{
				StartCoroutine(Clicked());
				myCont.unitLock = true;
			}
			break;
			
		case buttonType.team_button:

			if (myCont.teamMove)
			{

				// During the tutorial, while tutorialObj.isTeamSelected is true, the press is
				// ignored after the click sound.
				if(GamePlay.isTutorialOn){
					if(myCont.tutorialObj.isTeamSelected)
						return;
				}

				// Only a controller whose remoteController is false broadcasts the change to the
				// other players, and it does so before applying the change locally, so a
				// remote-driven controller does not re-send it.
				if(Multiplayer.realTimeMatch){

					if(!myCont.remoteController){
						MessageReceiver.SendData(myCont.messageReceiver.players, "TeamDeSelect:",true);
						
					}
				}

				myCont.TeamDeSelect();
				TurnOff();

			}
			else
			{

				if(GamePlay.isTutorialOn){
					if(myCont.tutorialObj.isTeamSelected)
						return;
				}

				if(Multiplayer.realTimeMatch){
					if(!myCont.remoteController){
						MessageReceiver.SendData(myCont.messageReceiver.players, "TeamSelect:",true);

					}
				}

				myCont.TeamSelect();
				StartCoroutine(Clicked());
			}
			break;
		case buttonType.pause_back:
			// Resumes the game through the GamePlay component on "Game_Play".
			GameObject.Find("Game_Play").GetComponent<GamePlay>().PauseGame(false, myCont);
			break;
		case buttonType.pause_leave:
			Application.Quit();
			break;
		case buttonType.pause_button:
			// Toggles on the static pause flag; volumes are saved before resuming.
			if (GamePlay.paused)
			{
				TurnOff();
				myCont.SaveVolumes();
				GameObject.Find("Game_Play").GetComponent<GamePlay>().PauseGame(false, myCont);
				print("pause up");
			}
			else
			{
				StartCoroutine(Clicked());
				GameObject.Find("Game_Play").GetComponent<GamePlay>().PauseGame(true, myCont);
				print("pause down");
			}
			break;
		case buttonType.touch_Start :
			if(!touchedOnce)
			{ 
				touchedOnce = true;
				GameObject.Find("Game_Play").GetComponent<GamePlay>().TouchedStart();
			}
			break;
			
			
		// The swipe bars only get the click sound.
		case buttonType.swipeBarLeft :
			
			break;
			
		case buttonType.swipeBarRight :
			
			break;
			
		case buttonType.swipeBarBottom :
			break;
			
		// Camera buttons turn the camera by -4 or 4 per press and stay highlighted, since no reset
		// coroutine is started.
		case buttonType.arrowL :
			sprite.spriteName =  highLightButton;
			sprite.transform.localScale = hlScale;
			myCont.myCamera.Rotate(-4);
			break;
			
		case buttonType.arrowR :
			sprite.spriteName = highLightButton;
			sprite.transform.localScale = hlScale;
			myCont.myCamera.Rotate(4);
			break;
			
			
		// Flashes the button, resets it after 0.1 s through ToggleClick, and calls MaxZoomCamera
		// with the position of myAnt.
		case buttonType.map:
			sprite.spriteName = highLightButton;
			sprite.transform.localScale = hlScale;

			if(button == buttonType.map)
				sprite.MakePixelPerfect();
			StartCoroutine(ToggleClick());
			myCont.myCamera.MaxZoomCamera(myCont.myAnt.transform.position);
			break;

		// Social buttons start PostToSNS by name on iPhone and only log elsewhere.
		case buttonType.facebook :
			if(Application.platform == RuntimePlatform.IPhonePlayer)
			{
				StartCoroutine("PostToSNS",false);
			}
			else
				Debug.Log("Touched on Facebook");
			break;
			

		case buttonType.twitter :
			if(Application.platform == RuntimePlatform.IPhonePlayer)
			{
                StartCoroutine("PostToSNS",true);
			}
			else
				Debug.Log("Touched on twitter");
			break;


		// Fight buttons pass a move code to the FightController. ToggleClick is stopped and
		// restarted by name so that a quick repeat press restarts the 0.1 s reset; StopCoroutine
		// with a string only stops coroutines started with that string.
		case buttonType.fight_HighBlock:
			fC = GameObject.Find("Fight Cam").GetComponent<FightController>();
			fC.GotAButton("hBlock");
			StopCoroutine("ToggleClick");
			sprite.spriteName = highLightButton;
			sprite.transform.localScale = hlScale;
			StartCoroutine("ToggleClick");
			break;

		case buttonType.fight_LowBlock:

			fC = GameObject.Find("Fight Cam").GetComponent<FightController>();
			fC.GotAButton("lBlock");
			StopCoroutine("ToggleClick");
			sprite.spriteName = highLightButton;
			sprite.transform.localScale = hlScale;
			StartCoroutine("ToggleClick");
			break;

		case buttonType.fight_HighPunch:

			fC = GameObject.Find("Fight Cam").GetComponent<FightController>();
			print ("high Punch Button");
			fC.GotAButton("hPunch");
			StopCoroutine("ToggleClick");
			sprite.spriteName = highLightButton;
			sprite.transform.localScale = hlScale;
			StartCoroutine("ToggleClick");
			break;

		case buttonType.fight_LowPunch:

			fC = GameObject.Find("Fight Cam").GetComponent<FightController>();
			fC.GotAButton("lPunch");
			StopCoroutine("ToggleClick");
			sprite.spriteName = highLightButton;
			sprite.transform.localScale = hlScale;
			StartCoroutine("ToggleClick");
			break;

		case buttonType.fight_HighKick:

			fC = GameObject.Find("Fight Cam").GetComponent<FightController>();
			fC.GotAButton("hKick");
			StopCoroutine("ToggleClick");
			sprite.spriteName = highLightButton;
			sprite.transform.localScale = hlScale;
			StartCoroutine("ToggleClick");
			break;

		case buttonType.fight_LowKick:
			
			fC = GameObject.Find("Fight Cam").GetComponent<FightController>();
			fC.GotAButton("lKick");
			StopCoroutine("ToggleClick");
			sprite.spriteName = highLightButton;
			sprite.transform.localScale = hlScale;
			StartCoroutine("ToggleClick");
			break;


		// Unit arrows flash and move the selection to the next or previous ant.
		case buttonType.nextUnit:
			sprite.spriteName = highLightButton;
			sprite.transform.localScale = hlScale;
			StartCoroutine(ToggleClick());
			myCont.SwitchAntUp();
			
			break;

		case buttonType.prevUnit:
			sprite.spriteName = highLightButton;
			sprite.transform.localScale = hlScale;
			StartCoroutine(ToggleClick());
			myCont.SwitchAntDown();

			break;

		// ToggleClickPaused resets at the next end of frame, which does not depend on
		// Time.timeScale the way ToggleClick's WaitForSeconds does.
		case buttonType.controlls:
			sprite.spriteName = highLightButton;
			sprite.transform.localScale = hlScale;
			StartCoroutine(ToggleClickPaused());
			break;

		case buttonType.leave:
			sprite.spriteName = highLightButton;
			sprite.transform.localScale = hlScale;
			StartCoroutine(ToggleClickPaused());
			StartCoroutine(myCont.SwitchMenu(myCont.pauseMenu, myCont.leaveMenu));

			break;

		// Starts the delayed exit; only the sprite name is swapped here, not the scale.
		case buttonType.leaveYes:
			sprite.spriteName = highLightButton;
			print ("leace yes");
			StartCoroutine(LeaveGame());
			StartCoroutine(ToggleClickPaused());

			break;
		case buttonType.leaveNo:
			sprite.spriteName = highLightButton;
			sprite.transform.localScale = hlScale;

			StartCoroutine(myCont.SwitchMenu(myCont.leaveMenu, myCont.pauseMenu));
			StartCoroutine(ToggleClickPaused());
			break;

		// Reloads the current scene by its index.
		case buttonType.restart:
			Application.LoadLevel(Application.loadedLevel);
			break;

		// End-screen buttons page the end menu forward or back, or finish through endCam.
		case buttonType.endForward:
			endCam.ChangeMenu(true);
			break;
		case buttonType.endBackward:
			endCam.ChangeMenu(false);
			break;
		case buttonType.done:
			endCam.EndGame();
			break;
		case buttonType.everyplay:
			Everyplay.SharedInstance.ShowSharingModal();
			break;
		// Only prints a message.
		case buttonType.googlePlus:
			print ("google plus hit");

			break;
		}		


	}

	/// <summary>
	/// Counts frames, not seconds: after 60 frames the shutters close, and after 120 more (a
	/// reaches 180) Battle_Result is cleared and NewMenu loads. At 60 frames per second that is
	/// about 1 s, then 2 s more.
	/// </summary>
	IEnumerator LeaveGame()
	{
		int a = 0;

		while(a < 60)
		{
			a++;
			yield return new WaitForEndOfFrame();
		}

		print ("close");
		myCont.CloseShutters();

		while (a < 180)
		{
			a++;
			yield return new WaitForEndOfFrame();
		}

        PlayerPrefs.SetString("Battle_Result", string.Empty);

        Application.LoadLevel("NewMenu");
	}

	/// <summary>
	/// Reverts the press flash after 0.1 s of scaled game time.
	/// </summary>
	IEnumerator ToggleClick()
	{
		yield return new WaitForSeconds ( 0.1f );
		sprite.spriteName = normalButton;
		sprite.transform.localScale = normScale;
		if (button == buttonType.map)
			sprite.MakePixelPerfect();
	}

	IEnumerator ToggleClickPaused()
	{
		yield return new WaitForEndOfFrame();
		sprite.spriteName = normalButton;
		sprite.transform.localScale = normScale;
	}

	/// <summary>
	/// Clears iconTap 0.2 s after it starts.
	/// </summary>
	IEnumerator DoubleTap()
	{
		yield return new WaitForSeconds(0.2f);
		iconTap = 0;
	}


    /// <summary>
    /// Ends at once when not on iPhone; on iPhone it waits for the end of the frame and then
    /// finishes.
    /// </summary>
    IEnumerator PostToSNS(bool twitter)
    {
        if (Application.platform != RuntimePlatform.IPhonePlayer)
        {
            yield break;
        }
        yield return new WaitForEndOfFrame();
    }

	/// <summary>
	/// Plays only when both an AudioSource and a clip exist. The source's volume becomes vol times
	/// GamePlay.soundVolume, for example 1.0 × 0.5 gives 0.5, and it keeps that value afterwards.
	/// </summary>
	void PlaySound(AudioClip a, float vol)
	{
		if(audio != null)
		{
			if (a != null)
			{
				audio.volume = vol * GamePlay.soundVolume;
				audio.PlayOneShot(a);
			}
		}
	}

	/// <summary>
	/// Unity stores enum fields by value, so inserting or reordering members changes the type that
	/// existing instances get; item_* names are also read as sprite names in Start.
	/// </summary>
	public enum buttonType
	{
		item_medic,
		item_landmine,
		item_kamakaze,
		item_mag,
		item_mech,
		item_dummy,

		unit_button,
		unit_Lock,

		team_button,
		
		pause_button,
		pause_back,
		pause_leave,
		
		touch_Start,

		swipeBarLeft,
		swipeBarRight,
		swipeBarBottom,

		arrowL,
		arrowR,

		map,

		twitter,
		facebook,

		item_gas,
		item_fire,
		item_water,
		item_barbwire,

		fight_HighBlock,
		fight_LowBlock,
		fight_HighPunch,
		fight_LowPunch,
		fight_HighKick,
		fight_LowKick,

		nextUnit,
		prevUnit,
		controlls,
		leave,
		leaveYes,
		leaveNo,

		restart,
		endForward,
		endBackward,
		done,
		everyplay,
		googlePlus
	}
}
