/*
 * Acts as a pickup: when OnPickUp receives an ant, it applies its effect, plays the optional
 * particle effect and destroys its own object destroyTimer seconds later.
 */
using UnityEngine;
using System.Collections;

public class ItemPickUp : MonoBehaviour {
	
	public enum item{health};
	public item itemType;
	
	public ParticleSystem effect;
	
	public float amt = 1;
	
	public float destroyTimer = 0.5f;
	
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	
	IEnumerator DestroyObj()
	{
		yield return new WaitForSeconds(destroyTimer);
		Destroy(gameObject);
	}
	
	public void OnPickUp(AntController ant)
	{
		switch(itemType)
		{
			case item.health:
				GameObject.Find("Game_Play").GetComponent<GamePlay>().PickUpGone(itemType);
				// amt is a fraction of maxHealth: with amt 0.25 and maxHealth 200 the ant gains
				// 50, capped at maxHealth.
				ant.health += ant.maxHealth * amt;
				if(ant.health > ant.maxHealth)
					ant.health = ant.maxHealth;
				ant.DeadCheck();
				break;
		}
		
		if(effect != null)
			effect.Play();
		
		StartCoroutine(DestroyObj());
	}
}
