/*
 * Pinch-to-zoom for a player camera, done by changing its field of view. In split screen, touches
 * are split by screen half, and only the half matching the controller's teamColor (0 left, 1
 * right) zooms this camera. Otherwise any two touches zoom it. ZoomPan compares the finger spread
 * with the previous frame and moves the field of view a limited amount toward a clamped target.
 */
using UnityEngine;
using System.Collections.Generic;

public class ZoomPinch : MonoBehaviour {
	
	bool touch1Ended;
	bool touch2Ended;
	
	public Camera cam;
	private float initialDist;
	private float distance;
	private float target;
	
	public GamePlay gamePlay;
	public PlayerController controller;
	public TouchCamera myCamera;
	
	public float factor = 10f;
	public bool isZooming;
	
	/// <summary>
	/// Awake raises this to 72.5 degrees per second, the most MoveTowards may change the field of
	/// view.
	/// </summary>
	private float speed = 52.5f;
	List<Touch> touchLeft = new List<Touch>();
	List<Touch> touchRight = new List<Touch>();
	
	private float mouseZoomFactor = 20;
	/// <summary>
	/// Start lowers this to 30, the widest field of view allowed.
	/// </summary>
	int maxZoomValue = 40;
	
	// Use this for initialization
	void Awake () 
	{
		gamePlay = GameObject.Find ("Game_Play").GetComponent <GamePlay>();
		myCamera = gameObject.GetComponent <TouchCamera>();
		controller = GetComponent <PlayerController>();
        speed += 20;
	}
	
	// Use this for initialization
	void Start () {
		maxZoomValue = 30;
		if(cam == null)
		{
			cam = camera;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		touchLeft = new List<Touch>();
		touchRight = new List<Touch>();
		if(gamePlay.splitScreen)
		{
			foreach(Touch touch in Input.touches)
			{
				// Screen.width / 2 uses integer division. A touch exactly on that column joins
				// neither list.
				if(touch.position.x > Screen.width / 2)
				{
					touchRight.Add(touch);
				}
				
				if(touch.position.x < Screen.width / 2)
				{
					touchLeft.Add(touch);
				}
			}
			 if(touchLeft.Count == 2 && controller.teamColor == 0)
			 	ZoomPan(touchLeft[0], touchLeft[1]);
			else if(touchLeft.Count < 2 && controller.teamColor == 0)
				isZooming = false;
			
			if(touchRight.Count == 2 && controller.teamColor == 1)
				ZoomPan(touchRight[0], touchRight[1]);
			else if(touchRight.Count < 2 && controller.teamColor == 1)
				isZooming = false;
		}
		
		else
		{
			if(Input.touchCount == 2)
			{
				Touch touch1 = Input.GetTouch(0);
				Touch touch2 = Input.GetTouch(1);
					
				ZoomPan(touch1,touch2);
			}
			
			if(Input.touchCount < 2)
				isZooming = false;
		}
		
	}

	public void ZoomPan(Touch touch1,Touch touch2) 
	{
		if (touch1.phase == TouchPhase.Began || touch2.phase == TouchPhase.Began) 
		{
			isZooming = true;
			touch1Ended = false;
			touch2Ended = false;
			// A new touch resets the baseline spread, so no jump comes from an old distance.
			initialDist = Vector2.Distance(touch2.position, touch1.position);
			distance = initialDist;
		}
		
		if (touch1.phase == TouchPhase.Moved && touch2.phase == TouchPhase.Moved  ) 
		{
			isZooming = true;
			touch1Ended = false; touch2Ended = false;
			distance = Vector2.Distance( touch2.position, touch1.position);
			// A wider spread gives Sign = -1 and a lower field of view, which zooms in. For
			// example, a field of view of 25 with factor 10 aims at 15, which is clamped to 20. At
			// a 0.016 s frame it moves about 1.16°. Equal spread gives a target equal to the
			// current value.
			target = cam.fieldOfView + System.Math.Sign(initialDist-distance) * factor;
            target = Mathf.Clamp(target,20,maxZoomValue);
			cam.fieldOfView = Mathf.MoveTowards( cam.fieldOfView, target, Time.smoothDeltaTime * speed);
			// The baseline follows each moved frame, so direction reflects this frame's change
			// only.
			initialDist = distance;
		} 
	}
}
