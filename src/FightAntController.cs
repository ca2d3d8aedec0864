/*
 * Runs one fighter in a two-ant melee as a state machine over FightState that plays animations and
 * sounds, times each move and trades damage with the opposing eAnt. Start plays a put-the-gun-away
 * intro, then SetUp hands control to the player (pcCont) or to the FightAIAntController. Attack
 * begins a move, and 0.2 s later DoDamage calls Damage on the opponent, who may be blocking. Each
 * timed state counts atkTimer down in Update and returns to fightIdle. Dropping to 10 health
 * unlocks the opponent's finishing moves, and reaching 0 calls Dead, which knocks this ant out and
 * runs the opponent's Won sequence ending in fc.EndFight.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class FightAntController : MonoBehaviour {

    public FightController fc;
    public bool pcCont;
    public FightAntController eAnt;
    public FightAIAntController aiAnt;

    

    /// <summary>
    /// Penalty meter for rapid actions, kept between 0 and 100; raised in Attack and drained in
    /// Update.
    /// </summary>
    public float cheap=0;
    /// <summary>
    /// Seconds left of the interval started by the last accepted action; Attack uses it to scale
    /// the penalty.
    /// </summary>
    public float cheapCurInt=0;
    

    /// <summary>
    /// Passed to GamePlay.AntDiedStart when this ant dies.
    /// </summary>
    public int team;
    public enum FightState{idle,fightIdle,knockOut,punch,punchLow,kick,kickLow,block,blockLow,hitHigh,hitLow,won,powerPuch,powerKick};
    public FightState curState;
    public GameObject gun;

    /// <summary>
    /// Countdown for the current timed state; callers set it just before each ChangeState.
    /// </summary>
    public float atkTimer= 0.4f;

    public ParticleSystem hitHighPart;
    public ParticleSystem hitLowPart;
    public ParticleSystem blockHigh;
    public ParticleSystem blockLow;
    public ParticleSystem fireball;
    public ParticleSystem groundHit;

    public ParticleSystem powerHit1;
    public ParticleSystem powerHit2;
    /// <summary>
    /// Guard flags read by Damage; cleared when a block state ends, and by every attack or
    /// unblocked hit.
    /// </summary>
    public bool blockingH;
    public bool blockingL;

    public float health= 100;
    public float healthMax = 100;
    /// <summary>
    /// Both are 10, so an ant at 100 health survives nine unblocked hits; the ninth leaves it at
    /// 10, which also unlocks the opponent's finishing moves.
    /// </summary>
    private float punchDamage = 10;
    private float kickDamage = 10;

    public float cheapMax =100;
    public float cheapAdd = 25;
    public float cheapInt = 2;
    /// <summary>
    /// Set first in Dead, so a knocked-out ant is never killed twice.
    /// </summary>
    public bool lost;
    /// <summary>
    /// Set when health first reaches 10 or less, so the opponent's FinalHit is triggered only once.
    /// </summary>
    public bool final;
    /// <summary>
    /// When set, Attack turns this player-controlled ant's punches and kicks into the finishing
    /// moves.
    /// </summary>
    private bool doFinalHit;

    public List<AudioClip> punchSounds = new List<AudioClip>();
    public List<AudioClip> kickSounds = new List<AudioClip>();
    public List<AudioClip> blockSounds = new List<AudioClip>();
    public List<AudioClip> getHitSounds = new List<AudioClip>();
    public List<AudioClip> powerPunchSounds = new List<AudioClip>();
    public List<AudioClip> powerKickSounds = new List<AudioClip>();
    public List<AudioClip> winSounds = new List<AudioClip>();
    public List<AudioClip> loseSounds = new List<AudioClip>();




    
	// Use this for initialization
	void Start () {
        // The coroutine runs up to its first wait right here, but SetUp comes 1.5 s later, after
        // aiAnt has been assigned below.
        StartCoroutine(StartFight());
        // Every fighter needs this component, even a player-controlled one, because SetUp disables
        // it and Attacking calls its Block.
        aiAnt = this.gameObject.GetComponent<FightAIAntController>();
        aiAnt.fac = this;
	}

    public void SetUp()
    {
        // Disabling the AI stops only its Update; its methods can still be called.
        if(pcCont)
        {
            aiAnt.enabled = false;

        }
        else
        {
            print("AI Started");
            aiAnt.StartFight();
            
        }
    }
    /// <summary>
    /// Intro: 1 s to put the gun away, hide it, 0.5 s more, then the fight stance and control
    /// handed over.
    /// </summary>
    IEnumerator StartFight()
    {
        animation.CrossFade("PutGunAway", 0.5f);
        yield return new WaitForSeconds(1.0f);
       

        gun.SetActive(false);
        yield return new WaitForSeconds(0.5f);
        ChangeState(FightState.fightIdle);
        SetUp();

    }

	
	// Update is called once per frame
	void Update () {

        // Pausing freezes both the penalty meter and every state timer.
        if (GamePlay.paused)
        {
            return;
        }
        // Cheap stays put until the grace interval runs out, then drains 5 points per second
        // down to 0.
        if (cheapCurInt>0)
        {
            cheapCurInt -= Time.deltaTime;
        }
        else
        {
            cheap = Mathf.Max(0, cheap - Time.deltaTime * 5);
        }

	    //switch case base on current state
	    switch(curState)
        {
            // idle, fightIdle and knockOut have no timer; fightIdle waits for Attack, and knockOut
            // is never left.
            case FightState.idle:

                break;
            case FightState.fightIdle:


                break;

            case FightState.knockOut:



                break;

            // Every timed state below follows one rule: when atkTimer runs out, an ant at 0 health
            // that has not lost yet is knocked out; otherwise it returns to fightIdle.
            case FightState.punch:
                atkTimer -= Time.deltaTime;
                if(atkTimer<=0)
                {
                    if(health<=0)
                    {
                        if(lost == false)
                        {
                            Dead();

                        }
                        
                    }
                    else
                    {
                        ChangeState(FightState.fightIdle);
                    }
                }

                break;

            case FightState.punchLow:
                atkTimer -= Time.deltaTime;
                if (atkTimer <= 0)
                {
                    if (health <= 0)
                    {
                        if(lost == false)
                        {
                            Dead();

                        }
                    }
                    else
                    {
                        ChangeState(FightState.fightIdle);
                    }
                }
                break;
                

            case FightState.kick:
                atkTimer -= Time.deltaTime;
                if (atkTimer <= 0)
                {
                    if (health <= 0)
                    {
                        if (lost == false)
                        {
                            Dead();

                        }
                    }
                    else
                    {
                        ChangeState(FightState.fightIdle);
                    }
                }
                break;


            case FightState.kickLow:
                atkTimer -= Time.deltaTime;
                if (atkTimer <= 0)
                {
                    if (health <= 0)
                    {
                        if (lost == false)
                        {
                            Dead();

                        }
                    }
                    else
                    {
                        ChangeState(FightState.fightIdle);
                    }
                }
                break;


            case FightState.block:
                atkTimer -= Time.deltaTime;
                if (atkTimer <= 0)
                {
                    if (health <= 0)
                    {
                        if (lost == false)
                        {
                            Dead();

                        }
                    }
                    else
                    {
                        // Leaving a block drops both guards, so a block protects only for its 0.5
                        // s.
                        blockingH = false;
                        blockingL = false;
                        ChangeState(FightState.fightIdle);
                    }
                }
                break;
            case FightState.blockLow:
                atkTimer -= Time.deltaTime;
                if (atkTimer <= 0)
                {
                    if (health <= 0)
                    {
                        if (lost == false)
                        {
                            Dead();

                        }
                    }
                    else
                    {
                        blockingH = false;
                        blockingL = false;
                        ChangeState(FightState.fightIdle);
                    }
                }
                break;


            case FightState.hitHigh:
                atkTimer -= Time.deltaTime;
                if (atkTimer <= 0)
                {
                    if (health <= 0)
                    {
                        if (lost == false)
                        {
                            Dead();

                        }
                    }
                    else
                    {
                        ChangeState(FightState.fightIdle);
                    }
                }
                break;
            case FightState.hitLow:
                atkTimer -= Time.deltaTime;
                if (atkTimer <= 0)
                {
                    if (health <= 0)
                    {
                        if (lost == false)
                        {
                            Dead();

                        }
                    }
                    else
                    {
                        ChangeState(FightState.fightIdle);
                    }
                }
                break;

            // The 1.5 s set in Won runs out during Won's 2 s wait, so the ant is back in fightIdle
            // before it draws its gun.
            case FightState.won:
                atkTimer -= Time.deltaTime;
                if (atkTimer <= 0)
                {
                    ChangeState(FightState.fightIdle);
                    
                }
                break;


            case FightState.powerPuch:
                atkTimer -= Time.deltaTime;
                if (atkTimer <= 0)
                {
                    if (health <= 0)
                    {
                        if (lost == false)
                        {
                            Dead();

                        }
                    }
                    else
                    {
                        ChangeState(FightState.fightIdle);
                    }
                }
                break;

            case FightState.powerKick:
                atkTimer -= Time.deltaTime;
                if (atkTimer <= 0)
                {
                    if (health <= 0)
                    {
                        if (lost == false)
                        {
                            Dead();

                        }
                    }
                    else
                    {
                        ChangeState(FightState.fightIdle);
                    }
                }
                break;




            

        }//END switch case base on current state


	}


    /// <summary>
    /// Timeline: 1 s pause, victory pose, 2 s, gun drawn over 0.5 s, gun shown, 0.5 s, breathing
    /// idle, then fc.EndFight, about 4 s in all.
    /// </summary>
    public IEnumerator Won()
    {
        
        yield return new WaitForSeconds(1f);

        atkTimer =1.5f;
        ChangeState(FightState.won);
        yield return new WaitForSeconds(2.0f);
        animation.CrossFade("TakeGunOut", 0.5f);
        yield return new WaitForSeconds(0.5f);
        gun.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        animation.CrossFade("BreathIdle", 0.5f);
        fc.EndFight(this);

    }



    /// <summary>
    /// After 0.3 s the knocked-out body is raised 0.18 on y and the ground-hit particles play.
    /// </summary>
    IEnumerator HitGround()
    {
        yield return new WaitForSeconds(0.3f);
        Vector3 nPos = transform.position;
        nPos.y += 0.18f;

        transform.position = nPos;
        groundHit.Play();

    }

    //How much damage to take and from what area
    //h is high and l is low
    public void Damage(float amt,string area)
    {
       

        if (health > 0 && lost == false)
        {
            // "h" checks the high guard; every other area, "f1" and "f2" included, checks the low
            // guard.
            if (area == "h")
            {
                if (blockingH == false)
                {
                    blockingH = false;
                    blockingL = false;
                    print("TookDamage " + amt);
                    health -= amt;

                    atkTimer = 0.4f;
                    ChangeState(FightState.hitHigh);
                    
                 
                }
                else
                {
                    // A blocked hit deals no damage and does not change state.
                    print("blocked High");
                    blockHigh.Play();

                }
            }
            else
            {
                if (blockingL == false)
                {
                    blockingH = false;
                    blockingL = false;
                    print("TookDamage " + amt);
                    health -= amt;
                    atkTimer = 0.4f;
                    ChangeState(FightState.hitLow);
                }
                else
                {
                    print("blocked Low");
                    blockLow.Play();
                }
            }

            // Checked after blocked hits as well; an unblocked 10-point hit taking health from 20
            // to 10 sets final and unlocks the opponent's finishing moves once.
            if (health <= 10 && final == false)
            {
                final = true;
                eAnt.FinalHit();

            }
            // Dead switches to knockOut right after the hit state set above, within the same call.
            if(health<=0 && lost == false)
            {
                
                Dead();
            }
        }
    }//END Damage


    public void FinalHit()
    {
        // Shows the fight controller's finish text; the finishing moves then go to whichever side
        // is in control.
        StartCoroutine(fc.FinishText());
        if (pcCont)
        {
            doFinalHit = true;
            //Final hit for pc
        }
        else
        {
            aiAnt.finalAttack = true;
        }
       

    }

    void Dead()
    {
        // The scene must contain an object named Game_Play with a GamePlay component.
        GameObject.Find("Game_Play").GetComponent<GamePlay>().AntDiedStart(team);
        lost = true;
        atkTimer = 0.4f;
        ChangeState(FightState.knockOut);
        
        StartCoroutine(HitGround());

        // The opponent's victory sequence runs alongside this ant's fall.
        StartCoroutine(eAnt.Won());

       

    }//END Dead

    /// <summary>
    /// The 0.2 s delay lets the move's animation play before the hit lands; the particles play on
    /// this attacker's systems even when the hit was blocked.
    /// </summary>
    IEnumerator DoDamage(float amt, string area)
    {
        yield return new WaitForSeconds(0.2f);
        

        eAnt.Damage(amt, area);


        if (area == "h")
        {
            hitHighPart.Play();
        }
        else if (area == "f1")
        {
            powerHit1.Play();
        }
        else if (area == "f2")
        {
            powerHit2.Play();

        }
        else
        {
            hitLowPart.Play();
        }



    }//END DoDamage



    /// <summary>
    /// Only animation and sound happen here; the caller must set atkTimer first, since Update
    /// starts counting as soon as curState changes.
    /// </summary>
    public void ChangeState(FightState entering)
    {

        switch(entering)
        {
            case FightState.idle:
                animation.CrossFade("BreathIdle",0.5f);
                break;
            case FightState.fightIdle:
                animation.CrossFade("FightIdle",0.5f);
                break;
            case FightState.knockOut:
                animation.CrossFade("KO", 0.5f);
                break;
            case FightState.punch:
                animation.CrossFade("PHigh", 0.5f);
                PlaySound(punchSounds, 1);
                break;
            case FightState.punchLow:
                animation.CrossFade("PLow", 0.5f);
                PlaySound(punchSounds,1);
                break;
            case FightState.kick:
                animation.CrossFade("KHigh", 0.5f);
                PlaySound(kickSounds, 1);
                break;
            case FightState.kickLow:
                animation.CrossFade("KLow", 0.5f);
                PlaySound(kickSounds, 1);
                break;
            case FightState.block:
                animation.CrossFade("BHigh", 0.5f);
                PlaySound(blockSounds, 1);
                break;
            case FightState.blockLow:
                animation.CrossFade("BLow", 0.5f);
                PlaySound(blockSounds, 1);
                break;
            case FightState.hitHigh:
                animation.CrossFade("HHigh", 0.5f);
                break;
            case FightState.hitLow:
                animation.CrossFade("HLow", 0.5f);
                break;

            case FightState.won:
                print("Enter Won");
                animation.CrossFade("WinFight", 0.1f);
                break;

            case FightState.powerPuch:
                animation.CrossFade("PPHigh", 0.5f);
                PlaySound(powerPunchSounds, 1);
                break;

            case FightState.powerKick:
                // Blends over 0.1 s like won; the other states blend over 0.5 s.
                animation.CrossFade("PKHigh", 0.1f);
                PlaySound(powerKickSounds,1);
                break;

        }// END entering state

        curState = entering;
    }//END Change State

    /// <summary>
    /// Entry point for both player input and FightAIAntController. An unknown string passes the
    /// gates but only restarts the penalty interval.
    /// </summary>
    public void Attack(string atk)
    {
        if (doFinalHit)
        {

            // Low and high variants both map to the single finishing move of their kind.
            if(atk=="punch" || atk == "punchLow")
            {
                atk = "finalPunch";
            }
            if (atk == "kick" || atk == "kickLow")
            {
                atk = "finalKick";
            }
        }

        // Attacks need fightIdle; blocks are allowed from any state except the hit, won and
        // knocked-out states below.
        if (curState == FightState.fightIdle||atk == "blockLow"||atk=="block")
        {
            // Actions go ahead while the opponent's health is 0 or more, but never from a hit, won
            // or knocked-out state.
            if (eAnt.health >= 0 &&curState!=FightState.hitHigh && curState!=FightState.hitLow && curState!= FightState.won && curState!= FightState.knockOut)
            {
                switch (atk)
                {
                    case "punch":
                        // The penalty grows with how soon this follows the last action: with
                        // cheapAdd 25 and cheapInt 2, acting at once adds 25, after 1 s adds 12.5,
                        // and after 2 s or more adds nothing.
                        cheap += cheapAdd * (cheapCurInt / cheapInt);
                        blockingH = false;
                        blockingL = false;
                        // Called before the damage lands, giving the opponent's AI its chance to
                        // block first.
                        eAnt.Attacking("H");
                        StartCoroutine(DoDamage(punchDamage, "h"));
                        atkTimer = 0.4f;
                        ChangeState(FightState.punch);
                        break;
                    case "punchLow":
                        cheap += cheapAdd * (cheapCurInt / cheapInt);
                        blockingH = false;
                        blockingL = false;
                        eAnt.Attacking("L");
                        StartCoroutine(DoDamage(punchDamage, "l"));
                        atkTimer = 0.4f;
                        ChangeState(FightState.punchLow);
                        break;
                    case "kick":
                        cheap += cheapAdd * (cheapCurInt / cheapInt);
                        blockingH = false;
                        blockingL = false;
                        eAnt.Attacking("H");
                        StartCoroutine(DoDamage(kickDamage, "h"));
                        atkTimer = 0.5f;
                        ChangeState(FightState.kick);
                        break;
                    case "kickLow":
                        cheap += cheapAdd * (cheapCurInt / cheapInt);
                        blockingH = false;
                        blockingL = false;
                        eAnt.Attacking("L");
                        StartCoroutine(DoDamage(kickDamage, "l"));
                        atkTimer = 0.4f;
                        ChangeState(FightState.kickLow);
                        break;
                    case "block":
                        // Blocking again while already guarded only restarts the 0.5 s timer,
                        // without replaying the animation.
                        if (blockingH == false)
                        {
                            blockingH = true;
                            atkTimer = 0.5f;
                            ChangeState(FightState.block);
                        }
                        else
                        {
                            atkTimer = 0.5f;
                        }
                        break;
                    case "blockLow":
                        if (blockingL == false)
                        {
                            blockingL = true;
                            atkTimer = 0.5f;
                            ChangeState(FightState.blockLow);
                        }
                        else
                        {
                            atkTimer = 0.5f;
                        }
                        break;
                    // Finishing moves add no penalty, and both deal punchDamage.
                    case "finalPunch":
                        blockingH = false;
                        blockingL = false;
                        eAnt.Attacking("f1");
                        StartCoroutine(DoDamage(punchDamage, "f1"));
                        atkTimer = 0.4f;
                        ChangeState(FightState.powerPuch);
                        break;
                    case "finalKick":
                        blockingH = false;
                        blockingL = false;
                        eAnt.Attacking("f2");
                        StartCoroutine(DoDamage(punchDamage, "f2"));
                        atkTimer = 0.4f;
                        ChangeState(FightState.powerKick);
                        break;

                }
                // Capped at 100 after any accepted action.
                if (cheap > 100)
                {
                    cheap = 100;
                }
                // Any accepted action, blocks included, restarts the interval; Update counts it
                // down before the meter starts to drain.
                cheapCurInt = cheapInt;
            }
        }

        
        


    }//END ATTACK
    
    /// <summary>
    /// Gives the opponent's AI a block roll against normal attacks; "f1" and "f2" finishing moves
    /// get none.
    /// </summary>
    public void Attacking(string area)
    {
        if (area == "L")
        {
            aiAnt.Block(area);
        }
        else if (area == "f1")
        {
            

        }
        else if (area == "f2")
        {
            

        }
        else
        {
            aiAnt.Block(area);
        }

    }
    /// <summary>
    /// Picks a random clip, so the list must not be empty; replacing audio.clip and calling Play
    /// restarts the source with the new sound.
    /// </summary>
    void PlaySound(List<AudioClip> a, float volume)
    {
        int i = Random.Range(0, a.Count);

        audio.clip = a[i];
        audio.volume = volume;
        audio.Play();



    }//END PlaySound

    
}
