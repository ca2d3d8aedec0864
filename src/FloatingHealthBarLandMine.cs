/*
 * Positions a health bar on the GUI layer over a LandMine and scales its width by health values
 * the caller supplies. Awake records the bar's authored X scale as the full-health width, Start
 * takes the icon offsets from the mine and the projection camera from the PlayerController, and
 * FixedUpdate reprojects the mine each physics step, in split-screen or single-screen form as
 * GamePlay says. Nothing in this class polls health; the bar changes only when UpdateHealth is
 * called.
 */
using System;
using UnityEngine;

public class FloatingHealthBarLandMine: MonoBehaviour
{
    public float healthBarScale = 1;

    public Camera pCam;
    public PlayerController myCont;
    public LandMine myAnt;
    public Transform healthBar;

    public Rect screenBounds;

    public float iconOffSetMin;
    public float iconOffSetMax;
    public float iconOffSetFar;

    public float iconR = -0.032f;
    public float iconL = 0.028f;

    public float iPadR  = -0.032f;
    public float iPadL = 0.028f;
    public float iP4R = -0.032f;
    public float iP4L = -0.032f;
    public float iP5R = -0.032f;
    public float iP5L = -0.032f;

    public int playerNum = 1;

    void Awake()
    {
        // Taking the full width in Awake, which runs before Start, means the authored scale is
        // already stored when other components first call UpdateHealth.
        healthBarScale = healthBar.transform.localScale.x;
    }
    // Use this for initialization
    void Start()
    {
        
        tC = Camera.main.camera.GetComponent<TouchCamera>();
        iconOffSetMin = myAnt.iconOffSetMin;
        iconOffSetMax = myAnt.iconOffSetMax;
        iconOffSetFar = myAnt.iconOffSetFar;

        SetGUI();

        pCam = myCont.myCamera.gameObject.camera;
    }

    void SetGUI()
    {
            iconR = iPadR;
            iconL = iPadL;
    }

    public void UpdateHealth(float health, float maxhealth)
    {
        // The zero test reads the mine's own health, while the width uses the arguments: passing 5
        // of 20 with healthBarScale 1 gives 0.25 as long as myAnt.health is above zero.
        if(myAnt.health <= 0)
        {
            healthBar.localScale = new Vector3(0,healthBar.localScale.y,healthBar.localScale.z);
        } else
        {
            healthBar.localScale = new Vector3((health/maxhealth)*healthBarScale,healthBar.localScale.y,healthBar.localScale.z);
        }
    }

    void FixedUpdate()
    {
        if(gP.splitScreen)
        {
            UpdatePositionSplit();
        } else
        {
            UpdatePosition();
        }
    }

    public void UpdatePosition()
    {
        Vector3 pos;

        float screenW = Screen.width;
        float screenH = Screen.height;

        // Pixels are normalised by screen size and mapped to about -0.52..0.52 in x and
        // -0.37..0.37 in y, then raised 0.10, so a mine at screen centre lands at (0, 0.10).
        pos = pCam.WorldToScreenPoint(myAnt.transform.position);
        pos.x = pos.x*(1.04f)/screenW;
        pos.y = pos.y*(.74f)/screenH;
        
        pos.x += -0.52f;
        pos.y += -.37f;
         pos.y += .10f;

        pos.z = 3f;
        transform.localPosition = pos;
    }

    public TouchCamera tC;

    public GamePlay gP;
    public void UpdatePositionSplit()
    {
        Vector3 pos, offsetV3;
        offsetV3 = Vector3.zero;
        // Each player's view is half the screen wide, so x is normalised by half the width; y uses
        // the full height scaled by 1.2.
        float screenW = Screen.width * .5f;
        float screenH = Screen.height;

        pos = pCam.WorldToScreenPoint(myAnt.transform.position);

        if (playerNum == 1)
        {
            pos.y = (pos.y * (1.2f) / screenH);
            pos.x = pos.x * (.75f) / screenW;
        }
        else if (playerNum == 2)
        {
            pos.y = (pos.y * (1.2f) / screenH);
            pos.x = pos.x * (.75f) / screenW;
            
        }


        pos.z = 3f;
        // Player 1's bar is shifted 0.25 left and turned -90 degrees, player 2's shifted 1.25 left
        // and turned +90, to match the two rotated player views.
        if (playerNum == 1)
        {
            pos += new Vector3(-.25f, -.6f, 0);
            transform.localPosition = pos;
            transform.localEulerAngles = new Vector3(0, 0, -90);
        }

        if (playerNum == 2)
        {
            pos += new Vector3(-1.25f, -.6f, 0);
            transform.localPosition = pos;
            transform.localEulerAngles = new Vector3(0, 0, 90);
        }
    }

    /// <summary>
    /// True when the bar's local XY lies in screenBounds; Rect.Contains excludes the max edges.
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
}
