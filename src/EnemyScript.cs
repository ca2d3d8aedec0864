/*
 * Moves an enemy between tagged waypoints on a NavMesh and switches it to shooting when it has a
 * target. Start collects every WayPoint-tagged object and aims the first move at the list's first
 * entry. Each frame, Update picks a state. With nothing to do, the enemy idles and TimerToNextMove
 * counts down, then calls FindNextWayPoint and sets RUN. RUN steers the NavMeshAgent until the
 * enemy is within a small random distance of the waypoint. A target set by TargetAnt forces ATTACK
 * unless a run is underway.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyScript : MonoBehaviour {

    private UnityEngine.NavMeshAgent navAgent;
    public UnityEngine.NavMeshPath path;

    public Transform[] TestPoints;
    public bool FoundPath;

    public Transform startPosition;
    public Transform endPosition;

    private float firstTimeToMove = 1f;

    public List<Transform> wayPointList;
    
    private Transform currentWayPoint;
    private Transform lastWayPoint;
    private Transform nextWayPoint;

    public Projector projector;

    private int numWayPointsCanVisit;
    private int numwayPointsVisited;

    /// <summary>
    /// True from the moment a run starts until the waypoint is reached; while it is true the idle
    /// timer does not run.
    /// </summary>
    private bool isMoving;
    private bool isAttacking;

    private float timeToMove;

    private GameObject enemyTarget;

    public GameObject muzzleFlash;
    public Transform fxSpawn;

    public enum EnemyState {
        IDLE,
        RUN,
        ATTACK
    };

    public EnemyState state = EnemyState.IDLE;

    // Use this for initialization
    void Start () {
        projector = this.transform.GetComponentInChildren<Projector>();
        timeToMove = firstTimeToMove;

        numWayPointsCanVisit = UnityEngine.Random.Range(10, 15);

        wayPointList = new List<Transform>();

        AddAllWayPoints();

        navAgent = GetComponent<NavMeshAgent>();

        // Both objects must exist in the scene under these names, or Find returns null and reading
        // transform throws.
        startPosition = GameObject.Find("RedStart").transform;
        endPosition = GameObject.Find("BlueStart").transform;

        currentWayPoint = startPosition;

        // Needs at least one tagged waypoint; index 0 is only ever the first destination, since
        // FindNextWayPoint draws from index 1 up.
        nextWayPoint = wayPointList[0];

        path = new UnityEngine.NavMeshPath();
    }
	
	// Update is called once per frame
	void Update () {


        for (int i = 1, j = path.corners.Length; i < j; i++)
        {
        }



        // Only enters idle and runs the move timer while not walking and not attacking; an
        // enemy attacking a target never counts down to its next move.
        if (isMoving == false && (state != EnemyState.ATTACK || enemyTarget == null)) {

            state = EnemyState.IDLE;

            TimerToNextMove();

        }

        // Runs after the idle check, so a target overrides the IDLE set earlier in the same frame,
        // while a run in progress is finished first.
        if (enemyTarget != null && state != EnemyState.RUN) {
            state = EnemyState.ATTACK;
        }

        switch(state) {

            case EnemyState.IDLE:

                animation.CrossFade("BreathIdle",0.2f);

            break;

            case EnemyState.RUN:

                
                navAgent.destination = nextWayPoint.position;

                animation.CrossFade("Run",0.2f);

                // The arrival radius is redrawn every frame between 0.02 and 0.2, so the exact
                // stopping point varies from run to run.
                float distanceToWayP = UnityEngine.Random.Range(0.02f, 0.2f);

                if ( Vector3.Distance(this.transform.position,nextWayPoint.position)  < distanceToWayP) {
                    
                    isMoving = false;
                    currentWayPoint = nextWayPoint;

                }

            break;

            case EnemyState.ATTACK:

                animation.CrossFade("Shoot",0.2f);

                // Turns toward the target by deltaTime*5 of the remaining angle each frame, about
                // 0.08 at 60 fps, so the turn eases in rather than snapping.
                transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation((enemyTarget.transform.position - transform.position).normalized), Time.deltaTime * 5);

                Instantiate(muzzleFlash, fxSpawn.transform.position, fxSpawn.transform.rotation);

            break;

        }// end switch


	}// end update

    

    private void TimerToNextMove() {

            timeToMove -= Time.deltaTime;

            if (timeToMove <= 0) {

                FindNextWayPoint();

                isMoving = true;
                
                state = EnemyState.RUN;

                int min = 0;
                int max = 6;

                // Integer Range excludes the max, so the wait is 0 to 5 whole seconds; a 0 starts
                // the next run on the first idle frame after arriving.
                timeToMove = UnityEngine.Random.Range(min, max);

            }

    }// end TimerToNextMove

    private void FindNextWayPoint() {

        numwayPointsVisited++;

        // With no waypoint (index 0 aside) within 1.5, nextWayPoint stays and the enemy walks back to it.
        if (wayPointList.FindIndex(1, w => Vector3.Distance(transform.position, w.position) <= 1.5f) < 0) {
            return;
        }

        // The check above guarantees a waypoint at index 1 or later within 1.5, so this random
        // retry loop ends, though with few close candidates it may draw many times.
        do {

            int randomNumber = UnityEngine.Random.Range(1, wayPointList.Count);

            nextWayPoint = wayPointList[randomNumber];

            } while (Vector3.Distance(transform.position, nextWayPoint.position) > 1.5f);

    }// end FindNextWayPoint


    private void AddAllWayPoints() {

        GameObject[] wayPoints = GameObject.FindGameObjectsWithTag("WayPoint");

        foreach (GameObject wayPoint in wayPoints) {

            wayPointList.Add(wayPoint.transform);

        }

    }// end AddAllWayPoints

    /// <summary>
    /// Keeps the first target; later calls are ignored until ClearTarget empties the slot.
    /// </summary>
    private void TargetAnt(GameObject ant) {

        if (!enemyTarget) {
            enemyTarget = ant;
        }


    }// end TargetAnt

    private void ClearTarget() {

        enemyTarget = null;


    }// end ClearTarget




}// end class
