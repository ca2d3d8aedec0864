/*
 * Drives one HUD button for a single unit, myUnit. It scales the health, red and blue bars, and it
 * swaps icon GameObjects and sprite names and scales for the alive, selected, medic-coming, grey
 * and dead states. SetTeamColor picks the team's icon from iconsBlue or iconsRed by antType,
 * destroys the unused variants and registers the button in myUnit.unitIcons, so a MedicComing
 * broadcast reaches it. ClickedButton routes taps through myCont: on a dead unit it may dispatch a
 * medic or a mech, and on a living unit it applies the armed action or selects the unit, with a
 * quick second tap centring the camera.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UnitButton : MonoBehaviour {
	
	public PlayerController myCont;
	public AIController aiCont;
	
	public GameObject uNorm;
	public GameObject uIcon;
	public GameObject uClick;
	public GameObject uHov;
	
	public GameObject icon;
	public GameObject normal;
	public GameObject hover;
	public GameObject click;
	public GameObject grey;
	public GameObject greyHover;
	public GameObject greyClick;
	public List<GameObject> iconsBlue = new List<GameObject>();
	public List<GameObject> iconsRed = new List<GameObject>();
	public GameObject medic;
	public GameObject death;
	public List<GameObject> bgColor = new List<GameObject>();
	public List<GameObject> bgHigh = new List<GameObject>();
	public List<GameObject> bgClick = new List<GameObject>();
	
	public Transform healthBar;
	public Transform blueBar;
	public Transform redBar;
	public GameObject backNormal;
	public GameObject backHigh;
	
	
	/// <summary>
	/// Full-width x scale of the health bar, captured in Start. All three bars set their x to a
	/// fraction of this value, so bar updates before Start use the default of 1.
	/// </summary>
	public float healthBarScale = 1;
	public bool enemyButton;
	public bool touchedOnce;
	public string teamColor = "blue";
	public AntController myUnit;
	public bool bOn = false;
	/// <summary>
	/// Counts taps inside the double-tap window. DoubleTap resets it to 0 once dTapPause seconds
	/// have passed.
	/// </summary>
	public int iconTap = 0;
	public float dTapPause = 0.35f;
	
	public UISprite icon_sprite;
	public UISprite icon_sprite_backGround;
	
	public GameObject disabled;
	
	void Start () {
		
			// Read before any bar is shrunk, so it holds the full width; if this is 2.5, a unit at
			// half health gets x = 1.25.
			healthBarScale = healthBar.transform.localScale.x;
		
		
	}
	
	/// <summary>
	/// Health at or below zero pins the bar at zero width instead of letting the scale go negative;
	/// health 30 of maxHealth 120 gives 0.25 * healthBarScale.
	/// </summary>
	public void UpdateHealth () {
		
		if(myUnit.health <=0){
			healthBar.localScale = new Vector3(0,healthBar.localScale.y,healthBar.localScale.z);
		}else{
			healthBar.localScale = new Vector3(((myUnit.health/myUnit.maxHealth)*healthBarScale),healthBar.localScale.y,healthBar.localScale.z);
		}
		
	}
	
	/// <summary>
	/// Shows dTimer as a share of dTimerMax, so 3 of 12 gives 0.25 * healthBarScale. The y and z
	/// come from healthBar rather than redBar, which keeps the red bar the same height as the
	/// health bar.
	/// </summary>
	public void UpdateRedBar (float dTimer, float dTimerMax) {
		
		if(dTimer <= 0){
			redBar.localScale = new Vector3(0,healthBar.localScale.y,healthBar.localScale.z);
		}else{
			redBar.localScale = new Vector3(((dTimer/dTimerMax)*healthBarScale),healthBar.localScale.y,healthBar.localScale.z);
		}
		
	}
	
	/// <summary>
	/// Same scaling as the red bar; Water shows this bar in place of the health bar.
	/// </summary>
	public void UpdateBlueBar (float dTimer, float dTimerMax) {
		if(dTimer <= 0){
			blueBar.localScale = new Vector3(0,healthBar.localScale.y,healthBar.localScale.z);
		}else{
			blueBar.localScale = new Vector3(((dTimer/dTimerMax)*healthBarScale),healthBar.localScale.y,healthBar.localScale.z);
		}
		
	}
	
	/// <summary>
	/// Hides every icon variant before SetTeamColor activates the chosen one. iconsRed is indexed
	/// with iconsBlue's count, so it needs at least that many entries. Once SetTeamColor has
	/// cleared both lists, this loop runs zero times.
	/// </summary>
	public void SetUnitType (){
		
		for(int a =0;a<iconsBlue.Count;a++){
			iconsBlue[a].SetActive(false);
			iconsRed[a].SetActive(false);
		}
		
		
		SetTeamColor();
	
	}
	
	/// <summary>
	/// Entering water swaps the health bar for the blue bar, and leaving swaps it back.
	/// </summary>
	public void Water (bool entered) {
		if(entered){
			healthBar.gameObject.SetActive(false);
			blueBar.gameObject.SetActive(true);
		}else{
			blueBar.gameObject.SetActive(false);
			healthBar.gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// Restores uIcon, the team icon chosen in SetTeamColor, in place of the medic or death icon,
	/// and swaps the red bar back to the health bar.
	/// </summary>
	public void Revived () {
		icon.SetActive(false);
		icon = uIcon;
		icon.SetActive(true);
		redBar.gameObject.SetActive(false);
		healthBar.gameObject.SetActive(true);
		UpdateHealth();
		icon_sprite.spriteName = "icon_"+teamColor + "_med";
	}
	/// <summary>
	/// Shows the grey sprite and swaps the health bar for the red bar; the icon GameObject itself
	/// is not changed.
	/// </summary>
	public void GoGrey () {
		icon_sprite.spriteName = "icon_grey_med";
		icon_sprite.transform.localScale = new Vector3(100,91,1);
		healthBar.gameObject.SetActive(false);
		redBar.gameObject.SetActive(true);
		icon_sprite_backGround.spriteName = "icon_background";
		icon_sprite_backGround.transform.localScale = new Vector3(110,112,1);
		
	}
	
	/// <summary>
	/// ClickedButton calls this on the unit's floating icon and on every button in myUnit.unitIcons
	/// once a medic or mech is dispatched.
	/// </summary>
	public void MedicComing () {	
		icon.SetActive(false);
		icon = medic;
		icon.SetActive(true);
		icon_sprite.spriteName = "icon_grey_med";
		icon_sprite.transform.localScale = new Vector3(100,91,1);
		icon_sprite_backGround.spriteName = "icon_background";
		icon_sprite_backGround.transform.localScale = new Vector3(110,112,1);
	}
	
	/// <summary>
	/// Switches to the death icon and hides both the health bar and the red bar.
	/// </summary>
	public void Died () {
		icon_sprite.spriteName = "icon_grey_med";
		icon_sprite.transform.localScale = new Vector3(100,91,1);
		icon.SetActive(false);
		icon = death;
		icon.SetActive(true);
		healthBar.gameObject.SetActive(false);
		redBar.gameObject.SetActive(false);
		icon_sprite_backGround.spriteName = "icon_background";
		icon_sprite_backGround.transform.localScale = new Vector3(110,112,1);
	}
	
	/// <summary>
	/// Destroys every entry except used, then empties the list, so afterwards the list no longer
	/// refers even to the kept object.
	/// </summary>
	private void RemoveGameObjects(List<GameObject> gList, GameObject used){
		
		for(int a =0; a<gList.Count;a++){
			if(gList[a] != used){
			Destroy(gList[a]);
			}
		}
		gList.Clear();
	}
	
	/// <summary>
	/// aiCont takes priority; otherwise myCont must be set. A teamColor of 0 gives blue and 1 gives
	/// red. Any other value leaves uIcon and teamColor as they were.
	/// </summary>
	public void SetTeamColor () {
		
	if(aiCont != null){
		
		 icon_sprite.spriteName = "icon_"+teamColor + "_med";
		     if (aiCont.teamColor == 0) {
		                uIcon = iconsBlue[myUnit.antType];
						teamColor = "blue";
		           
		            }
		         if (aiCont.teamColor == 1) {
						uIcon = iconsRed[myUnit.antType];
						teamColor ="red";
		           
		            }
			icon = uIcon;
		
	}else{
		icon_sprite.spriteName = "icon_"+teamColor + "_med";
		     if (myCont.teamColor == 0) {
		                uIcon = iconsBlue[myUnit.antType];
						teamColor = "blue";
		           
		            }
		         if (myCont.teamColor == 1) {
						uIcon = iconsRed[myUnit.antType];
						teamColor = "red";
		           
		            }
			icon = uIcon;
		
		
	}
		// The kept background, hover and click objects and the chosen icon survive; all other
		// variants are destroyed. uIcon is passed for both icon lists, so it survives in whichever
		// list holds it.
		RemoveGameObjects(bgColor,uNorm);
		RemoveGameObjects(bgHigh,uHov);
		RemoveGameObjects(bgClick,uClick);
		RemoveGameObjects(iconsBlue,uIcon);
		RemoveGameObjects(iconsRed,uIcon);
		
			icon.SetActive(true);
			
					// Applied here, after teamColor has been set by the branch above.
					icon_sprite.spriteName = "icon_"+teamColor + "_med";
		
		// Each call adds another entry, and ClickedButton uses this list to broadcast MedicComing.
		myUnit.unitIcons.Add(this);

	}

	
	/// <summary>
	/// Starts from the highlighted sprite, then a branch overrides it. The player's own live ant
	/// stays highlighted and a dead one turns grey. A live teammate gets the normal icon on a
	/// highlight background, and any other live unit gets the plain look. A dead non-current unit
	/// turns grey. myCont is dereferenced here without a null check.
	/// </summary>
	public void Clicked() {
			icon_sprite.spriteName = "icon_"+teamColor + "_hl";
			icon_sprite.transform.localScale = new Vector3(144,135,1);
			if(myUnit.health > 0){
	icon_sprite_backGround.spriteName = "icon_background_highlight";
	icon_sprite_backGround.transform.localScale = new Vector3(115,117,1);
			}else{
				icon_sprite_backGround.spriteName = "icon_background";
				icon_sprite_backGround.transform.localScale = new Vector3(110,112,1);
			}
		if (myCont.myAnt == myUnit && myUnit.health > 0) {
			
			
			icon_sprite.spriteName = "icon_"+teamColor + "_hl";
			icon_sprite.transform.localScale = new Vector3(144,135,1);
		}else if(myCont.myAnt == myUnit){
			print ("no health");
			icon_sprite.spriteName = "icon_grey_med";
			icon_sprite.transform.localScale = new Vector3(100,91,1);
		}else if(IsOnTeam() && myUnit.health > 0){
			icon_sprite.spriteName = "icon_"+teamColor + "_med";
			icon_sprite.transform.localScale = new Vector3(100,91,1);
			icon_sprite_backGround.spriteName = "icon_background_highlight";
			icon_sprite_backGround.transform.localScale = new Vector3(115,117,1);
		}else if(myUnit.health > 0){
			icon_sprite.spriteName = "icon_"+teamColor + "_med";
			icon_sprite.transform.localScale = new Vector3(100,91,1);
			icon_sprite_backGround.spriteName = "icon_background";
			icon_sprite_backGround.transform.localScale = new Vector3(110,112,1);	
		}else{
			print ("elsed ");
			icon_sprite.spriteName = "icon_grey_med";
			icon_sprite.transform.localScale = new Vector3(100,91,1);
			icon_sprite_backGround.spriteName = "icon_background";
			icon_sprite_backGround.transform.localScale = new Vector3(110,112,1);
		}
		
		

	}
	
	/// <summary>
	/// Returns false when there is no player controller.
	/// </summary>
	bool IsOnTeam () {
		
		if(myCont != null){
			if(myCont.PartOfTeam(myUnit)){
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Flashes the grey highlight sprite for 0.1 seconds, then returns to the plain grey one.
	/// </summary>
	public IEnumerator MedicClick () {
		icon_sprite.spriteName = "icon_grey_med_highlight";
		icon_sprite.transform.localScale = new Vector3(144,135,1);
		yield return new WaitForSeconds(0.1f);
		icon_sprite.spriteName = "icon_grey_med";
		icon_sprite.transform.localScale = new Vector3(100,91,1);
	}
	
	/// <summary>
	/// Closes the double-tap window; a second tap after this counts as a fresh first tap.
	/// </summary>
	IEnumerator DoubleTap () {
		yield return new WaitForSeconds(dTapPause);
		iconTap = 0;
	}
	/// <summary>
	/// Resets the sprite to grey or to the team colour based on current health, and resets the
	/// background.
	/// </summary>
	public void TurnOff () {
		bOn = false;
		
		if(myUnit.health<=0){
				icon_sprite.spriteName = "icon_grey_med";
			icon_sprite.transform.localScale = new Vector3(100,91,1);
		}else{
		icon_sprite.spriteName = "icon_"+teamColor + "_med";
		icon_sprite.transform.localScale = new Vector3(100,91,1);
		}
		icon_sprite_backGround.spriteName = "icon_background";
		icon_sprite_backGround.transform.localScale = new Vector3(110,112,1);
	}
	
	
	/// <summary>
	/// Enemy buttons do nothing here. Units in the realDead state get neither revival nor
	/// selection.
	/// </summary>
	public void ClickedButton () {
		if(!enemyButton){	
			// During the tutorial only step 3 lets taps through, and only on dead units, whose
			// antIndex is reported to the tutorial.
			if(GamePlay.isTutorialOn){
				if(myCont.tutorialObj.currentStepText == Tutorial.StepWiseText.kStep3){
					if(myUnit.currentState != AntController.State.dead){
						return;
					}else{
						myCont.tutorialObj.AntTouched(myUnit.antIndex);
					}
				}else{
					return;
				}
			}
			if(myUnit.currentState != AntController.State.realDead){
				// Medic dispatch needs all of these: medic mode armed, no medic already coming,
				// the unit dead, the medic timer full, an antType other than 1, 9 or 12, and the
				// team's own flag not captured.
				if(myCont.medSelected && !myUnit.medicComing && myUnit.currentState == AntController.State.dead && myCont.medicTimer >= myCont.medicTimerTotal && myUnit.antType != 1 && myUnit.antType != 9 && myUnit.antType != 12 && !myCont.gP.MyFlagCapped(myCont.teamNumber,myCont.teamColor)){
				bOn = true;
				myCont.usedAMedic = true;
				myCont.medicNum--;
				myUnit.floatingIcon.MedicComing();
				 for (int buttonNum = 0; buttonNum < myUnit.unitIcons.Count; buttonNum++) {
	                   myUnit.unitIcons[buttonNum].MedicComing();
				 }
				myUnit.selectedTimer = 0.2f;
				// The pre-made nextMedic receives its target before SpawnMedic runs, and the timer
				// is reset in between.
				myCont.nextMedic.GetComponent<MedicScript>().SetTarget (myUnit);
				myCont.medicTimer = 0;
				myCont.SpawnMedic ();
				myCont.TurnOffHold ();
				StartCoroutine (MedicClick());

					
					
				}
				// The else below pairs with this if, not the medic one. Because this test needs a
				// dead unit, living units still reach it. Mechs serve exactly the antTypes 1, 9
				// and 12 that the medic branch excludes, so at most one of the two fires.
				if(myCont.mechSelected && !myUnit.medicComing && myUnit.currentState == AntController.State.dead && myCont.mechTimer >= myCont.mechTimerTotal ){
					if(myUnit.antType == 1 || myUnit.antType == 9 || myUnit.antType == 12){
						if(!myCont.gP.MyFlagCapped(myCont.teamNumber,myCont.teamColor)){
							bOn=true;
							myCont.usedAMedic = true;
							myCont.mechNum--;
							myUnit.floatingIcon.MedicComing();
							 for (int button = 0; button < myUnit.unitIcons.Count; button++) {
								myUnit.unitIcons[button].MedicComing();
							}
							myUnit.selectedTimer = 0.2f;
							myCont.nextMech.GetComponent<MechScript>().SetTarget (myUnit);
							myCont.mechTimer = 0;
							myCont.SpawnMech();
							myCont.TurnOffHold();
							StartCoroutine(MedicClick());
							
							
						}
						
					}
						
						
				}
				
			else if (myUnit.currentState != AntController.State.dead && myUnit.currentState != AntController.State.realDead && myUnit.currentState != AntController.State.kama) {
				// Armed actions take priority in this order: team move, mine, kama, dummy. If none
				// is armed, the tap selects the unit; each armed action is cleared after use.
				bOn = true;
				if (myCont.teamMove == true) {
					myCont.ChangeTeamStatus(myUnit);
				} else if (myCont.mineSelected == true) {
					myUnit.Mine();
					myCont.mineSelected = false;
					myCont.TurnOffHold();
					Clicked();
				} else if (myCont.kamaSelected == true) {
					myUnit.Kama();
					myCont.kamaSelected = false;
					myCont.TurnOffHold();
					Clicked();
				} else if (myCont.dummySelected == true) {
					myUnit.Dummy();
					myCont.dummySelected = false;
					myCont.TurnOffHold();
					Clicked();
				} else {
					myCont.SelectedNewAnt(myUnit);
					Clicked();	
				}
				// A first tap starts a dTapPause window. With 0.35, taps at 0 s and 0.2 s centre
				// the camera on the unit, while taps at 0 s and 0.5 s count as two separate first
				// taps.
				if(iconTap ==0){
				iconTap++;
				StartCoroutine(DoubleTap());
				}else if(iconTap == 1){
					
					myCont.ClickedButton();
					myCont.myCamera.CenterUnit(myUnit.transform.position);
					iconTap = 0;
					
				}
			}
		}
		}
	}
}
