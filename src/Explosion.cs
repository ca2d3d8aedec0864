/*
 * Scales this object's audio volume by the global sound setting at start, and passes the player
 * controller to the animation trigger when one is set.
 */
using UnityEngine;

public class Explosion : MonoBehaviour {

    public PlayerController pC;
    public AnimationTrigger aT;

    void Start() {
        float actual = GetComponent<AudioSource>().volume;
        actual = actual * GamePlay.soundVolume;
        GetComponent<AudioSource>().volume = actual;

        if (aT != null)
        {
            aT.pc = pC;
        }
    }


}
