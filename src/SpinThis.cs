/*
 * Turns the object around its local z axis at speed degrees per second; Time.deltaTime keeps it
 * frame-rate independent, and a negative speed spins the other way.
 */
using UnityEngine;

public class SpinThis : MonoBehaviour {
public float speed;
	
	void Update () {
	Vector3 rot = this.gameObject.transform.localEulerAngles;
	rot.z+= Time.deltaTime*speed;
	this.gameObject.transform.localEulerAngles = rot;
	}
}
