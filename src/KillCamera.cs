/*
 * Shows a secondary camera in place of mcam once StartCamera runs, keeping targetTrans in view
 * while drifting around it. In kill-cam mode it slows time and counts dur down, then reactivates
 * mcam, clears killCamOn, restores the time scale and destroys itself; otherwise it drifts more
 * slowly and never ends. OnGUI draws a button that loads the "Menu" scene, along with the black
 * fade overlays.
 */
using UnityEngine;

public class KillCamera : MonoBehaviour {
	
	public Transform targetTrans;
	public Camera mcam;
	public float dur = 6;
	private float rSpeed = 5;
	public bool canStart;
	public bool killCam;

	public bool fadeOut = false;
	public bool fadeIn = true;
	
	public Texture fText;
	public float alphaFadeValueScreen = 1;
	
	public Transform vTant;
	
	public void StartCamera()
	{
		camera.active = true;
		
		mcam.camera.active = false;
		
		if(killCam == true)
		{
			transform.position = targetTrans.position + new Vector3(2.5f,6,2.5f);
			// Time.timeScale 0.1 slows the game tenfold for the kill cam; it is reset to 1 when
			// the kill cam finishes or its "menu" button leaves.
			Time.timeScale = 0.1f;
		}
		else
		{
			transform.position = targetTrans.position + new Vector3(3,6,3);
			rSpeed = 0.5f;
		}
		
		canStart = true;
	}
	
	void Update () 
	{
		if(canStart == true)
		{
			transform.LookAt(targetTrans.position);
			// Moving sideways each frame while LookAt keeps the target in view makes the camera
			// sweep around it.
			transform.Translate(new Vector3(rSpeed * Time.deltaTime, 0, 0));
		
			if(killCam == true)
			{
				// deltaTime is scaled by timeScale, so at 0.1 multiplying by 10 counts real time:
				// a dur of 6 ends the kill cam after about six real seconds.
				dur = dur - (Time.deltaTime * 10);
				if(dur <= 0)
				{
					camera.active = false;
			
					mcam.camera.active = true;
					mcam.GetComponent<PlayerController>().killCamOn = false;
					Time.timeScale = 1;
					Destroy(gameObject);
				}
			}		
		}
	}
	
	void OnGUI()
	{
		if (GUI.Button(new Rect(Screen.width * 0.4f, Screen.height - (Screen.height * 0.1f), Screen.width * 0.2f, Screen.height * 0.1f), "menu"))
		{
			Time.timeScale = 1;
			Application.LoadLevel("Menu");
		}
		
		if (GUI.Button(new Rect(Screen.width * 0.4f, Screen.height - (Screen.height * 0.2f), Screen.width * 0.2f, Screen.height * 0.1f), "Show Video"))
		{
		}
		
		if(fadeIn == true)
		{
			// Alpha drops at 2 per second, so the black overlay clears in about half a second,
			// after which fadeIn switches off.
			alphaFadeValueScreen = alphaFadeValueScreen - Mathf.Clamp01(Time.deltaTime * 2);
			GUI.color = new Color(0, 0, 0, alphaFadeValueScreen);
			
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), fText);
			
			if(alphaFadeValueScreen <= 0)
			{
				alphaFadeValueScreen = 0;
				
				fadeIn = false;
			}
		}
		
		if(fadeOut == true)
		{
			// Fading out raises alpha at the same rate as fading in lowers it.
			alphaFadeValueScreen = alphaFadeValueScreen + Mathf.Clamp01(Time.deltaTime * 2);
			GUI.color = new Color(0, 0, 0, alphaFadeValueScreen);
			
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), fText);
		}
	}
}
