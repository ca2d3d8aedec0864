/*
 * Drives one computer-controlled ant on top of its AntController. AiStart is called first: it
 * picks chances for the difficulty, records the spawn point, tries an opening rush, starts the mid
 * and end phase timers, and caches the teammates' AI. FixedUpdate starts the first move once the
 * game starts and steers retreats back to spawn. Callbacks such as GotHit, Arrived and Attack roll
 * chances that can switch aiState and change what the ant does. aiState and myWayPoint are read
 * and written by teammates as well as by this ant, so one ant can pull others into helping or
 * regrouping.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AntAIController : MonoBehaviour {
	
	public AntController myAnt;
	public AIController myAIC;
	
	/// <summary>
	/// The waypoint this ant is heading for. Teammates read it in OtherAntsThere so two ants avoid
	/// picking the same point.
	/// </summary>
	public Vector3 myWayPoint = Vector3.zero;
	public int team;
	
	/// <summary>
	/// Current AI mode. Most decision methods act only in normal, and teammates can overwrite it
	/// through GetHelp and ReGroup.
	/// </summary>
	public State aiState;
	public enum State {
		normal,
		retreating,
		helping,
		regrouping,
		sAndD,
		gettingHealth,
		dropBomb,
	}
	
	//for starting the game at diffrent stages
	public int playersLevel;
	/// <summary>
	/// canMid and canEnd are set by the MidTimer/EndTimer chain and choose which waypoint list Move
	/// draws from.
	/// </summary>
	public bool canMid;
	public bool canEnd;
	public bool retreating;
	public bool gotHelp;
	public bool canCallRegroup;
	public bool canCheapAttack;
	public bool callMedic;
	public bool started;
	public GameObject wire;
	
	/// <summary>
	/// Filled once by GetMyTeam from the game's per-team list, then mapped to AI components by
	/// GetAntAI.
	/// </summary>
	public List<GameObject> myTeamGO = new List<GameObject>();
	public List<AntAIController> myTeamAI = new List<AntAIController>();
	
	//timers for timing when to start mid and end game
	public float midTimer = 30;
	public float endTimer = 30;
	
	public float midTimerEasy = 30;
	public float midTimerMed = 25;
	public float midTimerHard = 20;
	public float midTimerKama = 15;
	
	public float endTimerEasy = 30;
	public float endTimerMed = 25;
	public float endTimerHard = 20;
	public float endTimerKama = 15;
	
	//wait timer for moving to another waypoint
	public float waitMin = 5.0f;
	public float waitMax = 10.0f;
	
	//your spawn point
	Vector3 mySpawnPoint = Vector3.zero;	//were the ant was spawned at
	
	//Can retreat or not
	public bool canRetreat = true;
	//chance to retreat after being hit and health is low enough, and to run from bomb
	public float retreatChance = 50;
	/// <summary>
	/// Each level's chance is placed between its own Min and the next level's Min, and kama uses
	/// KamaMin to KamaMax. GetChance interpolates by playersLevel.
	/// </summary>
	public float retreatChanceEasyMin = 10;
	public float retreatChanceMedMin = 20;
	public float retreatChanceHardMin = 30;
	public float retreatChanceKamaMin = 40;
	public float retreatChanceKamaMax = 50;	
	//health percent to retreat
	public float retreatHealthPer = 25;
	
	//call for help
	float getHelpChance = 50; 
	public float getHelpChanceEasyMin = 10;
	public float getHelpChanceMedMin = 20;
	public float getHelpChanceHardMin = 30;
	public float getHelpChanceKamaMin = 40;
	public float getHelpChanceKamaMax = 50;
	float getHelpHealth = 50;
	public bool canGetHelp = true;
	public int numToHelp = 3;
	
	//call for re-group
	public int regroupNum = 3;
	public float regroupHealth = 50;
	public float regroupChance = 50;
	public float regroupChanceEasyMin = 10;
	public float regroupChanceMedMin = 20;
	public float regroupChanceHardMin = 30;
	public float regroupChanceKamaMin = 40;
	public float regroupChanceKamaMax = 50;

	//seek and destroy
	public float seekAndDestroyChance = 20;
	public float seekAndDestroyChanceEasyMin = 10;
	public float seekAndDestroyChanceMedMin = 20;
	public float seekAndDestroyChanceHardMin = 30;
	public float seekAndDestroyChanceKamaMin = 40;
	public float seekAndDestroyChanceKamaMax = 50;
	public float eHealthLimit = 40;
	public bool canSandD = true;
	public int numToCall = 2;
	public float reloadTime = 5;
	
	//medic
	public float medicChance = 50;
	public float medicChanceEasyMin = 10;
	public float medicChanceMedMin = 20;
	public float medicChanceHardMin = 30;
	public float medicChanceKamaMin = 40;
	public float medicChanceKamaMax = 50;
	
	//Droping landmines and Dummies
	public float mineDropChance = 20;
	public float mineDropChanceEasyMin = 10;
	public float mineDropChanceMedMin = 20;
	public float mineDropChanceHardMin = 30;
	public float mineDropChanceKamaMin = 40;
	public float mineDropChanceKamaMax = 50;
	public bool canDropMine = true;
	
	//useDummy
	public float useDummyChance = 5;
	public float useDummyChanceEasyMin = 10;
	public float useDummyChanceMedMin = 20;
	public float useDummyChanceHardMin = 30;
	public float useDummyChanceKamaMin = 40;
	public float useDummyChanceKamaMax = 50;
	public bool canUseDummy = true;
	
	//useKama
	public float useKamaChance = 20;
	public float useKamaChanceEasyMin = 10;
	public float useKamaChanceMedMin = 20;
	public float useKamaChanceHardMin = 30;
	public float useKamaChanceKamaMin = 40;
	public float useKamaChanceKamaMax = 50;
	public float kamaHealth = 30;
	public bool canUseKama = true;
	
	//fight seek and destroy
	public bool canFight = true;
	public float fightChance = 10;
	
	//Attack a land mine
	public float mineRange = 4.0f;
	
	//HealthPickUp
	public float healthPickUpHealth = 40;
	public float healthPickUpChance = 40;
	public float healthPickUpHealthEasy = 40;
	public float healthPickUpHealthMed = 40;
	public float healthPickUpHealthHard = 40;
	public float healthPickUpHealthKama = 40;
	public float healthPickUpChanceEasyMin = 10;
	public float healthPickUpChanceMedMin = 20;
	public float healthPickUpChanceHardMin = 30;
	public float healthPickUpChanceKamaMin = 40;
	public float healthPickUpChanceKamaMax = 50;	
	public bool canUsePickUp = true;
	
	//aggro (retalitation)
	public float aggroChance = 10;
	public float aggroHealthAmt = 20;
	
	//shootLM
	public float shootLmChance = 30;
	public float shootLmChanceEasyMin = 10;
	public float shootLmChanceMedMin = 20;
	public float shootLmChanceHardMin = 30;
	public float shootLmChanceKamaMin = 40;
	public float shootLmChanceKamaMax = 50;
	
	//rush
	public float rushChance = 30;
	public float rushChanceEasyMin = 10;
	public float rushChanceMedMin = 20;
	public float rushChanceHardMin = 30;
	public float rushChanceKamaMin = 40;
	public float rushChanceKamaMax = 50;
	
	//bomb
	public float bombChance = 30;
	public float bombChanceEasyMin = 10;
	public float bombChanceMedMin = 20;
	public float bombChanceHardMin = 30;
	public float bombChanceKamaMin = 40;
	public float bombChanceKamaMax = 50;
	
	//bomb run
	public float bombRunChance = 30;
	public float bombRunChanceEasyMin = 10;
	public float bombRunChanceMedMin = 20;
	public float bombRunChanceHardMin = 30;
	public float bombRunChanceKamaMin = 40;
	public float bombRunChanceKamaMax = 50;
	
	//projectile run
	public float projRunChance = 25; 
	/// <summary>
	/// Unlike the other ranges, these are private, so the Inspector cannot tune them.
	/// </summary>
	float projRunChanceEasyMin = 25;
	float projRunChanceMedMin = 50;
	float projRunChanceHardMin = 75;
	float projRunChanceKamaMin = 90;
	float projRunChanceKamaMax = 100;

	/// <summary>
	/// Order matters here: chances must be set before RushCheck reads rushChance, and myAnt must be
	/// fetched before team is read from it. With the tutorial on, nothing is set up.
	/// </summary>
	public void AiStart(){
		if (GamePlay.isTutorialOn)
			return;
		
		SetDifValues();
		myAnt = gameObject.GetComponent<AntController>();
		team = myAnt.team;
		mySpawnPoint = transform.position;
		// The phase timers only start if the opening rush roll fails. A rushing ant never unlocks
		// mid or end waypoints.
		if (!RushCheck())
			StartCoroutine(MidTimer());
		
		GetMyTeam();
	}
	
	/// <summary>
	/// Linear interpolation by playersLevel out of 50. For example, on medium with playersLevel 25
	/// and a 20 to 30 range, 20 + 10 × 0.5 gives 25. A level of 50 gives max, and above 50 goes
	/// past max. On easy it returns 0. Rolls are integers 0 to 99, so "chance &gt; roll" can never
	/// pass with 0.
	/// </summary>
	float GetChance(float min, float max){
		if (GamePlay.difLevel == GamePlay.DLevel.easy) return 0.0f;
		else
		return min + (max - min) * ((float)playersLevel/50.0f);
	}
	
	/// <summary>
	/// Copies the level's timers and health threshold directly and interpolates every chance
	/// through GetChance. Fields not set here, such as fightChance and aggroChance, keep their
	/// Inspector values on all levels.
	/// </summary>
	void SetDifValues(){
		#region easy
		if (GamePlay.difLevel == GamePlay.DLevel.easy){
				//change wait times	
				midTimer = midTimerEasy;
				endTimer = endTimerEasy;					
				//shoot a land mine
				shootLmChance = GetChance(shootLmChanceEasyMin, shootLmChanceMedMin);			
				//rush
				rushChance = GetChance(rushChanceEasyMin, rushChanceMedMin);			
				//health pick up chance
				healthPickUpChance = GetChance(healthPickUpChanceEasyMin, healthPickUpChanceMedMin);			
				//useKama Chance
				useKamaChance = GetChance(useKamaChanceEasyMin, useKamaChanceMedMin);			
				//useDummyChance
				useDummyChance = GetChance(useDummyChanceEasyMin, useDummyChanceMedMin);							
				//mines and dummies
				mineDropChance = GetChance(mineDropChanceEasyMin, mineDropChanceMedMin);			
				//medic
				medicChance = GetChance(medicChanceEasyMin, medicChanceMedMin);			
				//seek and destroy
				seekAndDestroyChance = GetChance(seekAndDestroyChanceEasyMin, seekAndDestroyChanceMedMin);			
				//regroup
				regroupChance = GetChance(regroupChanceEasyMin, regroupChanceMedMin);			
				//call for help
				getHelpChance = GetChance(getHelpChanceEasyMin, getHelpChanceMedMin);			
				//retreat
				retreatChance = GetChance(retreatChanceEasyMin, retreatChanceMedMin);			
				//bomb
				bombChance = GetChance(bombChanceEasyMin, bombChanceMedMin);			
				//bomb run
				bombRunChance = GetChance(bombRunChanceEasyMin, bombRunChanceMedMin);
				// The pickup health threshold is copied per level, not interpolated.
				healthPickUpHealth = healthPickUpHealthEasy;
				projRunChance = GetChance(projRunChanceEasyMin, projRunChanceMedMin);
		}
		#endregion
		else if (GamePlay.difLevel == GamePlay.DLevel.medium){
				//change wait timesc
				midTimer = midTimerMed;
				endTimer = endTimerMed;		
				//shoot a land mine
				shootLmChance = GetChance(shootLmChanceMedMin, shootLmChanceHardMin);			
				//rush
				rushChance = GetChance(rushChanceMedMin, rushChanceHardMin);			
				//health pick up chance
				healthPickUpChance = GetChance(healthPickUpChanceMedMin, healthPickUpChanceHardMin);			
				//useKama Chance
				useKamaChance = GetChance(useKamaChanceMedMin, useKamaChanceHardMin);			
				//useDummyChance
				useDummyChance = GetChance(useDummyChanceMedMin, useDummyChanceHardMin);							
				//mines and dummies
				mineDropChance = GetChance(mineDropChanceMedMin, mineDropChanceHardMin);			
				//medic
				medicChance = GetChance(medicChanceMedMin, medicChanceHardMin);			
				//seek and destroy
				seekAndDestroyChance = GetChance(seekAndDestroyChanceMedMin, seekAndDestroyChanceHardMin);			
				//regroup
				regroupChance = GetChance(regroupChanceMedMin, regroupChanceHardMin);			
				//call for help
				getHelpChance = GetChance(getHelpChanceMedMin, getHelpChanceHardMin);			
				//retreat
				retreatChance = GetChance(retreatChanceMedMin, retreatChanceHardMin);			
				//bomb
				bombChance = GetChance(bombChanceMedMin, bombChanceHardMin);			
				//bomb run
				bombRunChance = GetChance(bombRunChanceMedMin, bombRunChanceHardMin);
				healthPickUpHealth = healthPickUpHealthMed;
				projRunChance = GetChance(projRunChanceMedMin, projRunChanceHardMin);
		}
		else if (GamePlay.difLevel == GamePlay.DLevel.hard){
				//change wait timesc
				midTimer = midTimerHard;
				endTimer = endTimerHard;
				//shoot a land mine
				shootLmChance = GetChance(shootLmChanceHardMin, shootLmChanceKamaMin);			
				//rush
				rushChance = GetChance(rushChanceHardMin, rushChanceKamaMin);			
				//health pick up chance
				healthPickUpChance = GetChance(healthPickUpChanceHardMin, healthPickUpChanceKamaMin);			
				//useKama Chance
				useKamaChance = GetChance(useKamaChanceHardMin, useKamaChanceKamaMin);			
				//useDummyChance
				useDummyChance = GetChance(useDummyChanceHardMin, useDummyChanceKamaMin);							
				//mines and dummies
				mineDropChance = GetChance(mineDropChanceHardMin, mineDropChanceKamaMin);			
				//medic
				medicChance = GetChance(medicChanceHardMin, medicChanceKamaMin);			
				//seek and destroy
				seekAndDestroyChance = GetChance(seekAndDestroyChanceHardMin, seekAndDestroyChanceKamaMin);			
				//regroup
				regroupChance = GetChance(regroupChanceHardMin, regroupChanceKamaMin);			
				//call for help
				getHelpChance = GetChance(getHelpChanceHardMin, getHelpChanceKamaMin);			
				//retreat
				retreatChance = GetChance(retreatChanceHardMin, retreatChanceKamaMin);			
				//bomb
				bombChance = GetChance(bombChanceHardMin, bombChanceKamaMin);			
				//bomb run
				bombRunChance = GetChance(bombRunChanceHardMin, bombRunChanceKamaMin);
				healthPickUpHealth = healthPickUpHealthHard;
				projRunChance = GetChance(projRunChanceHardMin, projRunChanceKamaMin);	
		}
		else if (GamePlay.difLevel == GamePlay.DLevel.kama){
				//change wait timesc
				midTimer = midTimerKama;
				endTimer = endTimerKama;
				//shoot a land mine
				shootLmChance = GetChance(shootLmChanceKamaMin, shootLmChanceKamaMax);			
				//rush
				rushChance = GetChance(rushChanceKamaMin, rushChanceKamaMax);			
				//health pick up chance
				healthPickUpChance = GetChance(healthPickUpChanceKamaMin, healthPickUpChanceKamaMax);			
				//useKama Chance
				useKamaChance = GetChance(useKamaChanceKamaMin, useKamaChanceKamaMax);			
				//useDummyChance
				useDummyChance = GetChance(useDummyChanceKamaMin, useDummyChanceKamaMax);							
				//mines and dummies
				mineDropChance = GetChance(mineDropChanceKamaMin, mineDropChanceKamaMax);			
				//medic
				medicChance = GetChance(medicChanceKamaMin, medicChanceKamaMax);			
				//seek and destroy
				seekAndDestroyChance = GetChance(seekAndDestroyChanceKamaMin, seekAndDestroyChanceKamaMax);			
				//regroup
				regroupChance = GetChance(regroupChanceKamaMin, regroupChanceKamaMax);			
				//call for help
				getHelpChance = GetChance(getHelpChanceKamaMin, getHelpChanceKamaMax);			
				//retreat
				retreatChance = GetChance(retreatChanceKamaMin, retreatChanceKamaMax);			
				//bomb
				bombChance = GetChance(bombChanceKamaMin, bombChanceKamaMax);			
				//bomb run
				bombRunChance = GetChance(bombRunChanceKamaMin, bombRunChanceKamaMax);
				healthPickUpHealth = healthPickUpHealthKama;
				projRunChance = GetChance(projRunChanceKamaMin, projRunChanceKamaMax);	
		}
	}
	
	/// <summary>
	/// Only rushes when a target flag exists. It moves straight to that flag's capture point.
	/// </summary>
	bool RushCheck(){
		if (UnityEngine.Random.Range(0,100) < rushChance && myAIC.targetFlag != null){
			myAnt.Move(myAIC.targetFlag.GetComponent<FlagCap>().capPoint.position, true);
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// `started` latches the first Move for the frame where GamePlay.started turns true. After
	/// that, this method only handles the retreat state.
	/// </summary>
	void FixedUpdate () {
		if (GamePlay.paused || GamePlay.isTutorialOn)
			return;
				
		if (!started){
			if (GamePlay.started){
				started = true;
				Move();
			}
		}
		else if (aiState == State.retreating){
			// A dead ant drops out of retreating, but the rest of this frame still runs.
			if (myAnt.currentState == AntController.State.dead || myAnt.currentState == AntController.State.realDead)
				aiState = State.normal;
				
			// Distance is measured on the ground plane only, so height differences do not keep the
			// ant from arriving.
			Vector3 temp1 = transform.position;
			Vector3 temp2 = mySpawnPoint;
			temp1.y = 0;
			temp2.y = 0;
			// Keeps re-issuing the move every physics step until within 0.3 units of spawn, then
			// reports arrival.
			if (0.3 < Vector3.Distance(temp1, temp2))
				myAnt.Move(mySpawnPoint, true);
			else
				myAnt.Arrived();
		}	
	}
	
	/// <summary>
	/// Needs a scene object named with this team's number and at least one bomb. It looks for a
	/// visible enemy with at least three enemies, itself included, within 8 units.
	/// </summary>
	bool DropBombCheck(){
		GameObject flyEnter = GameObject.Find("DragonFly_Enter_" + team.ToString());
		if (flyEnter == null)
			return false;

		// Bomb count is read from myAIC here, while mines, dummies and kama are read through
		// myAnt.aiController elsewhere.
		if (myAIC.numOfB > 0){						
			for (int i=0; i < myAnt.enemyAnts.Count; i++){
				if (myAnt.sightDistance > Vector3.Distance(transform.position, myAnt.enemyAnts[i].transform.position)){
					int numInRange = 0;
					for (int j=0; j < myAnt.enemyAnts.Count; j++){
						if (8.0f > Vector3.Distance(myAnt.enemyAnts[j].transform.position,  myAnt.enemyAnts[i].transform.position))
							numInRange++;
						
						// The test sits inside the counting loop, so it fires as soon as the third
						// nearby enemy is counted. Each later counted enemy gives another chance
						// roll.
						if (numInRange >= 3 && UnityEngine.Random.Range(0,100) < bombChance){
							myAnt.willPlaceBomb = true;
							aiState = State.dropBomb;
							myAnt.Move(myAnt.enemyAnts[i].transform.position, true);
							return true;
						}
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Reactions are tried in a fixed priority order, and the first one that acts ends the method.
	/// Only a living ant in normal mode reacts.
	/// </summary>
	public void GotHit(AntController hitBy){
		if (aiState == State.normal && myAnt.health > 0){	
			//assist in attack/defence
			if (RetreatCheck()) return;
			if (CheckForHealth()) return;
			if (UseDummy()) return;
			if (CheckKama()) return;
			if (CallForHelp()) return;
			if (CallReGroup()) return;
			if (DropBombCheck()) return;
			// Retaliation is only considered against an attacker other than the current target.
			if (hitBy != myAnt.myTarget && AggroCheck(hitBy)) return;
		}
	}
	
	/// <summary>
	/// Switches to the attacker only if its health fraction is below aggroHealthAmt percent and
	/// below the current target's fraction. For example, a hitter at 15/100 gives 0.15, which is
	/// under 0.20 and under a target at 0.5. The switch then happens on a 10% roll.
	/// </summary>
	bool AggroCheck(AntController hitBy){
		if (hitBy != null && myAnt.myTarget != null && 
			hitBy.health / hitBy.maxHealth < aggroHealthAmt / 100.0f && 
			hitBy.health / hitBy.maxHealth < myAnt.myTarget.health / myAnt.myTarget.maxHealth &&
			aggroChance > UnityEngine.Random.Range(0, 100)) {	
			
			myAnt.Attack(hitBy);
			return true;
		}		
		return false;
	}
	
	/// <summary>
	/// Needs at least one pickup and health below healthPickUpHealth percent, and the ant must not
	/// be retreating or helping. It heads for a random pickup.
	/// </summary>
	bool CheckForHealth(){
		//health pick up
		if (myAIC.healthPickUps.Count > 0 && canUsePickUp && aiState != State.retreating && aiState != State.helping && myAnt.health / myAnt.maxHealth < healthPickUpHealth / 100.0f){
			if (101 > UnityEngine.Random.Range(0,100)){
				int hpShroom = Random.Range(0, myAIC.healthPickUps.Count);
				// Cancels the pending wander timer so it cannot call Move and pull the ant off the
				// pickup. Move also refuses while in gettingHealth.
				StopCoroutine("WaitTimer");
				aiState = State.gettingHealth;
				myAnt.BreakContact();
				myAnt.Move((myAIC.healthPickUps[hpShroom]).transform.position, false);
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Waits 1.2 seconds, then sends the ant to a random remaining pickup, if any.
	/// </summary>
	IEnumerator GetHealth(){
		yield return new WaitForSeconds(1.2f);		
		if (myAIC.healthPickUps.Count > 0){
			int hpShroom = Random.Range(0, myAIC.healthPickUps.Count);
			myAnt.BreakContact();
			myAnt.Move((myAIC.healthPickUps[hpShroom]).transform.position, false);
		}
	}
	
	/// <summary>
	/// Needs this ant under regroupHealth and, after a successful roll, at least regroupNum cached
	/// teammates also under it. Counting stops at the first point where enough are found.
	/// </summary>
	bool CallReGroup(){
		int nNeeded = regroupNum;
		if (aiState != State.retreating && aiState != State.helping && aiState != State.regrouping && myAnt.health / myAnt.maxHealth < regroupHealth / 100.0f){
			canCallRegroup = false;
			if (regroupChance > UnityEngine.Random.Range(0, 100)) {
				for (int i=0; i < myTeamAI.Count; i++) {
					if (myTeamAI[i].myAnt.health / myTeamAI[i].myAnt.maxHealth < regroupHealth / 100.0f){
						nNeeded--;
						if (nNeeded <= 0) {
							ReGroup();
							return true;
						}
					}
				}
			}
		}
		return false;
	}
	
	/// <summary>
	/// One-shot: canDropMine is cleared even when no mine is placed.
	/// </summary>
	bool DropMine(){
		canDropMine = false;
		if (myAnt.aiController.numOfLm > 0 && mineDropChance > UnityEngine.Random.Range(0, 100)){
			myAnt.aiController.numOfLm--;
			myAnt.Mine();
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// The flag is cleared before the roll, so a failed roll still uses up this ant's single dummy
	/// attempt.
	/// </summary>
	bool UseDummy(){
		if (canUseDummy){
			canUseDummy = false;
			if (myAnt.aiController.numOfDm > 0 && useDummyChance > Random.Range(0,100)){
				myAnt.aiController.numOfDm--;
				myAnt.Dummy();
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Fails while this team's flag is captured, when no medics remain, or on a failed roll. Ant
	/// types 1, 9 and 12 call a mech instead of a medic.
	/// </summary>
	public bool CallMedic(){
		callMedic = true;
		if (!myAnt.gP.MyFlagCapped(myAnt.aiController.teamNumber, myAnt.aiController.teamColor) && myAnt.aiController.numOfMed > 0 && medicChance > UnityEngine.Random.Range(0, 100)) {
			// On success the team's dead count drops by one before the revive call.
			myAIC.deadAnts--;
			if (myAnt.antType == 1 || myAnt.antType == 9 || myAnt.antType == 12) {
				myAnt.aiController.CallMech(myAnt);
			} else {
				myAnt.aiController.CallMedic(myAnt);
			}
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Only with a live target and health under kamaHealth percent. It spends a kama charge and
	/// charges at the target with willKama set.
	/// </summary>
	bool CheckKama(){
		if (canUseKama && myAnt.aiController.numOfKm > 0 && aiState != State.retreating && aiState != State.helping && myAnt.myTarget != null && myAnt.health / myAnt.maxHealth < kamaHealth / 100.0f){				
			//drop kama
			canUseKama = false;
			if (useKamaChance > UnityEngine.Random.Range(0, 100)){
				myAnt.aiController.numOfKm--;
				myAnt.willKama = true;
				myAnt.Move(myAnt.myTarget.transform.position, true);
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// canFight is only cleared on a successful roll, so later attacks can roll again.
	/// </summary>
	public void StartFight(AntController tAnt){
		if (fightChance > UnityEngine.Random.Range(0, 100)){
			canFight = false;
			myAnt.FightMode(tAnt);
		}
	}
	
	/// <summary>
	/// Every cached teammate, whatever its state, is sent to this ant's position and marked
	/// regrouping.
	/// </summary>
	void ReGroup(){
		aiState = State.regrouping;
		for (int i=0; i < myTeamAI.Count; i++){
			myTeamAI[i].myAnt.Move(transform.position, true);
			myTeamAI[i].aiState = State.regrouping;			
		}
	}
	
	/// <summary>
	/// A single attempt per ant, gated on health below getHelpHealth, which stays 50 because
	/// SetDifValues never changes it.
	/// </summary>
	bool CallForHelp(){
		if (canGetHelp && aiState != State.retreating && aiState != State.helping && myAnt.health / myAnt.maxHealth < getHelpHealth / 100.0f){
			//call for help
			canGetHelp = false;
			if (getHelpChance > UnityEngine.Random.Range(0, 100)){
				GetHelp(numToHelp);
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Enlists up to numNeeded living teammates in normal mode to attack this ant's target. With no
	/// target, none are enlisted.
	/// </summary>
	void GetHelp(int numNeeded){
		int nNeeded = 0;
		for (int i=0; i < myTeamAI.Count; i++) {
			if (myTeamAI[i].myAnt.health > 0 && myTeamAI[i].myAnt.currentState != AntController.State.dead && myTeamAI[i].aiState == State.normal && myAnt.myTarget != null){
				myTeamAI[i].myAnt.Attack(myAnt.myTarget);
				myTeamAI[i].aiState = State.helping;
				nNeeded++;
				if (nNeeded == numNeeded)
					break;
			}
		}
	}
	
	/// <summary>
	/// Health must be under retreatHealthPer percent. canRetreat is spent even on a failed roll,
	/// which also blocks RunFromBomb and RunFromProj afterward.
	/// </summary>
	bool RetreatCheck(){
		if (canRetreat && aiState != State.retreating && myAnt.health / myAnt.maxHealth < retreatHealthPer / 100.0f){
			canRetreat = false;
			if (retreatChance > UnityEngine.Random.Range(0, 100)){
				// Tries to leave a mine behind before turning back. Success depends on DropMine's
				// own roll and stock.
				DropMine();
				Retreat();
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// FixedUpdate keeps steering to spawn while in retreating, and Retreated restores normal mode
	/// after 12 seconds.
	/// </summary>
	public void Retreat(){
		// WaitTimer is started by name in Arrived, so it can be stopped by name here.
		StopCoroutine("WaitTimer");
		myAnt.BreakContact();
		myAnt.Move(mySpawnPoint, false);
		aiState = State.retreating;
		StartCoroutine(Retreated());
	}
	
	public void RunFromBomb(){
		if (canRetreat && aiState != State.retreating && bombRunChance > UnityEngine.Random.Range(0, 100)){
			Retreat();
		}
	}
	
	/// <summary>
	/// A short sidestep rather than a full retreat. It is gated by the same canRetreat flag.
	/// </summary>
	public void RunFromProj(){
		if (canRetreat && aiState != State.retreating && projRunChance > UnityEngine.Random.Range(0, 100)){
			MoveToClosest();
			}
	}
	
	/// <summary>
	/// Takes the last waypoint in list order that lies within 8 units. If none qualifies,
	/// myWayPoint is left unchanged.
	/// </summary>
	public void MoveToClosest(){
		for (int i=0; i < myAIC.wayPointList.Count; i++){
			if (Vector3.Distance(transform.position, myAIC.wayPointList[i]) < 8.0f){
				myWayPoint = myAIC.wayPointList[i];
			}
		}
		// Retreating mode makes Arrived ignore arrival, and MoveOver ends the dodge after 2
		// seconds whether or not the point was reached.
		aiState = State.retreating;
		StartCoroutine(MoveOver());
		myAnt.Move(myWayPoint, true);
		}
	
	IEnumerator MoveOver(){
		yield return new WaitForSeconds(2.0f);
		aiState = State.normal;
		myAnt.Arrived();
	}
	
	IEnumerator Retreated(){
		yield return new WaitForSeconds(12.0f);
		
		aiState = State.normal;
		Move();
	}
	
	/// <summary>
	/// Returns true for an empty enemy list.
	/// </summary>
	bool EnenemyTeamDead(){
		for (int i=0; i < myAnt.enemyAnts.Count; i++){
			if (myAnt.enemyAnts[i].GetComponent<AntController>().health > 0)
							return false;
		}
		return true;
	}
	
	/// <summary>
	/// Skipped while attacking, pursuing or getting health. Otherwise the priority is: enemy flag
	/// when all enemies are dead, then this team's flag if it has changed hands, then a phase
	/// waypoint.
	/// </summary>
	public void Move(){
		if (!retreating && myAnt.currentState != AntController.State.attack && myAnt.currentState != AntController.State.pursue && aiState != State.gettingHealth){
			if (EnenemyTeamDead() && myAIC.targetFlag != null) {
				//run for the point
				myAnt.Move(myAIC.targetFlag.GetComponent<FlagCap>().capPoint.position, true);
			} else if (myAIC.myFlag != null && myAIC.myFlag.GetComponent<FlagCap>().curTeam != myAIC.myFlag.GetComponent<FlagCap>().startTeam) {
				//run for your point
				myAnt.Move(myAIC.myFlag.GetComponent<FlagCap>().capPoint.position, true);
			} else {
				// End points take priority over mid points. canEnd only turns true after canMid.
				if (canEnd)
					ChooseRandomPoint(myAIC.endPoints);
				else if (canMid)
					ChooseRandomPoint(myAIC.midPoints);
				else
					ChooseRandomPoint(myAIC.startPoints);
				// l must not be empty, since l[randNum] is read even when the list has no items.
				myAnt.Move(myWayPoint, true);
			}
		}
	}
	
	/// <summary>
	/// One attempt per ant. When the current target is below eHealthLimit percent, it may call
	/// numToCall teammates onto it.
	/// </summary>
	public void SeekAndDestroy(){
		//seek and destroy
		if (canSandD && aiState == State.normal && myAnt.myTarget.health / myAnt.myTarget.maxHealth < eHealthLimit / 100.0f) {
			canSandD = false;
			//call for help
			if (seekAndDestroyChance > UnityEngine.Random.Range(0, 100)){
				GetHelp(numToCall);
			}
		}
	}
	
	public void Attack(){		
		// One fight at a time: the level has one fight camera.
		if (canFight && myAnt.myTarget != null && FindObjectOfType(typeof(FightZone)) == null)
			StartFight(myAnt.myTarget);
		// Seek-and-destroy is skipped while canCheapAttack is set.
		if (!canCheapAttack) {
			SeekAndDestroy();
		}
	}
	
	void DoCheapAttack(){
		myAnt.Move(mySpawnPoint, true);
	}

	/// <summary>
	/// Falls back to spawn, waits reloadTime seconds, then resumes normal mode and re-attacks the
	/// same target.
	/// </summary>
	public IEnumerator CheapAttack(){
		DoCheapAttack();
		yield return new WaitForSeconds(reloadTime);
		//ready to attack
		aiState = State.normal;
		myAnt.Attack(myAnt.myTarget);
	}
	
	/// <summary>
	/// Does nothing if a mine or a dummy ant is already within mineRange. Otherwise it acts at the
	/// first mine point in range.
	/// </summary>
	public void CheckForMinePoint() {
		Collider[] hitColliders = Physics.OverlapSphere(transform.position, mineRange);
		foreach(Collider col in hitColliders) {
			if (col.gameObject.tag == "LandMine"){
				return;
			}
			else if (col.gameObject.tag == "Ant") {
				if (col.GetComponent<Dummy>() != null) {
					return;
				}
			}
		}
		for (int i=0; i < myAIC.landminePoints.Count; i++){
			if (Vector3.Distance(myAnt.transform.position, myAIC.landminePoints[i].position) < mineRange){
				if (myAnt.aiController.numOfLm > 0) {
					int randMax = 0;
					if (myAIC.numOfGm > 0){
						randMax = 1;
					}
					if (myAIC.numOfFm > 0){
						randMax = 2;
					}
					// The landmine count drops by one whatever mine type is then placed.
					myAnt.aiController.numOfLm--;
					int randInt = UnityEngine.Random.Range(0, randMax);
					if (randInt == 0) {
						myAnt.Mine();
					} else if (randInt == 1) {
						myAnt.GasMine();
					} else if (randInt == 2) {
						myAnt.FlameMine();
					}	else {
						myAnt.Mine();
					}
				}
				// Only the first mine point in range is handled, even when no mines are left.
				break;
			}
		}
	}
	
	/// <summary>
	/// Uses the same "already a mine or dummy nearby" guard as CheckForMinePoint.
	/// </summary>
	public void CheckForDummyPoint() {
		GameObject wirey;
		Collider[] hitColliders = Physics.OverlapSphere(transform.position, mineRange);
		foreach(Collider col in hitColliders) {
			if (col.gameObject.tag == "LandMine"){
				return;
			}
			else if (col.gameObject.tag == "Ant") {
				if (col.GetComponent<Dummy>() != null) {
					return;
				}
			}
		}
		for (int i=0; i < myAIC.dummyPoints.Count; i++){
			if (Vector3.Distance(myAnt.transform.position, myAIC.dummyPoints[i].position) < mineRange){
				// A roll of 1 places a timed wire at the point and stops. A roll of 0 drops a
				// dummy and keeps scanning later points.
				int randInt = UnityEngine.Random.Range(0, 2);
				if (randInt == 1) {
					myAnt.aiController.numOfBW--;
					wirey = Instantiate(myAIC.wire, myAIC.dummyPoints[i].position, myAIC.dummyPoints[i].rotation) as GameObject;
					wirey.GetComponent<Wire>().StartTimer();
					myAnt.MoveToPlaceWire(wirey);
					break;
				} else {
					myAnt.aiController.numOfDm--;
					myAnt.Dummy();
				}
			}
		}
	}
	
	void AttackLandMine(LandMine lm){
		myAnt.AttackLandMine(lm);
	}
	
	/// <summary>
	/// Picks the first enemy-team mine found within firing distance. Mines of the ant's own team
	/// are never targeted.
	/// </summary>
	bool CheckMines(){
		if (UnityEngine.Random.Range(0, 100) < shootLmChance){
			//look closer for closer mines to shoot
			Collider[] hitColliders = Physics.OverlapSphere(transform.position, myAnt.fireDistance);
				foreach(Collider col in hitColliders){
				if (col.gameObject.tag == "LandMine" && col.GetComponent<LandMine>().team != myAnt.team){
					AttackLandMine(col.GetComponent<LandMine>());
					return true;
				}
			}
		}
		return false;
	}
	
	/// <summary>
	/// Shooting a mine takes priority. Otherwise, arrival is ignored while pursuing, dead, in a
	/// fight pause or retreating.
	/// </summary>
	public void Arrived(){
		if (CheckMines()) return;
		if (myAnt.currentState != AntController.State.pursue && myAnt.health > 0 && myAnt.currentState != AntController.State.fightPause && aiState != State.retreating){
			aiState = State.normal;
			// Started by string name so Retreat and CheckForHealth can cancel it.
			StartCoroutine("WaitTimer");
		}
	}
	
	/// <summary>
	/// Keeps rolling until no team member already holds the point, at most 10 more times, so with
	/// every point held the last roll is used. The exact Vector3 match works because every point
	/// comes from the same lists.
	/// </summary>
	void ChooseRandomPoint(List<Vector3> l){
		int randNum = UnityEngine.Random.Range(0,l.Count);
		int tries = 10;
		while (OtherAntsThere(l[randNum]) && tries > 0) {
			tries--;
			randNum = UnityEngine.Random.Range(0,l.Count);
		}
		myWayPoint = l[randNum];
	}
		
	/// <summary>
	/// Team numbers outside 1 to 4 leave the list empty, so no teammates are cached.
	/// </summary>
	void GetMyTeam(){
		if (team == 1){
			myTeamGO = myAnt.gP.team1Ants;
		}
		else if (team == 2){
			myTeamGO = myAnt.gP.team2Ants;
		}
		else if (team == 3){
			myTeamGO = myAnt.gP.team3Ants;
		}
		else if (team == 4){
			myTeamGO = myAnt.gP.team4Ants;
		}
		GetAntAI();
	}
	
	/// <summary>
	/// Appends, so calling this again would add duplicate entries.
	/// </summary>
	void GetAntAI(){
		for (int i=0; i < myTeamGO.Count; i++){
			myTeamAI.Add(myTeamGO[i].GetComponent<AntAIController>());			
		}
	}
	
	/// <summary>
	/// Returns true if any cached teammate, including this ant if it is in the list, already
	/// targets wp.
	/// </summary>
	bool OtherAntsThere(Vector3 wp){	
		for (int i=0; i < myTeamAI.Count; i++){
			if (myTeamAI[i].myWayPoint == wp){
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// The phases chain: mid opens after midTimer seconds and end after a further endTimer seconds.
	/// On medium that is 25 then 50 seconds.
	/// </summary>
	IEnumerator MidTimer(){
		yield return new WaitForSeconds(midTimer);
		canMid = true;
		StartCoroutine(EndTimer());
	}
	
	IEnumerator EndTimer(){
		yield return new WaitForSeconds(endTimer);
		canEnd = true;
	}
	
	/// <summary>
	/// Water forces a fixed 5-second wait. Otherwise the wait is a random length between waitMin
	/// and waitMax.
	/// </summary>
	IEnumerator WaitTimer(){
		float wait;
		if (myAnt.inWater)
			wait = 5.0f;
		else
			wait = UnityEngine.Random.Range(waitMin, waitMax);
				
		yield return new WaitForSeconds(wait);
				
		// Holds in 1-second steps while paused, so no move is issued mid-pause.
		while (GamePlay.paused){
			yield return new WaitForSeconds(1);
		}

		if (myAnt.health > 0 && myAnt.currentState != AntController.State.fightPause && myAnt.currentState != AntController.State.reload){
			Move();
		} 
		else if (myAnt.health > 0 && myAnt.currentState == AntController.State.reload){
			yield return new WaitForSeconds(3.0f);
			Move();
		}
	}
}
