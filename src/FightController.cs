/*
 * Runs a one-on-one fight between two map ants. StartFight spawns fight copies of the zone's two
 * start ants, picking the prefab by colour and antType, and links each copy to this controller and
 * to its opponent. When the player fights, it switches to this object's camera, and each Update
 * then scales the health and cheap bars from the copies and turns touches or clicks on tagged
 * buttons into Attack calls. Otherwise the fight is settled at once by comparing the start ants'
 * health. EndFight restores the cameras and start ants, tells the loser LostFight and destroys the
 * zone.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FightController : MonoBehaviour {

    /// <summary>
    /// Zone that supplies the two start ants; FightZone.Start assigns it and EndFight destroys its
    /// object.
    /// </summary>
    public FightZone fz;
    /// <summary>
    /// The prefab lists and the character lists below are all indexed by antType, so each needs an
    /// entry for every antType that can reach a fight.
    /// </summary>
    public List<GameObject> blueAnts = new List<GameObject>();
    public List<GameObject> redAnts = new List<GameObject>();
    public List<GameObject> leftBlueCharacters = new List<GameObject>();
    public List<GameObject> rightBlueCharacters = new List<GameObject>();
    public List<GameObject> leftRedCharacters = new List<GameObject>();
    public List<GameObject> rightRedCharacters = new List<GameObject>();
    public List<GameObject> leftNameCharacters = new List<GameObject>();
    public List<GameObject> rightNameCharacters = new List<GameObject>();

    public bool pcControlled = true;
    /// <summary>
    /// When set, StartFight spawns nothing, so pcAnt and aiAnt must already be assigned because
    /// later steps use them.
    /// </summary>
    public bool fightModeTest = false;

    public FightAntController pcAnt;
    public FightAntController aiAnt;

    public int pcTeam;
    public int aiTeam;

    /// <summary>
    /// Held-low flag: Update sets it from the space key, and GetButtons overwrites it while a touch
    /// or mouse press is active.
    /// </summary>
    public bool low = false;

    public Rect r;

    public GameObject point1BarEnd1;
    public GameObject point1BarEnd2;
    public GameObject point1Bar;
    public GameObject cheap1BarEnd1;
    public GameObject cheap1BarEnd2;
    public GameObject cheap1Bar;
    public Transform antPoint1;
    public Transform antPoint2;
    /// <summary>
    /// Full x scales of the bars, captured in StartFight; Update multiplies them by current/max,
    /// e.g. point1BarS 1.2 with health 25 of 100 gives 0.3.
    /// </summary>
    public float point1BarS;
    public float cheap1BarS;

    public GameObject point2BarEnd1;
    public GameObject point2BarEnd2;
    public GameObject point2Bar;
    public GameObject cheap2BarEnd1;
    public GameObject cheap2BarEnd2;
    public GameObject cheap2Bar;
    public float point2BarS;
    public float cheap2BarS;

    /// <summary>
    /// The map ants standing for each side; FightZone.AtStart fills them once both ants arrive.
    /// </summary>
    public AntController pcStartAnt;
    public AntController aiStartAnt;

    /// <summary>
    /// Set at the end of StartFight; until then Update skips all bar and input work.
    /// </summary>
    public bool startedFight;
    public bool playerCon;

    public GameObject bLow, bA, bB, bC, bX, bY, bZ, bP, bK, fightText, finishText;

    /// <summary>
    /// Camera handed to StartFight, re-enabled by EndFight when the player fought.
    /// </summary>
    private Camera pcam;

	// Use this for initialization
	void Start () {
	
	}
	
	public void StartFight (bool pCon, Camera c) {
        pcam = c;
        pcControlled = pCon;
        // Falls back to the zone's two ants when the zone has not yet filled these in, for example
        // when the timer ran out before both arrived (those of an earlier fight may still be here).
        if (!fz.a1Start || !fz.a2Start) {
            pcStartAnt = fz.a1;
            aiStartAnt = fz.a2;
        }

        // Any antColor other than "Blue" takes the red prefab and the red character list.
        if (!fightModeTest) {
        	//Player Ant in Fight Mode
        	GameObject pAnt;
            if (pcStartAnt.antColor == "Blue") {
                pAnt = Instantiate(blueAnts[pcStartAnt.antType], antPoint1.position, antPoint1.rotation) as GameObject;
                leftBlueCharacters[pcStartAnt.antType].SetActive(true);
                leftNameCharacters[pcStartAnt.antType].SetActive(true);
                pcAnt = pAnt.GetComponent<FightAntController>();
            } else {
                pAnt = Instantiate(redAnts[pcStartAnt.antType], antPoint1.position, antPoint1.rotation) as GameObject;
                leftRedCharacters[pcStartAnt.antType].SetActive(true);
                leftNameCharacters[pcStartAnt.antType].SetActive(true);
                pcAnt = pAnt.GetComponent<FightAntController>();
            }

            //AI Ant in Fight Mode
            GameObject aAnt;
            if (aiStartAnt.antColor == "Blue") {
                aAnt = Instantiate(blueAnts[aiStartAnt.antType], antPoint2.position, antPoint2.rotation) as GameObject;
                rightBlueCharacters[aiStartAnt.antType].SetActive(true);
                rightNameCharacters[aiStartAnt.antType].SetActive(true);
                aiAnt = aAnt.GetComponent<FightAntController>();
            } else {
                aAnt = Instantiate(redAnts[aiStartAnt.antType], antPoint2.position, antPoint2.rotation) as GameObject;
                rightRedCharacters[aiStartAnt.antType].SetActive(true);
                rightNameCharacters[aiStartAnt.antType].SetActive(true);
                aiAnt = aAnt.GetComponent<FightAntController>();
            }
            //Set Team And Hide Start Ants
			print ("hide Ants");

            // The copies take their teams from the start ants, and the start ants are hidden so
            // only the copies show during the fight.
            pcTeam = pcStartAnt.team;
            aiTeam = aiStartAnt.team;
            pcAnt.team = pcStartAnt.team;
            aiAnt.team = aiStartAnt.team;

            pcStartAnt.gameObject.SetActive(false);
            aiStartAnt.gameObject.SetActive(false);
        }

        if (pcControlled) {

            // The full scales are read before any shrinking; read later, the bars would scale from
            // already-shortened values.
            point1BarS = point1Bar.transform.localScale.x;
            cheap1BarS = cheap1Bar.transform.localScale.x;
            point2BarS = point2Bar.transform.localScale.x;
            cheap2BarS = cheap2Bar.transform.localScale.x;

            // Cheap end caps start hidden; Update shows them as cheap rises above zero and reaches
            // its max.
            cheap1BarEnd1.SetActive(false);
            cheap1BarEnd2.SetActive(false);
            cheap2BarEnd1.SetActive(false);
            cheap2BarEnd2.SetActive(false);

            fightText.SetActive(true);
            StartCoroutine(FightTextGone());
            print ("prePause");
            GameObject.Find("Game_Play").GetComponent<GamePlay>().FightPause();
            // Swaps rendering from the passed camera to this object's camera; EndFight swaps back.
            c.enabled = false;
            camera.enabled = true;
            pcAnt.pcCont = true;
        }
        else {
            // Off-screen result: the copies are hidden and the start ants return to the map idle
            // and out of fight mode.
            pcAnt.pcCont = false;
            aiAnt.pcCont = false;

            pcAnt.gameObject.SetActive(false);
            pcStartAnt.gameObject.SetActive(true);
            aiAnt.gameObject.SetActive(false);
            aiStartAnt.gameObject.SetActive(true);

            pcStartAnt.fightMode = false;
            aiStartAnt.fightMode = false;
            // Out of the zone, or Arrived below would take them back into it.
            pcStartAnt.fightCon = null;
            aiStartAnt.fightCon = null;

            pcStartAnt.currentState = AntController.State.idle;
            aiStartAnt.currentState = AntController.State.idle;

            // Higher health wins; a tie goes to the ai ant, e.g. 40 against 40 shoots pcStartAnt
            // and calls aiStartAnt.aiCon.Arrived.
            if (pcStartAnt.health > aiStartAnt.health) {
                aiStartAnt.GunShot(0f, 2, null, 1);
                pcStartAnt.Arrived();
            }
            else {
                pcStartAnt.GunShot(0f, 2, null, 1);
                aiStartAnt.aiCon.Arrived();
            }
        }

        // Both branches cross-link the copies so each knows the controller and the opponent it
        // hits.
        pcAnt.fc = this;
        aiAnt.fc = this;
        pcAnt.eAnt = aiAnt;
        aiAnt.eAnt = pcAnt;

        // Square whose side is 20% of screen width, placed at 80% of screen height; on 1000x600 it
        // is (0, 480, 200, 200).
        r = new Rect(Screen.width * 0f, Screen.height * 0.8f, Screen.width * 0.2f, Screen.width * 0.2f );

        startedFight = true;
    }

    private IEnumerator FightTextGone() {
        yield return new WaitForSeconds(2f);
        fightText.SetActive(false);
    }

    /// <summary>
    /// Public coroutine: callers must run it with StartCoroutine for the two-second hide to happen.
    /// </summary>
    public IEnumerator FinishText() {
        finishText.SetActive(true);
        yield return new WaitForSeconds(2f);
        finishText.SetActive(false);
    }

    /// <summary>
    /// Hides the six normal attack buttons and shows only the final punch and kick buttons.
    /// </summary>
    public void ShowFinalButtons() {
        bA.SetActive(false);
        bB.SetActive(false);
        bC.SetActive(false);
        bX.SetActive(false);
        bY.SetActive(false);
        bZ.SetActive(false);
        bP.SetActive(true);
        bK.SetActive(true);
    }

    public void EndFight (FightAntController winner) {
		print ("EndFight ++++++++++++++++++++++++++++++");
        GameObject.Find("Game_Play").GetComponent<GamePlay>().EndFightPause();

        // Cameras are restored only when StartFight swapped them, which happens only in the
        // player-controlled case.
        if (pcControlled) {
            point1Bar.SetActive(false);
            cheap1Bar.SetActive(false);
            point2Bar.SetActive(false);
            cheap2Bar.SetActive(false);
            camera.enabled = false;
            pcam.enabled = true;
            
        }

        // The winner is compared by reference; any value other than pcAnt, including null, counts
        // as an ai win.
        if (winner == pcAnt) {
            pcAnt.gameObject.SetActive(false);
            pcStartAnt.gameObject.SetActive(true);
            pcStartAnt.currentState = AntController.State.idle;
            aiStartAnt.LostFight();
        }
        else {
            aiStartAnt.gameObject.SetActive(true);
            // The ai start ant is moved to its copy's position before the copy is hidden, so it
            // reappears where the fight ended; a winning pc start ant keeps its old map position.
            aiStartAnt.gameObject.transform.position = aiAnt.transform.position;
            aiAnt.gameObject.SetActive(false);
            aiStartAnt.currentState = AntController.State.idle;
            aiStartAnt.aiCon.Arrived();
            pcStartAnt.LostFight();
        }
        pcStartAnt.fightMode = false;
        aiStartAnt.fightMode = false;

        if (fz != null) {
            Destroy(fz.gameObject);
        }
        
    }

    private void Update () {
        if (GamePlay.paused) {
            return;
        }
        if (startedFight) {
            // End caps are only ever hidden here: the full cap once health falls below max, the
            // empty cap once it reaches zero or less.
            if (pcAnt.health < pcAnt.healthMax) {
                point1BarEnd1.SetActive(false);
            }
            if (pcAnt.health <= 0f) {
                point1BarEnd2.SetActive(false);
            }
            point1Bar.transform.localScale = new Vector3(point1BarS * (pcAnt.health / pcAnt.healthMax), point1Bar.transform.localScale.y, point1Bar.transform.localScale.z);
            if (pcAnt.cheap >= pcAnt.cheapMax) {
                cheap1BarEnd1.SetActive(true);
            }
            if (pcAnt.cheap > 0f) {
                cheap1BarEnd2.SetActive(true);
            }
            cheap1Bar.transform.localScale = new Vector3(cheap1BarS * (pcAnt.cheap / pcAnt.cheapMax), cheap1Bar.transform.localScale.y, cheap1Bar.transform.localScale.z);

            if (aiAnt.health < aiAnt.healthMax) {
                point2BarEnd1.SetActive(false);
            }
            if (aiAnt.health <= 0f) {
                point2BarEnd2.SetActive(false);
            }
            point2Bar.transform.localScale = new Vector3(point2BarS * (aiAnt.health / aiAnt.healthMax), point2Bar.transform.localScale.y, point2Bar.transform.localScale.z);
            if (aiAnt.cheap >= aiAnt.cheapMax) {
                cheap2BarEnd1.SetActive(true);
            }
            if (aiAnt.cheap > 0f) {
                cheap2BarEnd2.SetActive(true);
            }
            cheap2Bar.transform.localScale = new Vector3(cheap2BarS * (aiAnt.cheap / aiAnt.cheapMax), cheap2Bar.transform.localScale.y, cheap2Bar.transform.localScale.z);

            // Keyboard low-stance input; GetButtons runs after it and wins whenever the screen is
            // touched or the mouse is held.
            if (Input.GetKey("space")) {
                low = true;
            } else {
                low = false;
            }

            GetButtons();
        }
    }

    void FinishButton() {
        bP.SetActive(true);
        bK.SetActive(true);
    }

    /// <summary>
    /// Two passes over the same inputs: the first settles low from the low button, the second fires
    /// attacks, so a held low button affects attacks in the same frame.
    /// </summary>
    void GetButtons () {

        Ray ray;

        RaycastHit hit;
        bool hitLow = false;

        //iPhone Punch / Kick Version
        if (Input.touchCount > 0 || Input.GetMouseButton(0)) {
            // First pass: low is set if any touch (or, with none, the mouse) lies on the low button,
            // so a second finger can press attacks while it is held.
            for (int v = 0; v < Mathf.Max(Input.touchCount, 1); v++) {
                print (v);
                // With no touches the loop still runs once (Mathf.Max with 1) and uses the mouse
                // position.
                ray = camera.ScreenPointToRay(Input.touchCount > 0 ? (Vector3)Input.GetTouch(v).position : Input.mousePosition);
                if (Physics.Raycast(ray, out hit, 300f)) {
                    if (hit.transform.gameObject.tag == "ButtonLow") {
                        hitLow = true;
                    }
                }
            }

            if (hitLow) {
                low = true;
            } else {
                low = false;
            }

            for (int v = 0; v < Mathf.Max(Input.touchCount, 1); v++) {
                print (v);
                ray = camera.ScreenPointToRay(Input.touchCount > 0 ? (Vector3)Input.GetTouch(v).position : Input.mousePosition);
                // Attacks fire every frame while a button is held; each touch hits one object, so
                // it triggers at most one Attack per frame.
                if (Physics.Raycast(ray, out hit, 300f)) {
                    if (hit.transform.gameObject.tag == "ButtonA") {
                        pcAnt.Attack("punch");
                    }
                    if (hit.transform.gameObject.tag == "ButtonB") {
                        pcAnt.Attack("kick");
                    }
                    if (hit.transform.gameObject.tag == "ButtonC") {
                        pcAnt.Attack("block");
                    }
                    if (hit.transform.gameObject.tag == "ButtonX") {
                        pcAnt.Attack("punchLow");
                    }
                    if (hit.transform.gameObject.tag == "ButtonY") {
                        pcAnt.Attack("kickLow");
                    }
                    if (hit.transform.gameObject.tag == "ButtonZ") {
                        pcAnt.Attack("blockLow");
                    }
                    if (hit.transform.gameObject.tag == "ButtonP") {
                        pcAnt.Attack("finalPunch");
                    }
                    if (hit.transform.gameObject.tag == "ButtonK") {
                        pcAnt.Attack("finalKick");
                    }
                }
            }
        }
                    
    }

    /// <summary>
    /// Maps external command strings to Attack names; unknown strings fall through the switch and
    /// do nothing.
    /// </summary>
    public void GotAButton (string s) {
        print ("Get Command " + s);
        switch (s) {
            case "hPunch": 
                print ("highPunch");
                pcAnt.Attack("punch");
                break;
            case "lPunch": 
                pcAnt.Attack("punchLow");
                break;
            case "hKick":
                pcAnt.Attack("kick");
                break;
            case "lKick":
                pcAnt.Attack("kickLow");
                break;
            case "hBlock":
                pcAnt.Attack("block");
                break;
            case "lBlock":
                pcAnt.Attack("blockLow");
                break;
        }

    }
}
