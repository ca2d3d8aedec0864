using UnityEngine;

/// <summary>
/// Floats a health bar over one Dummy on a player's GUI, laid out like the land mine's bar.
/// </summary>
public class FloatingHealthBarDummy : MonoBehaviour
{
	public Dummy myAnt;
	public PlayerController myCont;
	public GamePlay gP;
	public int playerNum = 1;

	public Transform healthBar;

	private float healthBarScale = 1;
	private Camera pCam;

	void Awake()
	{
		healthBarScale = healthBar.localScale.x;
	}

	void Start()
	{
		pCam = myCont.myCamera.gameObject.camera;
	}

	public void UpdateHealth(float health, float maxHealth)
	{
		float width = health <= 0 ? 0 : (health / maxHealth) * healthBarScale;
		healthBar.localScale = new Vector3(width, healthBar.localScale.y, healthBar.localScale.z);
	}

	void FixedUpdate()
	{
		if (myAnt == null || pCam == null)
		{
			return;
		}

		Vector3 pos = pCam.WorldToScreenPoint(myAnt.transform.position);
		if (gP.splitScreen)
		{
			// Each player's half of the screen is turned a quarter, so the bar turns with it.
			pos.x = pos.x * 0.75f / (Screen.width * 0.5f);
			pos.y = pos.y * 1.2f / Screen.height;
			pos.z = 3f;
			if (playerNum == 1)
			{
				transform.localPosition = pos + new Vector3(-0.25f, -0.6f, 0);
				transform.localEulerAngles = new Vector3(0, 0, -90);
			}
			else
			{
				transform.localPosition = pos + new Vector3(-1.25f, -0.6f, 0);
				transform.localEulerAngles = new Vector3(0, 0, 90);
			}
		}
		else
		{
			pos.x = pos.x * 1.04f / Screen.width - 0.52f;
			pos.y = pos.y * 0.74f / Screen.height - 0.27f;
			pos.z = 3f;
			transform.localPosition = pos;
		}
	}
}
