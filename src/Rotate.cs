/*
 * Spins the object every frame about its own up, right and forward axes where flagged, at speed
 * degrees per second; enabled axes apply one after another.
 */
using UnityEngine;

public class Rotate : MonoBehaviour {

    public bool up;
    public bool right;
    public bool forward;

    public float speed;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (up)
        {
            transform.Rotate(speed * Vector3.up * Time.deltaTime);
        }

        if (right)
        {
            transform.Rotate(speed * Vector3.right * Time.deltaTime);
        }

        if (forward)
        {
            transform.Rotate(speed * Vector3.forward * Time.deltaTime);
        }
	}
}
