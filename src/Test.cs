using UnityEngine;

/// <summary>
/// Plays the intro movie fullscreen on a black background, with controls hidden.
/// </summary>
public class Test : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		iPhoneUtils.PlayMovie ("Intro.mp4", Color.black, iPhoneMovieControlMode.Hidden);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
