/*
 * Drives a trigger volume that changes how ants and medics move, animate and take damage while
 * inside it. OnTriggerEnter applies the effect chosen by triggerType. This can be a speed change,
 * an animation cross-fade, cover, water state, a trip or a slip, or for Fire and Gas, adding the
 * ant to a list. FixedUpdate damages listed ants once each attackRate seconds, gated by canAttack
 * and reset by FireAttack, and credits kills to the linked player by mine type. OnTriggerStay
 * plays a step sound, and OnTriggerExit undoes the entry state and resumes movement unless a timer
 * does that instead.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AnimationTrigger : MonoBehaviour 
{
	public enum TriggerType
	{
		Leap,
		Jump,
		SlipBackwards,
		JumpTrip,
		TipToe,
		Swim,
		Cover,
		Fire,
		Gas
	}
	
	public enum mineType
	{
		land,
		gas,
		flame,
		water
	}
	public TriggerType triggerType;
	/// <summary>
	/// Enum name of triggerType, filled in Start and used as the animation clip name on entry.
	/// </summary>
	public string triggerName;
	private float speedbackup;
	public bool onTimer = false;
	public GameObject WaterSplash;
	public AudioClip tipToeSound;
	
	/// <summary>
	/// Picks which kill counter on pc a kill from this volume increases.
	/// </summary>
	public mineType mType;
	//water mine related
	public PlayerController pc;
	
	/// <summary>
	/// Nav speed given to ants on entry when MoveModifier is on; also the tip-toe speed.
	/// </summary>
	public float SpeedAdjust = 1.0f;
	public float medicSpeedAdjust = 1.5f;
	public float medicAnimSpeedAdjust = 1.5f;
	public float fallDelay = 1f;
	public bool  DropFlagImmediately = true;
	public bool MoveModifier = true;
	public float animBlend = 0.1f;
	public float animSpeed = 1.0f;
	/// <summary>
	/// Seconds AnimTimer waits before releasing an ant when onTimer is set.
	/// </summary>
	public float animTimer = 0.5f;
	
	private bool canAttack = true;
	public float attackRate = 0.5f;
	public float damage = 5f;
	
	public List<Transform> coverPos = new List<Transform>();
	//gas & fire stuff
	public List<AntController> ants = new List<AntController> ();
	/// <summary>
	/// When false, leaving only clears cover and the rest of the exit handling is skipped.
	/// </summary>
	public bool needsExit = true;
	public float gasDur = 3f;
	/// <summary>
	/// When false, entering the volume does nothing.
	/// </summary>
	public bool volActive = true;
	/// <summary>
	/// When true, Start registers this trigger in the at list of GamePlay.
	/// </summary>
	public bool disableAtEnd = true;
	
   void Awake()
	{
		// Fire and Gas damage come from stored values, replacing the inspector value before Start
		// or any trigger event runs.
		if(triggerType == TriggerType.Fire)
		{
			damage = ConvertToES.GetFloat("FireMine_5_FD");	//set damage
		}
		
		if(triggerType == TriggerType.Gas)
		{
			damage = ConvertToES.GetFloat("GasMine_7_GD");	
		}
	}
	void Start () 
	{
		triggerName = System.Enum.GetName(typeof(TriggerType),
							    triggerType);
		
		if(disableAtEnd == true)
		{
			GameObject.Find("Game_Play").GetComponent<GamePlay>().at.Add(this);
		}
							
	}
	void FixedUpdate()
	{
        // Nothing ticks while the game is paused, so damage timing halts too.
        if (GamePlay.paused) return;

		//attack them if there are any ants
		if(ants.Count > 0 && canAttack == true)
		{
			// Cleared before the pass and set again by FireAttack; example: with attackRate 0.5, a
			// listed ant is hit about twice a second.
			canAttack = false;
			
			for(int i = 0; i < ants.Count; i++)//find messed up ants and remove them
			{		
				if(ants[i] != null)
				{
					// RemoveAt shifts the list, so the next ant is checked at this same index on
					// the next turn of the loop.
					if(ants[i].health <= 0)
					{
						ants.RemoveAt(i--);
						continue;
					}
					
					if(triggerType == TriggerType.Fire)
					{
						if(ants.Count > i && ants.Count > 0)//avoid annoying bug
						{
							
							// Fire passes 3 as the second GunShot argument, where gas passes 1.
							if(ants[i] != null)
							{	ants[i].GunShot(damage,3,null,1);	
							
								if(ants[i].health <= 0)	//if this is enough to kill him
								{
									// A kill is credited only when this hit drops health to 0 or
									// below and a player is linked; the counter follows mType, not
									// triggerType.
									if(pc != null)
									{
										switch(mType)
										{
										case mineType.land:
											pc.killsLM++;										
											break;
										case mineType.gas:
											pc.killsGM++;										
											break;
											case mineType.flame:
											pc.killsFM++;										
											break;
											case mineType.water:
											pc.killsWM++;										
											break;
										}	
									}

								}
							
							}
							
						}

					}
					
					else if(triggerType == TriggerType.Gas)
					{
						
						if(ants.Count > i && ants[i] != null)
						{
							ants[i].GunShot(damage,1,null,1);
							
							// The gas values are handed to the ant along with the hit.
							ants[i].gasDmg = damage;
							ants[i].gasDmgInt = attackRate;
							ants[i].gasTimer = gasDur;
							
							if(ants[i].health <= 0)	//if this is enough to kill him
							{
								if(pc != null)
								{
									switch(mType)
									{
									case mineType.land:
										pc.killsLM++;										
										break;
									case mineType.gas:
										pc.killsGM++;										
										break;
									case mineType.flame:
										pc.killsFM++;										
										break;
									case mineType.water:
										pc.killsWM++;										
										break;
									}	
								}

							}
							
						}
						
					}
						
				}
					
			}

			// Started after every pass, so the next pass waits attackRate seconds.
			StartCoroutine(FireAttack());
		}

	}
	
	/// <summary>
	/// Ignored for ants with ignoreHazards; does nothing when MoveModifier is set; otherwise puts
	/// the ant in cover or starts DropFlag.
	/// </summary>
	public virtual void VolumeEnter(AntController ant)
	{
		if(ant.ignoreHazards == false)
		{
			if(MoveModifier)
			{
				return;
			}
			else	if(triggerType == TriggerType.Cover)
			{
				ant.inCover = true;
			}
			else if(DropFlagImmediately)
			{
				StartCoroutine(DropFlag(ant.anim));
			}
		}
		
	}
	
	IEnumerator FireAttack()
	{
		yield return new WaitForSeconds(attackRate);
		canAttack = true;
	}
	
	void AssignPosition(AntController a)
	{
		// coverPos must hold at least one point; the integer Random.Range excludes its upper
		// bound, so indices 0 to Count - 1 can be picked.
		a.Move(coverPos[ Random.Range(0,coverPos.Count)].position,true);
	}
	public virtual void VolumeExit(AntController ant)
	{
	}

	IEnumerator DropFlag(Animator anim)
	{
		yield return new WaitForSeconds(fallDelay);
	}
	IEnumerator NavPause(AntController a)//only for jump trip
	{
		// Halts navigation for fallDelay seconds, then clears inVolume and sends the ant back
		// toward its stored destination.
		a.navAgent.Stop();
		yield return new WaitForSeconds(fallDelay);
		a.inVolume = false;
		a.Move(a.movePos,true);
	}
	
	void OnTriggerEnter (Collider other) 
    {
		if(!volActive)	return;
		
		// The splash is made for any collider entering a Swim volume, before the tag check.
		if(triggerType == TriggerType.Swim)//for all splash effect
		{
			Instantiate(WaterSplash, other.transform.position, this.transform.rotation);
		}
		
		
		if(other.tag == "Ant")//for all ANTS
		{
			GameObject ant = other.gameObject;
			
			AntController antController = ant.GetComponent<AntController>();
			
			if(antController != null)//if salvo mech
			{
				// Ants of type 1 or 9 are unaffected by any trigger.
				if(antController.antType == 1 || antController.antType == 9)
				{
					return;
				}
				
				// These types freeze movement and stop the ant's sounds until exit or AnimTimer
				// releases it.
				if(triggerType == TriggerType.SlipBackwards || triggerType == TriggerType.Jump
					|| triggerType == TriggerType.JumpTrip ||triggerType == TriggerType.Leap )	
				{
					antController.cantMove = true;  
					antController.StopSounds();
				}
				
				
				antController.inVolume = true;
				
				if(triggerType == TriggerType.TipToe)
				{	
					antController.tipToe = true;
					antController.tipToeSpeed = SpeedAdjust;
				}
				if(triggerType == TriggerType.Leap)
				{
					antController.Leap();
				}
				if(triggerType == TriggerType.Jump)
				{
					antController.Jummped();
				}
				
				if(triggerType == TriggerType.Swim)
				{
					antController.inWater = true;
					antController.WaterSplash();
				}
				
				// Only living ants get the speed, animation, cover, timer and damage handling
				// below.
				if(antController.health > 0)
				{
				
				if(MoveModifier)
				{
					// Type 12 keeps its own speed and plays Walkover instead of the clip named
					// after triggerType, except on SlipBackwards, where it plays none.
					if (antController.antType != 12)//for non meindion
					{
						antController.navAgent.speed = SpeedAdjust;
					}
				}
				if(triggerType == TriggerType.Cover)
				{
					// An ant only takes cover when its move destination is within 1.5 units of
					// this volume's position, so ants merely passing through are not held.
					if(Vector3.Distance(antController.movePos,this.transform.position) < 1.5f)
					{
						antController.inCover = true;
						AssignPosition(antController);
					}
				}
				else if(triggerType != TriggerType.Fire && triggerType != TriggerType.Gas)//for meditron
				{
					if(antController.antType != 12)
					{
						ant.animation[triggerName].speed = animSpeed;
						ant.animation.CrossFade(triggerName,animBlend);
					}
					else
					{
						if(triggerType != TriggerType.SlipBackwards)
						{
							ant.animation["Walkover"].speed = animSpeed;
							ant.animation.CrossFade("Walkover",animBlend);
						}
					}
				}
				
				// With onTimer, AnimTimer later releases the ant and OnTriggerExit skips its own
				// resume.
				if(onTimer)			StartCoroutine(AnimTimer(ant));
				
				if(DropFlagImmediately)		StartCoroutine(DropFlag(antController.anim));
				
				if(triggerType == TriggerType.SlipBackwards)		antController.Slipped();
				
					if(triggerType == TriggerType.JumpTrip)	{ 	antController.Tripped();
																StartCoroutine(NavPause(antController));
																
															}
				if(triggerType == TriggerType.Fire || triggerType == TriggerType.Gas)
				{
					// Fire and Gas only add the ant here; FixedUpdate does the damage.
					ants.Add(antController);
				}
						
				}
				

			}
			else//for mistons only
			{
				// Tagged objects without an AntController are handled only if they carry a
				// MedicScript.
				if(ant.GetComponent<MedicScript>() != null)
				{
					MedicScript mScript = ant.GetComponent<MedicScript>();
					
					if(MoveModifier)//if should move. swim  not,
					{	
						mScript.inVolume = true;
						mScript.navAgent.speed = medicSpeedAdjust;	
					}
					
					if(triggerType == TriggerType.Swim && mScript != null)
					{
						mScript.EnteredWater();
					}
					
					// Medics play Leap on Leap volumes and Jump on every other type, at
					// medicAnimSpeedAdjust.
					if(triggerType == TriggerType.Leap)
					{
						ant.animation["Leap"].speed =  medicAnimSpeedAdjust;
						ant.animation.CrossFade("Leap",animBlend);	
					}
					else//everything else
					{
						ant.animation["Jump"].speed = medicAnimSpeedAdjust;
						ant.animation.CrossFade("Jump",animBlend);
					}
				}

			}
			
		}//END IF ANT TAG
	}
	
	IEnumerator AnimTimer(GameObject obj)
	{
		yield return new WaitForSeconds(animTimer);
			
		// An ant that died during the wait, or any ant when MoveModifier is off, is left as it is.
		if(MoveModifier && obj.GetComponent<AntController>().health > 0)//not a return point
		{
			obj.GetComponent<AntController>().inVolume = false;
			
			obj.GetComponent<AntController>().cantMove = false;
			
			obj.GetComponent<AntController>().MoveAfterVolume(obj.GetComponent<AntController>().movePos);
		}
		
	}
	
	void OnTriggerStay(Collider other)
	{
		if(other.tag == "Ant" && other.GetComponent<AntController>() != null)
		   if(other.GetComponent<AntController>().health > 0)
		{
			GameObject ant = other.gameObject;
			
			AntController antController = ant.GetComponent<AntController>();
			
			// The sound only plays while a living ant is in the move state.
			if(antController != null && antController.currentState == AntController.State.move)
			{
				PlaySoundForLoop(tipToeSound,1.0f);
			}
			
			
		}
		
	}
			
	void OnTriggerExit (Collider other)
    { 
		if(other.tag == "Ant" && needsExit == true)
		{
			// The volume's sound stops whenever any ant leaves, even if another is still inside.
			if(audio != null)
			{
				audio.Stop();
			}
			
			GameObject ant = other.gameObject;
			
			AntController antController = ant.GetComponent<AntController>();
			
			if(antController != null)//if salvo mech
			{
				// Dead ants get none of the exit handling.
				if(antController.health > 0)
				{
				
				if(antController.antType == 1 || antController.antType == 9)
				{
					return;
				}
				
				if(triggerType == TriggerType.SlipBackwards || triggerType == TriggerType.Jump
					|| triggerType == TriggerType.JumpTrip ||triggerType == TriggerType.Leap )
				{
					// After a trip, slip, jump or leap, AI ants reset pursueTimer and are sent
					// again to their stored destination.
					if(antController.aiCont)
					{
						antController.pursueTimer = 0;
						
						if(antController.aiCon.aiState == AntAIController.State.gettingHealth)
						{
							antController.Move(antController.movePos,false);					
						}
						else
						{
							antController.Move(antController.movePos,false);
						}
					}
				}
				
				
				antController.inVolume = false;
				
				
				
				if(triggerType == TriggerType.TipToe)
				{	antController.tipToe = false;	}
				
				if(triggerType == TriggerType.Swim)
				{
					antController.inWater = false;	
					antController.LeftWater();
					
					// Leaving water refills the drown timer to its maximum.
					antController.drowntimer = antController.drowntimermax;
				}
				
				// Without onTimer, leaving resumes movement here; otherwise AnimTimer does it.
				if(!onTimer && antController != null)
				{
					antController.MoveAfterVolume(antController.movePos);
					
					if(triggerType == TriggerType.Cover && antController != null)
					{
						VolumeExit(antController);
						
						antController.inCover = false;	
					}
					
					if(triggerType == TriggerType.Fire || triggerType == TriggerType.Gas )//ants filter to remove anty dead ants
					{
						for(int i = 0; i < ants.Count; i++)
						{
							if(ants[i] == antController)
							{
								ants.RemoveAt(i);	
							}
							
						}

					}
					
					
				}
				
				}

			}
			else
			{
				if(triggerType == TriggerType.Swim)
				{
					MedicScript m = ant.GetComponent<MedicScript>();
					if(m != null)
					{
						m.LeftWater();
					}
				}
				
				
				// A leaving medic has its inVolume flag cleared, whatever the trigger type.
				MedicScript mScript = ant.GetComponent<MedicScript>();
				if(mScript != null)
					mScript.inVolume = false;
			}
			
		}
		else if(other.tag == "Ant" && triggerType == TriggerType.Cover)
		{
			// Reached when needsExit is false; a cover volume still releases the ant from cover.
			AntController antController = other.gameObject.GetComponent<AntController>();			
			if(antController != null)
			{
				VolumeExit(antController);
				antController.inCover = false;
			}
		}
	}
	
	private void PlaySoundForLoop(AudioClip c, float vol)
	{
		// Starts the clip only when nothing is playing, so repeated calls from OnTriggerStay do
		// not restart it each physics step.
		if(audio != null && audio.isPlaying == false && c != null)
		{
			audio.clip = c;
			audio.Play();
		}
	}
}
