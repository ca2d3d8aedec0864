using UnityEngine;

/// <summary>
/// Level button behaviour; Start and Update are empty.
/// </summary>
public class LevelButtonScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
