/*
 * Drives a per-unit icon on the GUI layer that follows an AntController, shows its health bar plus
 * a blue and a red timer bar, and turns taps into unit commands. Start sets the scale, records the
 * health bar's full width, picks this team's icon, background and arrow by team color and ant
 * type, destroys the unused candidates and registers itself on the ant. Update repositions the
 * icon every frame in split-screen or single-screen form, pinning it to the view's edges and
 * turning the arrow toward an off-view unit. OnClick reads the PlayerController's selection flags
 * and timers to send a medic or mechanic to a dead unit, call Mine, Kama or Dummy, or select the
 * unit, with a quick second tap centering the camera.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FloatingIcon : MonoBehaviour
{
    /// <summary>
    /// Indexed by ant type; SetUnitType walks iconsBlue's count over both lists, so iconsRed needs
    /// at least as many entries.
    /// </summary>
    public List<GameObject> iconsBlue = new List<GameObject>();
    public List<GameObject> iconsRed = new List<GameObject>();
    /// <summary>
    /// bgColor, bgHigh, bgClick and arrows are indexed by the PlayerController's teamColor (0 blue,
    /// 1 red); SetTeamColor destroys the unchosen backgrounds and leaves the three background lists
    /// empty.
    /// </summary>
    public List<GameObject> bgColor = new List<GameObject>();
    public List<GameObject> bgHigh = new List<GameObject>();
    public List<GameObject> bgClick = new List<GameObject>();
    public List<GameObject> arrows = new List<GameObject>();

    public float healthBarScale = 1;
    public Vector3 iconScale = new Vector3(0.1f,0.1f,0.1f);
    
    public PlayerController myCont;
    public AntController myAnt;

    public Camera pCam;
    public Camera guiCam;

    public Vector3 offSet;

    /// <summary>
    /// Each y offset is added together with 0.1: the Zoom pair while the TouchCamera reports
    /// zoomMaxed, the Flight pair for ant type 9 above 75% health.
    /// </summary>
    public float yOffsetForAnt;
    public float yOffsetForAntZoom;
    public float yOffsetForAntFlight;
    public float yOffsetForAntZoomFlight;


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
    public GameObject medic;
    public GameObject death;

    public Transform healthBar;
    public Transform blueBar;
    public Transform redBar;

    public Rect screenBounds;

    public GameObject arrow;
    public GameObject arrowCur;
    public GameObject arrowGrey;

    /// <summary>
    /// Tap counter for double-tap detection, 0 or 1; DoubleTap resets it after dTapPause, as does
    /// the second tap.
    /// </summary>
    public int iconTap = 0;

    /// <summary>
    /// While true, Clicked leaves the highlight sprite in place instead of restoring the normal
    /// one.
    /// </summary>
    public bool glow = false;

    public float iconOffSetMin;
    public float iconOffSetMax;
    public float iconOffSetFar;

    /// <summary>
    /// iconL and iconR are the left and right x ends of UpdatePositionOLD's mapping; SetGUI is
    /// empty, so the device-named pairs are not copied into them.
    /// </summary>
    public float iconR = -0.52f;
    public float iconL = 0.52f;
    public float iPadR  = -0.52f;
    public float iPadL = 0.052f;
    public float iP4R = -0.032f;
    public float iP4L = -0.032f;
    public float iP5R = -0.032f;
    public float iP5L = -0.032f;
    public float splitR = -0.032f;
    public float splitL = -0.032f;

    /// <summary>
    /// Edge limits in x: a position past CutOff_iconR is pinned there with the arrow at 90 degrees,
    /// one below CutOff_iconL is pinned with -90.
    /// </summary>
    public float CutOff_iconR = -0.52f;
    public float CutOff_iconL = 0.52f;
    public float CutOff_iPadR  = -0.52f;
    public float CutOff_iPadL = 0.052f;
    public float CutOff_iP4R = -0.032f;
    public float CutOff_iP4L = -0.032f;
    public float CutOff_iP5R = -0.032f;
    public float CutOff_iP5L = -0.032f;
    public float CutOff_splitR = -0.032f;
    public float CutOff_splitL = -0.032f;




    public int playerNum = 1;
    public string teamColor = "blue";


    // Use this for initialization
    void Start()
    {
        
        tC = Camera.main.camera.GetComponent<TouchCamera>();
        transform.localScale = iconScale;
        // The authored width is taken before SetUnitType runs and becomes the full length for all
        // three bars.
        healthBarScale = healthBar.transform.localScale.x;
        // SetUnitType indexes lists by myCont.teamColor and myAnt.antType, so both must be
        // assigned before Start.
        SetUnitType();
        // Registering on the ant lets OnClick reach this icon again through myAnt.floatingIcon.
        myAnt.floatingIcon = this;
        iconOffSetMin = myAnt.iconOffSetMin;
        iconOffSetMax = myAnt.iconOffSetMax;
        iconOffSetFar = myAnt.iconOffSetFar;

        SetGUI();
    }

    void SetGUI()
    {
    }

    public void UpdateHealth()
    { 
        if(myAnt.health<=0)
        {
            healthBar.localScale = new Vector3(0,healthBar.localScale.y,healthBar.localScale.z);
        } else
        {
            // Ratio times full width: health 45 of 60 with healthBarScale 0.8 gives 0.6.
            healthBar.localScale = new Vector3((myAnt.health/myAnt.maxHealth)*healthBarScale,healthBar.localScale.y,healthBar.localScale.z);
        }
    }

    /// <summary>
    /// Scales redBar to dTimer/dTimerMax of the health bar's full width, taking Y and Z from
    /// healthBar; dTimer 2 of 4 gives half width, and zero or less hides it.
    /// </summary>
    public void UpdateRedBar(float dTimer, float dTimerMax)
    {
        if(dTimer <=0)
        {
            redBar.localScale = new Vector3(0,healthBar.localScale.y,healthBar.localScale.z);
        } else
        {
            redBar.localScale = new Vector3((dTimer/dTimerMax)*healthBarScale,healthBar.localScale.y,healthBar.localScale.z);
        }
    }

    /// <summary>
    /// Same rule as UpdateRedBar for blueBar, the bar that Water shows while the unit is in water.
    /// </summary>
    public void UpdateBlueBar(float dTimer, float dTimerMax)
    {
        if(dTimer <=0)
        {
            blueBar.localScale = new Vector3(0,healthBar.localScale.y,healthBar.localScale.z);
        } else
        {
            blueBar.localScale = new Vector3((dTimer/dTimerMax)*healthBarScale,healthBar.localScale.y,healthBar.localScale.z);
        }
    }

    /// <summary>
    /// Switches between the enlarged highlight sprite (144 by 135) and the normal one (100 by 91),
    /// and stores the flag that Clicked checks before reverting.
    /// </summary>
    public void Glow(bool b)
    {
        glow = b;
        if (b)
        {
            icon_sprite.spriteName = "icon_" + teamColor + " _med_highlight";
            icon_sprite.transform.localScale = new Vector3(144, 135, 1);
        }
        else
        {
            icon_sprite.spriteName = "icon_" + teamColor + "_med";
            icon_sprite.transform.localScale = new Vector3(100, 91, 1);
        }
    }

    /// <summary>
    /// Entering water hides the health bar and shows blueBar; leaving reverses it, so only one of
    /// the two is visible.
    /// </summary>
    public void Water(bool entered)
    {
        if (entered)
        {
            healthBar.gameObject.SetActive(false);
            blueBar.gameObject.SetActive(true);
        }
        else
        {
            blueBar.gameObject.SetActive(false);
            healthBar.gameObject.SetActive(true);
        }
    }

    public void Revived()
    {
        // Restoring the health bar first means the icon shows health, not the water bar, when it
        // is next activated.
        Water(false);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// GoGrey, MedicComing and Died each just deactivate the whole icon; the grey, medic and death
    /// objects are not touched.
    /// </summary>
    public void GoGrey()
    {
        gameObject.SetActive(false);
    }

    public void MedicComing()
    {
        gameObject.SetActive(false);
    }

    public void Died()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Returns the sprite to the normal size and name, as Glow(false) does, but leaves the glow
    /// flag unchanged.
    /// </summary>
    public void Selected()
    {
        icon_sprite.spriteName = "icon_" + teamColor + "_med";
        icon_sprite.transform.localScale = new Vector3(100, 91, 1);

    }

    

    /// <summary>
    /// Destroys every entry except the one kept, then clears the list, so the list no longer refers
    /// to the survivor either and a second call does nothing.
    /// </summary>
    private void RemoveGameObjects(List<GameObject> gList, GameObject used)
    {
        for(int i=0; i<gList.Count;i++)
        {
            if(gList[i] != used)
            {
                Destroy(gList[i]);
            }
        }
        gList.Clear();
    }
    

    public GamePlay gP;
    /// <summary>
    /// Maps through viewport space: the ant's position becomes 0..1 viewport coordinates in pCam,
    /// then a world point in guiCam, so no screen-size scaling is needed; Update does not call this
    /// method.
    /// </summary>
    public void UpdatePosition()
    {
        Vector3 pos, offsetV3;
        offsetV3 = Vector3.zero;
        float screenW = Screen.width;
        float screenH = Screen.height;

        pos = pCam.WorldToViewportPoint(myAnt.transform.position);
        pos = guiCam.ViewportToWorldPoint(pos);

        // Ant type 9 gets its lift only above 75% health; at 75 of 100 or below it gets no y
        // offset, not even the 0.1.
        if (pCam.GetComponent<TouchCamera>().zoomMaxed)
        {
            if (myAnt.antType == 9)
            {
                if (myAnt.health > (myAnt.maxHealth * .75f))
                {
                    pos.y += .1f + yOffsetForAntZoomFlight;
                }
            }
            else
            {
                pos.y += .1f + yOffsetForAntZoom;
            }
        }
        else
        {
            if (myAnt.antType == 9)
            {
                if (myAnt.health > (myAnt.maxHealth * .75f))
                {
                    pos.y += .1f + yOffsetForAntFlight;
                }
            }
            else
            {
                pos.y += .1f + yOffsetForAnt;
            }
        }

        pos.z = 3f;

        if (pos.x > CutOff_iconR)
        {
            pos.x = CutOff_iconR;
            offsetV3 = new Vector3(0, 0, 90);
        }

        if (pos.x < CutOff_iconL)
        {
            pos.x = CutOff_iconL;
            offsetV3 = new Vector3(0, 0, -90);
        }

        

        // A fixed guiCam world band of -6.3 to -5.8 in y; the y checks run after the x checks, so
        // at a corner the y rotation wins.
        if (pos.y < -6.3f)
        {
            pos.y = -6.3f;
            
            offsetV3 = new Vector3(0, 0, 0);
        }

        if (pos.y > -5.8f)
        {
            pos.y = -5.8f;
            
            offsetV3 = new Vector3(0, 0, 180);
        }

        arrow.transform.localEulerAngles = offsetV3;

        transform.position = pos;
    }

    public void UpdatePositionOLD()
    {
        Vector3 pos, offsetV3;
        offsetV3 = Vector3.zero;
        float screenW = Screen.width;
        float screenH = Screen.height;

        pos = pCam.WorldToScreenPoint(myAnt.transform.position);
        // x runs from iconL to iconR across the screen: with the field defaults, pixel 0 maps to
        // 0.52 and the right edge to -0.52.
        pos.x = (pos.x * (iconR - iconL) / screenW);
        // y maps 0..screenH onto 0..0.74, and the -0.37 below centres it to -0.37..0.37.
        pos.y = pos.y * (.74f) / screenH;

        pos.x += iconL;
        pos.y += -.37f;

        if (pCam.GetComponent<TouchCamera>().zoomMaxed)
        {
            if (myAnt.antType == 9)
            {
                if (myAnt.health > (myAnt.maxHealth * .75f))
                {
                    pos.y += .1f + yOffsetForAntZoomFlight;
                }
            }
            else
            {
                pos.y += .1f + yOffsetForAntZoom;
            }
        }
        else
        {
            if (myAnt.antType == 9)
            {
                if (myAnt.health > (myAnt.maxHealth * .75f))
                {
                    pos.y += .1f + yOffsetForAntFlight;
                }
            }
            else
            {
                pos.y += .1f + yOffsetForAnt;
            }
        }

        pos.z = 3f;

        if (pos.x > CutOff_iconR)
        {
            pos.x = CutOff_iconR;
            offsetV3 = new Vector3(0, 0, 90);
        }

        if (pos.x < CutOff_iconL)
        {
            pos.x = CutOff_iconL;
            offsetV3 = new Vector3(0, 0, -90);
        }

        

        if (pos.y < -.26f)
        {
            pos.y = -.26f;
            
            offsetV3 = new Vector3(0, 0, 0);
        }

        // Above 0.28 there are two cases: over 0.37 pins y to 0.26; otherwise y becomes y - 0.15
        // (the divide and multiply by 0.08 cancel), so 0.30 maps to 0.15; both point the arrow at
        // 180 degrees.
        if (pos.y > .28f)
        {
            if (pos.y > .37)
            {
                pos.y = .26f;
            
                offsetV3 = new Vector3(0, 0, 180);
            } else
            {
                float leftOver = .08f - (.03f - pos.y);
                leftOver = (leftOver / .08f) * .08f;
                pos.y = -.2f+leftOver;
            
                offsetV3 = new Vector3(0, 0, 180);
            }
        }

        arrow.transform.localEulerAngles = offsetV3;

        transform.localPosition = pos;
    }

    public void UpdatePositionSplitOLD()
    {
        Vector3 pos, offsetV3;
        offsetV3 = Vector3.zero;
        // Each player's view is half the screen wide; both players use the same scaling, 1.2 of
        // full height in y and 0.75 of half width in x.
        float screenW = Screen.width * .5f;
        float screenH = Screen.height;

        pos = pCam.WorldToScreenPoint(myAnt.transform.position);

        if (playerNum == 1)
        {
            pos.y = (pos.y * (1.2f) / screenH);
            pos.x = (pos.x * (.75f) / screenW);
        }
        else if (playerNum == 2)
        {
            pos.y = (pos.y * (1.2f) / screenH);
            pos.x = (pos.x * (.75f) / screenW);
        }

        pos.z = 3f;
        if (playerNum == 1)
        {
            pos += new Vector3(-.25f, -.6f, 0);
            // This early assignment is replaced at the end by the clamped position.
            transform.localPosition = pos;
            // Player 1's view is turned -90 degrees, so the y limits set the ±90 arrow angles and
            // the x limits set 0 or 180; player 2 below uses the opposite angles.
            if (pos.y < -.45f)
            {
                pos.y = -.45f;

                offsetV3 = new Vector3(0, 0, 90);
            }

            if (pos.y > .4f)
            {
                pos.y = .4f;

                offsetV3 = new Vector3(0, 0, -90);
            }

            if (pos.x < -.26f)
            {
                pos.x = -.26f;

                offsetV3 = new Vector3(0, 0, 0);
            }

            if (pos.x > .28f)
            {
                if (pos.x > .37)
                {
                    pos.x = .26f;

                    offsetV3 = new Vector3(0, 0, 180);
                }
                else
                {
                    // Same remap as in UpdatePositionOLD, on x: x becomes x - 0.15, so 0.30 maps
                    // to 0.15.
                    float leftOver = .08f - (.03f - pos.x);
                    leftOver = (leftOver / .08f) * .08f;
                    pos.x = -.2f + leftOver;

                    offsetV3 = new Vector3(0, 0, 180);
                }
            }
        }

        if (playerNum == 2)
        {
            pos += new Vector3(-1.25f, -.6f, 0);
            transform.localPosition = pos;
            if (pos.y < -.45f)
            {
                pos.y = -.45f;
            
                offsetV3 = new Vector3(0, 0, -90);
            }

            if (pos.y > .4f)
            {
                pos.y = .4f;
            
                offsetV3 = new Vector3(0, 0, 90);
            }

            if (pos.x < -.26f)
            {
                pos.x = -.26f;
            
                offsetV3 = new Vector3(0, 0, 180);
            }

            if (pos.x > .28f)
            {
                if (pos.x > .37)
                {
                    pos.x = .26f;
            
                    offsetV3 = new Vector3(0, 0, 0);
                } else
                {
                    float leftOver = .08f - (.03f - pos.x);
                    leftOver = (leftOver / .08f) * .08f;
                    pos.x = -.2f + leftOver;
            
                    offsetV3 = new Vector3(0, 0, 0);
                }
            }
        }

        arrow.transform.localEulerAngles = offsetV3;

        // Applies the clamped position and turns the whole icon -90 degrees for player 1 and +90
        // for player 2.
        if (playerNum == 1)
        {
            transform.localPosition = pos;
            transform.localEulerAngles = new Vector3(0, 0, -90);
        }

        if (playerNum == 2)
        {
            transform.localPosition = pos;
            transform.localEulerAngles = new Vector3(0, 0, 90);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // The OLD screen-space mappings run every frame; UpdatePosition's viewport mapping is not
        // used here.
        if(gP.splitScreen)
        {
            UpdatePositionSplitOLD();
        } else
        {
            UpdatePositionOLD();
        }
    }

    public TouchCamera tC;

    /// <summary>
    /// True when the icon's local XY lies in screenBounds; Rect.Contains excludes the max edges.
    /// </summary>
    bool OnScreen()
    {
        if (screenBounds.Contains(new Vector2(transform.localPosition.x, transform.localPosition.y)))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public void SetUnitType()
    {

            // Hides every candidate icon of both teams so that only the one SetTeamColor activates
            // stays visible.
            for (int i = 0; i < iconsBlue.Count; i++)
            {
                iconsBlue[i].SetActive(false);
                iconsRed[i].SetActive(false);
            }

            SetTeamColor();
    }

    public void SetTeamColor()
    {
        // teamColor 0 chooses blue and 1 red; any other value leaves the previous uIcon and
        // teamColor string unchanged.
        if (myCont.teamColor == 0)
        {
            uIcon = iconsBlue[myAnt.antType];
            teamColor = "blue";
        }
        if (myCont.teamColor == 1)
        {
            uIcon = iconsRed[myAnt.antType];
            teamColor = "red";
        }

        normal = bgColor[myCont.teamColor];
        hover = bgHigh[myCont.teamColor];
        click = bgClick[myCont.teamColor];

        arrowCur = arrows[myCont.teamColor];

        icon = uIcon;
        arrowCur.SetActive(true);
        icon.SetActive(true);

        icon_sprite.spriteName = "icon_" + teamColor + "_med";


        uNorm = normal;
        uHov = hover;
        uClick = click;

        // Destroys the unchosen backgrounds and icons and empties all five lists, so SetTeamColor
        // works only once; a later call would index empty lists.
        RemoveGameObjects(bgColor,uNorm);
        RemoveGameObjects(bgHigh,uHov);
        RemoveGameObjects(bgClick,uClick);
        RemoveGameObjects(iconsBlue,uIcon);
        RemoveGameObjects(iconsRed,uIcon);
    }

    public UISprite icon_sprite;

    /// <summary>
    /// Shows the highlight sprite for 0.1 s, then goes back to normal only if glow is off and the
    /// ant still has health, so a Glow set meanwhile or a death keeps the highlight.
    /// </summary>
    public IEnumerator Clicked()
    {
        icon_sprite.spriteName = "icon_" + teamColor + "_hl";
        icon_sprite.transform.localScale = new Vector3(144, 135, 1);

        yield return new WaitForSeconds(0.1f);

        if (!glow && myAnt.health > 0)
        {
            icon_sprite.spriteName = "icon_" + teamColor + "_med";
            icon_sprite.transform.localScale = new Vector3(100, 91, 1);
        }

    }

    public float dTapPause = .35f;
    /// <summary>
    /// Clears iconTap after dTapPause; a tap landing before then counts as the second tap of a
    /// double tap in OnClick.
    /// </summary>
    private IEnumerator DoubleTap()
    {
        yield return new WaitForSeconds(dTapPause);
        iconTap = 0;
    }
    
    

    public void OnClick()
    {
        if(myAnt.currentState != AntController.State.realDead)
        {
            // Medic revive needs a dead (not realDead) unit with no medic coming, a full medic
            // timer, an ant type other than 1, 9 or 12, and an uncapped team flag; it does not
            // return, and the live-unit block below skips dead units.
            if(myCont.medSelected && !myAnt.medicComing && myAnt.currentState == AntController.State.dead)
            {
                if (myCont.medicTimer >= myCont.medicTimerTotal)
                {
                    if (myAnt.antType != 1 && myAnt.antType != 9 && myAnt.antType != 12)
                    {
                        if (!myCont.gP.MyFlagCapped(myCont.teamNumber, myCont.teamColor))
                        {
                            myCont.usedAMedic = true;
                            myCont.medicNum--;
                            // Hides this icon and the unit's first unit icon while the medic is
                            // under way.
                            myAnt.floatingIcon.MedicComing();
                            myAnt.unitIcons[0].MedicComing();
                            myAnt.selectedTimer = 0.2f;
                            myCont.nextMedic.GetComponent<MedicScript>().SetTarget(myAnt);
                            // Resetting the timer makes the next medic wait the full
                            // medicTimerTotal again.
                            myCont.medicTimer = 0;
                            myCont.SpawnMedic();
                            myCont.TurnOffHold();
                        }
                    }
                }
            }

            if (myCont.mechSelected && !myAnt.medicComing && myAnt.currentState == AntController.State.dead)
            {
                if (myCont.mechTimer >= myCont.mechTimerTotal)
                {
                    // Mechanics serve only ant types 1, 9 and 12, the same types the medic branch
                    // leaves out.
                    if (myAnt.antType == 1 || myAnt.antType == 9 || myAnt.antType == 12)
                    {
                        if (!myCont.gP.MyFlagCapped(myCont.teamNumber, myCont.teamColor))
                        {
                            myCont.usedAMedic = true;
                            myCont.mechNum--;
                            myAnt.floatingIcon.MedicComing();
                            myAnt.unitIcons[0].MedicComing();
                            myAnt.selectedTimer = 0.2f;
                            myCont.nextMech.GetComponent<MechScript>().SetTarget(myAnt);
                            // It returns so the tap is not also handled as a selection.
                            myCont.mechTimer = 0;
                            myCont.SpawnMech();
                            myCont.TurnOffHold();
                            return;
                        }
                    }
                }
            }


            // For live units the flags are checked in order teamMove, mine, kama, dummy; each
            // ability flag is cleared after one use, and a plain tap selects the unit.
            if (myAnt.currentState != AntController.State.dead && myAnt.currentState != AntController.State.realDead)
            {
                if (myCont.teamMove)
                {
                    //do nothing
                }
                else if (myCont.mineSelected)
                {
                    myAnt.Mine();
                    myCont.mineSelected = false;
                    myCont.TurnOffHold();
                    StartCoroutine(Clicked());
                }
                else if (myCont.kamaSelected)
                {
                    myAnt.Kama();
                    myCont.kamaSelected = false;
                    myCont.TurnOffHold();
                    StartCoroutine(Clicked());
                }
                else if (myCont.dummySelected)
                {
                    myAnt.Dummy();
                    myCont.dummySelected = false;
                    myCont.TurnOffHold();
                    StartCoroutine(Clicked());
                }
                else
                {
                    myCont.SelectedNewAnt(myAnt);
                    StartCoroutine(Clicked());
                }


                // The first tap sets iconTap to 1 and starts DoubleTap; a second tap within
                // dTapPause (0.35 s by default) calls ClickedButton and centres the camera on the
                // unit, and both taps still run the branch above.
                if (iconTap == 0)
                {
                    iconTap += 1;
                   
                    StartCoroutine(DoubleTap());
                }
                else if (iconTap == 1)
                {
                    myCont.ClickedButton();
                    myCont.myCamera.CenterUnit(myAnt.transform.position);
                    iconTap = 0;
                }
            }
        } 

    }
}
