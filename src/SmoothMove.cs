/*
 * Moves this object from one transform toward another by easing its position each frame. MoveToo
 * or MoveBack picks the target and journey length and starts the motion; Update stops it near the
 * target and, after a MoveBack with autoDeactive set, hides the object a second later.
 */
using UnityEngine;

public class SmoothMove : MonoBehaviour {
	public Transform start;
	public Transform end;
	Transform p1;
	Transform p2;

	float smooth;
	float startTime;
	float journeyLength;
	public float speed = 1.0f;
	public bool lerp;
	public bool moveToo;
	public bool moveBack;
	public bool autoDeactive=true;
	public float dis;
	// Use this for initialization
	void Start () {


	}

	// Update is called once per frame
	void Update () {
		
		if(lerp){
			// p2 is set only by MoveToo or MoveBack, so one of them must run before lerp is
			// enabled.
			dis = Vector3.Distance (this.transform.position, p2.position);
			// For example, a journey of 10 with 0.2 left gives 0.98, which passes the 0.97 check.
			float covered = (journeyLength - dis) / journeyLength;
			// Each frame covers the fraction speed of the remaining gap, so a speed of 1 jumps
			// straight to the target.
			this.transform.position = Vector3.Lerp(this.transform.position, p2.position, speed);
			if (covered > 0.97) {
				lerp = false;
				moveToo=false;
				if(moveBack){
					if (autoDeactive == true) {
						moveBack=false;
						Invoke ("Deactivate", 1.0f);
					}
				}
			}
		}
	}

	public void Deactivate(){
		this.gameObject.SetActive (false);

	}

	public void MoveToo(){
		p1 = start;
		p2 = end;
		startTime = Time.time;
		dis = Vector3.Distance (p1.position, p2.position);
		journeyLength = Vector3.Distance(p1.position, p2.position);
		lerp = true;
		moveToo = true;
		moveBack = false;
	}

	public void MoveBack(){
		p1 = end;
		p2 = start;
		startTime = Time.time;
		dis = Vector3.Distance (p1.position, p2.position);
		journeyLength = Vector3.Distance(p1.position, p2.position);

		lerp = true;
		moveToo = false;
		moveBack = true;
	}
}
