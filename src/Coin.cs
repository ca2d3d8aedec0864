using UnityEngine;

/// <summary>
/// A coin or item lying on the battlefield. The first living ant of a player that touches it takes it
/// for its player; a coin dropped with autoPickUp flies to eAnt by itself.
/// </summary>
public class Coin : MonoBehaviour
{
	public enum Item {coin, dummy, kama, landMine, mech, medic, mag, gas, water, wire, flame};
	public Item item;

	public bool autoPickUp = false;
	public AntController eAnt;

	public float autoPickUpDelay = 1f;
	public float flySpeed = 4f;
	public float reachDistance = 0.3f;

	public GameObject blueSelect;
	public GameObject redSelect;

	private bool taken = false;

	void Start ()
	{
		Selected(false, "Blue");
		Selected(false, "Red");
	}

	void Update ()
	{
		if (GamePlay.paused || taken || !autoPickUp)
		{
			return;
		}

		if (autoPickUpDelay > 0)
		{
			autoPickUpDelay -= Time.deltaTime;
			return;
		}

		// Without its ant the coin stays where it fell and waits to be walked over.
		if (eAnt == null || eAnt.health <= 0)
		{
			autoPickUp = false;
			return;
		}

		Vector3 to = eAnt.transform.position + Vector3.up * 0.5f;
		transform.position = Vector3.MoveTowards(transform.position, to, flySpeed * Time.deltaTime);
		if (Vector3.Distance(transform.position, to) <= reachDistance)
		{
			PickUp(eAnt);
		}
	}

	void OnTriggerStay (Collider c)
	{
		if (c.gameObject.tag == "Ant")
		{
			AntController ant = c.gameObject.GetComponent<AntController>();
			if (ant != null)
			{
				PickUp(ant);
			}
		}
	}

	/// <summary>
	/// Only an ant with a player behind it can take the pick-up; computer ants walk over it.
	/// </summary>
	void PickUp (AntController ant)
	{
		if (taken || ant.pC == null || ant.health <= 0 || ant.currentState == AntController.State.dead || ant.currentState == AntController.State.realDead)
		{
			return;
		}
		taken = true;
		ant.pC.AddItem(item);
		ant.pC.SetItemNums();
		ant.PickedUpItem();
		Destroy(gameObject);
	}

	/// <summary>
	/// A coin dropped into water floats, bobbing on the surface.
	/// </summary>
	public void InWater ()
	{
		if (GetComponent<Bob>() == null)
		{
			gameObject.AddComponent<Bob>();
		}
	}

	/// <summary>
	/// Shows or hides the ring of the colour of the team whose ant was sent to fetch it.
	/// </summary>
	public void Selected (bool sel, string colour)
	{
		GameObject ring = colour == "Blue" ? blueSelect : redSelect;
		if (ring != null)
		{
			ring.SetActive(sel);
		}
	}
}
