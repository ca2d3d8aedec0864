/*
 * Air strike that finishes the turn at the flare's spot in three steps. Awake loads the saved
 * damage and range. Start spawns the fly and warns enemy AI ants in range. Each unpaused Update
 * moves the fly toward a point flyHeight above the flare until it reaches that point and calls
 * Bomb. Bomb removes both objects, and the bombed flag keeps Update from acting again before that
 * destroy runs.
 */
using UnityEngine;

/// <summary>
/// Air-strike flare. A dragonfly flies in from the object "DragonFly_Enter_" + team and
/// bombs the flare's spot with the saved "AtomBomb_9_*" damage and range.
/// </summary>
public class DragonFlyFlare : MonoBehaviour
{
	public int team;
	public PlayerController pc;
	public AIController aic;

	public GameObject dragonFly;
	public GameObject explosion;

	public float damage = 100;
	public float range = 8;
	public float flySpeed = 10;
	public float flyHeight = 3;

	private Transform fly;
	private bool bombed = false;

	void Awake ()
	{
		// A saved value of zero or less, or no saved value, keeps the inspector defaults.
		if (ConvertToES.GetFloat("AtomBomb_9_DM") > 0)
		{
			damage = ConvertToES.GetFloat("AtomBomb_9_DM");
		}
		if (ConvertToES.GetFloat("AtomBomb_9_DR") > 0)
		{
			range = ConvertToES.GetFloat("AtomBomb_9_DR");
		}
	}

	void Start ()
	{
		GameObject enter = GameObject.Find("DragonFly_Enter_" + team.ToString());
		// Without the entry object the fly spawns on its target point, so the first Update bombs
		// at once.
		Vector3 from = enter != null ? enter.transform.position : transform.position + Vector3.up * flyHeight;
		fly = (Instantiate(dragonFly, from, dragonFly.transform.rotation) as GameObject).transform;

		// Computer ants that see the flare may run from it.
		Collider[] cols = Physics.OverlapSphere(transform.position, range);
		foreach (Collider c in cols)
		{
			AntController a = c.gameObject.GetComponent<AntController>();
			if (a != null && a.aiCont && a.aiCon != null && a.team != team && a.health > 0)
			{
				a.aiCon.RunFromBomb();
			}
		}
	}

	void Update ()
	{
		if (GamePlay.paused || bombed)
		{
			return;
		}

		Vector3 over = transform.position + Vector3.up * flyHeight;
		// Exact equality is reached because MoveTowards returns the target itself once it is
		// within one step.
		if (fly.position == over)
		{
			Bomb();
			return;
		}
		fly.LookAt(over);
		fly.position = Vector3.MoveTowards(fly.position, over, flySpeed * Time.deltaTime);
	}

	/// <summary>
	/// Hurts enemies only, full at the flare and nothing at range; the player's kills count as bomb kills.
	/// </summary>
	void Bomb ()
	{
		// Set before anything else so a later frame cannot bomb twice.
		bombed = true;

		GameObject ex = Instantiate(explosion, transform.position, explosion.transform.rotation) as GameObject;
		Explosion exCode = ex.GetComponent<Explosion>();
		if (exCode != null)
		{
			exCode.pC = pc;
		}
		GameObject.Find("Game_Play").GetComponent<GamePlay>().CameraShake(1f, transform.position);

		Collider[] cols = Physics.OverlapSphere(transform.position, range);
		foreach (Collider c in cols)
		{
			// Falloff uses the collider's centre. With damage 100 and range 8, a centre 2 away
			// takes (int)(100 * 0.75) = 75, and a centre 8 or more away takes 0.
			int dmg = (int)(damage * Mathf.Clamp01(1 - Vector3.Distance(transform.position, c.transform.position) / range));
			if (c.gameObject.tag == "Ant")
			{
				AntController a = c.gameObject.GetComponent<AntController>();
				if (a != null && a.team != team && a.health > 0)
				{
					a.GunShot(dmg, 2, null, 1);
					// Health was above zero before the shot, so a kill is counted only for the hit
					// that ended it.
					if (a.health <= 0 && pc != null)
					{
						pc.killsB++;
					}
				}
				Dummy d = c.gameObject.GetComponent<Dummy>();
				if (d != null && d.team != team)
				{
					d.Explosion(dmg);
				}
			}
			else if (c.gameObject.tag == "LandMine")
			{
				LandMine lm = c.gameObject.GetComponent<LandMine>();
				if (lm.team != team)
				{
					lm.health -= dmg;
				}
			}
			else if (c.gameObject.tag == "Beetle")
			{
				// Beetles take the whole damage value with no distance scaling and no team check.
				c.gameObject.GetComponent<Beetle>().Damage(damage, null);
			}
		}

		Destroy(fly.gameObject);
		Destroy(gameObject);
	}
}
