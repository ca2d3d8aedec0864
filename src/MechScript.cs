/*
 * Drives a mechanic unit that walks from its spawn point to a standby spot, is sent to a wounded
 * ant, heals it, then walks home and destroys itself. Movement goes through Move, which sets the
 * nav agent destination and the move state. Update checks each frame for arrival within 1.2 units,
 * and Arrive then picks idle, a heal or destruction from healed and healTarget. While idle without
 * a target, it polls its base's capture flag on GamePlay every half second (teams 1 and 2 only) to
 * retreat to its start or go back to standby. Sounds play on two child audio sources, scaled by
 * GamePlay.soundVolume.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MechScript : MonoBehaviour {

	public int team;
	public AntController healTarget;
	public Vector3 startPos;
	public Vector3 standbyTarget;
	public NavMeshAgent navAgent;
	public Animator anim;
	public bool healed;
	public State currentState;
	public Vector3 movePos;
	public float speed = 3f;
	public bool swimming;
	public GameObject ripple;
	public AudioClip mechCalled;
	public AudioClip mechHealed;
	public AudioClip mechFoot;
	public AudioClip mechSwim;
	public GameObject ant_feet;
	public GameObject ant_voice;
	public bool retreat;
	GamePlay gP;

	public enum State {
		idle,
		move,
		healing
	}
	private int soundOn = 1;

	public enum PlaySpot{
		feet,
		voice 		
	}
	private float rangeTimer = 0.5f;
	private float sightDistance = 8f;
	public List<GameObject> enemyAnts = new List<GameObject>();
	public float healAmt = 0.25f;

	void Awake() {
		gP = GameObject.Find("Game_Play").GetComponent<GamePlay>();
		LoadStats();
	}

	void LoadStats() {
		// The stored heal stat is a percentage and becomes a fraction here, so 25 becomes 0.25.
		healAmt = ConvertToES.GetFloat("Mechanic_1_HP")/100;
	}

	void Start() {
		gP = GameObject.Find("Game_Play").GetComponent<GamePlay>();
		// Captured before the first Move so the unit can come back here when retreating or after
		// healing.
		startPos = transform.position;
		Move(standbyTarget);
		ripple.SetActive(false);
		StartCoroutine(GetEnemies());
	}
	
	/// <summary>
	/// Returns true at the first enemy with health above zero closer than dis; an empty list, or
	/// only dead or distant ants, gives false.
	/// </summary>
	bool CheckForEnemies(float dis) {
		AntController aC;
		float distance = 1000;
		float tempD = 0;
		if(enemyAnts.Count > 0) {
			for(int i = 0;i < enemyAnts.Count;i++) {
				aC = enemyAnts[i].GetComponent<AntController>();
				tempD = Vector3.Distance(transform.position, aC.transform.position);
				if(aC.health > 0f && dis > tempD) {
					return true;
				}
			}
		}	
		return false;
	}

	IEnumerator GetEnemies() {
		// Delays the scan by one second, so only ants in GamePlay's team lists at that moment are
		// gathered.
		yield return new WaitForSeconds(1f);
		FindEnemies();
	}

	void AddEnemies(List<GameObject> eList) {
		for(int i = 0;i < eList.Count;i++) {
			enemyAnts.Add(eList[i]);
		}
	}

	/// <summary>
	/// Appends the ants of the three other teams; a team outside 1 to 4 adds nothing, and each call
	/// appends again, so repeated calls duplicate entries.
	/// </summary>
	public void FindEnemies() {
		int counter = 0;
		if(team == 1) {
			AddEnemies(gP.team2Ants);
			AddEnemies(gP.team3Ants);
			AddEnemies(gP.team4Ants);
		}
		if(team == 2) {
			AddEnemies(gP.team1Ants);
			AddEnemies(gP.team3Ants);
			AddEnemies(gP.team4Ants);
		}
		if(team == 3) {
			AddEnemies(gP.team2Ants);
			AddEnemies(gP.team1Ants);
			AddEnemies(gP.team4Ants);
		}
		if(team == 4) {
			AddEnemies(gP.team2Ants);
			AddEnemies(gP.team3Ants);
			AddEnemies(gP.team1Ants);
		}
	}
	
	void Update () {
		if(GamePlay.paused) { return; }

		switch(currentState) {
		case State.idle:
			if(healTarget == null) {
				rangeTimer -= Time.deltaTime;
				if(rangeTimer <= 0f) {
					// Resetting to half a second means base capture is checked twice a second
					// rather than every frame.
					rangeTimer = 0.5f;
					if(team == 1) { 
						if(gP.base1Cap) {
							retreat = true;
							Move(startPos);
						}
					}
					else if(team == 2) { 
						if(gP.base2Cap) {
							retreat = true;
							Move(startPos);
						}
					}
				}
			}
			if(retreat) {
				rangeTimer -= Time.deltaTime;
				if(rangeTimer <= 0f) {
					rangeTimer = 0.5f;
					if(team == 1) { 
						if(!gP.base1Cap) {
							retreat = false;
							Move(standbyTarget);
						}
					}
					else if(team == 2) { 
						if(!gP.base2Cap) {
							retreat = false;
							Move(standbyTarget);
						}
					}
				}
			}
			break;
		case State.move:
			if(swimming) {
				// CrossFade and the looping sound start only when the clip isn't already enabled,
				// so they fire once per switch between walking and swimming instead of every
				// frame.
				if(!animation["Swim"].enabled) {
					PlaySoundForLoop(mechSwim, 1f, PlaySpot.voice);
					animation.CrossFade("Swim", 0.5f);
				}
			}
			else {
				if(!animation["Run"].enabled) {
					PlaySoundForLoop(mechFoot, 1f, PlaySpot.voice);
					animation.CrossFade("Run", 0.5f);
				}
			}

			// Arrival is a 1.2-unit radius around movePos, checked here rather than by the agent.
			if(1.2f > Vector3.Distance(transform.position, movePos)) {
				Arrive();
			}

			// If the target dies for good before being healed, the mech heads home with healed
			// set, so its next arrival destroys it instead of healing.
			if(healTarget != null && healTarget.currentState == AntController.State.realDead &&
			   !healed) {
				Move(startPos);
				healed = true;
			}
			break;
		case State.healing:
			break;
		}
	}
	
	public void SetTarget(AntController tAnt) {
		healTarget = tAnt;
		healTarget.CallMedic();
		PlaySound(mechCalled, 1f, PlaySpot.voice);
		tAnt.medicComing = true;
		// The destination is the ant's position at call time; it is not updated if the ant moves
		// afterwards.
		Move(tAnt.transform.position);
	}
	
	public void Move(Vector3 p) {
		animation.CrossFade("Run", 0.5f);
		movePos = p;
		navAgent.SetDestination(p);
		currentState = State.move;
	}
	
	void StartHeal() {
		currentState = State.healing;
		PlaySound(mechHealed, 1f, PlaySpot.voice);
		animation.CrossFade("Fix", 0.5f);
		StartCoroutine(Heal());
	}
	
	IEnumerator Heal() {
		// The full cycle is Move to the target, Arrive, StartHeal, this three-second wait, then
		// Move home; healed is set so arriving at startPos destroys the mech.
		transform.LookAt(healTarget.transform.position);
		yield return new WaitForSeconds(3f);
		animation.CrossFade("BreathIdle", 0.5f);
		Move(startPos);
		healTarget.Healed(healAmt);
		healed = true;
	}

	public void Arrive() {
		navAgent.Stop();
		// Ends the walking or swimming loop started in Update before idling, healing or being
		// destroyed.
		StopSound(PlaySpot.voice);
		animation.CrossFade("BreathIdle", 0.5f);
		// healed takes priority: once set, any arrival removes the unit.
		if(healed) {
			Destroy(gameObject);
		}
		else if(healTarget == null) {
			currentState = State.idle;
		}
		else {
			StartHeal();
		}
	}
	
	public void EnteredWater() {
		swimming = true;
		ripple.SetActive(true);
		// Water halves agent speed, 3 to 1.5 with the default; LeftWater restores it.
		navAgent.speed = speed * 0.5f;
	}
	
	public void LeftWater() {
		swimming = false;
		ripple.SetActive(false);
		navAgent.speed = speed;
	}

	void PlaySound(AudioClip clip, float volume, PlaySpot area){
		AudioSource aSource = ant_feet.audio;
		if(aSource.isPlaying) { return; }
		if(area == PlaySpot.feet) { aSource = ant_feet.audio; }
		else if(area == PlaySpot.voice) { aSource = ant_voice.audio; }
		// Final volume is the requested volume times the global setting, e.g. 1 × 0.5 gives 0.5.
		aSource.volume = volume * GamePlay.soundVolume;
		if(soundOn == 1) {
			if(clip != null) {
				print("Playing once "+clip);
				aSource.PlayOneShot(clip);
			}
		}
	}

	/// <summary>
	/// Assigns the clip to the chosen source and starts it, replacing whatever clip that source
	/// held; the source's own loop setting decides whether it repeats.
	/// </summary>
	void PlaySoundForLoop(AudioClip clip, float volume, PlaySpot area){
		AudioSource aSource = ant_feet.audio;
		if(aSource.isPlaying) { return; }
		if(area == PlaySpot.feet) { aSource = ant_feet.audio; }
		else if(area == PlaySpot.voice) { aSource = ant_voice.audio; }
		aSource.volume = volume * GamePlay.soundVolume;
		if(soundOn == 1) {
			if(clip != null) {
				if(!aSource.isPlaying) {
					print("Playing "+clip);
					aSource.clip = clip;
					aSource.Play();
				}
			}
		}
	}

	void StopSound(PlaySpot area){
		AudioSource aSource = ant_feet.audio;
		if(area == PlaySpot.feet) { aSource = ant_feet.audio; }
		else if(area == PlaySpot.voice) { aSource = ant_voice.audio; }
		if(soundOn == 1) {
			if(aSource.isPlaying) {
				aSource.Stop();
			}
		}
	}
}
