/*
 * Positions a health bar on the GUI layer over a Beetle and shrinks its width as the beetle loses
 * health. Start takes the icon offsets from the beetle, records the bar's authored X scale as the
 * full-health width, and takes the projection camera from the PlayerController. FixedUpdate then
 * reprojects the beetle each physics step, using the split-screen or single-screen mapping as
 * GamePlay says. UpdateHealth is only run when called from outside, so the bar changes only when
 * its owner reports a health change.
 */
using System;
using UnityEngine;

public class FloatingHealthBarBeetle: MonoBehaviour
{
    public float healthBarScale = 1;

    public Camera pCam;
    public PlayerController myCont;
    public Beetle myAnt;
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

    // Use this for initialization
    void Start()
    {
        
        tC = Camera.main.camera.GetComponent<TouchCamera>();
        iconOffSetMin = myAnt.iconOffSetMin;
        iconOffSetMax = myAnt.iconOffSetMax;
        iconOffSetFar = myAnt.iconOffSetFar;
        // The authored X scale becomes the full-health width, so UpdateHealth calls before Start
        // use the default of 1.
        healthBarScale = healthBar.transform.localScale.x;

        SetGUI();

        pCam = myCont.myCamera.gameObject.camera;
    }

    void SetGUI()
    {
            iconR = iPadR;
            iconL = iPadL;
    }

    public void UpdateHealth()
    {
        if(myAnt.health<=0)
        {
            healthBar.localScale = new Vector3(0,healthBar.localScale.y,healthBar.localScale.z);
        } else
        {
            // Health ratio times the full width: health 30 of maxHealth 60 with healthBarScale 2
            // gives an X scale of 1; the branch above pins the width to 0 once health is at or
            // below zero.
            healthBar.localScale = new Vector3((myAnt.health/myAnt.maxHealth)*healthBarScale,healthBar.localScale.y,healthBar.localScale.z);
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
        // -0.37..0.37 in y, then raised 0.10: a beetle at screen centre lands at (0, 0.10).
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
        // Each player's view is half the screen wide, so x is normalised by half the width while y
        // uses the full height.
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
        // Player 1's bar sits 0.25 left and is turned -90 degrees; player 2's sits 1.25 left and
        // is turned +90, matching each player's rotated view.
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
