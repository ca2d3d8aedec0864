/*
 * Drives one player ant each frame. It derives a moving, idle or attacking state from whether the
 * transform moved since the last frame, turns toward a held target only while still, and
 * cross-fades the matching animation. Start must run first: it finds the match manager, caches the
 * agent and projector, and spawns the move marker, the pulsing selector and the hidden trigger
 * range. Health is copied into the manager's blueTeam entry at memberNum at start and again
 * whenever it changes.
 */
using UnityEngine;

public class AntScript : MonoBehaviour {
	
	public GameObject		mm;
	
	public AntClass			antType;
	
	public int				health;
	public int				lastHealth;
	public AntTeam			team;
	public int 				memberNum;
	
	public NavMeshAgent		navAgent;
	public Vector3			lastPos;
	public bool				isSelected;
	public AntState			state;
	public Transform		target;
	private int				_timer;
	
	public Projector		projector;
	
	public float			mmTime;
	public GameObject		movMarker;
	public GameObject		pMovMarker;
	
	public bool				seldir;
	
	private GameObject		selector;
	public GameObject		pSelector;
	
	private GameObject		range;
	public GameObject		pRange;
	
	private bool			pInstatiated = false;

	public GameObject muzzleFlash;
	public Transform  fxSpawn;
	
	// Use this for initialization
	void Start () {
		mm							= GameObject.Find("_MatchManager");
		// memberNum must be a valid index into blueTeam; Update writes the same slot whenever
		// health changes.
		mm.GetComponent<MatchScript>().blueTeam[memberNum].hp = health;
		lastHealth					= health;
		navAgent					= GetComponent<NavMeshAgent>();
		lastPos						= transform.position;
		
		projector					= GetComponentInChildren<Projector>();
		projector.ignoreLayers		= 512;
		
		// The move marker is not parented, so it stays where it is placed; Update hides it once it
		// has been active over half a second and the ant is no longer moving.
		movMarker					= Instantiate(pMovMarker, transform.position, Quaternion.identity) as GameObject;
		movMarker.SetActive(false);
		
		selector					= Instantiate(pSelector, transform.position, Quaternion.identity) as GameObject;
		selector.transform.parent	= transform;
		
		range						= Instantiate(pRange, transform.position, Quaternion.identity) as GameObject;
		range.transform.parent		= transform;
		// The range object gets a trigger sphere and a disabled renderer, so it can report
		// overlaps without being drawn.
		range.AddComponent<SphereCollider>();
		range.GetComponent<SphereCollider>().isTrigger	= true;
		range.SetActive(true);
		range.GetComponent<MeshRenderer>().enabled		= false;
	}
	
	// Update is called once per frame
	void Update () {
		if(isSelected == true){
			selector.gameObject.SetActive(true);	
			DoSelector();
		}else{
			selector.gameObject.SetActive(false);
		}
		
		// Motion is judged against the position saved at the end of the previous frame, so a still
		// ant leaves MOVING and a moving ant enters it whatever state it had.
		if(transform.position == lastPos && state == AntState.MOVING){
			state = AntState.IDLE;
		}
			
		if(transform.position != lastPos && state != AntState.MOVING){
			state = AntState.MOVING;
		}
		
		lastPos = transform.position;
		
		if(state != AntState.MOVING){
			DoTargeting();
		}
		
		// Holding a target while still switches to ATTACKING every frame; losing the target,
		// including a destroyed object, which Unity treats as false, drops ATTACKING back to IDLE.
		if(target && state != AntState.MOVING){
			DoAttacking();
		}else if(!target && state == AntState.ATTACKING){
			state = AntState.IDLE;
		}
		
		if(movMarker.activeInHierarchy){
			mmTime += Time.deltaTime;
			
			if(mmTime > 0.5f && state != AntState.MOVING){
				movMarker.SetActive(false);
				mmTime = 0;	
			}
		}

        DoProjector();
        DoAnimation();
		
		if(lastHealth != health){
			mm.GetComponent<MatchScript>().blueTeam[memberNum].hp = health;
			lastHealth = health;		
		}
	}
	
	void DoTargeting(){
	}
	
	void DoAttacking(){	
		state = AntState.ATTACKING;
		
		if(target != null){
			if(state == AntState.IDLE || state == AntState.ATTACKING){
				//<<<<<< && Facing the target >>>>>>
				transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation((target.position - transform.position).normalized), Time.deltaTime * 5);
				//<<<<<< && Facing the target >>>>>>
			}
		}
		
		switch(antType){			
			case AntClass.FORAGER:
				if(state == AntState.ATTACKING){
					InstantiatePatricles();
				}
			break;
		}
	}
	
	void DoAnimation(){
		
		if(state == AntState.IDLE){
			animation.CrossFade("BreathIdle", 0.2f);
		}
		
		if(state == AntState.MOVING){
			animation.CrossFade("Run", 0.2f);
		}
		
		if(state == AntState.ATTACKING){
			animation.CrossFade("Shoot", 0.2f);
		}
	}
	
	/// <summary>
	/// Pulses the selector's first child between scale 1 and about 1.3 at one unit per second, so
	/// each grow or shrink leg takes about 0.3 seconds.
	/// </summary>
	void DoSelector(){
		
		if(seldir == true){
			selector.transform.GetChild(0).localScale += new Vector3(1 * Time.deltaTime, 1 * Time.deltaTime,1 * Time.deltaTime);
			
			if(selector.transform.GetChild(0).localScale.x > 1.3f){
				seldir = !seldir;
			}
		}else if(seldir == false){
			selector.transform.GetChild(0).localScale -= new Vector3(1 * Time.deltaTime, 1 * Time.deltaTime,1 * Time.deltaTime);
			
			if(selector.transform.GetChild(0).localScale.x < 1){
				seldir = !seldir;
			}
		}
	}

    void DoProjector()
    {
        projector.transform.position = projector.transform.parent.position + Vector3.up * 0.22f;
        projector.transform.rotation = Quaternion.LookRotation(-Vector3.up, projector.transform.parent.forward);
    }
	
	void EnemyInRange(GameObject enemy){
		if(!target){
			target = enemy.transform;
		}
	}
	
	void ClearTarget(){
		target = null;	
	}
	
	void InstantiatePatricles(){
		Instantiate(muzzleFlash, fxSpawn.transform.position, fxSpawn.transform.rotation);
	}
	
}
