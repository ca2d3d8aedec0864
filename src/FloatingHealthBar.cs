/*
 * Keeps a small bar object over an ant, or over a dummy when dCont is set, in the GUI camera's
 * space, and sizes its health or drowning fill. Start copies the ant's icon offsets, records the
 * bar's full x scale, adds itself to the ant's floatingHealthBars and takes its cameras from the
 * PlayerController. Each Update repositions it by mapping the ant's position through the player
 * camera's viewport into the GUI camera's world, rotated for split screen. UpdateHealth,
 * UpdateBlueBar and InWater resize or swap the fills. The bar deactivates once the game is over.
 */
using UnityEngine;

public class FloatingHealthBar : MonoBehaviour
{
		public Camera pCam;
		public Camera guiCam;
		public PlayerController myCont;
		public AntController myAnt;
		public Transform healthBar;
		public Transform drownBar;

		public Dummy dummy;
		public bool dCont;
	
		public Rect screenBounds;
	
		public float healthBarScale = 1f;
	
		public float iconR = -0.032f;
		public float iconL = 0.028f;
		public float iPadR = -0.032f;
		public float iPadL = 0.028f;
		public float iP4R = -0.032f;
		public float iP4L = -0.032f;
		public float iP5R = -0.032f;
		public float iP5L = -0.032f;
		public float iconOffSetMin;
		public float iconOffSetMax;
		public float iconOffSetFar;

		public int playerNum = 1;
		public TouchCamera tC;
		public GamePlay gP;
	
		// Use this for initialization
		void Start ()
		{
				tC = Camera.main.camera.GetComponent<TouchCamera> ();
				iconOffSetMin = myAnt.iconOffSetMin;
				iconOffSetMax = myAnt.iconOffSetMax;
				iconOffSetFar = myAnt.iconOffSetFar;
				// The starting x scale is the full-bar width; fills are fractions of it.
				healthBarScale = healthBar.transform.localScale.x;
				myAnt.floatingHealthBars.Add (this);
				SetGUI ();
				pCam = myCont.myCamera.gameObject.camera;
				guiCam = myCont.guiCam;
		}
	
		/// <summary>
		/// Sets the iPad offsets whatever the device.
		/// </summary>
		private void SetGUI ()
		{
				iconR = iPadR;
				iconL = iPadL;
		}
	
		public void UpdateHealth ()
		{
				// With dCont the dummy's health drives the bar instead of the ant's.
				if (dCont) {
						if (dummy.health <= 0f) {
								healthBar.localScale = new Vector3 (0f, healthBar.localScale.y, healthBar.localScale.z);
						}
						else {
								// e.g. health 50 of maxHealth 200 with healthBarScale 0.8 gives an
								// x scale of 0.2.
								healthBar.localScale = new Vector3 (dummy.health/dummy.maxHealth * healthBarScale, healthBar.localScale.y, healthBar.localScale.z);
						}
				}
				else {
						if (myAnt.health <= 0f) {
								healthBar.localScale = new Vector3 (0f, healthBar.localScale.y, healthBar.localScale.z);
						}
						else {
								healthBar.localScale = new Vector3 (myAnt.health / myAnt.maxHealth * healthBarScale, healthBar.localScale.y, healthBar.localScale.z);
						}
				}
		}
	
		public void UpdateBlueBar (float dTimer, float dTimerMax)
		{
				if (dTimer <= 0f) {
						// The drown bar takes the health bar's y and z, so both keep the same
						// height and depth.
						drownBar.localScale = new Vector3 (0f, healthBar.localScale.y, healthBar.localScale.z);
				}
				else {
						// Fill shrinks as dTimer runs down, e.g. 3 of 6 at scale 0.8 gives 0.4.
						drownBar.localScale = new Vector3 (dTimer / dTimerMax * healthBarScale, healthBar.localScale.y, healthBar.localScale.z);
				}
		}
	
		/// <summary>
		/// Only one fill shows at a time: the drown bar in water, the health bar otherwise.
		/// </summary>
		public void InWater (bool on)
		{
				if (on) {
						healthBar.gameObject.SetActive (false);
						drownBar.gameObject.SetActive (true);
				}
				else {
			 			drownBar.gameObject.SetActive (false);
						healthBar.gameObject.SetActive (true);
				}
		}

		private void Update ()
		{
				if (gP.splitScreen) {
						UpdatePositionSplit ();
				}
				else {
						UpdatePosition ();
				}
				
				if (gP.isGameOver && gameObject.activeInHierarchy) {
						this.gameObject.SetActive (false);
				}
		}
		
		public void UpdatePosition () {
				Vector3 vP;
				float sW = Screen.width;
				float sH = Screen.height;
				// Going through viewport coordinates keeps the placement independent of the two
				// cameras' resolutions; the bar sits 0.1 above the ant at depth 3.
				vP = pCam.WorldToViewportPoint (myAnt.transform.position);
				vP = guiCam.ViewportToWorldPoint (vP);
				vP.y += 0.1f;
				vP.z = 3;
				transform.position = vP;
		}
		
		public void UpdatePositionOLD ()
		{
				Vector3 vP;
				float sW = Screen.width;
				float sH = Screen.height;
				vP = pCam.WorldToScreenPoint (myAnt.transform.position);
				vP.x = vP.x * 1.04f / sW;
				vP.y = vP.y * 0.74f / sH;
				vP.x += -0.52f;
				vP.y += -0.37f;
				vP.y += 0.1f;
				vP.z = 3;
				transform.localPosition = vP;
		}
		
		/// <summary>
		/// Player 1's bar is shifted +0.1 in x and turned -90 degrees, player 2's -0.1 and +90; any
		/// other playerNum leaves the transform untouched.
		/// </summary>
		public void UpdatePositionSplit ()
		{
				Vector3 vP = Vector3.zero;
				float sW = Screen.width * 0.5f;
				float sH = Screen.height;
				vP = pCam.WorldToViewportPoint (myAnt.transform.position);
				vP = guiCam.ViewportToWorldPoint (vP);
				vP.z = 3f;
				if (playerNum == 1) {
					vP.x += 0.1f;
					transform.position = vP;
					transform.localEulerAngles = new Vector3(0,0,-90);
				}
				if(playerNum == 2) {
					vP.x -= 0.1f;
					transform.position = vP;
					transform.localEulerAngles = new Vector3(0,0,90);
				}
		}
	
		/// <summary>
		/// Tests localPosition, not screen pixels, against screenBounds.
		/// </summary>
		private bool OnScreen ()
		{
				if (screenBounds.Contains (new Vector2 (transform.localPosition.x, transform.localPosition.y))) {
						return true;
				}
				return false;
		}
}
