using UnityEngine;

/// <summary>
/// Empty GUI behaviour kept as a scene component.
/// </summary>
public class GameGUIScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnGUI () {
	}
}
