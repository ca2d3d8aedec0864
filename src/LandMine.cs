/*
 * Models a placed mine that loads its stats by type from the ConvertToES store, blinks its light
 * and explodes when an enemy ant or a beetle touches it or when its health reaches zero. Explode
 * spawns the blast effect and ground debris, shakes the camera, damages what is in range with
 * linear falloff, credits kills to pc by mine type, and destroys the floating health bars and
 * itself. Targeted shows the icon and the bars for three seconds, which Update counts down while
 * refreshing them. After 1.5 seconds, friendly ants that touch the mine jump.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;

public class LandMine : MonoBehaviour 
{
	public enum mineType {land, gas, flame, water};
	public mineType mType;
	
	public int team;
	
	public GameObject explosion;

	public GameObject targetIcon;
	
	public float range = 1;
	
	public int damage = 50;
	
	public int dmgType = 2;
	
	public float health = 20;
	public float maxHealth = 20;
	
	public bool showHealth = false;
	
	public Texture hBarBack, hBar;
	
	public List<FloatingHealthBarLandMine> floatingHealthBars = new List<FloatingHealthBarLandMine>();
	
	public Light light;
	private float lTimer;
	
	public Vector3 exRot = new Vector3(90,0,90);
	
	private AntController ant;
	
	public PlayerController pc;
	
	public float smallBarTimer;
	
	public float iconOffSetMin;
	public float iconOffSetMax;
	public float iconOffSetFar;
	
	private bool canJump = false;
	
	// environment debris
	public GameObject debrisGrass;
	public GameObject debrisDirt;
	public GameObject debrisRock;
	public GameObject debrisWood;
	
	/// <summary>
	/// LoadStats runs in Awake, so health, damage and range come from the store before Start and
	/// Update use them.
	/// </summary>
	void Awake() 
	{
		if (animation.GetClip("Spawn") != null) 
		{
			// Play the clip
			animation.CrossFade("Spawn", 0.5f);
		}
		
		LoadStats();
	}
	
	/// <summary>
	/// Reads the current-level values that ItemClasses.SaveStats writes for items named LandMine,
	/// FireMine, WaterMine and GasMine with itemType 4 to 7; damage is truncated to an int, and
	/// health starts full.
	/// </summary>
	void LoadStats()
	{
		if(mType == mineType.land)
		{
			maxHealth = ConvertToES.GetFloat("LandMine_4_HL");
			health = maxHealth;
			damage = (int)ConvertToES.GetFloat("LandMine_4_DM");
			range = ConvertToES.GetFloat("LandMine_4_DR");
		}
		
		if(mType == mineType.flame)
		{
			maxHealth = ConvertToES.GetFloat("FireMine_5_HL");
			health = maxHealth;
			damage = (int)ConvertToES.GetFloat("FireMine_5_DM");
			range = ConvertToES.GetFloat("FireMine_5_DR");
		}
		
		if(mType == mineType.water)
		{
			maxHealth = ConvertToES.GetFloat("WaterMine_6_HL");
			health = maxHealth;
			damage = (int)ConvertToES.GetFloat("WaterMine_6_DM");
			range = ConvertToES.GetFloat("WaterMine_6_DR");
		}
		
		if(mType == mineType.gas)
		{
			maxHealth = ConvertToES.GetFloat("GasMine_7_HL");
			health = maxHealth;
			damage = (int)ConvertToES.GetFloat("GasMine_7_DM");
			range = ConvertToES.GetFloat("GasMine_7_DR");
		}
	}
	
	void Start () 
	{
		GamePlay gp = GameObject.Find("Game_Play").GetComponent<GamePlay>();
		
		// Each player in GamePlay is asked to spawn a floating health bar for this mine;
		// Targeted(false) then hides the icon and every bar in floatingHealthBars.
		for(int i = 0; i < gp.players.Count; i++)
		{
			gp.players[i].SpawnFloatingBarLM(this);
		}
		
		Targeted(false);
		
		StartCoroutine(ExplodeTimer());
	}
	
	IEnumerator ExplodeTimer()
	{
		// After 1.5 seconds canJump lets friendly ants that touch the mine jump, whereas contact
		// with an enemy explodes the mine at any time.
		yield return new WaitForSeconds(1.5f);
		
		canJump = true;
	}
	
	void Update () 
	{
		if (GamePlay.paused == true) {
			return;
		}
		
		// Intensity is |cos(3t) + 1|, which swings between 0 and 2 about every 2.1 seconds.
		float cosVal = Mathf.Cos(lTimer * 3);
		lTimer += Time.deltaTime;
		
		if(light != null)
			light.intensity = Mathf.Abs(cosVal + 1);
		
		// Health lowered from outside, for example by a Kamakazi blast, sets the mine off on its
		// next unpaused frame.
		if(health <= 0)
			Explode();
			
		// Targeted(true) sets this timer to 3, so the bars refresh for three seconds and then hide
		// again.
		if(smallBarTimer > 0)
		{
			showHealth = true;
			smallBarTimer -= Time.deltaTime;
			
			for(int i = 0; i < floatingHealthBars.Count; i++)
				floatingHealthBars[i].UpdateHealth(health, maxHealth);
			
			if(smallBarTimer <= 0)
			{
				showHealth = false;
				Targeted(false);
			}
		}
	}
	
	void OnCollisionEnter(Collision c)
	{
		if(c.gameObject.tag == "Ant" && c.transform.gameObject.GetComponent<AntController>() != null)
		{
			if(c.transform.gameObject.GetComponent<AntController>().team != team)
			{
				Explode();
			}
			else if(canJump == true)
			{
				ant = c.transform.gameObject.GetComponent<AntController>();
				
				// Ant types 9, 1 and 12 never jump here.
				if(ant.antType != 9 && ant.antType != 1 && ant.antType != 12)
				{
					ant.animation["Jump"].speed = 1;
					ant.animation.CrossFade("Jump", 0.1f);
					// cantMove holds the ant still until StopJump clears it 0.45 seconds later.
					ant.cantMove = true;
					
					StartCoroutine(StopJump(ant));
				}
			}
		}
		
		if(c.gameObject.tag == "Beetle" && c.transform.gameObject.GetComponent<Beetle>() != null)
		{
			Explode();
		}
		
	}
	
	void OnCollisionExit(Collision other)
	{
		if(other.gameObject.tag == "Ant")
		{ 
			GameObject hit = other.gameObject; 
			AntController hitA = hit.GetComponent<AntController>();
			
			if(hitA != null)
			{
				// Leaving the mine resets the ant's agent speed: runSpeed when canRevive is set,
				// limpSpeed otherwise.
				if (hitA.canRevive)
				{
					hitA.navAgent.speed = hitA.runSpeed;
				}
				else
				{
					hitA.navAgent.speed = hitA.limpSpeed;
				}
			}
		}
	}
	
	IEnumerator StopJump(AntController jumper)
	{
		yield return new WaitForSeconds(0.45f);
		jumper.cantMove = false;
	}
	
	public void Targeted(bool tar)
	{
		if(tar == true)
		{
			targetIcon.SetActive(true);
			smallBarTimer = 3;
			
			targetIcon.GetComponent<CFX2_AutoRotate>().ScaleUp();
			
			for(int i = 0; i < floatingHealthBars.Count; i++)
				floatingHealthBars[i].gameObject.SetActive(true);
			
		}
		else
		{
			smallBarTimer = 0;
			
			targetIcon.GetComponent<CFX2_AutoRotate>().ScaleDown();
			
			for(int i = 0; i < floatingHealthBars.Count; i++)
				floatingHealthBars[i].gameObject.SetActive(false);
		}
	}
	
	void Explode()
	{
		GameObject ex = Instantiate(explosion, transform.position, Quaternion.Euler(exRot)) as GameObject;
		Explosion exCode = ex.GetComponent<Explosion>();
		if(exCode != null)
			exCode.pC = pc;
		
		Debris();
		
		// Without a main camera, the mine is destroyed right after the effect and debris and deals
		// no damage.
		if(gameObject == null || Camera.main == null) 
		{
			Destroy(gameObject);
			return;
		}
		
		Camera.main.GetComponent<TouchCamera>().CameraShake(1, transform.position);
		
		// OverlapSphere does not return disabled colliders, so the mine leaves itself out of the
		// blast.
		transform.collider.enabled = false;
		
		Collider[] cols = Physics.OverlapSphere(transform.position, range);
		
		foreach(Collider c in cols)
		{
			if(c.gameObject.tag == "Ant")
			{
				if(c.transform.gameObject.GetComponent<AntController>() != null)
				{
					// Read before the hit, so that kills are credited only for ants this blast
					// kills.
					bool wasAlive = c.transform.gameObject.GetComponent<AntController>().health > 0;
					// On easy and medium, enemy ants take falloff damage and friendly ants get a
					// zero-damage hit of type 2; on hard and kama, every ant in range takes
					// damage.
					if(GamePlay.difLevel == GamePlay.DLevel.easy || GamePlay.difLevel == GamePlay.DLevel.medium)
					{
						if(c.transform.gameObject.GetComponent<AntController>().team != team)
						{
							float dist = Vector3.Distance(transform.position, c.transform.position);
							// With damage 50 and range 1, an ant 0.5 units away takes 50 * (1 -
							// 0.5) = 25, and one at range or beyond none.
							dist = damage * Mathf.Max(1 - (dist / range), 0);
							int dmg = (int)dist;
							c.transform.gameObject.GetComponent<AntController>().GunShot(dmg, dmgType, null, 1);
						}
						else if(c.transform.gameObject.GetComponent<AntController>().team == team)
						{
							c.transform.gameObject.GetComponent<AntController>().GunShot(0, 2, null, 1);
						}
					}
					else if(GamePlay.difLevel == GamePlay.DLevel.hard || GamePlay.difLevel == GamePlay.DLevel.kama)
					{
						float dist = Vector3.Distance(transform.position, c.transform.position);
						dist = damage * Mathf.Max(1 - (dist / range), 0);
						int dmg = (int)dist;
						c.transform.gameObject.GetComponent<AntController>().GunShot(dmg, dmgType, null, 1);
					}
					
					// Kills are credited to the mine type's counter on the player, and only when
					// pc is set and the ant was alive before the blast.
					if(wasAlive && c.transform.gameObject.GetComponent<AntController>().health <= 0 && pc != null)
					{
						switch(mType)
						{
							case mineType.land:
								pc.killsLM ++;
								break;
							
							case mineType.gas:
								pc.killsGM ++;
								break;
							
							case mineType.flame:
								pc.killsFM ++;
								break;
							
							case mineType.water:
								pc.killsWM ++;
								break;
						}
					}
				}
				else if(c.transform.gameObject.GetComponent<Dummy>() != null && c.transform.gameObject.GetComponent<Dummy>().team != team)
				{
					float dist = Vector3.Distance(transform.position, c.transform.position);
					dist = damage * Mathf.Max(1 - (dist / range), 0);
					int dmg = (int)dist;
					
					c.transform.gameObject.GetComponent<Dummy>().Explosion(dmg);
				}
			}
			
			if(c.gameObject.tag == "Beetle")
			{
				// Beetles in range take the full damage, with no falloff and no team check.
				c.gameObject.GetComponent<Beetle>().Damage(damage, null);
			}
		}
		
		// The bars are separate objects, so they are destroyed along with the mine.
		for(int i = 0; i < floatingHealthBars.Count; i++)
			Destroy(floatingHealthBars[i].gameObject);
		
		Destroy(gameObject);
	}
	
	void Debris()
	{
		Ray ray = new Ray (transform.position, -Vector3.up);
		RaycastHit hit;
		// The ray hits only layer 12, up to 25 units below the mine, and the tag of the ground it
		// hits picks the debris prefab; any other tag spawns nothing.
		LayerMask mask = 1 << 12; 
		if (Physics.Raycast(ray, out hit, 25, mask)) 
		{	
			if(hit.transform.gameObject.tag == "Env_Grass")
			{
				Instantiate(debrisGrass, transform.position, Quaternion.Euler(0, 0, 0));	
			}
			
			if(hit.transform.gameObject.tag == "Env_Dirt")
			{
				Instantiate(debrisDirt, transform.position, Quaternion.Euler(0, 0, 0));	
			}
			
			if(hit.transform.gameObject.tag == "Env_Rock")
			{
				Instantiate(debrisRock, transform.position, Quaternion.Euler(0, 0, 0));	
			}
			
			if(hit.transform.gameObject.tag == "Env_Wood")
			{
				Instantiate(debrisWood, transform.position, Quaternion.Euler(0, 0, 0));	
			}
		}
	}
}
