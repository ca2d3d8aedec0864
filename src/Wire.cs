using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Barbed wire. Laid out as a plan that an ant walks to movePoint to build; a plan no ant is on its
/// way to build goes away after buildTime. Built, it slows and cuts the enemy ants inside it
/// ("Barbwire_3_*" stats) and wears out by the damage it deals.
/// </summary>
public class Wire : MonoBehaviour
{
	public Transform movePoint;

	public GameObject plan;
	public GameObject blueWire;
	public GameObject redWire;

	public float buildTime = 10;
	public float hitRate = 1;
	public float damage = 2;
	public float health = 100;

	private string colour;
	private bool built = false;
	private bool timing = false;
	private float timer;
	private float hitTimer;
	private List<AntController> ants = new List<AntController>();

	void Awake ()
	{
		if (ConvertToES.GetFloat("Barbwire_3_HL") > 0)
		{
			health = ConvertToES.GetFloat("Barbwire_3_HL");
		}
		if (ConvertToES.GetFloat("Barbwire_3_DM") > 0)
		{
			damage = ConvertToES.GetFloat("Barbwire_3_DM");
		}
	}

	public void StartTimer ()
	{
		timing = true;
		timer = buildTime;
	}

	public void Build (string c)
	{
		colour = c;
		built = true;
		timing = false;
		plan.SetActive(false);
		blueWire.SetActive(c == "Blue");
		redWire.SetActive(c != "Blue");
	}

	void Update ()
	{
		if (GamePlay.paused)
		{
			return;
		}

		if (timing)
		{
			// The plan waits for the ant sent to build it, however far it walks.
			if (!Awaited())
			{
				timer -= Time.deltaTime;
			}
			if (timer <= 0)
			{
				Destroy(gameObject);
			}
			return;
		}

		if (!built)
		{
			return;
		}

		ants.RemoveAll(a => a == null || a.health <= 0);
		hitTimer -= Time.deltaTime;
		if (hitTimer > 0 || ants.Count == 0)
		{
			return;
		}
		hitTimer = hitRate;
		for (int i = 0; i < ants.Count; i++)
		{
			ants[i].GunShot(damage, 1, null, 0);
			health -= damage;
		}
		if (health <= 0)
		{
			for (int i = 0; i < ants.Count; i++)
			{
				FreeAnt(ants[i]);
			}
			Destroy(gameObject);
		}
	}

	void OnTriggerStay (Collider c)
	{
		AntController ant = c.gameObject.GetComponent<AntController>();
		if (built && ant != null && ant.antColor != colour && ant.health > 0 && !ants.Contains(ant))
		{
			ants.Add(ant);
			ant.navAgent.speed = ant.limpSpeed;
		}
	}

	void OnTriggerExit (Collider c)
	{
		AntController ant = c.gameObject.GetComponent<AntController>();
		if (ant != null && ants.Remove(ant))
		{
			FreeAnt(ant);
		}
	}

	/// <summary>
	/// Whether a living ant is on its way to build this plan, or building it.
	/// </summary>
	bool Awaited ()
	{
		foreach (AntController a in FindObjectsOfType(typeof(AntController)) as AntController[])
		{
			if (a.wire == this && a.health > 0 && (a.willPlaceWire || a.currentState == AntController.State.placeWire))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// As when leaving a land mine: full speed back only for an ant that can still be revived.
	/// </summary>
	void FreeAnt (AntController ant)
	{
		ant.navAgent.speed = ant.canRevive ? ant.runSpeed : ant.limpSpeed;
	}
}
