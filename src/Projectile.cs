using UnityEngine;

/// <summary>
/// Grenade. It is lobbed in an arc from where it was thrown to targetPosition (no farther than
/// maxRange) and bursts there, or on the way against an enemy or a beetle, hurting within range.
/// </summary>
public class Projectile : MonoBehaviour
{
	public int team;
	public float damage = 10;
	public float range = 2;
	public float maxRange = 10;
	public Vector3 targetPosition;

	public GameObject myAnt;
	public AntController ant;
	public PlayerController pc;

	public float speed = 6;
	public float arcHeight = 1.5f;
	public GameObject explosion;

	private Vector3 startPosition;
	private float flightTime;
	private float flightTimer;
	private bool exploded = false;

	void Start ()
	{
		startPosition = transform.position;
		Vector3 throwVector = targetPosition - startPosition;
		if (throwVector.magnitude > maxRange)
		{
			targetPosition = startPosition + throwVector.normalized * maxRange;
		}
		flightTime = Mathf.Max(Vector3.Distance(startPosition, targetPosition) / speed, 0.1f);

		// Computer ants where it will land may dodge it.
		Collider[] cols = Physics.OverlapSphere(targetPosition, range);
		foreach (Collider c in cols)
		{
			AntController a = c.gameObject.GetComponent<AntController>();
			if (a != null && a.aiCont && a.aiCon != null && a.team != team && a.health > 0)
			{
				a.aiCon.RunFromProj();
			}
		}
	}

	void Update ()
	{
		if (GamePlay.paused || exploded)
		{
			return;
		}

		flightTimer += Time.deltaTime;
		float t = Mathf.Clamp01(flightTimer / flightTime);
		transform.position = Vector3.Lerp(startPosition, targetPosition, t) + Vector3.up * arcHeight * 4 * t * (1 - t);
		if (t >= 1)
		{
			Explode();
		}
	}

	void OnCollisionEnter (Collision collision)
	{
		GameObject hit = collision.transform.gameObject;
		if (hit == myAnt)
		{
			return;
		}
		AntController a = hit.GetComponent<AntController>();
		Dummy d = hit.GetComponent<Dummy>();
		if ((a != null && a.team != team) || (d != null && d.team != team) || hit.tag == "Beetle")
		{
			Explode();
		}
	}

	/// <summary>
	/// Damage falls off from full at the centre to nothing at range, as the bullets' blasts do.
	/// </summary>
	void Explode ()
	{
		if (exploded)
		{
			return;
		}
		exploded = true;

		if (explosion != null)
		{
			GameObject ex = Instantiate(explosion, transform.position, explosion.transform.rotation) as GameObject;
			Explosion exCode = ex.GetComponent<Explosion>();
			if (exCode != null)
			{
				exCode.pC = pc;
			}
		}

		Collider[] cols = Physics.OverlapSphere(transform.position, range);
		foreach (Collider c in cols)
		{
			int dmg = (int)(damage * Mathf.Clamp01(1 - Vector3.Distance(transform.position, c.transform.position) / range));
			if (c.gameObject.tag == "Ant")
			{
				AntController a = c.gameObject.GetComponent<AntController>();
				if (a != null && a.team != team && a.health > 0)
				{
					a.GunShot(dmg, 2, ant, 1);
				}
				Dummy d = c.gameObject.GetComponent<Dummy>();
				if (d != null && d.team != team && d.health > 0)
				{
					d.Explosion(dmg);
				}
			}
			else if (c.gameObject.tag == "LandMine")
			{
				LandMine lm = c.gameObject.GetComponent<LandMine>();
				if (lm.health > 0)
				{
					lm.health -= damage;
				}
			}
			else if (c.gameObject.tag == "Beetle")
			{
				Beetle b = c.gameObject.GetComponent<Beetle>();
				if (b.health > 0)
				{
					b.Damage(damage, ant);
				}
			}
		}
		Destroy(gameObject);
	}
}
