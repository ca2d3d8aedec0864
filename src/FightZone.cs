/*
 * Stages a fight between ants a1 and a2: on start it registers with the fight controller and sends
 * both ants to their fight points. AtStart records arrivals and, once both are in, hides the two
 * ants and hands them to the controller. Until the fight starts, Update keeps the dust cloud
 * playing and counts down fightTimer, while OnGUI draws a Fight button over the zone. Pressing the
 * button starts an on-screen fight; if the timer runs out first, the fight is settled off-screen
 * and the zone destroys itself.
 */
using UnityEngine;

public class FightZone : MonoBehaviour {

    public GameObject fightPoint1;
    public GameObject fightPoint2;
    public bool a1Start = false;
    public bool a2Start = false;
    public FightController fc;
    public Camera cam;
    public Camera mCam;
    public AntController a1;
    public AntController a2;
    public float fightTimer = 10f;
    public bool fightStarted = false;
    public ParticleSystem fightCloud;

	// Use this for initialization
	void Start () {
        fc.fz = this;
        a1.MoveToFight(fightPoint1.transform.position, this);
        a2.MoveToFight(fightPoint2.transform.position, this);
	}

    /// <summary>
    /// Any ant other than a1 counts as a2's arrival.
    /// </summary>
    public void AtStart (AntController a) {
        if (a == a1) {
            a1Start = true;
        }
        else {
            a2Start = true;
        }

        if (a1Start && a2Start) {
			print ("Arrived At Fight Pos ------");
            fightCloud.Play();
            a1.gameObject.SetActive(false);
            fc.pcStartAnt = a1;
            a2.gameObject.SetActive(false);
            fc.aiStartAnt = a2;
            
        }
    }
	
	// Update is called once per frame
	void Update () {
        if (GamePlay.paused) {
            return;
        }
        if (!fightStarted) {
            if (!fightCloud.isPlaying) {
				print ("PlayFight");
                fightCloud.Play();
            }
            fightTimer -= Time.deltaTime;
            if (fightTimer <= 0f) {
                // If the player's selected ant is one of the fighters, the lock is dropped and
                // control switches to another ant before the ants are settled.
                if (mCam.GetComponent<PlayerController>().myAnt == a1 || mCam.GetComponent<PlayerController>().myAnt == a2) {
                    mCam.GetComponent<PlayerController>().TurnOffLock();
                    mCam.GetComponent<PlayerController>().SwitchAnt();
                }
                fightStarted = true;
                fightCloud.Stop();
                fc.StartFight(false, mCam);
                // Settled at once: the zone goes, as after a fight fought on screen.
                Destroy(gameObject);
            }
        }
	}

    private void OnGUI () {
        Vector3 vC = mCam.WorldToScreenPoint(transform.position);
        if (!fightStarted) {
            if (fightTimer > 0f) {
                // GUI rects measure y from the top, screen points from the bottom, hence the flip;
                // the button is 10% of screen width square.
                if (GUI.Button(new Rect(vC.x, Screen.height - vC.y, Screen.width*0.1f, Screen.width*0.1f), "Fight")) {
                    fightStarted = true;
                    fightCloud.Stop();
                    fc.StartFight(true, mCam);
                }
            }
        }
    }
}
