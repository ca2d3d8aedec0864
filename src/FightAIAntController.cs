/*
 * Drives a computer-controlled fighter by calling Attack on its FightAntController. After
 * StartFight, Update counts down atkT; on expiry it draws a new delay and then performs either a
 * finishing move (once finalAttack is set) or a 50/50 punch or kick. Each of those is split into
 * high or low by chance. Block is called by the controller whenever the opponent attacks.
 */
using UnityEngine;

public class FightAIAntController : MonoBehaviour {
    public FightAntController fac;

    private bool started;

    public bool finalAttack;

    public float blockChance = 30;
    public float punchHighChance= 50;
    public float kickHighChance = 50;
    public float attackMin = 2.5f;
    public float attackMax = 4.5f;
    private float atkT = 1f;

    public float cheapChance = 10;

    
 

    // Use this for initialization
    void Start () {

	}
	
	// Update is called once per frame
	void Update () {

        if (GamePlay.paused)
        {
            return;
        }

	    if(started)
        {
            atkT -= Time.deltaTime;
            if (atkT <= 0)
            {
                // The next delay is drawn before acting, so the timer restarts even if the
                // controller refuses the move.
                GetAttackTimer();
                if (finalAttack)
                {
                    FinalHit();

                }
                else
                {
                    if (Percent(50))
                    {
                        Punch();
                    }
                    else
                    {
                        Kick();
                    }
                }
                
                
                
            }

        }
	}

    public void EndFight()
    {

    }

    public void StartFight()
    {
        GetAttackTimer();
        started = true;
    }

    /// <summary>
    /// Once finalAttack is set, every timed attack comes here; kickHighChance picks between
    /// finalPunch and finalKick.
    /// </summary>
    public void FinalHit()
    {
        if(fac.health >0)
        {
            if (Percent(kickHighChance))
            {
                fac.Attack("finalPunch");
            }
            else
            {
                fac.Attack("finalKick");
            }
        }
    }

    public void Punch()
    {
        if (fac.health > 0)
        {
            if (Percent(punchHighChance))
            {
                fac.Attack("punch");
            }
            else
            {
                fac.Attack("punchLow");
            }
        }
    }

    public void Kick()
    {
        if (fac.health > 0)
        {
            if (Percent(kickHighChance))
            {
                fac.Attack("kick");
            }
            else
            {
                fac.Attack("kickLow");
            }
        }
    }

    /// <summary>
    /// "H" means a high block; any other area gives a low block, each only with blockChance.
    /// </summary>
    public void Block(string area)
    {
        if(fac.health>0)
        {
            if (Percent(blockChance))
            {
                if(area=="H")
                {
                    fac.Attack("block");
                    
                }
                else
                {
                    fac.Attack("blockLow");

                }
            }
        }
    }

    /// <summary>
    /// Random.Range(0,100) on ints gives 0 to 99, so c=30 is true for 30 of the 100 values;
    /// c&gt;=100 is always true and c&lt;=0 never.
    /// </summary>
    bool Percent(float c)
    {
        if(Random.Range(0,100)<c)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// With cheapChance 10, about one delay in ten is a quick 0.6 s; otherwise it is a float
    /// between attackMin and attackMax, 2.5 to 4.5 s by default.
    /// </summary>
    public void GetAttackTimer()
    {
        if(Percent(cheapChance))
        {
            print("Cheap attack");
            atkT = 0.6f;
        }
        else
        {
            atkT = Random.Range(attackMin, attackMax);
        }
        
    }
}
