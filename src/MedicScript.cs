/*
 * Drives a medic unit that leaves its spawn point for a standby spot, is sent to a wounded ant,
 * heals it over three seconds, then walks back and destroys itself. Move sets the nav destination
 * and move state; Update checks arrival within 1.2 units, and Arrive picks idle, healing or
 * removal. SetTarget and Arrive keep GamePlay's per-team count of medics out in step for teams 1
 * and 2. When the target is in water, the medic keeps a trailing drag point from its own positions
 * and uses swim animations. A carried target follows attachPoint until arrival.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MedicScript : MonoBehaviour {

	public int team;
	public AntController healTarget;
	public Vector3 startPos;
	public Vector3 standbyTarget;
	public NavMeshAgent navAgent;
	public Animator anim;
	public bool healed;
	public State currentState;
	public Vector3 movePos;
	public bool healing;
	public Vector3 dragPoint;
	public Vector3 newdragPoint;
	public bool inwater;
	public bool inVolume;
	public float speed = 3f;
	public bool swimming;
	public float timer = 0.5f;
	public bool gotPoint;
	public bool attach;
	public GameObject ripple;
	public Transform attachPoint;
	public Transform dropAntPoint;
	public AudioClip medicCalled;
	public AudioClip medicHealed;
	public AudioClip medicFoot;
	public AudioClip medicSwim;
	public GameObject ant_feet;
	public GameObject ant_voice;
	public bool retreat;
	GamePlay gP;
	
	public enum State {
		idle,
		move,
		healing,
		drag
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
		// The stored heal stat is a percentage and becomes a fraction here: 40 gives 0.4.
		healAmt = ConvertToES.GetFloat("Medic_0_HP")/100;
	}
	
	void Start() {
		// Saved before the first Move so retreats and the trip home after healing lead back here.
		startPos = transform.position;
		Move(standbyTarget);
		ripple.SetActive(false);
		StartCoroutine(GetEnemies());
	}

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
		yield return new WaitForSeconds(1f);
		FindEnemies();
	}

	void AddEnemies(List<GameObject> eList) {
		for(int i = 0;i < eList.Count;i++) {
			enemyAnts.Add(eList[i]);
		}
	}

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
		// Until the medic enters water, its position is sampled every second, the first time after
		// 0.5 s. dragPoint takes the previous sample, so it trails one sample behind: at 0.5 s it
		// gets the default zero vector, and at 1.5 s the position from 0.5 s.
		if(inwater && !gotPoint) {
			timer -= Time.deltaTime;
			if(timer <= 0f) {
				timer = 1f;
				dragPoint = newdragPoint;
				newdragPoint = transform.position;
			}
		}
		switch(currentState) {
		case State.idle:
			if(healTarget == null) {
				rangeTimer -= Time.deltaTime;
				if(rangeTimer <= 0f) {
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
				if(!animation["Swim"].enabled) {
					PlaySoundForLoop(medicSwim, 1f, PlaySpot.voice);
					animation.CrossFade("Swim", 0.5f);
				}
			}
			else {
				if(!animation["Run"].enabled) {
					PlaySoundForLoop(medicFoot, 1f, PlaySpot.voice);
					animation.CrossFade("Run", 0.5f);
				}
				// Restores full speed each frame on land unless inVolume holds it, since
				// EnteredWater had halved it.
				if(!inVolume) {
					navAgent.speed = speed;
				}
			}
			
			// While attached, the target snaps to attachPoint every frame so it travels with the
			// medic.
			if(attach) {
				healTarget.transform.position = attachPoint.position;
			}
			if(1.2f > Vector3.Distance(transform.position, movePos)) {
				Arrive();
			}
			
			// If the target dies for good before healing, the medic heads home with healed set, so
			// its next arrival destroys it and lowers the medic count.
			if(healTarget != null && healTarget.currentState == AntController.State.realDead &&
			   !healed) {
				Move(startPos);
				healed = true;
			}
			break;
		case State.drag:
			break;
		case State.healing:
			break;
		}
	}
	
	public void EnteredWater() {
		// Setting gotPoint stops the drag point sampling in Update, freezing dragPoint at its last
		// value.
		gotPoint = true;
		swimming = true;
		ripple.SetActive(true);
		navAgent.speed = speed * 0.5f;
	}
	
	public void LeftWater() {
		swimming = false;
		ripple.SetActive(false);
		navAgent.speed = speed;
	}
	
	public void SetTarget(AntController tAnt) { 
		// Raised here and lowered only when Arrive destroys a healed medic, so the count covers
		// medics between call and removal; teams 3 and 4 are not counted.
		if(team == 1) { gP.team1MedicOut++; }
		else if(team == 2) { gP.team2MedicOut++; }
		healTarget = tAnt;
		PlaySound(medicCalled, 1f, PlaySpot.voice);
		tAnt.medicComing = true;
		Move(tAnt.transform.position);
		// inwater is fixed from the target's state at call time, and this class never clears it;
		// it selects the swim heal and swim animations.
		if(tAnt.inWater)
			inwater = true;
	}
	
	public void Move(Vector3 p) {
		animation.CrossFade("Run", 0.5f);
		movePos = p;
		navAgent.SetDestination(p);
		currentState = MedicScript.State.move;
	}
	
	void StartHeal() {
		currentState = MedicScript.State.healing;
		if(inwater) {
			animation.CrossFade("Swinheal", 0.5f);
		}
		else {
			animation.CrossFade("Inject", 0.5f);
		}
		// healing is never reset in this class, so Heal runs at most once per medic even if
		// StartHeal is reached again.
		if(!healing){
			healing = true;
			StartCoroutine(Heal());
		}
	}
	
	IEnumerator Heal() {
		// Faces the target, plays the healed sound halfway through the three seconds, then heads
		// home before applying healAmt; healed makes the arrival home destroy the medic.
		transform.LookAt(healTarget.transform.position);
		yield return new WaitForSeconds(1.5f);
		PlaySound(medicHealed, 1f, PlaySpot.voice);
		yield return new WaitForSeconds(1.5f);
		if(inwater) {
			animation.CrossFade("Swim", 0.5f);
		}
		else {
			animation.CrossFade("BreathIdle", 0.5f);
		}
		Move(startPos);
		healTarget.Healed(healAmt);
		healed = true;
	}
	
	public void Arrive() {
		navAgent.Stop();
		StopSound(PlaySpot.voice);
		animation.CrossFade("BreathIdle", 0.5f);
		if(healed) {
			if(team == 1) { gP.team1MedicOut--; }
			else if(team == 2) { gP.team2MedicOut--; }
			Destroy(gameObject);
		}
		else if(healTarget == null) {
			currentState = State.idle;
		}
		else {
			// A carried target is set down at dropAntPoint, flagged as collected and given the
			// DeathShoot pose before healing starts.
			if(attach) { 
				healTarget.transform.position = dropAntPoint.position;
				healTarget.gotByMedic = true;
				healTarget.animation.CrossFade("DeathShoot", 0.1f);
				attach = false;
			}
			StartHeal();
		}
	}

	void PlaySound(AudioClip clip, float volume, PlaySpot area){
		AudioSource aSource = ant_feet.audio;
		if(aSource.isPlaying) { return; }
		if(area == PlaySpot.feet) { aSource = ant_feet.audio; }
		else if(area == PlaySpot.voice) { aSource = ant_voice.audio; }
		// Volume is the requested level times GamePlay.soundVolume; PlayOneShot lets the clip
		// overlap whatever the source already holds.
		aSource.volume = volume * GamePlay.soundVolume;
		if(soundOn == 1) {
			if(clip != null) {
				aSource.PlayOneShot(clip);
			}
		}
	}
	
	void PlaySoundForLoop(AudioClip clip, float volume, PlaySpot area){
		AudioSource aSource = ant_feet.audio;
		if(aSource.isPlaying) { return; }
		if(area == PlaySpot.feet) { aSource = ant_feet.audio; }
		else if(area == PlaySpot.voice) { aSource = ant_voice.audio; }
		aSource.volume = volume * GamePlay.soundVolume;
		if(soundOn == 1) {
			if(clip != null) {
				if(!aSource.isPlaying) {
					aSource.clip = clip;
					aSource.Play();
				}
			}
		}
	}
	
	/// <summary>
	/// Called on arrival to end the walking or swimming loop on the chosen source.
	/// </summary>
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
