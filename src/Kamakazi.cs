/*
 * Deals a one-off blast at its position when the component starts. It finds colliders within
 * range, shakes the camera, plays a random splat clip, damages what it finds and then removes only
 * this component. Enemy ants take damage in distance bands, while enemy dummies and land mines of
 * any team take damage that falls off linearly with distance.
 */
using UnityEngine;

using System.Collections.Generic;

public class Kamakazi : MonoBehaviour 
{
	public int team;
	public PlayerController pC;
	
	public int damage = 300;
	
	public AntController ant;
	
	public List<AudioClip> kamaSplats = new List<AudioClip>();
	
	private int soundOn = 1;
	
	public float range = 4;
	
	// Use this for initialization
	void Start () 
	{
		Collider[] cols = Physics.OverlapSphere(transform.position, range);
		
		Camera.main.GetComponent<TouchCamera>().CameraShake(1, transform.position);	
		
		pC = Camera.main.GetComponent<PlayerController>();
		
		PlaySound(kamaSplats, 1 * GamePlay.soundVolume);
		
		foreach(Collider c in cols)
		{
			if(c.gameObject.tag == "Ant")
			{
				AntController fGuy = c.transform.gameObject.GetComponent<AntController>();
				
				if(fGuy != null && fGuy.team != team && fGuy.health > 0)
				{
					float dist = Vector3.Distance(transform.position, c.transform.position);
					// Ants within 2 units lose their full maxHealth, those within 3 units lose
					// half of it, and the rest in range only duck; an ant with maxHealth 100 at
					// 2.5 units takes 50.
					if(dist <= 2)
						fGuy.GunShot(fGuy.maxHealth, 2, ant, 1);
					else if(dist <= 3)
						fGuy.GunShot(fGuy.maxHealth * 0.5f, 2, ant, 1);
					else
						StartCoroutine(fGuy.Duck());
					
					// A kill counts toward pC.killsK only for ants that were alive before this
					// hit, as the check above requires.
					if(fGuy.health <= 0 && pC != null)
						pC.killsK++;
				}
			
				Dummy dum = c.transform.gameObject.GetComponent<Dummy>();
				
				if(dum != null && dum.team != team)
				{
					float dist = Vector3.Distance(transform.position, c.transform.position);
					// Damage falls off linearly: with damage 300 and range 4, a target 1 unit away
					// takes 300 * (1 - 0.25) = 225, and one at range or beyond none.
					dist = damage * Mathf.Max(1 - (dist / range), 0);
					int dmg = (int)dist;
					
					c.transform.gameObject.GetComponent<Dummy>().Explosion(dmg);
				}
			}
			
			else if(c.gameObject.tag == "LandMine")
			{
				float dist = Vector3.Distance(transform.position, c.transform.position);
				dist = damage * Mathf.Max(1 - (dist / range), 0);
				int dmg = (int)dist;
				
				c.transform.gameObject.GetComponent<LandMine>().health -= dmg;
			}
		}
	
		Destroy(this);
	}
	
	private void PlaySound(List<AudioClip> clip, float volume) 
	{
		// Random.Range with int arguments excludes the upper bound, so any clip of the list may
		// be chosen.
		int num = Random.Range(0, clip.Count);
		 
		if (clip[num] != null && soundOn == 1 && clip != null)
		{
			print("Playing once " + clip);
			audio.volume = volume;
			audio.PlayOneShot(clip[num]);
		}
	}
}
