/*
 * Plays a random entry of clips on the required AudioSource every timeDelay seconds, checking
 * enabled before each wait.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

[RequireComponent (typeof (AudioSource))]
public class TimedAudio : MonoBehaviour {
	AudioSource source;
    public List<AudioClip> clips = new List<AudioClip>();
    public float timeDelay = 1;
	
//-------Main-Methods----------------------------------------------------------	
	void Start () 
	{
		source = audio;

        StartCoroutine(PlayDelay(timeDelay));
	}
	
	IEnumerator PlayDelay(float delay){
		while(enabled){
        yield return new WaitForSeconds(delay);
		
		// Integer Random.Range excludes its upper bound, so index runs 0 to Count-1.
		int index = Random.Range(0, clips.Count);
		
        source.clip =clips[index];
        source.Play();
		}
		
    }
}
