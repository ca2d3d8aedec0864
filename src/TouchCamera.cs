/*
 * Orbits a camera around a spherical center given by radius, inclination and azimuth. Input
 * methods such as Pan, Rotate, CenterUnit and MaxZoomCamera change only the *Target fields; each
 * frame Update eases the live values toward them, clamps the center to a circle around
 * centerOfPlay and rebuilds the position with PositionCamera. Nothing moves until HasStartTarget
 * sets canUpdate, and the glass and antHold flags suspend easing. In split screen the view is
 * rolled 90 degrees per team and touches are filtered to that team's half.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TouchCamera : MonoBehaviour {
	public int player = 1;
	public bool rotateToggle;

	public float rotateZoneSize = .1f;
	
	public float zoomZoneSize = .9f;
	
	public float maxRadius = 40;
	
	public LayerMask playMask = 1 << 8;
	
	public float swipeDelay = .02f;

	public float tapTimer = .25f;
	
	public float panSpeed = 1f;
	public float zoomSpeed = .25f;
	public float rotateSpeed = .85f;
	
	public float pinchPadding = 5;

	
	public float maxZoom = 50.5f;
	
	public float minZoom = 5;
	
	public float zoomPadding = 10f;
	
	// Smoothing
	public float radialEase = 2f;
	
	public float azimuthEase = 2f;
	
	public float inclinationEase = 2f;
	
	public float panEase = 2f;
	
	public Transform StartTarget;
	
	/// <summary>
	/// Set by Ease, Pan and Rotate, and cleared in Update after PositionCamera runs.
	/// </summary>
	bool isDirty = false;
	
	// Desired target		
	public Vector3 sphericalCenter = Vector3.zero;
	
	public Vector3 sphericalCenterTarget = Vector3.zero;

	public float radialDistance = 40;
	
	public float radialDistanceTarget = 40;
	
	public float inclination;
	
	public float inclinationTarget;
	
	public float azimuth;
	
	public float azimuthTarget;
	
	bool debugon = false;
	
	Vector3 lastLocation = Vector3.zero;
	
	public AnimationCurve EaseInclinationCurve = new AnimationCurve();
	
	public AnimationCurve EaseAzimuthCurve = new AnimationCurve();
	
	public AnimationCurve EaseZoomCurve = new AnimationCurve();
	
	public AnimationCurve EasePanCurve = new AnimationCurve();

	public bool magGlassOn = false;
	
	public bool magGlassButtonOn = false;
	
	public GameObject magFlames;
	
	public Texture magTexture;
	
	float magTimer = 0;
	
	public int magDamage = 200;
	
	public float magRange = 3;
	
	public float magTime = 6;
	
	public float magSpeed = 5;
	
	public bool antHold = false;
	
	public bool camShake = false;
	
	public float shakeTimer = 3;
	
	bool zoomTapped = false;
	
	public bool rotating = false;
	
	public Transform centerOfPlay;

	bool canUpdate = false;
	
	float dTapTimer = .4f;
	
	int team;

	PlayerController pC;
	
	public GamePlay gp;
	
	public GameObject flameObj;
	
	float shakeAmount= 20;
	
	float zoomTimer = .25f;
	
	public float flameTimer = .2f;
	
	public int numberOfShakes = 2;
	
	int camShakeCount;
	
	public bool rotate_mode = false;
	
	public bool rotate_mode_L = false;
	
	public bool rotate_mode_R = false;
	
	public bool zoom_mode = false;
	
	public float pinchTurnRatio = Mathf.PI / 2;
	
	public float swipe_time = 0;
	
	public bool zoomMaxed = false;
	
	public int dTap = 0;
	
	public bool tracing = false;
	
//-----Mouse controling------
	public Vector3 lastMousePosition = Vector3.zero;
	public float MouseRotateSpeed = .1f;
	public float MousePanSpeed = .1f;
	public float KeyboardPanSpeed = 50;
	public float MouseZoomSpeed = 50;
	
	public void HasStartTarget(){
		// Needs a scene object named Camera_Center and an assigned StartTarget. The current
		// spherical values are copied into the targets so easing starts at rest instead of
		// jumping.
		centerOfPlay = GameObject.Find("Camera_Center").transform;
	
		sphericalCenter = StartTarget.position;
		
		lastLocation = transform.position;
		
		PositionCamera();
		
		inclinationTarget = inclination;
		
		azimuthTarget = azimuth;
		
		radialDistanceTarget = radialDistance;
		
		sphericalCenterTarget = sphericalCenter;
		
		canUpdate = true;
	}
	
	void PositionCamera(){
		// Inclination is measured from +Y and azimuth around it: with radius 40, inclination 0
		// puts the camera straight above the center at (0,40,0), and inclination PI/2 with azimuth
		// 0 puts it at (40,0,0).
		Vector3 tPosition = new Vector3(radialDistance * Mathf.Sin(inclination) * Mathf.Cos (azimuth), radialDistance * Mathf.Cos(inclination), radialDistance * Mathf.Sin(inclination) * Mathf.Sin (azimuth));
		
		transform.position = tPosition + sphericalCenter;
	
		transform.LookAt(sphericalCenter);
	}
	
	public void ActivateGlass(Vector3 loc, int t){
		// Setting magGlassOn makes Update stop easing and call UpdateMagGlass instead, and the
		// camera is moved straight to loc.
		magFlames.SetActive(true);
		
		team = t;
		
		transform.position = loc;
		
		magGlassOn = true;
		
		magTimer = magTime;
		
		flameTimer = .2f;
	}

	void GetSpherical (Vector3 position)
	{
		// Take Cartesian coordinates and convert to spherical coordinates.

		radialDistance = Mathf.Sqrt (position.x * position.x + position.y * position.y + position.z * position.z);

		// This inverts PositionCamera: for (0,0,5) the radius is 5, inclination acos(0) = PI/2 and
		// azimuth atan2(5,0) = PI/2. Inclination falls in 0 to PI and azimuth in -PI to PI.
		inclination = Mathf.Acos (position.y / radialDistance);

		azimuth = Mathf.Atan2 (position.z, position.x);
	}
	
	void Ease(){
		
		// Each call closes a fixed fraction of the remaining gap, so the approach is exponential
		// and tied to frame rate: an ease of 2 evaluates the curve at .1, and if that returns .2,
		// a 10-unit gap shrinks to 8 this frame.
		sphericalCenter = Vector3.Lerp(sphericalCenter, sphericalCenterTarget, EasePanCurve.Evaluate(panEase * .05f));
		
		radialDistance = Mathf.Lerp(radialDistance, radialDistanceTarget, EaseZoomCurve.Evaluate(radialEase * .05f));
		
		inclination = Mathf.Lerp(inclination, inclinationTarget, EaseInclinationCurve.Evaluate(inclinationEase * .05f));
		
		azimuth = Mathf.Lerp(azimuth, azimuthTarget, EaseAzimuthCurve.Evaluate(azimuthEase * .05f));
		
		PanToBounds();
		
		isDirty = true;
	}

	
	void Awake(){
		// Update and Pan read gp and pC without checks, so a Game_Play object with GamePlay and a
		// PlayerController on this GameObject must exist.
		gp = GameObject.Find("Game_Play").GetComponent<GamePlay>();
		
		pC = gameObject.GetComponent<PlayerController>();
	}
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if(canUpdate){		
			if(!magGlassOn && ! antHold){
				Ease();
				if(isDirty ) {
					PositionCamera();
					isDirty = false;
				}
			}
			else if (!antHold){
				UpdateMagGlass();
				
			}
			
			if(camShake){
				// The timer runs five times faster than real time, so a shake of amount 3 lasts .6
				// seconds. While easing, PositionCamera rewrites the position before this offset
				// is added, so the offset stays within -1 to 1 per axis.
				shakeTimer -= Time.deltaTime * 5; 
				
				if(shakeTimer <= 0){
					camShake = false;
					// Resetting the count lets CameraShake accept new shakes once this one ends.
					camShakeCount = 0;
				}else{
					float x = Mathf.Cos(shakeTimer * shakeAmount*.5f);
					
					transform.position += new Vector3(x,x,x);
				}
			}
			
			if(dTap > 0){
				dTapTimer -= Time.deltaTime;
				
				if(dTapTimer <= 0){
					dTap = 0;
					
					dTapTimer = .4f;
				}
			}
		}
		// This runs even before canUpdate is set; the roll matches the 90-degree swipe turn
		// applied in Pan for each team.
		if(gp.splitScreen){
			if(pC.teamNumber == 1){
				transform.localEulerAngles = new Vector3(transform.localEulerAngles.x,transform.localEulerAngles.y,90);
			}else if(pC.teamNumber ==2){
				transform.localEulerAngles = new Vector3(transform.localEulerAngles.x,transform.localEulerAngles.y,-90);
			}
		}
	}
	
	public void CameraShake(float amount, Vector3 loc){
		// At most numberOfShakes calls restart the shake before it ends. The horizontal distance
		// to loc sets the oscillation rate: at 20 units the offset follows cos(timer * 10).
		if(camShakeCount < numberOfShakes){
			camShakeCount++;
			
			camShake = true;
			shakeTimer = amount;
			
			shakeAmount = Vector3.Distance(new Vector3(transform.position.x,0,transform.position.z),new Vector3(loc.x,0,loc.z));
		}
	}

	void LateUpdate () {

	}
	
	public void Pan (Vector2 swipeVector){
		
	}
	
	public void Pan(Vector2 swipeVector, Vector2 position){
		
		if(GamePlay.paused){
			return;
		}
		// pos is -1 for the left half, 1 for the right half and 0 exactly at the midline, which
		// split screen rejects for both teams.
		int pos = 0;

		if( position.x < Screen.width/2)
			pos = -1;
			
		if( position.x > Screen.width/2)
			pos = 1;
		
		swipeVector *= -2.5f;
		
		if(gp.splitScreen){
			if(pC.teamNumber == 1 && pos != -1){ 
				return;
			}
			
			if(pC.teamNumber == 2 && pos != 1){
				return;
			}
			
			if(pC.teamNumber == 1 && pos == -1){
				// The swipe is turned a quarter turn to follow the rolled view: for team 1 a
				// scaled swipe of (0,-5) becomes (5,0).
				swipeVector = new Vector2(-swipeVector.y,swipeVector.x);
			}
			if(pC.teamNumber == 2 && pos == 1){
				swipeVector = new Vector2(swipeVector.y,-swipeVector.x);
			}
		
		}
		
		if(radialDistanceTarget < maxRadius ){
			pC.camMove = true;
			
			// Zooming in widens the allowed pan: with maxRadius 40 and a radius target of 30, the
			// center may move up to 10 units from centerOfPlay.
			float size = maxRadius - radialDistanceTarget;
			
			Vector3 flatForward = new Vector3(transform.forward.x,0,transform.forward.z);
			
			flatForward.Normalize();
			// Vector3.Cross(forward, up) points to the camera's left, so a positive swipe x moves
			// the center to the right.
			Vector3 left = Vector3.Cross(flatForward, Vector3.up);
			
			panSpeed = .1f;
			
			Vector3 newPosTarget = ((-swipeVector.x * left) + (swipeVector.y * flatForward) ) * panSpeed;
		
			sphericalCenterTarget += newPosTarget; 
			
			
			
			if(Vector3.Distance(sphericalCenterTarget, centerOfPlay.position) > size){
				Vector3 pos1 = sphericalCenterTarget - centerOfPlay.position;
				pos1.y = 0;
				// The clamped point keeps centerOfPlay's height because y is dropped before
				// scaling.
				sphericalCenterTarget = centerOfPlay.position + pos1.normalized * size ;
			}
			
		
			
			isDirty =  true;
		}
	}
	
	public void Rotate (float angle){
		
		// PositionCamera feeds azimuth to Sin and Cos, so angle times rotateSpeed is taken as
		// radians.
		azimuthTarget += angle * rotateSpeed;
		
		isDirty =  true;
	}
	
	
	public void Zoom(float distance, bool runRad){
		
	}
	
	public void PanToBounds() {
	
		float size = 0;
		
		if(radialDistance < maxRadius ){
			// zoomPadding gives slack to the live radius: with maxRadius 40, radius 30 and padding
			// 10, size is 40 - 20 = 20. At or beyond maxRadius size stays 0, pulling the center
			// onto centerOfPlay.
			size = maxRadius - Mathf.Max(0, radialDistance - zoomPadding);
		}
		
		if(Vector3.Distance(sphericalCenter, centerOfPlay.position) > size){
			Vector3 pos1 = sphericalCenter - centerOfPlay.position;
			pos1.y = 0;
			sphericalCenterTarget = centerOfPlay.position + pos1.normalized * size ;
		}
	}
	
	void UpdateMagGlass(){
		
	}
	
	void UpdateTouches(){
		
	}	
	
	public void CenterUnit(Vector3 pos){
		// Only the target changes here, so PositionCamera still uses the old center and the camera
		// glides over through Ease.
		sphericalCenterTarget = pos;
		
		PositionCamera();
	}
	
	public void MaxZoomCamera(Vector3 pos){
		
		Vector3 mPos = new Vector3(Screen.width * .5f, Screen.height * .5f,0);
		
		// Each call toggles zoomMaxed, calling Zoom with 30 or 75, and both branches clear the
		// double-tap state.
		if(zoomMaxed){ 
			zoomMaxed = false;
			Zoom(30, false);
		
			if(Camera.main == null){
				return;
			}
			
			Ray ray = Camera.main.ScreenPointToRay(mPos);
				
			RaycastHit hit;
				
				
			// The ray comes from the middle of the screen; only when it hits something within 2000
			// units is the center moved to pos.
			if(Physics.Raycast(ray, out hit, 2000)){
				dTap = 0;
				dTapTimer = .4f;
				
				
				sphericalCenterTarget = pos;
				
				StartCoroutine(PosDelay(pos));
			}
		}else{ 
			dTap = 0;
			
			dTapTimer = .4f;
			
			zoomMaxed = true;	
			Zoom(75, false);
		}
	}
	
	IEnumerator PosDelay(Vector3 pos){
		yield return new WaitForSeconds(.1f);
		
		// Re-applying the target after .1 seconds overrides any pan or bounds clamp made in
		// between.
		sphericalCenterTarget = pos;
		
		PositionCamera();
	}
	
	// angle -> from 0 to 360 degrees 
	float Angle(Vector2 pos1, Vector2 pos2) {
		Vector2 from  = pos2 - pos1;
		Vector2 to_2D = new Vector2(1,0);
		float result  = Vector2.Angle(from, to_2D);
		
		// Vector2.Angle gives only 0 to 180, so the sign of the cross product picks the side: from
		// (0,1) gives 90, and from (0,-1) gives z = 1 and so 270.
		if(Vector3.Cross(from, to_2D).z > 0) {
			result = 360 - result ;
		}
		
		return result;
	}
	
	void UpdateMouse () {
		
	}
}
