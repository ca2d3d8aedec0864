using UnityEngine;

public class MagGlass : MonoBehaviour {
	
	public bool magGlassOn = false;
	public bool blue = true;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Logs the "x" input axis every frame while on. That axis must be defined in the Input
		// settings, or GetAxis throws.
		if(magGlassOn)
			print("x axis  " + Input.GetAxis("x"));
	}
}
