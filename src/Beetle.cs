/*
 * Runs an enemy beetle as a state machine. Idle waits a random time and then walks to a random
 * waypoint, and move returns to idle on arrival. Damage may switch it to chasing and biting the
 * attacker before it wanders off again. ChangeState runs each state's entry actions, while
 * CurrentState polls the arrival checks every unpaused frame. In a real-time match only the first
 * player picks destinations and broadcasts them as BetMove messages, and death is sent as
 * RemoveBee. On hard or kama difficulty the beetle is a mine that dies on reaching its target.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Beetle : MonoBehaviour {
    public GameObject item;
    public State curState;
    public float speed;
    private NavMeshAgent navAgt;
    public Vector3 movePos;
    public GameObject deathPart;

    public float health = 100f;
    public float maxHealth = 100f;

    public float iconOffSetMin;
    public float iconOffSetMax;
    public float iconOffSetFar;
    private float smallBarTimer;
    public GameObject selectIconB;
    public GameObject selectIconR;
    public List<Transform> pos = new List<Transform>();
    public float waitTime = 4f;
    public List<FloatingHealthBarBeetle> floatingHealthBars = new List<FloatingHealthBarBeetle>();
    public bool selec = false;
    /// <summary>
    /// selTimer is how many seconds a selection stays shown; selCurTime counts down from it and is
    /// reset by each Targeted(true).
    /// </summary>
    public float selTimer = 5f;
    public float selCurTime = 5f;
    public enum PlaySpot
    {
        feet, weapon, voice
    }
    public enum State
    {
        idle, attack, move, dead, attackMove
    }
    /// <summary>
    /// When set, reaching attack range kills the beetle instead of biting, and the death effect's
    /// Kamakazi component is enabled.
    /// </summary>
    public bool mine = false;
    public List<AudioClip> runSound = new List<AudioClip>();
    public List<AudioClip> growlSound = new List<AudioClip>();
    public GameObject ant_feet;
    public GameObject ant_weapon;
    public GameObject ant_voice;
    public AntController target;
    public GameObject mineObj;
    private int soundOn = 1;
    /// <summary>
    /// Percent chance of striking back when damaged: Random.Range(0, 100) yields 0 to 99, so 90
    /// means 90 of those 100 values trigger a counter-attack.
    /// </summary>
    public float attackChance = 90f;
    /// <summary>
    /// Identifies this beetle in BetMove and RemoveBee messages.
    /// </summary>
    public int index = -1;

    void Start()
    {
        GamePlay gp = GameObject.Find("Game_Play").GetComponent<GamePlay>();
        if (GamePlay.difLevel == GamePlay.DLevel.hard || GamePlay.difLevel == GamePlay.DLevel.kama)
        {
            mineObj.SetActive(true);
            mine = true;
        }

        for (int i = 0; i < gp.players.Count; i++)
        {
            gp.players[i].SpawnFloatingBarBT(this);
        }

        navAgt = gameObject.GetComponent<NavMeshAgent>();
        navAgt.speed = speed;
        ChangeState(State.idle);

        Targeted(false, "Blue");
        Targeted(false, "Red");
    }

    // Update is called once per frame
    void Update()
    {
        if (GamePlay.paused)
            return;

        CurrentState();
        // A selection expires selTimer seconds after the last Targeted(true), hiding both icons
        // and the bars.
        if (selec)
        {
            selCurTime -= Time.deltaTime;
            if (selCurTime <= 0)
            {
                Targeted(false, "Blue");
                Targeted(false, "Red");
            }
        }
    }
    private void CurrentState()
    {
        switch (curState)
        {
            case State.idle:
                break;
            case State.attack:
                break;
            case State.attackMove:
                // Distances ignore height by zeroing y; within 1 unit of the target the beetle
                // switches to attack.
                Vector3 antLoc = new Vector3(transform.position.x, 0, transform.position.z);
                Vector3 targetLoc = new Vector3(target.transform.position.x, 0, target.transform.position.z);

                if (Vector3.Distance(antLoc, targetLoc) < 1) 
				{
					print ("Beetle Attack In Range ");
                    ChangeState(State.attack);
                }
                else
                {
					// On the second player movePos is left unchanged here, so the agent keeps
					// heading to the last value it was given.
					if(Multiplayer.realTimeMatch){
						if(!Multiplayer.isSecondPlayer){
		                    movePos = target.transform.position;
							MessageReceiver.SendData("BetMove:"+index+";"+movePos);
						}
					}else{
		                movePos = target.transform.position;
					}
                    navAgt.SetDestination(movePos);
                }
                break;
            case State.move:
                antLoc = new Vector3(transform.position.x, 0, transform.position.z);
                Vector3 nestLoc = new Vector3(movePos.x, 0, movePos.z);
                // Arrival means within 0.1 units horizontally; the looping run sound only restarts
                // when the feet source is silent.
                if (Vector3.Distance(antLoc, nestLoc) < .1f)
                {
                    ChangeState(State.idle);
                }
                PlaySoundForLoop(runSound, 1f, PlaySpot.feet);
                break;
        }
    }
    private void ChangeState(State t)
    {
        // Entry actions run before curState is assigned, so anything inside them that reads
        // curState still sees the previous state.
        switch (t)
        {
            case State.idle:
                navAgt.Stop();
                animation.CrossFade("idle",0.2f);
                // Started by name so that AttackAnt can cancel it with StopCoroutine("MovePause")
                // when a chase begins.
                StartCoroutine("MovePause");
                break;
            case State.attack:
                if (mine)
                {
                    // A mine never bites: it zeroes its health and goes straight to dead.
                    health = 0;
                    ChangeState(State.dead);
                }
                else
                {
                    animation.CrossFade("attack", 0.2f);
                    StartCoroutine(AttackTimer());
                }
                break;
            case State.attackMove:
                animation.CrossFade("walk", 0.2f);
                break;
            case State.move:
                animation.CrossFade("walk", 0.2f);
                break;
            case State.dead:
				// In a real-time match this branch only sends RemoveBee; MultiplayerDead holds the
				// same teardown as the else branch.
				if(Multiplayer.realTimeMatch){
					MessageReceiver.SendData("RemoveBee:"+index);
				}else{
	                for (int i = 0; i < floatingHealthBars.Count; i++)
	                    Destroy(floatingHealthBars[i].gameObject);
	                // The death effect spawns 0.01 below the beetle, and the dropped item spawns
	                // 0.1 above it.
	                GameObject go = Instantiate(deathPart, transform.position - new Vector3(0, .01f, 0), Quaternion.Euler(90, 0, 90)) as GameObject;
	                go.GetComponent<Kamakazi>().enabled = mine;
	                Instantiate(item, transform.position + new Vector3(0,0.1f,0), transform.rotation);
	                Destroy(gameObject);
	                GameObject.Find("Game_Play").GetComponent<GamePlay>().BeetleDied();
				}
                break;
        }
        curState = t;
    }

    public void MultiplayerDead()
    {
        for (int i = 0; i < floatingHealthBars.Count; i++)
            Destroy(floatingHealthBars[i].gameObject);
        GameObject go = Instantiate(deathPart, transform.position - new Vector3(0, .01f, 0), Quaternion.Euler(90, 0, 90)) as GameObject;
        go.GetComponent<Kamakazi>().enabled = mine;
        Instantiate(item, transform.position + new Vector3(0, 0.1f, 0), transform.rotation);
        Destroy(gameObject);
        GameObject.Find("Game_Play").GetComponent<GamePlay>().BeetleDied();
    }

    private IEnumerator AttackTimer()
    {
        print("Beetle Attack !!!!");
        // The hit lands 0.3 seconds into the attack animation; after a further 0.5 seconds the
        // beetle walks to a random waypoint, which ends the attack.
        yield return new WaitForSeconds(0.3f);
		target.GunShot(0, 2, null, 1);
        print("Beetle Damage !!!!");
        yield return new WaitForSeconds(0.5f);
        movePos = pos[Random.Range(0, pos.Count)].position;
        print("Beetle Move = " + movePos);
        navAgt.SetDestination(movePos);
        ChangeState(State.move);
    }
    /// <summary>
    /// Health at or below zero means death; otherwise the beetle may turn on the attacker. For
    /// example, 100 minus 30 leaves 70 and then rolls against attackChance.
    /// </summary>
    public void Damage(float d, AntController a)
    {
        health -= d;
        if (health <= 0)
        {
            ChangeState(State.dead);
        }
        else
        {
            if (Random.Range(0, 100) < attackChance)
                AttackAnt(a);
        }
        for(int i = 0; i < floatingHealthBars.Count; i++)
			floatingHealthBars[i].UpdateHealth();
    }
    private void AttackAnt(AntController a)
    {
        // A null attacker is ignored. Stopping MovePause keeps a pending idle wander from
        // redirecting the beetle once the chase starts.
        if (a == null)
            return;
		print("Attack the ant " + a.gameObject.name);
        StopCoroutine("MovePause");
        target = a;
		
		if(Multiplayer.realTimeMatch){
			if(!Multiplayer.isSecondPlayer){
                movePos = a.transform.position;
				MessageReceiver.SendData("BetMove:"+index+";"+movePos);
			}
		}else{
			movePos = a.transform.position;
		}
		
        navAgt.SetDestination(movePos);
        ChangeState(State.attackMove);
    }

    public void Targeted(bool sel, string team)
    {
        // An unknown team name falls back to the blue icon.
        GameObject go = selectIconB;
        if (team == "Blue")
        {
            go = selectIconB;
        }
        else if (team == "Red")
        {
            go = selectIconR;
        }
        if (sel)
        {
            selec = true;
            selCurTime = selTimer;
            go.SetActive(sel);
            go.GetComponent<CFX2_AutoRotate>().ScaleUp();
            for (int i = 0; i < floatingHealthBars.Count; i++)
			{
                floatingHealthBars[i].gameObject.SetActive(true);
			}
        }
        else
        {
            // Deselecting hides every health bar and clears selec, whichever team's icon is scaled
            // down.
            go.GetComponent<CFX2_AutoRotate>().ScaleDown();
            for (int i = 0; i < floatingHealthBars.Count; i++)
			{
                floatingHealthBars[i].gameObject.SetActive(false);
			}
            selec = false;
        }
    }

    private IEnumerator MovePause()
    {
        // With waitTime 4 the pause lasts between 3.2 and 4.8 seconds.
        yield return new WaitForSeconds(Random.Range(waitTime * 0.8f, waitTime * 1.2f));
        Transform thisPos = pos[Random.Range(0, pos.Count)];
        // Null waypoint entries are re-rolled, one try per frame, until a live one is found.
        while (thisPos == null)
        {
            thisPos = pos[Random.Range(0, pos.Count)];
            yield return null;
        }
        if(!Multiplayer.realTimeMatch){
       		movePos = thisPos.position;
        }else if(!Multiplayer.isSecondPlayer){
			movePos = thisPos.position;
			MessageReceiver.SendData("BetMove:"+index+";"+movePos);
		}
        navAgt.SetDestination(movePos);
        ChangeState(State.move);
    }
    void PlaySound(List<AudioClip> clip, float volume, PlaySpot area)
    {
        AudioSource audio = ant_feet.audio;
        // The early return checks the feet source whatever area is requested, so no clip starts
        // while footsteps play.
        if (audio.isPlaying)
        {
            return;
        }
        if (area == PlaySpot.feet)
        {
            audio = ant_feet.audio;
        }
        else if (area == PlaySpot.voice)
        {
            audio = ant_voice.audio;
        }
        else if (area == PlaySpot.weapon)
        {
            audio = ant_weapon.audio;
        }
        // Volume is the requested value times GamePlay.soundVolume times 0.7; for example, 1 at
        // sound volume 0.5 gives 0.35.
        audio.volume = volume * GamePlay.soundVolume * 0.7f;
        print(audio.gameObject.name + " volume is " + audio.volume);
        AudioClip a;
        if (clip.Count > 0)
        {
            a = clip[Random.Range(0, clip.Count)];
        }
        else
        {
            return;
        }
        if (soundOn == 1 && clip != null && a != null)
        {
            audio.PlayOneShot(a);
        }
    }
    void PlaySoundForLoop(List<AudioClip> clip, float volume, PlaySpot area)
    {
        AudioSource audio = ant_feet.audio;
        if (audio.isPlaying)
        {
            return;
        }
        if (area == PlaySpot.feet)
        {
            audio = ant_feet.audio;
        }
        else if (area == PlaySpot.voice)
        {
            audio = ant_voice.audio;
        }
        else if (area == PlaySpot.weapon)
        {
            audio = ant_weapon.audio;
        }
        audio.volume = volume * GamePlay.soundVolume * 0.7f;
        AudioClip a;
        if (clip.Count > 0)
        {
            a = clip[Random.Range(0, clip.Count)];
        }
        else
        {
            return;
        }
        if (soundOn == 1 && clip != null && !audio.isPlaying && a != null)
        {
            // Assigning the clip and calling Play keeps isPlaying true until the clip ends, so the
            // per-frame call from the move state does not restart it.
            audio.clip = a;
            audio.Play();
        }
    }
}
