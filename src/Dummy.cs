using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Decoy ant placed by an ant. It draws the enemy ants around it to shoot at it until its health,
/// from the saved "Dummy_2_*" stats, runs out.
/// </summary>
public class Dummy : MonoBehaviour
{
	public int team;

	public float health = 100;
	public float maxHealth = 100;

	// How far the decoy draws enemies from, and how often it calls them again.
	public float decoyRange = 10;
	public float lureRate = 2;

	public GameObject targetIcon;
	public GameObject deathEffect;

	public List<FloatingHealthBarDummy> floatingHealthBars = new List<FloatingHealthBarDummy>();

	private float smallBarTimer;

	private GamePlay gP;
	private float lureTimer;

	void Awake ()
	{
		// Saved stats replace the inspector values only where they are set.
		if (ConvertToES.GetFloat("Dummy_2_HL") > 0)
		{
			maxHealth = ConvertToES.GetFloat("Dummy_2_HL");
		}
		health = maxHealth;
		if (ConvertToES.GetFloat("Dummy_2_XR") > 0)
		{
			decoyRange = ConvertToES.GetFloat("Dummy_2_XR");
		}
	}

	void Start ()
	{
		gP = GameObject.Find("Game_Play").GetComponent<GamePlay>();

		for (int i = 0; i < gP.players.Count; i++)
		{
			gP.players[i].DummyHealthBar(this);
		}

		Targeted(false);
	}

	void Update ()
	{
		if (GamePlay.paused || health <= 0)
		{
			return;
		}

		lureTimer -= Time.deltaTime;
		if (lureTimer <= 0)
		{
			lureTimer = lureRate;
			Lure();
		}

		if (smallBarTimer > 0)
		{
			smallBarTimer -= Time.deltaTime;
			for (int i = 0; i < floatingHealthBars.Count; i++)
			{
				floatingHealthBars[i].UpdateHealth(health, maxHealth);
			}
			if (smallBarTimer <= 0)
			{
				Targeted(false);
			}
		}
	}

	/// <summary>
	/// Every living enemy ant within decoyRange that is not already after this decoy turns on it.
	/// </summary>
	void Lure ()
	{
		List<GameObject>[] teams = {gP.team1Ants, gP.team2Ants, gP.team3Ants, gP.team4Ants};
		foreach (List<GameObject> ants in teams)
		{
			if (ants == null)
			{
				continue;
			}
			for (int i = 0; i < ants.Count; i++)
			{
				if (ants[i] == null)
				{
					continue;
				}
				AntController ant = ants[i].GetComponent<AntController>();
				if (ant != null && ant.team != team && ant.health > 0 && ant.dTarget != this && Vector3.Distance(transform.position, ant.transform.position) < decoyRange)
				{
					ant.AttackDummyFromDummy(this);
				}
			}
		}
	}

	public void Targeted (bool tar)
	{
		if (tar)
		{
			targetIcon.SetActive(true);
			targetIcon.GetComponent<CFX2_AutoRotate>().ScaleUp();
			ShowBars();
		}
		else
		{
			smallBarTimer = 0;
			targetIcon.GetComponent<CFX2_AutoRotate>().ScaleDown();
			for (int i = 0; i < floatingHealthBars.Count; i++)
			{
				floatingHealthBars[i].gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// A hit of 0 (from its own side) only shows the health bars.
	/// </summary>
	public void TakeDamage (float dmg)
	{
		if (health <= 0)
		{
			return;
		}
		health -= dmg;
		ShowBars();
		if (health <= 0)
		{
			Die();
		}
	}

	public void FlameDamage (float dmg)
	{
		TakeDamage(dmg);
	}

	public void Explosion (int dmg)
	{
		TakeDamage(dmg);
	}

	void ShowBars ()
	{
		smallBarTimer = 3;
		for (int i = 0; i < floatingHealthBars.Count; i++)
		{
			floatingHealthBars[i].gameObject.SetActive(true);
			floatingHealthBars[i].UpdateHealth(health, maxHealth);
		}
	}

	void Die ()
	{
		health = 0;
		if (deathEffect != null)
		{
			Instantiate(deathEffect, transform.position, deathEffect.transform.rotation);
		}
		for (int i = 0; i < floatingHealthBars.Count; i++)
		{
			Destroy(floatingHealthBars[i].gameObject);
		}
		Destroy(gameObject);
	}
}
