/*
 * Holds a capture point for two teams. Every 1.5 seconds RunCheck counts living "Ant" objects
 * within range, split into those of startTeam's colour and all others. An uncontested majority of
 * others starts a ChangeFlag hold with their colour, and a start-team majority starts a recapture
 * when the flag is not theirs. After capTime, ChangeFlag swaps the flag heights, plays the capture
 * sound and reports FlagCapped or FlagCappedBack to GamePlay. A contested zone stops a pending
 * hold.
 */
using UnityEngine;
using System.Collections;

public class FlagCap : MonoBehaviour {

    public GameObject blueFlag;
    public GameObject redFlag;

    /// <summary>
    /// Team names are compared as strings; Start positions the flags only for "Blue" or "Red".
    /// </summary>
    public string startTeam = "Blue";
    public string curTeam = "Blue";

    /// <summary>
    /// True while a ChangeFlag hold is waiting; it keeps RunCheck from starting a second hold.
    /// </summary>
    public bool changeGoing;
    public bool runCheck;

    public float speed = 1f;
    public float timer = 10f;
    /// <summary>
    /// Hold length before a capture: 10 seconds at first, then timer after each capture.
    /// </summary>
    private float capTime = 10f;

    public Transform upPos;
    public Transform downPos;

    public int soundOn = 1;
    public AudioClip capSound;

    public Transform capPoint;

    public float range = 8f;
    public GamePlay gP;
    public int team;

	// Use this for initialization
	void Start () {
        gP = GameObject.Find("Game_Play").GetComponent<GamePlay>();

        if (curTeam == "Blue") {
            blueFlag.transform.position = upPos.position;
            redFlag.transform.position = downPos.position;
        }
        else if (curTeam == "Red") {
            blueFlag.transform.position = downPos.position;
            redFlag.transform.position = upPos.position;
        }

        StartCoroutine(zoneCheck());
	}
	
	void Update () {
        if (GamePlay.paused) {
            return;
        }
        if (gP.gameEnded) {
            audio.Stop();
        }
	}

    private IEnumerator zoneCheck() {
        yield return new WaitForSeconds(1.5f);
        RunCheck();
    }

    /// <summary>
    /// Picks the flag directions from startTeam alone and leaves curTeam unchanged.
    /// </summary>
    public void ChangeFlagNow() {
        if (startTeam == "Blue") {
            blueFlag.GetComponent<FlagMovement>().MoveDown();
            redFlag.GetComponent<FlagMovement>().MoveUp();
        }
        else {
            blueFlag.GetComponent<FlagMovement>().MoveUp();
            redFlag.GetComponent<FlagMovement>().MoveDown();
        }
    }

    private IEnumerator ChangeFlag (string f) {

        changeGoing = true;
        yield return new WaitForSeconds(capTime);
        
        // Rechecked after the wait because ownership may have changed in the meantime.
        if (curTeam != f) {
            // Both branches wait for the blue flag to finish moving; otherwise nothing changes,
            // and a later RunCheck can start a new hold.
            if (f == "Blue" && curTeam != "Blue" && blueFlag.GetComponent<FlagMovement>().lerp == false) {
                blueFlag.GetComponent<FlagMovement>().MoveUp();
                redFlag.GetComponent<FlagMovement>().MoveDown();
                curTeam = "Blue";
                PlaySound(capSound, 1);
                capTime = timer;
                // Capturing with the start team's colour reports a recapture; any other colour
                // reports a capture.
                if (f  == startTeam) {
                    gP.FlagCappedBack(team);
                }
                if (f != startTeam) {
                    gP.FlagCapped(team);
                }
            }
            else if (f == "Red" && curTeam != "Red" && blueFlag.GetComponent<FlagMovement>().lerp == false) {
                blueFlag.GetComponent<FlagMovement>().MoveDown();
                redFlag.GetComponent<FlagMovement>().MoveUp();
                curTeam = "Red";
                PlaySound(capSound, 1);
                capTime = timer;
                if (f == startTeam) {
                    gP.FlagCappedBack(team);
                }
                if (f != startTeam) {
                    gP.FlagCapped(team);
                }
            }
        }
        changeGoing = false;
    }

    /// <summary>
    /// blueAnts counts ants of startTeam's colour whatever that colour is; captureTeam takes the
    /// colour of the last other living ant found, e.g. two red ants, none of the start team and
    /// curTeam "Blue" start ChangeFlag("Red").
    /// </summary>
    private void RunCheck () {
        AntController a;
        int blueAnts = 0;
        int redAnts = 0;
        string captureTeam = string.Empty;
        Collider[] hitColliders = Physics.OverlapSphere(transform.position, range);
        foreach (Collider c in hitColliders) {
            if (c.transform.gameObject.tag == "Ant") {
                a = c.gameObject.GetComponent<AntController>();
                if (a != null) {
                    if (a.health > 0f) {
                        if (a.antColor == startTeam) {
                            blueAnts++;
                        } else {
                            redAnts++;
                            captureTeam = a.antColor;
                        }
                    }
                }
            }
        }

        // A contested zone cancels a pending hold (started by name, so the stop by name ends it).
        if (blueAnts > 0 && redAnts > 0) {
            StopCoroutine("ChangeFlag");
            // Cleared by hand because the stopped coroutine never reaches its own reset, so a new
            // hold can start on the next check.
            changeGoing = false;
        }
        else if (redAnts > blueAnts && curTeam != captureTeam) {
            if (!changeGoing) {
                StartCoroutine("ChangeFlag", captureTeam);
            }
        }
        else if (blueAnts > redAnts && curTeam != startTeam && !changeGoing) {
            StartCoroutine("ChangeFlag", startTeam);
        }
        // Reschedules the check, keeping the 1.5-second loop going.
        StartCoroutine(zoneCheck());
    }

    private void PlaySound(AudioClip clip, float volume) {
        // Volume is scaled by the global sound volume; the clip plays only while soundOn is 1.
        audio.volume = volume * GamePlay.soundVolume;
        if (soundOn == 1) {
            if (clip != null) {
                if (clip != null) {
                    audio.PlayOneShot(clip);
                }
            }
        }
    }
}
