/*
 * Runs one ant unit in a Unity battle. It loads the ant's stats from saved keys, then runs a state
 * machine in FixedUpdate that moves the ant on a NavMeshAgent, chooses and attacks ant, dummy,
 * land-mine and beetle targets, reloads, gets stunned, drowns, dies and waits for a medic. Orders
 * arrive through public methods such as Move, Attack, Pursue and the item placers, which set
 * currentState, movePos and the target fields. FixedUpdate then advances the state each step, and
 * Arrived decides what follows a finished move. Attacks run as coroutines that clear canFire and
 * set it again after fireRate. Damage enters through GunShot, which feeds the stun counters and
 * DeadCheck, while the shared GamePlay object holds the team lists, sound counters and game flags.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Most numeric fields are serialized inspector values. LoadStats replaces health, damage,
/// damageRange, bulletSpeed, fireRate, spread, fireDistance and stunDist at Start, and Start then
/// copies the loaded health into maxHealth.
/// </summary>
public class AntController : MonoBehaviour {
	/// <summary>
	/// Team number from 1 to 4. AddSelf and FindEnemies use it to pick the matching GamePlay list,
	/// and an ant with any other value joins no list and sees no enemies.
	/// </summary>
	public int team = 1;
	/// <summary>
	/// Numeric type code that selects behaviour in many branches. Type 9 fires through QueenRange
	/// and cannot be stunned above 75% health. Types 0 and 9 have their flame emitters switched off
	/// each step outside attack states. Types 1, 9 and 12 use the plain Death and Stun clips.
	/// </summary>
	public int antType = 1;
	/// <summary>
	/// Colour prefix for this ant's own RandomIdle clip (for example "Blue_RandomIdle"). It is also
	/// passed to Wire.Build and Beetle.Targeted, and lower-cased into the saved death key.
	/// </summary>
	public string antColor = "Blue";
	/// <summary>
	/// True when AntAIController drives the ant. It chooses between the aiCon/aiController branches
	/// and the pC branches everywhere, and in LoadStats it swaps the saved stat level for a random
	/// one.
	/// </summary>
	public bool aiCont = true;
	/// <summary>
	/// Picks the stat key name in LoadStats (0 to 12) and is part of every stat key. A value of 12
	/// also makes Move and StopAttacking switch off the flame emitters.
	/// </summary>
	public int antStatsNum = 0;
	public AntAIController aiCon;
	public AIController aiController;
	public PlayerController pC;
	/// <summary>
	/// Appears in the saved death key and in the "AntDead:" network message, so each ant of a
	/// colour needs its own index.
	/// </summary>
	public int antIndex = 0;
	/// <summary>
	/// Every play or stop request is ignored unless this is 1.
	/// </summary>
	private int soundOn = 1;
	public GameObject ant_feet;
	public GameObject ant_weapon;
	public GameObject ant_voice;
	/// <summary>
	/// Each sound list is a pool. WhoSoundsPlay picks one clip at random from it, and an empty list
	/// plays nothing.
	/// </summary>
	public List<AudioClip> shotSound = new List<AudioClip>();
	public List<AudioClip> reloadSound = new List<AudioClip>();
	public List<AudioClip> startCheerSound = new List<AudioClip>();
	public List<AudioClip> chargeSound = new List<AudioClip>();
	public List<AudioClip> hitShotSounds = new List<AudioClip>();
	public List<AudioClip> hitExpSounds = new List<AudioClip>();
	public List<AudioClip> hitFireSounds = new List<AudioClip>();
	public List<AudioClip> deathShotSounds = new List<AudioClip>();
	public List<AudioClip> deathExpSounds = new List<AudioClip>();
	public List<AudioClip> deathFireSounds = new List<AudioClip>();
	public List<AudioClip> tauntKillSounds = new List<AudioClip>();
	public List<AudioClip> pursueSounds = new List<AudioClip>();
	public List<AudioClip> teamVoiceSound = new List<AudioClip>();
	public List<AudioClip> jumpSound = new List<AudioClip>();
	public List<AudioClip> leapSound = new List<AudioClip>();
	public List<AudioClip> drownSounds = new List<AudioClip>();
	public List<AudioClip> drownWarnSounds = new List<AudioClip>();
	public List<AudioClip> lifeSupSound = new List<AudioClip>();
	public List<AudioClip> cheerVictorySound = new List<AudioClip>();
	public List<AudioClip> randomIdleSound = new List<AudioClip>();
	public List<AudioClip> takeCoverSound = new List<AudioClip>();
	public List<AudioClip> tripSound = new List<AudioClip>();
	public List<AudioClip> slipSound = new List<AudioClip>();
	public List<AudioClip> itemPickUpSound = new List<AudioClip>();
	public List<AudioClip> placedItemSound = new List<AudioClip>();
	public List<AudioClip> throwGreandeSound = new List<AudioClip>();
	public List<AudioClip> queenMeleeSound = new List<AudioClip>();
	public List<AudioClip> tankGrowlSound = new List<AudioClip>();
	public List<AudioClip> runSound = new List<AudioClip>();
	public List<AudioClip> limpSound = new List<AudioClip>();
	public List<AudioClip> waterEnterSound = new List<AudioClip>();
	public List<AudioClip> swimSound = new List<AudioClip>();
	public List<AudioClip> bodyDropSounds = new List<AudioClip>();
	public List<AudioClip> deathTimerSound = new List<AudioClip>();
	public List<AudioClip> idleSound = new List<AudioClip>();
	public List<AudioClip> idleLimpSound = new List<AudioClip>();
	/// <summary>
	/// Percent thresholds for voice lines. A roll of Random.Range(0, 100), which gives 0 to 99,
	/// must be above the value, so 0 plays the line on 99 rolls in 100 and 50 plays it on 49 in
	/// 100.
	/// </summary>
	public int duckChance = 0;
	public int takeCoverChance = 0;
	public int moveChance = 0;
	
	public float iconOffSetMax = 3f;
	public float iconOffSetMin = 2.5f;
	public float iconOffSetFar = 5f;
	public float healthBarOffSetMax = 3f;
	public float healthBarOffSetMin = 2.5f;
	public float healthBarOffSetFar = 5f;
	
	public float health=100;
	/// <summary>
	/// Set from the loaded health in Start. A quarter of it is the cut-off between running and
	/// limping, for example 25 of 100, where 25 itself already limps.
	/// </summary>
	public float maxHealth = 100;
	/// <summary>
	/// Phase clock for the flame sound. For type 0 it grows by the step time and drives a cosine
	/// volume wave in FixedUpdate.
	/// </summary>
	public float flameSoundTimer = 0f;
	public float damage = 5;
	public float damageRange = 3f;
	public float stunDist = 3f;
	public float bulletSpeed = 5f;
	/// <summary>
	/// Shots left in the magazine. Every attack coroutine takes one per shot (the knife takes two,
	/// the shotgun one for all pellets), and ReloadCheck starts a reload at zero or below, which
	/// restores magSize.
	/// </summary>
	public int curAmmoCount = 10;
	public int magSize = 10;
	/// <summary>
	/// When false, ReloadCheck does nothing, so ammo can run negative and the ant keeps firing
	/// without a reload state.
	/// </summary>
	public bool needsToReload = true;
	/// <summary>
	/// Wait between starting the fire clip and spawning the bullet, so the shot lines up with the
	/// animation.
	/// </summary>
	public float shotAnimDelay = 0.4f;
	/// <summary>
	/// Gap between the knife attack's first and second bullet.
	/// </summary>
	public float secondDelay = 0.3f;
	/// <summary>
	/// Seconds after a shot before canFire turns true again. QueenRange overwrites it with the rate
	/// of the queen attack it picks, and the value stays for later shots.
	/// </summary>
	public float fireRate= 0.5f;
	/// <summary>
	/// Length of the reload state in seconds. The reload branch of FixedUpdate counts reloadTimer
	/// down from this value.
	/// </summary>
	public float reloadSpeed = 1f;
	public float reloadAnimSpeed = 1f;
	public float reloadCoverAnimSpeed = 1f;
	public float fireAnimSpeed = 1f;
	public float fireCoverAnimSpeed = 1f;
	/// <summary>
	/// Passed to every bullet as its stun amount. On a hit it is added to the target's gunShotNum.
	/// </summary>
	public int bulletStunCount = 1;
	public float runSpeed = 3f;
	public float limpSpeed = 1f;
	public float swimSpeed = 1f;	
	public float tipToeSpeed = 0.5f;
	public float armour = 50f;
	public float throwAnimDelay = 1f;
	public float spread = 9f;
	public float fireDistance = 10f;
	public float sightDistance = 15f;

	/// <summary>
	/// Seconds the ant can stay in water before Drown. It counts down only while inWater, drops by
	/// a quarter of any damage taken in water, and is refilled from drowntimermax by Heal.
	/// </summary>
	public float drowntimer = 30f;
	public float drowntimermax = 30f;
	/// <summary>
	/// Countdown while downed. At 0 the ant can no longer be revived, and 2.5 seconds later it is
	/// finally dead. medicTimerMax keeps the start value for the red bars.
	/// </summary>
	public float medicTimer = 30f;
	public bool medicComing = false;
	public bool ignoreHazards = false;
	public GameObject waterRipple;
	public GameObject flameFire;
	public GameObject drownWarn;
	public GameObject runDust;
	public GameObject dustCloud;
	public GameObject dizzyStar;
	public GameObject burntSmoke;
	public GameObject gasSmoke;
	public GamePlay gP;
	public GameObject selectIcon;
	public GameObject targetIcon;
	public GameObject weaponRangeRing;
	public GameObject bullet;
	public GameObject grenade;
	public GameObject rocket;
	public float medicTimerMax=0f;
	/// <summary>
	/// Number of fire hits since the last fire stun. The fifth stunnable fire hit stuns the ant and
	/// resets the count to 0.
	/// </summary>
	public int flameStunNum = 0;
	public float flameStunTimer = 2f;
	/// <summary>
	/// gunShotNum adds up bullet stun amounts, and gunShotsNeeded is the randomly rolled threshold
	/// from GetShotsNeeded that turns them into a stun.
	/// </summary>
	public int gunShotNum = 0;
	public int gunShotsNeeded = 0;
	public int gunShotMin = 10;
	public int gunShotMax = 14;
	public float gunShotStunTime = 2f;
	
	/// <summary>
	/// Damage type of the last hit. Type 2 selects the explosion sound lists, 3 selects the fire
	/// lists and flame effects, and 4 is set by Drown. DeathAnim picks the death clip from it.
	/// </summary>
	public int lastDmgType = 1;
	/// <summary>
	/// Attack states count this down for 1.5 seconds after aiming before flameHit turns true.
	/// FlameThrower deals damage only while flameHit is set, so flames hurt only after the ant has
	/// faced its target that long.
	/// </summary>
	public float flameHitDelay = 1.5f;
	public bool flameHit = false;
	/// <summary>
	/// True while a downed ant can still be revived. The end of the medic window, Healed, Kama and
	/// LostFight clear it, and DeadCheck uses it to choose between downed and final death.
	/// </summary>
	public bool canRevive = true;
	public float deathTimer = 30f;
	public float shotStunTimer = 2f;
	/// <summary>
	/// Every stun branch in GunShot uses this duration, whether the damage type is bullet,
	/// explosion or fire.
	/// </summary>
	public float explosionStunTimer = 3f;	
	
	/// <summary>
	/// Bullets spawned by one ShotGun shot. Each gets its own random yaw, and together they use one
	/// round of ammo.
	/// </summary>
	public int pelletCount = 6;
	
	/// <summary>
	/// Half-width of the hit cone in degrees. Both FlameThrower and the queen scepter attack use
	/// it, so with 45 an enemy 30 degrees off the ant's forward axis and within range is hit.
	/// </summary>
	public float flameAngle = 45f;
	/// <summary>
	/// Particle emitters switched on by FlameThrower. Every path that ends an attack switches them
	/// off again, together with the weapon sound.
	/// </summary>
	public List<ParticleEmitter> flames = new List<ParticleEmitter>();
	/// <summary>
	/// Firing gate. An attack state starts a shot only while this is true and clears it at once.
	/// The attack coroutine sets it back after fireRate, and StopAttacks, Pursue and death also
	/// reset it.
	/// </summary>
	public bool canFire = true;
	
	/// <summary>
	/// Filled by FindEnemies one second after Start from the GamePlay team lists. They hold
	/// GameObjects that are read through their AntController.
	/// </summary>
	public List<GameObject> enemyAnts = new List<GameObject>();
	public List<GameObject> teamAnts = new List<GameObject>();
	
	/// <summary>
	/// Queued waypoints for a multi-leg move. The move state pops the first one when the ant is
	/// close to movePos or stuck near it, and Move clears the queue.
	/// </summary>
	public List<Vector3> pathPos = new List<Vector3>();
	/// <summary>
	/// Flat (y = 0) position from the previous move step. It is compared with the current one to
	/// tell whether the ant is stuck.
	/// </summary>
	public Vector3 lastPos = Vector3.zero;
	public List<State> pastStats = new List<State>();
	/// <summary>
	/// Local height of the iconCenter child that Awake creates.
	/// </summary>
	private float iconheight = 0.04f;
	
	/* Queens */
	public float queenFlyingRange = 3f;
	/// <summary>
	/// Queen attack bands, checked nearest first in QueenRange. The ranges come from these
	/// initialisers, while the fire rates and damages are replaced from saved keys when antStatsNum
	/// is 12.
	/// </summary>
	public float queenMissleRange = 15f;
	public float queenMissleFireRate = 15f;
	public float queenMissleDmg = 40f;
	public float queenGunRange = 10f;
	public float queenGunFireRate = 15f;
	public float queenGunDmg = 5f;
	public float queenFlameRange = 7f;
	public float queenFlameFireRate = 15f;
	public float queenFlameDmg = 5f;
	public float queenSeptorRange = 5f;
	public float queenSeptorFireRate = 15f;
	public float queenSeptorDmg = 35f;
	public float queenDropRange = 3f;
	public float queenDropFireRate = 15f;
	public float queenDropDmg = 50f;
	public GameObject queenMissle;
	public GameObject queenBullet;
	public GameObject queenSeptorEft;
	public ParticleSystem queenDropEft;
	
	
	/// <summary>
	/// UI views that mirror this ant. Health, drown and medic bars are pushed to every entry in
	/// these lists.
	/// </summary>
	public List<UnitButton> unitIcons = new List<UnitButton>();
	public List<FloatingHealthBar> floatingHealthBars = new List<FloatingHealthBar>();

	public State currentState = State.idle;
	
	/// <summary>
	/// True while the death clip is forced each step. FixedUpdate clears it after 120 fixed steps
	/// and calls AllTimersZero.
	/// </summary>
	public bool deathAnim = false;
	
	public int deathAnimCount = 0;
	
	public float duckTimer = 0f;
	
	/// <summary>
	/// stunTimer counts the stun down. After a stun or duck, stunFreeTimer gives a short window in
	/// which stunFree blocks a new stun.
	/// </summary>
	public float stunTimer =0;
	private bool stunFree= false;
	public float stunFreeTimer =0;
	
	public float reloadTimer = 0;
	
	public Attacks attackType= Attacks.bullet;
	
	private bool shotSideOne = true;
	/// <summary>
	/// Attack styles. StartAttack and RemoteAttack map each value to a coroutine started by name,
	/// so StopAttacks can stop it by the same name.
	/// </summary>
	public enum Attacks {bullet,grenade,rocket, flame, demo, alternating,knife,shotGun,sniper,melee}
	/// <summary>
	/// Chooses which child AudioSource a sound uses: ant_feet, ant_weapon or ant_voice.
	/// </summary>
	public enum PlaySpot {feet, weapon,voice}
	/// <summary>
	/// dead is the downed state that a medic can still reverse while medicTimer runs. realDead is
	/// final. fightPause makes FixedUpdate return at once.
	/// </summary>
	public enum State{idle,move, attack, watch,watchDummy,watchLandMine,watchBeetle,pursue,pursueDummy,pursueLandMine, pursueBeetle, dead, realDead,placeMine,kama,placeDummy,attackDummy,attackBeetle, stun, attackLandMine,reload, victory,fight,ducking,fightMove,fightPause,
		placeWire,placeBombFlare}
	
	public NavMeshPath navPath;
	
	/// <summary>
	/// Spawn points for shots. firePoint2 is used by every other alternating shot and by the
	/// knife's second bullet.
	/// </summary>
	public GameObject firePoint;
	public GameObject firePoint2;
	public float fireTimer= 0;
	public NavMeshAgent navAgent;
	public Animator anim;
	public Vector3 movePos= Vector3.zero;
	
	/// <summary>
	/// Attack orders clear all four target references through RemoveOldTargets before setting one.
	/// The attack or pursue state that matches the non-null field decides how that target is
	/// treated.
	/// </summary>
	public AntController myTarget;
	public Dummy dTarget;
	public LandMine lTarget;
	public Beetle bTarget;
	/// <summary>
	/// Mark which non-ant target is being attacked. ThrowGrenade uses them to choose the grenade's
	/// target position and to skip its ant range check.
	/// </summary>
	public bool attackingBeetle = false;
	public bool attackingDummy = false;
	public bool attakingLandMine = false;
	public ParticleSystem weaponPFX;
	public ParticleSystem weaponPFX2;
	/// <summary>
	/// Targeted(true) sets 5 seconds. While it runs, showHealth stays on, and when it ends the
	/// target icon is hidden.
	/// </summary>
	public float targetedTimer =0;
	
	/// <summary>
	/// How long the watch state keeps facing a sighted enemy before it drops the target. The idle
	/// state sets it to 5 seconds.
	/// </summary>
	public float watchTimer =0;
	public float selectedTimer =0;
	public bool selectedNow = false;
	
	public bool showHealth = false;
	public bool showIcon = true;
		
	/// <summary>
	/// Blocks every branch of Move. Victory sets it, and Heal and MoveAfterVolume clear it.
	/// </summary>
	public bool cantMove = false;
	/// <summary>
	/// Chooses the TipToe clip and tipToeSpeed over running in PlayMovementAnimation and in the
	/// move state.
	/// </summary>
	public bool tipToe = false;
	/// <summary>
	/// inVolume sends Move down its volume branch and switches off run dust. inWater drives
	/// swimming, the drown countdown and refusal to attack.
	/// </summary>
	public bool inVolume = false;
	public bool inWater = false;
	
	/// <summary>
	/// Counts checks in which the target was in range but not visible. An AI ant starts pursuing
	/// when the count reaches 3, and each shot fired resets it to 0.
	/// </summary>
	private int pursueCount = 0;
	
	public LineRenderer path;
	/// <summary>
	/// Set for item trips. After placing, a player ant walks back to backSpot and records dropSpot,
	/// and on the next plain arrival Arrived turns it to face dropSpot.
	/// </summary>
	public bool comeBack =false;
	public Vector3 backSpot;
	public Vector3 dropSpot;
	public State lastState = State.idle;
	/// <summary>
	/// Prefab chosen by Mine, GasMine, FlameMine or WaterMine. The placeMine state compares it by
	/// reference to know which stock count to reduce.
	/// </summary>
	private GameObject mineToPlace;
	public GameObject landMine;
	public GameObject gasMine;
	public GameObject flameMine;
	public GameObject waterMine;
	public GameObject landMineModel;
	public Transform landMinePoint;
	public GameObject dummy;
	public GameObject kama;
	public GameObject bombFlare;
	
	/// <summary>
	/// Deferred orders set before a move. Arrived consumes the first set flag in a fixed order
	/// (mine, gas, flame, water, wire, dummy, bomb, kama), so only one runs per arrival.
	/// </summary>
	public bool willPlaceMine = false;
	public bool willPlaceGasMine = false;
	public bool willPlaceFlameMine = false;
	public bool willPlaceWaterMine = false;
	public bool willPlaceDummy = false;
	public bool willPlaceBomb = false;
	public bool willPlaceWire = false;
	public Wire wire;
	public bool willKama = false;
	public GameObject coin;
	public GameObject iconCenter;
	public GameObject bCollider;
	public GameObject movementX;
	/// <summary>
	/// Ground marker spawned from movementX for player moves. While it exists, the end of a stun,
	/// reload or duck resumes the walk to movePos, and UnitX.Gone is called to remove it.
	/// </summary>
	private GameObject myX;
	/// <summary>
	/// AI pursuit time limit, rolled between pursueTimeMin and pursueTimeMax by GetPursueTime. The
	/// pursue state calls Arrived when it runs out.
	/// </summary>
	public float pursueTimer= 0;
	public float pursueTimeMin = 3f;
	public float pursueTimeMax = 5f;
	private float lastHealth = -1f;
	/// <summary>
	/// Item placement runs in two phases: the state's timer runs 1 second before the item spawns,
	/// then 0.6 seconds before the ant moves on. The matching bool tells which phase is active.
	/// </summary>
	private float mineTimer;
	private bool placeM = false;
	private float dummyTimer;
	private bool placeD = false;
	private float wireTimer;
	private bool placeW = false;
	/// <summary>
	/// Counts down in the victory state. Below 2.6 seconds the ant idles, and below 0 it cheers and
	/// rolls a new 1.5 to 4.5 seconds.
	/// </summary>
	public float victoryTimer = 4f;
	private float kamaTimer;
	private bool placeK = false;
	private float bombTimer;
	private bool placeB = false;
	private Dictionary<string,object> infoDict = new Dictionary<string, object>();
	
	/// <summary>
	/// Marks an ant driven by another player in a real-time match. Its health is not reduced by
	/// local hits, it does not hurt land mines directly, and Move extrapolates its position.
	/// </summary>
	public bool isRemotelyControlled = false;
	/// <summary>
	/// Found by name in Awake, and only in a real-time match. Every use sits behind
	/// Multiplayer.realTimeMatch or isRemotelyControlled.
	/// </summary>
	private MessageReceiver messageReceiver;
	private int interval;
	
	private float nextCall;
	
	/// <summary>
	/// Stuck-detection timer for the move state. disCheck stays false while it counts and turns
	/// true once it crosses zero.
	/// </summary>
	private float disCheckTimer = 0.25f;
	public bool inCover = false;
	private bool upCover = false;
	private bool disCheck = false;
	public bool willReload = false;
	
	/// <summary>
	/// Seconds the burnt smoke effect stays on. A fire stun sets it to 5.
	/// </summary>
	private float smokeTimer = 0;
	
	/// <summary>
	/// True while the RandomIdle coroutine is playing. It keeps the idle state from starting
	/// another and keeps idle crossfades from cutting it short.
	/// </summary>
	private bool randomIdle = false;
	private float randomIdleTimer = 0;
	
	
	/// <summary>
	/// While gasTimer is positive, GunShot(gasDmg) lands every gasDmgInt seconds. With gasTimer 3,
	/// gasDmgInt 0.5 and gasDmg 3, that is about six hits, or 18 damage.
	/// </summary>
	public float gasTimer = 0;
	public float gasDmgInt = 0.5f;
	private float gasDmgTimer = 0.5f;
	public float gasDmg = 3f;
	
	/// <summary>
	/// Heights copied into floatingIcon by SetIconHeights for the normal, zoomed and flight views.
	/// </summary>
	public float iconHeight = 0f;
	public float iconHeightMax = 0f;
	public float iconHeightFlight = 0f;
	public float iconHeightMaxFlight = 0f;
	public FloatingIcon floatingIcon;
	public UnitButton unitIcon;
	public FloatingHealthBar floatingHealthBar;

	private bool deadSent = false;
	
	private float starttime = 0;
	
	/// <summary>
	/// Unity calls this when a camera starts rendering the ant. Awake adds a MeshRenderer, which
	/// gives these callbacks a renderer to report on. It hides the floating icon and shows the
	/// first health bar, but only for a living ant that can still be revived in a running game.
	/// </summary>
	private void OnBecameVisible() {
		if (!canRevive || gP.gameEnded)
			return;
		if (health > 0f) {
			if(floatingIcon != null && floatingIcon.gameObject.activeInHierarchy) {
				floatingIcon.gameObject.SetActive(false);
			}
			if (floatingHealthBars.Count > 0 && floatingHealthBars[0] != null && !floatingHealthBars[0].gameObject.activeInHierarchy && !gP.isGameOver) {
				floatingHealthBars[0].gameObject.SetActive(true);
			}
		}
	}
	/// <summary>
	/// Hides the first health bar and the floating icon when no camera renders the ant. It indexes
	/// floatingHealthBars[0] directly, so the list needs at least one entry.
	/// </summary>
	private void OnBecameInvisible() {
		if (floatingHealthBars[0] != null && floatingHealthBars[0].gameObject.activeInHierarchy) {
			floatingHealthBars[0].gameObject.SetActive(false);
		}
		if (floatingIcon != null) {
			floatingIcon.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Adds the MeshRenderer that the visibility callbacks rely on, and creates an iconCenter child
	/// at height iconheight as an anchor point.
	/// </summary>
	void Awake() {
		if (Multiplayer.realTimeMatch) {
			messageReceiver = GameObject.Find("MessageReceiver").GetComponent<MessageReceiver>();
		}
		gameObject.AddComponent(typeof(MeshRenderer));
		iconCenter = new GameObject();
		iconCenter.transform.parent = transform;
		iconCenter.transform.localPosition = new Vector3(0,iconheight,0);
	}
	
	/// <summary>
	/// Invoked 1.5 seconds after Start. For a player ant it copies the four icon heights into the
	/// floating icon, then shows the first health bar and hides the icon.
	/// </summary>
	private void SetIconHeights() {
		if (pC != null) {	
			floatingIcon.yOffsetForAnt = iconHeight;
			floatingIcon.yOffsetForAntZoom = iconHeightMax;
			floatingIcon.yOffsetForAntFlight = iconHeightFlight;
			floatingIcon.yOffsetForAntZoomFlight = iconHeightMaxFlight;
		}
		if (floatingHealthBars[0] != null && !floatingHealthBars[0].gameObject.activeInHierarchy) {
			floatingHealthBars[0].gameObject.SetActive(true);
		}
		if (floatingIcon != null) {
			floatingIcon.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Order matters here. LoadStats runs first so that maxHealth copies the loaded health, and gP
	/// must be found before AddSelf registers the ant in its team list.
	/// </summary>
	void Start () {
		LoadStats();
		maxHealth=health;
		gP = GameObject.Find ("Game_Play").GetComponent<GamePlay>();
		if(DoesAnimExist("BreathIdle")) {
			animation.CrossFade("BreathIdle",0.2f);
		}
		AddSelf();
		Selected(false);
		Targeted(false);
		
		// The agent and animator are fetched only here, after LoadStats and AddSelf, so those two
		// calls cannot use navAgent.
		navAgent = GetComponent<NavMeshAgent>();
		anim = GetComponent<Animator>();
		
		// Keeps the starting water and medic times as bar maximums and refill values.
		drowntimermax = drowntimer;
		medicTimerMax = medicTimer;		
		
		// FindEnemies runs one second later, so ants whose Start runs after this one in the same
		// frame are already in the team lists.
		StartCoroutine(GetEnemies());		
		GetShotsNeeded();
		smallBarTimer = 1f;
		waterRipple.SetActive(false);
		// The first random idle comes after 10 to 29 seconds, since integer Random.Range excludes
		// 30. A real-time match uses a fixed 20 seconds.
		if(!Multiplayer.realTimeMatch) {
			randomIdleTimer = UnityEngine.Random.Range(10,30);
		}
		else {
			randomIdleTimer = 20f;
		}
		aiCon = gameObject.GetComponent<AntAIController>();
		// A type-9 ant's firing range is its longest queen band, so attack states engage at
		// missile distance.
		if (antType == 9)
			fireDistance = queenMissleRange;
		// The range ring goes on layer 19 for team colour 0 and layer 20 otherwise, with the
		// colour read from the player or AI controller.
		if (pC != null) {
			if (pC.teamColor == 0)
				weaponRangeRing.layer = 19;
			else
				weaponRangeRing.layer = 20;
		}
		else if (aiController != null) {
			if (aiController.teamColor == 0)
				weaponRangeRing.layer = 19;
			else
				weaponRangeRing.layer = 20;
		}
		
		Invoke("SetIconHeights", 1.5f);
		// Seeds the remote-sync target so MapPosition and MoveMulti start from the ant's own spot.
		lastPosition = transform.position;
	}
	
	/// <summary>
	/// Builds keys as "&lt;type&gt;_&lt;antStatsNum&gt;_&lt;code&gt;&lt;level&gt;". For example, a
	/// player with antStatsNum 3 and a saved level of 5 gets statLevel 4 and reads health from
	/// "Scout_3_HL4".
	/// </summary>
	private void LoadStats() {
		string keyType = "Assault";
		if (antStatsNum == 0) {
			keyType = "Assault";
		}
		if (antStatsNum == 1) {
			keyType = "CQC";
		}
		if (antStatsNum == 2) {
			keyType = "Grenadier";
		}
		if (antStatsNum == 3) {
			keyType = "Scout";
		}
		if (antStatsNum == 4) {
			keyType = "Sniper";
		}
		if (antStatsNum == 5) {
			keyType = "Demolition";
		}
		if (antStatsNum == 6) {
			keyType = "Flamer";
		}
		if (antStatsNum == 7) {
			keyType = "Pilot";
		}
		if (antStatsNum == 8) {
			keyType = "Trencher";
		}
		if (antStatsNum == 9) {
			keyType = "Artillery";
		}
		if (antStatsNum == 10) {
			keyType = "Launcher";
		}
		if (antStatsNum == 11) {
			keyType = "Tank Beetle";
		}
		// Queen rates and damages have no level suffix; they are read once from keys such as
		// "Queen_12_MisRate".
		if (antStatsNum == 12) {
			keyType = "Queen";
			queenMissleFireRate = (ConvertToES.GetFloat(keyType + "_" + antStatsNum.ToString() + "_MisRate"));
			queenMissleDmg = (ConvertToES.GetFloat(keyType + "_" + antStatsNum.ToString() + "_MisDmg"));
			queenGunFireRate = (ConvertToES.GetFloat(keyType + "_" + antStatsNum.ToString() + "_GRate"));
			queenGunDmg = (ConvertToES.GetFloat(keyType + "_" + antStatsNum.ToString() + "_GDmg"));
			queenFlameFireRate = (ConvertToES.GetFloat(keyType + "_" + antStatsNum.ToString() + "_FmRate"));
			queenFlameDmg = (ConvertToES.GetFloat(keyType + "_" + antStatsNum.ToString() + "_FmDmg"));
			queenSeptorFireRate = (ConvertToES.GetFloat(keyType + "_" + antStatsNum.ToString() + "_SepRate"));
			queenSeptorDmg = (ConvertToES.GetFloat(keyType + "_" + antStatsNum.ToString() + "_SepDmg"));
			queenDropFireRate = (ConvertToES.GetFloat(keyType + "_" + antStatsNum.ToString() + "_DropRate"));
			queenDropDmg = (ConvertToES.GetFloat(keyType + "_" + antStatsNum.ToString() + "_DropDmg"));
		}
		int statLevel = ConvertToES.GetInt(keyType + "_" + antStatsNum.ToString() + "_LV");
		// An AI ant ignores the saved level and rolls one by difficulty. Integer Random.Range
		// excludes its maximum, so the results are easy 1–2, medium 3–5, hard 6–8 and kama exactly
		// 9.
		if (aiCont) {
			if (GamePlay.difLevel == GamePlay.DLevel.easy) {
				statLevel = UnityEngine.Random.Range(1, 3);
			}
			else if (GamePlay.difLevel == GamePlay.DLevel.medium) {
				statLevel = UnityEngine.Random.Range(3, 6);
			}
			else if (GamePlay.difLevel == GamePlay.DLevel.hard) {
				statLevel = UnityEngine.Random.Range(6, 9);
			}
			else if (GamePlay.difLevel == GamePlay.DLevel.kama) {
				statLevel = UnityEngine.Random.Range(9, 10);
			}
		}
		// Makes the level zero-based, so levels 1 to 9 read keys 0 to 8.
		statLevel -= 1;
		health = (ConvertToES.GetFloat(keyType + "_" + antStatsNum.ToString() + "_HL" + statLevel.ToString()));
		damage = (ConvertToES.GetFloat(keyType + "_" + antStatsNum.ToString() + "_DM" + statLevel.ToString()));
		damageRange = (ConvertToES.GetFloat(keyType + "_" + antStatsNum.ToString() + "_DR" + statLevel.ToString()));
		bulletSpeed = (ConvertToES.GetFloat(keyType + "_" + antStatsNum.ToString() + "_BS" + statLevel.ToString()));
		fireRate = (ConvertToES.GetFloat(keyType + "_" + antStatsNum.ToString() + "_FR" + statLevel.ToString()));
		spread = (ConvertToES.GetFloat(keyType + "_" + antStatsNum.ToString() + "_SP" + statLevel.ToString()));
		fireDistance = (ConvertToES.GetFloat(keyType + "_" + antStatsNum.ToString() + "_RN" + statLevel.ToString()));
		stunDist = (ConvertToES.GetFloat(keyType + "_" + antStatsNum.ToString() + "_ST" + statLevel.ToString()));
		// The ring size is taken from fireDistance, which was just loaded, and not from the
		// level-0 range passed in.
		SetWeaponRangeSize(ConvertToES.GetFloat(keyType + "_" + antStatsNum.ToString() + "_RN" + 0.ToString()));
	}
	
	/// <summary>
	/// Scales the range ring to three times fireDistance on x and z; a fireDistance of 10 gives a
	/// scale of 30.
	/// </summary>
	private void SetWeaponRangeSize(float weapMin) {
		float weapSize = fireDistance * 3;
		if (weaponRangeRing != null)
			weaponRangeRing.transform.localScale = new Vector3(weapSize, 1f, weapSize);
	}
	
	/// <summary>
	/// Waits a random 0.5 to 1.5 seconds, then holds the victory state for 2 seconds with a cheer
	/// clip and voice line before going back to idle.
	/// </summary>
	IEnumerator StartCheer() {
		yield return new WaitForSeconds(UnityEngine.Random.Range(0.5f, 1.5f));
		currentState = State.victory;
		if(DoesAnimExist("VictoryCheer")) {
			animation.CrossFade("VictoryCheer");
		}
		WhoSoundsPlay(startCheerSound,1f,PlaySpot.voice);
		yield return new WaitForSeconds(2f);
		currentState = State.idle;
	}
	
	/// <summary>
	/// Runs after the one-second delay from Start. It also parks movePos at the ant's spot so that
	/// a resumed move does not send the ant anywhere.
	/// </summary>
	IEnumerator GetEnemies() {
		yield return new WaitForSeconds(1f);
		FindEnemies();
		movePos = transform.position;
		Selected(false);
	}
	
	/// <summary>
	/// Clears the selection, target, fire, stun, duck and immunity timers. For a living ant it
	/// returns to idle and, if a player move marker is pending, walks on to movePos.
	/// </summary>
	void AllTimersZero() {
		smallBarTimer = 0;
		targetedTimer = 0;
		fireTimer = 0;
		selectedTimer = 0;
		stunTimer = 0;
		duckTimer = 0;
		stunFreeTimer = 0;
		showHealth = false;
		Targeted(false);
		if (health > 0) {
			currentState = State.idle;
			if(myX != null) {
				Move(movePos,true);
			}
		}
	}
	
	void GetPursueTime() {
		pursueTimer = UnityEngine.Random.Range(pursueTimeMin, pursueTimeMax);
	}
	
	/// <summary>
	/// Resets its own timer first, so the next random idle is 10 to 29 seconds later. Type 9 plays
	/// nothing, type 1 uses the plain RandomIdle clip and the rest use the colour-prefixed one,
	/// then after 2.2 seconds it returns to BreathIdle.
	/// </summary>
	IEnumerator RandomIdle() {
		randomIdle = true;
		randomIdleTimer = UnityEngine.Random.Range(10,30);
		if (antType == 9) {
			randomIdle = false;
		}
		else if (antType == 1) {
			if (DoesAnimExist("RandomIdle")) {
				animation.CrossFade("RandomIdle",0.5f);
			}
			WhoSoundsPlay(randomIdleSound,1f,PlaySpot.voice);
			yield return new WaitForSeconds(2.2f);
		}
		else {
			if (DoesAnimExist(antColor + "_RandomIdle")) {
				animation.CrossFade(antColor + "_RandomIdle",0.5f);
			}
			WhoSoundsPlay(randomIdleSound,1f,PlaySpot.voice);
			yield return new WaitForSeconds(2.2f);
		}
		if(DoesAnimExist("BreathIdle")) {
			animation.CrossFade("BreathIdle",0.5f);
		}
		randomIdle = false;
	}
	
	/// <summary>
	/// Runs each physics step. Inside FixedUpdate, Unity's Time.deltaTime returns the fixed step,
	/// so every countdown here runs in seconds of game time.
	/// </summary>
	void FixedUpdate () {
		if (GamePlay.paused)
			return;
		if (currentState == State.fightPause)
			return;
		// In a real-time match nothing runs until the game has started and the message receiver's
		// shared timer is running.
		if (Multiplayer.realTimeMatch) {
			if (!GamePlay.started || !messageReceiver.startTimer)
				return;
		}
		if (Multiplayer.realTimeMatch) {
			starttime = messageReceiver.syncTimer;
		}
		else {
			starttime = Time.timeSinceLevelLoad;
		}
		// Once the game has ended in a real-time match, every step calls Disconnected on the
		// message receiver.
		if (gP.gameEnded && Multiplayer.realTimeMatch)
			messageReceiver.Disconnected();
		// The burnt smoke stays visible while smokeTimer runs and is hidden on the step it reaches
		// zero.
		if (smokeTimer > 0) {
			smokeTimer -= Time.deltaTime;
			burntSmoke.SetActive(true);
			if (smokeTimer <= 0) {
				smokeTimer = 0;
				burntSmoke.SetActive(false);
			}
		}
		
		// Gas damage goes through GunShot as damage type 1 with no attacker, so it can add to the
		// gunshot stun count and can kill.
		if (gasTimer > 0) {
			gasTimer -= Time.deltaTime;
			gasSmoke.SetActive(true);
			gasDmgTimer -= Time.deltaTime;
			if (gasDmgTimer < 0) {
				GunShot(gasDmg,1,null,1);
				gasDmgTimer = gasDmgInt;
			}
			
			if (gasTimer <= 0) {
				gasTimer = 0;
				gasSmoke.SetActive(false);
			}
		}
		// While deathAnim is set, the matching death clip is restarted whenever it is not playing.
		// Types 1, 9 and 12 use Death, and the others pick by lastDmgType.
		if (deathAnim) {
			if (antType == 12 || antType == 1 || antType == 9) {
				if (DoesAnimExist("Death") && !animation["Death"].enabled) {
					animation.CrossFade("Death", 0.1f);
				}
			}
			else {
				if (DoesAnimExist("DeathShoot") && !animation["DeathShoot"].enabled && (lastDmgType == 2 || lastDmgType == 1)) {
					animation.CrossFade("DeathShoot",0.1f);
				}
				else if (DoesAnimExist("DeathFire") && !animation["DeathFire"].enabled && lastDmgType == 3) {
					animation.CrossFade("DeathFire",0.1f);
				}
				else if (DoesAnimExist("Drown") && !animation["Drown"].enabled && lastDmgType == 4) {
					animation.CrossFade("Drown",0.1f);
				}
			}
			
			// After 120 steps the forced clip ends. AllTimersZero resets the counters, and the
			// return skips the rest of this step.
			if (deathAnimCount == 120) {
				deathAnimCount = 0;
				deathAnim = false;
				AllTimersZero();					
				animation.Stop();
				return;
			}
			else {
				deathAnimCount++;
			}

		}
		
		// Timer block for living ants only. Downed and dead ants skip targeting, immunity, firing,
		// stun and reload countdowns.
		if(!GamePlay.paused && GamePlay.started && currentState != State.dead && currentState != State.realDead) {
			if(targetedTimer > 0) {
				showHealth = true;
				targetedTimer -= Time.deltaTime;
				if(targetedTimer <= 0) {
					Targeted(false);
				}
			}
			if (stunFreeTimer > 0) {
				stunFree = true;
				stunFreeTimer -= Time.deltaTime;
				if (stunFreeTimer <= 0) {
					stunFree = false;
				}
			}
			// disCheck turns true once this countdown crosses zero. The move state reads it to
			// decide whether it has waited long enough to call the ant stuck.
			if (disCheckTimer > 0) {
				disCheck = false;
				disCheckTimer -= Time.deltaTime;
				if (disCheckTimer <= 0) {
					disCheck = true;
				}
			}
			// When fireTimer runs out, this takes one round of ammo. An empty magazine goes
			// straight into the reload state and ends the step; otherwise firing is unlocked.
			if(fireTimer > 0 && !canFire && currentState != State.reload){
				fireTimer -= Time.deltaTime;
				if (fireTimer <= 0) {
					curAmmoCount -= 1;
					if (curAmmoCount <= 0 && needsToReload) {
						if (navAgent.gameObject.activeSelf) {
							navAgent.Stop();
						}
						currentState = State.reload;
						reloadTimer = reloadSpeed;
						if(inCover) {
							animation.CrossFade("ReloadCover",0.2f);
						}
						else {
							animation.CrossFade("Reload",0.2f);
						}
						return;
					}
					else {
						canFire = true;
					}
				}
			}
			if(selectedTimer >0) {
				selectedNow = true;
				selectedTimer -= Time.deltaTime;
				if(selectedTimer <= 0) {
					selectedNow = false;
				}
			}
			// Holds the stun state until stunTimer runs out. Type 1 crossfades to its get-up clip
			// during the last 2 seconds.
			if (stunTimer > 0 || currentState == State.stun) {
				currentState = State.stun;
				stunTimer -= Time.deltaTime;
				if (stunTimer <= 2 && antType == 1 && this.DoesAnimExist("StunHitgetup") && !animation["StunHitgetup"].enabled) {
					animation.CrossFade("StunHitgetup",0.5f);
				}
				// At the end of a stun the ant gets a stun-free window of 0.5 seconds, or 25 for
				// types 9 and 12. An AI ant walks on if no enemy is in range, or re-plans through
				// aiCon.Arrived if one is. A player ant resumes a marked move, or else checks
				// whether it needs to reload.
				if (stunTimer <= 0) {
					stunFreeTimer = 0.5f;
					if (antType == 9 || antType == 12) {
						stunFreeTimer = 25f;
					}
					stunFree = true;
					currentState = State.idle;
					if (aiCont) {
						if (!EnemyInFiringRange()) {
							Move(movePos,true);
						}
						else {
							if (myX != null)
							{
								Destroy(myX);
							}
							aiCon.Arrived();
						}
					}
					else {
						if(myX != null) {
							Vector3 vecPos = new Vector3(transform.position.x,0,transform.position.z);
							Vector3 vecMove = new Vector3(movePos.x,0,movePos.z);
							
							if(0.1f > Vector3.Distance(vecPos,vecMove)) {
								currentState = State.idle;
							}
							else {
								Move(movePos,true);
							}
							
							return;
						}
						ReloadCheck();
						if (currentState != State.reload)
						{
							currentState = State.idle;
						}
					}
				}
			}
			// Reload countdown. When it ends the magazine is refilled, a pending player move
			// resumes, and otherwise the ant goes back to attacking whichever target field is set
			// and still alive, checked in the order ant, dummy, land mine, beetle.
			if(reloadTimer > 0 || currentState == State.reload) {
				currentState = State.reload;
				reloadTimer -= Time.deltaTime;
				if (reloadTimer <= 0) {
					if(!inCover) {
						if(DoesAnimExist("BreathIdle")) {
							animation.CrossFade("BreathIdle",0.5f);
						}
					}
					
					curAmmoCount = magSize;
					
					if(myX != null) {
						Vector3 vecPos = new Vector3(transform.position.x,0,transform.position.z);
						Vector3 vecMove = new Vector3(movePos.x,0,movePos.z);
						
						if(0.1f > Vector3.Distance(vecPos,vecMove)) {
							currentState = State.idle;
						}
						else {
							Move(movePos,true);
						}
						
						return;
					}
					if(myTarget != null) {
						if(myTarget.health > 0) {
							currentState = State.attack;
							if(antType == 11) {
								if(DoesAnimExist("aimidle")) {
									animation.CrossFade("aimidle",0.5f);
								}
							}
						}
						else {
							currentState = State.idle;
						}
					}
					else if(dTarget != null) {
						if(dTarget.health > 0) {
							currentState = State.attackDummy;
							if(antType == 11) {
								if(DoesAnimExist("aimidle")) {
									animation.CrossFade("aimidle",0.5f);
								}
							}
						}
						else {
							currentState = State.idle;
						}
					}
					else if(lTarget != null) {
						if(lTarget.health > 0) {
							currentState = State.attackLandMine;
							if(antType == 11) {
								if(DoesAnimExist("aimidle")) {
									animation.CrossFade("aimidle",0.5f);
								}
							}
						}
						else {
							currentState = State.idle;
						}
					}
					
					else if(bTarget != null) {
						if(bTarget.health > 0) {
							currentState = State.attackBeetle;
							if(antType == 11) {
								if(DoesAnimExist("aimidle")) {
									animation.CrossFade("aimidle",0.5f);
								}
							}
						}
						else {
							currentState = State.idle;
						}
					}
					else {
						currentState = State.idle;
					}
				}
			}
		}
		// Flame types switch off their emitters and weapon sound on every step they are not in the
		// ant, dummy or land-mine attack state.
		if(antType == 0 || antType == 9) {
			if(currentState != State.attack && currentState != State.attackDummy && currentState != State.attackLandMine) {
				for(int i = 0; i < flames.Count; i++) {
					StopSound(PlaySpot.weapon);
					flames[i].emit = false;
				}
			}
		}
		if(!GamePlay.paused && GamePlay.started) {
			// In water the drown countdown runs, all drown bars are refreshed, and a player ant
			// that is not the selected one shows its health bars.
			if(inWater) {
				if (!aiCont && pC.myAnt != this) {
					for (int i = 0; i < floatingHealthBars.Count; i++) {
						floatingHealthBars[i].gameObject.SetActive(true);
					}
				}
				smallBarTimer += 1f;
				drowntimer -= Time.deltaTime;
				
				// When the countdown drops below zero, Drown kills the ant once; the state check
				// stops it from running again on a downed ant.
				if(drowntimer < 0 && currentState != State.dead && currentState != State.realDead) {
					Drown();
				}
				
				for(int i = 0; i < unitIcons.Count; i++) {
					unitIcons[i].UpdateBlueBar(drowntimer,drowntimermax);
				}
				
				if (!aiCont) {
					floatingIcon.UpdateBlueBar(drowntimer,drowntimermax);
				}
				
				
				for(int i = 0; i < floatingHealthBars.Count; i++) {
					floatingHealthBars[i].UpdateBlueBar(drowntimer,drowntimermax);
				}
			}
			// The long exclusion leaves only idle, the four watch states, fight, fightMove and
			// placeWire. Those states get the breathing, swimming or drown-warning clip and type
			// 1's idle footsteps.
			if(currentState != State.move && currentState != State.pursue && currentState != State.pursueDummy && currentState != State.pursueLandMine && currentState != State.placeMine && currentState != State.kama && currentState != State.placeDummy && currentState != State.dead && currentState != State.realDead && currentState != State.attack && currentState != State.attackDummy && currentState != State.attackLandMine && currentState != State.stun && currentState != State.ducking && currentState != State.reload && currentState != State.victory && currentState != State.attackBeetle && currentState != State.pursueBeetle && currentState != State.placeBombFlare) {
				if (DoesAnimExist("BreathIdle") && !animation["BreathIdle"].enabled && !randomIdle) {
					if(inWater) {
						if(drowntimer < 10) {
							// The drown warning line plays only while the countdown is between 9.5
							// and 10 seconds, so it sounds once on the way down.
							if(drowntimer > 9.5) {
								WhoSoundsPlayForLoop(drownWarnSounds,1f,PlaySpot.voice);
							}
							if(DoesAnimExist("DrownWarn")) {
								animation.CrossFade("DrownWarn",0.5f);
							}
						}
						else if(DoesAnimExist("Swim")) {
							animation.CrossFade("Swim",0.5f);
						}
					}
					else {
						if(DoesAnimExist("BreathIdle")) {
							animation.CrossFade("BreathIdle",0.2f);
						}
					}
				}
				if (antType == 1) {
					if(health > maxHealth * 0.25f) {
						WhoSoundsPlayForLoop(idleSound,0.2f,PlaySpot.feet);
					}
					else {
						WhoSoundsPlayForLoop(idleLimpSound,0.2f,PlaySpot.feet);
					}
				}
				if(inWater) {
					if(drowntimer < 10) {
						if(DoesAnimExist("DrownWarn") && !animation["DrownWarn"].enabled) {
							animation.CrossFade("DrownWarn",0.5f);
						}
					}
					else if(DoesAnimExist("Swim") && !animation["Swim"].enabled) {
						animation.CrossFade("Swim",0.5f);
					}
				}
			}
			// The nav agent only keeps moving in move, pursue and fight move states. In every other
			// state it is stopped each frame, so a path left from an earlier order cannot drag the
			// ant along.
			if(currentState != State.move && currentState != State.pursue && currentState != State.pursueDummy && currentState != State.pursueLandMine  && currentState != State.pursueBeetle && currentState != State.fightMove && navAgent != null && navAgent.enabled) {
				navAgent.Stop();
			}
			if(antType == 0) {
				float flameSC = Mathf.Cos(flameSoundTimer * 2);
				flameSoundTimer += Time.deltaTime;
				ant_weapon.audio.volume = (Mathf.Abs(flameSC+0.3f) * GamePlay.soundVolume);
			}	
		
			switch(currentState) {
				case State.idle:
					// Idle clears every target on each step, so the sight scan below picks afresh
					// from whoever is visible now.
					RemoveOldTargets();
					flameHit = false;
					if(myX != null) {
						myX.GetComponent<UnitX>().Gone();
					}
					if(!inWater && !randomIdle) {
						randomIdleTimer -= Time.deltaTime;
						if(randomIdleTimer < 0) {
							StartCoroutine(RandomIdle());
						}
					}
					if(myTarget != null && !inWater) {
						if(myTarget.health > 0 && myTarget.currentState != State.fight && myTarget.currentState != State.fightMove) {
							if(EnemyInFiringRange()) {
								if(CanSee(myTarget.gameObject)) {
									currentState = State.attack;
									if(aiCont) {
										aiCon.Attack();
									}
								}
								else {
									if(aiCont) {	
										pursueCount += 1;
										if(pursueCount == 3) {
											WhoSoundsPlay(pursueSounds,1.0f,PlaySpot.voice);
											Pursue(myTarget);
										}
									}
									else {
										StopAttacking();
									}
								}
								return;
							}
						}
						else {
							myTarget = null;
						}
					}
					else {
						// EnemyInSightRange also stores the nearest visible living enemy in
						// myTarget. If that enemy is in firing range the ant attacks; if not, it
						// watches the enemy for 5 seconds.
						if(EnemyInSightRange()) {
							if(EnemyInFiringRange()) {
								if(CanSee(myTarget.gameObject)) {
									currentState = State.attack;
									if(aiCont) {
										aiCon.Attack();
									}
								}
								else {
									// An AI ant that has an enemy in range but cannot see it
									// starts pursuing on the third such check, with a pursue voice
									// line.
									if(aiCont) {
										pursueCount += 1;
										
										if(pursueCount == 3) {
											WhoSoundsPlay(pursueSounds,1.0f,PlaySpot.voice);
											Pursue(myTarget);
										}
									}
								}
								return;
							}
							else {
								watchTimer = 5f;
								currentState = State.watch;
								return;
							}
						}
					}
					break;
				case State.move:
					Vector3 mPos = new Vector3(transform.position.x,0,transform.position.z);
					Vector3 movPos = new Vector3(movePos.x,0,movePos.z);
					
					// Run dust is emitted only outside a volume.
					if(inVolume) {
						runDust.particleSystem.enableEmission = false;
					}
					else {
						runDust.particleSystem.enableEmission = true;
					}
					if (!cantMove) {
						// An AI ant that is not retreating, fetching health or dropping a bomb
						// breaks off its move as soon as a living, visible enemy outside a fight
						// is in firing range.
						if (aiCont && aiCon.aiState != AntAIController.State.retreating && aiCon.aiState != AntAIController.State.gettingHealth && aiCon.aiState != AntAIController.State.dropBomb && EnemyInSightRange() && myTarget != null && !inWater && myTarget.health > 0  && myTarget.currentState != State.fight && myTarget.currentState != State.fightMove && EnemyInFiringRange() && CanSee(myTarget.gameObject)) {
							Arrived();
							currentState = State.attack;
							if(aiCont) {
								aiCon.Attack();
							}
							return;
						}
						
						// Above a quarter of max health the ant swims in water, and types 9, 12
						// and 1 always run. Other types run or tiptoe by the tipToe flag. Each
						// sets the agent speed only when its clip starts.
						if(health > maxHealth * 0.25f) {
						
							if(inWater) {
								if(DoesAnimExist("Swim")) {
									if(!animation["Swim"].enabled) {
										animation.CrossFade("Swim",0.5f);
										navAgent.speed = swimSpeed;
									}
								}
							}
							else if (antType == 9) {
								if(DoesAnimExist("Run")) {
									if(!animation["Run"].enabled) {
										animation.CrossFade("Run",0.5f);
										navAgent.speed = runSpeed;
									}
								}
							}
							else if (antType == 12) {
								if(DoesAnimExist("Run")) {
									if(!animation["Run"].enabled) {
										animation.CrossFade("Run",0.5f);
										navAgent.speed = runSpeed;
									}
								}
							}
							else if (antType == 1) {
								if(DoesAnimExist("Run")) {
									if(!animation["Run"].enabled) {
										animation.CrossFade("Run",0.5f);
										navAgent.speed = runSpeed;
									}
								}
							}
							else {
								if(DoesAnimExist("Run")) {
									if(!animation["Run"].enabled && !tipToe) {
										animation.CrossFade("Run",0.5f);
										navAgent.speed = runSpeed;
									}
								}
								if(DoesAnimExist("TipToe")) {
									if(!animation["TipToe"].enabled && tipToe) {
										animation.CrossFade("TipToe",0.5f);
										navAgent.speed = tipToeSpeed;
									}
								}
							}
						
						}
						else {
							// At a quarter of max health or less the ant swims or limps at the
							// matching speed and plays a looping swim or limp sound.
							if(inWater) {
								if(!cantMove) {
									WhoSoundsPlayForLoop(swimSound,0.1f,PlaySpot.feet);
								}
								if(DoesAnimExist("Swim")) {
									if(!animation["Swim"].enabled) {
										animation.CrossFade("Swim",0.5f);
										navAgent.speed = swimSpeed;
									}
								}
							}
							else {
								if(!cantMove) {
									WhoSoundsPlayForLoop(limpSound,1f,PlaySpot.feet);
								}
								if(DoesAnimExist("Limping")) {
									if(!animation["Limping"].enabled) {
										animation.CrossFade("Limping",0.5f);
										navAgent.speed = limpSpeed;
									}
								}
							}
						}
					}
					// With waypoints queued, coming within 1.7 units of movePos starts a
					// 0.5-second wait; Move sets disCheckTimer to 0 for this. If the ant has then
					// moved less than 0.001 since the last step, it counts as blocked and takes
					// the next leg. Coming within 0.3 also takes the next leg.
					if(pathPos.Count > 0) {
						if(1.7f > Vector3.Distance(mPos,movPos)) {
							if(disCheckTimer == 0 && !disCheck) {
								disCheckTimer = 0.5f;
							}
							else if(disCheck && 0.001f > Vector3.Distance(mPos,lastPos)) {
								if(pathPos.Count > 0) {
									NextWayPoint(pathPos[0]);
									pathPos.RemoveAt(0);
								}
								else {
									Arrived();
								}
							}
							if(0.3f > Vector3.Distance(mPos,movPos)) {
								if(pathPos.Count > 0) {
									NextWayPoint(pathPos[0]);
									pathPos.RemoveAt(0);
								}
								else {
									Arrived();
								}
							}
						}
					}
					else {
						// Without waypoints the ant arrives when its flat position is within 0.1
						// of movePos.
						if(0.1f > Vector3.Distance(mPos,movPos)) {
							Arrived();
						}
					}
					lastPos = mPos;
					break;
				
				// The attack state turns toward the ant target and fires only once facing within 8
				// degrees and canFire is set. A target out of range makes an AI ant pursue and a
				// player ant stop.
				case State.attack:
					if(health > 0) {
						if(myTarget != null) {
							if(myTarget.health > 0 && myTarget.currentState != State.fight && myTarget.currentState != State.fightMove) {
								if(EnemyInFiringRange()) {
									if(RotateToward(myTarget.transform.position)) {
										// The first aimed step starts a 1.5-second count. For
										// example, flameHit turns true 1.5 seconds after the ant
										// first faces the target, and FlameThrower does no damage
										// before that.
										if (!flameHit && flameHitDelay == 0) {
											flameHitDelay = 1.5f;
										}
										if (flameHitDelay > 0) {
											flameHit = false;
											flameHitDelay -= Time.deltaTime;
											if (flameHitDelay <= 0) {
												flameHitDelay = 0;
												flameHit = true;
											}
										}
													
										// Each shot clears canFire first, so only one attack
										// coroutine is started until it sets canFire again.
										if(canFire) {
											if(CanSee(myTarget.gameObject)) {
												pursueCount =0;
												canFire = false;
												if (antType == 9) {
													QueenRange(myTarget.gameObject);
												}
												else {
													StartAttack();
												}
											}
											else {
												if(aiCont) {
													pursueCount += 1;
													if(pursueCount == 3) {
														GetPursueTime();
														WhoSoundsPlay(pursueSounds,1.0f,PlaySpot.voice);	
														Pursue(myTarget);
													}
												}
											}
										}
									}
								}
								else {
									if(aiCont) {
										GetPursueTime();
										WhoSoundsPlay(pursueSounds,1.0f,PlaySpot.voice);
										Pursue(myTarget);
									}
									else {
										StopAttacking();
									}
								}
							}
							else {
								// A dead or fighting target is dropped only once canFire is back,
								// so the shot in progress finishes first.
								if(canFire) {
									StopAttacking();
								}
							}
						}
						else {
							StopAttacking();
						}
					}
					else {
						// A zero-health ant still in an attack state goes through DeadCheck so it
						// enters a death state.
						DeadCheck();
					}
					break;
					
				// Watching keeps facing the enemy for watchTimer seconds. It attacks as soon as
				// the enemy is in range and visible. An AI ant pursues an enemy in range that it
				// cannot see, or any enemy with less health than its own.
				case State.watch:
					if(myTarget != null && myTarget.currentState != State.fight && myTarget.currentState != State.fightMove) {
						RotateToward(myTarget.transform.position);
						watchTimer -= Time.deltaTime;
						if(watchTimer <= 0) {							
							myTarget = null;
							currentState = State.idle;
							return;
						}
						if(!inWater) {
							if(EnemyInFiringRange() && CanSee(myTarget.gameObject)) {
								currentState = State.attack;
								return;
							}
							if(EnemyInFiringRange() && aiCont) {
								GetPursueTime();
								WhoSoundsPlay(pursueSounds,1.0f,PlaySpot.voice);
								Pursue(myTarget);
							}
							else if (aiCont && health > myTarget.health && myTarget.currentState != State.fight && myTarget.currentState != State.fightMove) {
								GetPursueTime();
								Pursue(myTarget);
							}
						}
					}
					break;
				
				// The watch states for dummies, mines and beetles snap to face the target with
				// LookAt, and they attack once it is in range and visible.
				case State.watchDummy:
					if(dTarget != null) {
						transform.LookAt(dTarget.transform.position);
						if(ThisThingInRange(dTarget.gameObject)) {
							if(CanSee(dTarget.gameObject)) {
								currentState = State.attackDummy;
								attackingDummy = true;
							}
						}
					}
					break;
				
				case State.watchLandMine:
					if(lTarget != null) {
						transform.LookAt(lTarget.transform.position);
						if(ThisThingInRange(lTarget.gameObject)) {
							if(CanSee(lTarget.gameObject)) {
								currentState = State.attackLandMine;
							}
						}
					}
					break;
					
				case State.watchBeetle:
					if(bTarget != null) {
						transform.LookAt(bTarget.transform.position);
						
						if(ThisThingInRange(bTarget.gameObject)) {
							if(CanSee(bTarget.gameObject)) {
								currentState = State.attackBeetle;
							}
						}
					}
					break;
					
				// Pursue is issued again every step, so the agent's destination follows the moving
				// target. Once the target is in range and either visible or closer than 10 units,
				// the ant stops and attacks.
				case State.pursue:
					if (aiCont) {
						pursueTimer -= Time.deltaTime;
						if (pursueTimer <= 0) {
							Arrived();
							break;
						}
					}
					if(myTarget == null) {
						Arrived();
					}
					else {
						if(myTarget.health > 0) {
							if(ThisEnemyInRange(myTarget)) {
								if(CanSee(myTarget.gameObject) || 10 > Vector3.Distance(this.transform.position,myTarget.transform.position)) {
									Arrived();
									Attack(myTarget);
								}
								else {
									if(!cantMove) {
										Pursue(myTarget);
									}
								}
							}
							else {
								if(!cantMove) {
									Pursue(myTarget);
								}
							}
						}
						else {
							Arrived();	
						}
					}
					break;
				
				// The dummy pursuit attacks once the dummy is within fireDistance; otherwise it
				// keeps moving toward the dummy's current position.
				case State.pursueDummy:
					if(dTarget == null) {
						Arrived();
					}
					else {
						if(ThisThingInRange(dTarget.gameObject)) {
							if(CanSee(dTarget.gameObject) || fireDistance > Vector3.Distance(this.transform.position,dTarget.transform.position)) {
								AttackDummyFromDummy(dTarget);
							}
							else {
								if(!cantMove) {
									PursueDummy(dTarget);
								}
							}
						}
						else {
							if(!cantMove) {
								PursueDummy(dTarget);
							}
						}
					}
					break;
				
				case State.pursueLandMine:
					if(lTarget == null) {
						Arrived();
					}
					else {
						if(ThisThingInRange(lTarget.gameObject) && CanSee(lTarget.gameObject)) {
							AttackLandMine(lTarget);
						}
						else {
							if(!cantMove) {
								PursueLandMine(lTarget);
							}
						}
					}
					break;
					
				case State.pursueBeetle:
					if(bTarget == null) {
						Arrived();
					}
					else {
						if(ThisThingInRange(bTarget.gameObject) && CanSee(bTarget.gameObject)) {
							AttackBeetle(bTarget);
						}
						else {
							if(!cantMove) {
								PursueBeetle(bTarget);
							}
						}
					}
					break;	
				
				// Downed state. medicTimer counts down except in the tutorial, and the red bars
				// follow it. A downed ant in water bobs on the surface.
				case State.dead:
					runDust.SetActive(false);
					if(inWater) {
						DeadInWater();
					}	
					
					if (!GamePlay.isTutorialOn)
						medicTimer -= Time.fixedDeltaTime;
					if(floatingIcon != null) {
						
						floatingIcon.UpdateRedBar(medicTimer,medicTimerMax);
						
					}
					for(int i = 0; i < unitIcons.Count; i++) {
						unitIcons[i].UpdateRedBar(medicTimer,medicTimerMax);
					}
					// For example, with medicTimer starting at 30, revival ends 30 seconds after
					// going down and the ant is finally dead at 32.5 seconds. The branch order
					// lets each stage fire once: reaching -2.5 moves the ant to realDead, and
					// reaching 0 clears canRevive.
					if(medicTimer <= -2.5f) {
						if (floatingIcon != null) {
							floatingIcon.gameObject.SetActive(false);
							for (int i = 0; i < floatingHealthBars.Count; i++) {
								floatingHealthBars[i].gameObject.SetActive(false);
							}
						}
						StopSound(PlaySpot.voice);
						gP.AntDied(team);
						
						// The save key is "Dead_<colour>_<index>", the colour the end menu reads.
						ConvertToES.SetInt("Dead_" + antColor.ToLower() + "_" + antIndex.ToString(), 1);
						
						dizzyStar.SetActive(false);
						currentState = State.realDead;
					}
					else if(medicTimer <= 0 && canRevive) {
						Selected(false);
						canRevive = false;
						if(floatingIcon != null) {
							floatingIcon.Died();
						}
						for(int i = 0; i < unitIcons.Count; i++) {
							unitIcons[i].Died();
						}
					}
					
					break;
					
				case State.realDead:
					dustCloud.SetActive(false);
					runDust.SetActive(false);
					if(inWater) {
						DeadInWater();
					}
					break;
				
				// Placing a mine takes 1 second before the mine spawns at landMinePoint and 0.6
				// seconds after, 1.6 seconds in all. The spawn reduces the AI's stock counts or
				// the player's counts and refreshes the player's item display.
				case State.placeMine:
					if (!placeM) {
						mineTimer -= Time.deltaTime;
						if (mineTimer <= 0) {
							GameObject mine = Instantiate(mineToPlace, landMinePoint.position, landMinePoint.rotation) as GameObject;
							WhoSoundsPlay(placedItemSound,1f,PlaySpot.voice);
							if(aiCont) {
								if(mineToPlace == landMine) {
									aiController.numOfLm--;
								}
								else if(mineToPlace == gasMine) {
									aiController.numOfGm--;
								}
								else if(mineToPlace == flameMine) {
									aiController.numOfFm--;
								}
								else if(mineToPlace == waterMine) {
									aiController.numOfWm--;
								}
							} 
							else {
								if(mineToPlace == landMine) {
									pC.mineNum--;
									pC.SetItemNums();
								}
								else if(mineToPlace == gasMine) {
									pC.gasNum--;
									pC.SetItemNums();
								}
								else if(mineToPlace == flameMine) {
									pC.flameNum--;
									pC.SetItemNums();
								}
								else if(mineToPlace == waterMine) {
									pC.waterNum--;
									pC.SetItemNums();
								}
							}
							// The new mine takes the ant's team and, for a player ant, the
							// PlayerController.
							mine.GetComponent<LandMine>().team = team;
							if(pC != null) {
								mine.GetComponent<LandMine>().pc = pC;
							}
							mineTimer = 0.6f;
							placeM = true;
						}
					}
					else {
						mineTimer -= Time.deltaTime;
						if(mineTimer <= 0) {
							placeM = false;
							if(aiCont) {
								currentState = State.idle;
								aiCon.Move();
							}
							else {
								if(comeBack) {
									currentState = State.idle;
									Move(backSpot);
									dropSpot = transform.position;
								}
								else {
									if(antType == 9 && health > maxHealth*0.25f) {
										if(DoesAnimExist("Fly")) {
											animation.CrossFade("Fly", 0.2f);
										}
									}
									else if(DoesAnimExist("BreathIdle") && !animation["BreathIdle"].enabled) {
										animation.CrossFade("BreathIdle",0.2f);
									}
									currentState = State.idle;
								}
								
							}
						}
					}
					break;
				
				// One second after Kama, the ant zeroes its health without going through
				// DeadCheck, marks itself unrevivable, spawns the Kamakazi effect with saved
				// damage and range, moves 50 units up and deactivates itself.
				case State.kama:
					if (!placeK) {
						kamaTimer -= Time.deltaTime;
						if (kamaTimer <= 0) {
							health = 0;
							
							canRevive = false;
							placeK = true;
							
							for(int i = 0; i < floatingHealthBars.Count; i++) {
								floatingHealthBars[i].gameObject.SetActive(false);
							}
						
						
							if(floatingIcon != null) {
								floatingIcon.UpdateHealth();
							}
							for(int i = 0; i < unitIcons.Count; i++) {
								unitIcons[i].UpdateHealth();
							}
							if(floatingIcon != null) {
								floatingIcon.Died();
							}
							for(int i = 0; i < unitIcons.Count; i++) {
								unitIcons[i].Died();
							}
							
							GameObject kam = Instantiate(kama, transform.position+ new Vector3(0,0.01f,0), Quaternion.Euler(90,0,90)) as GameObject;
							// The computer's charge was taken when its ant chose to go (CheckKama).
							if(!aiCont) {
								pC.kamaNum--;
								pC.SetItemNums();
							}
							kam.GetComponent<Kamakazi>().team = team;
							// The saved damage is cast to int, so 37.8 becomes 37.
							kam.GetComponent<Kamakazi>().damage = (int)ConvertToES.GetFloat("Kamikaze_8_DM");
							kam.GetComponent<Kamakazi>().range = ConvertToES.GetFloat("Kamikaze_8_DR");
							
							transform.Translate(Vector3.up * 50f);
							gP.AntDiedStart(team);
							gameObject.SetActive(false);
						}
					}
					break;
					
				// Dummy placement uses the same 1 + 0.6 second phases as mines. It spawns only
				// when a dummy prefab is assigned and reduces the AI or player dummy count.
				case State.placeDummy:
					if (!placeD) {
						dummyTimer -= Time.deltaTime;
						if (dummyTimer <= 0) {
							if (dummy != null) {
								GameObject du = Instantiate(dummy, landMinePoint.position, landMinePoint.rotation) as GameObject;
								WhoSoundsPlay(placedItemSound,1f,PlaySpot.voice);
								if(aiCont) {
									aiController.numOfDm--;
								}
								else {
									pC.dummyNum--;
									pC.SetItemNums();
								}
								du.GetComponent<Dummy>().team = team;
								dummyTimer = 0.6f;
								placeD = true;
							
							}
						}
					}
					else {
						dummyTimer -= Time.deltaTime;
						if(dummyTimer <= 0) {
							placeD = false;
							if(aiCont) {
								currentState = State.idle;
								aiCon.Move();
							}
							else {
								if(comeBack) {
									currentState = State.idle;
									Move(backSpot);
									dropSpot = transform.position;
								}
								else {
									currentState = State.idle;
								}
								
							}
						}
					}
					break;
					
				// The bomb flare follows the same timing as the other items. The flare gets the AI
				// controller or the PlayerController as its owner, and an AI ant retreats
				// afterward instead of moving on.
				case State.placeBombFlare:
					if (!placeB) {
						bombTimer -= Time.deltaTime;
						if (bombTimer <= 0) {
							if (bombFlare != null) {
								GameObject bf = Instantiate(bombFlare, landMinePoint.position, landMinePoint.rotation) as GameObject;
								WhoSoundsPlay(placedItemSound,1f,PlaySpot.voice);
								if(aiCont) {
									aiController.numOfB--;
									bf.GetComponent<DragonFlyFlare>().aic = aiController;
								}
								else {
									pC.magNum--;
									pC.SetItemNums();
									bf.GetComponent<DragonFlyFlare>().pc = pC;
								}
								bf.GetComponent<DragonFlyFlare>().team = team;
								bombTimer = 0.6f;
								placeB = true;
							
							}
						}
					}
					else {
						bombTimer -= Time.deltaTime;
						if(bombTimer <= 0) {
							placeB = false;
							if(aiCont) {
								currentState = State.idle;
								aiCon.Retreat();
							}
							else {
								if(comeBack) {
									currentState = State.idle;
									Move(backSpot);
									dropSpot = transform.position;
								}
								else {
									currentState = State.idle;
								}
								
							}
						}
					}
					break;
					
				// Wire building calls Build on the Wire chosen by MoveToPlaceWire with this ant's
				// colour, then follows the same 0.6-second return as the other placements.
				case State.placeWire:
					if (!placeW) {
						wireTimer -= Time.deltaTime;
						if (wireTimer <= 0) {
							if (wire != null) {
								wire.Build(antColor);
								WhoSoundsPlay(placedItemSound,1f,PlaySpot.voice);
								if(aiCont) {
									aiController.numOfBW--;
								}
								else {
									pC.wireNum--;
									pC.SetItemNums();
								}
								wireTimer = 0.6f;
								placeW = true;
							
							}
						}
					}
					else {
						wireTimer -= Time.deltaTime;
						if(wireTimer <= 0) {
							placeW = false;
							if(aiCont) {
								currentState = State.idle;
								aiCon.Move();
							}
							else {
								if(comeBack) {
									currentState = State.idle;
									Move(backSpot);
									dropSpot = transform.position;
								}
								else {
									currentState = State.idle;
								}
								
							}
						}
					}
					break;
				
				// Attacking a dummy works like the ant attack state, except that it also fires
				// when the dummy is within 3 units even if the ray test fails.
				case State.attackDummy:
					if(health > 0) {
						if(dTarget != null) {
							if(dTarget.health > 0) {
								if(ThisThingInRange(dTarget.gameObject)) {
									if(RotateToward(dTarget.transform.position)) {
										if (!flameHit && flameHitDelay == 0) {
											flameHitDelay = 1.5f;
										}
										if (flameHitDelay > 0) {
											flameHit = false;
											flameHitDelay -= Time.deltaTime;
											if (flameHitDelay <= 0) {
												flameHitDelay = 0;
												flameHit = true;
											}
										}
										if(canFire) {
											if(CanSee(dTarget.gameObject) || 3 > Vector3.Distance(this.transform.position,dTarget.transform.position)) {							
												pursueCount =0;
												canFire = false;
												if (antType == 9) {
													QueenRange(dTarget.gameObject);
												}
												else {
													StartAttack();
												}
											}
											else {
												if(aiCont) {
													pursueCount += 1;
													if(pursueCount == 3) {
														PursueDummy(dTarget);
													}
												}
											}
										}
									}
								}
								else {
									if(aiCont) {
										PursueDummy(dTarget);
									}
									else {
										StopAttacking();
									}
								}
							}
							else {
								if(canFire) {
									StopAttacking();
								}
							}
						}
						else {
							if(canFire) {
								StopAttacking();
							}
						}
					}
					else {
						DeadCheck();
					}
					break;	
				
				// A stunned ant's agent is stopped every step, so no earlier path moves it.
				case State.stun:
					if(navAgent.isActiveAndEnabled) {
						navAgent.Stop();
					}
					break;
					
				// The land-mine attack state behaves like the ant attack state and stops as soon
				// as the mine's health is gone.
				case State.attackLandMine:
					if(health > 0) {
						if(lTarget != null) {
							if(lTarget.health > 0) {
								if(ThisThingInRange(lTarget.gameObject)) {
									if(RotateToward(lTarget.transform.position)) {
										if (!flameHit && flameHitDelay == 0) {
											flameHitDelay = 1.5f;
										}
										if (flameHitDelay > 0) {
											flameHit = false;
											flameHitDelay -= Time.deltaTime;
											if (flameHitDelay <= 0) {
												flameHitDelay = 0;
												flameHit = true;
											}
										}
										if(canFire) {
											if(CanSee(lTarget.gameObject)) {
												pursueCount =0;
												canFire = false;
												if (antType == 9) {
													QueenRange(lTarget.gameObject);
												}
												else {
													StartAttack();
												}
											}
											else {
												if(aiCont) {
													pursueCount += 1;
													if(pursueCount == 3) {
														PursueLandMine(lTarget);
													}
												}
											}
										}
									}
								}
								else {
									if(aiCont) {
										PursueLandMine(lTarget);
									}
									else {
										StopAttacking();
									}
								}
							}
							else {
								StopAttacking();
							}
						}
						else {
							StopAttacking();
						}
					}
					else {
						DeadCheck();
					}	
					break;
					
				case State.attackBeetle:
					if(health > 0) {
						if(bTarget != null) {
							if(bTarget.health > 0) {
								if(ThisThingInRange(bTarget.gameObject)) {
									if(RotateToward(bTarget.transform.position)) {
										if (!flameHit && flameHitDelay == 0) {
											flameHitDelay = 1.5f;
										}
										if (flameHitDelay > 0) {
											flameHit = false;
											flameHitDelay -= Time.deltaTime;
											if (flameHitDelay <= 0) {
												flameHitDelay = 0;
												flameHit = true;
											}
										}
										if(canFire) {
											// The beetle attack state mirrors the other attack
											// states.
											if (!flameHit && flameHitDelay == 0) {
												flameHitDelay = 1.5f;
											}
											if(CanSee(bTarget.gameObject)) {
												pursueCount =0;
												canFire = false;
												if (antType == 9) {
													QueenRange(bTarget.gameObject);
												}
												else {
													StartAttack();
												}
											}
											else {
												if(aiCont) {
													pursueCount += 1;
													if(pursueCount == 3) {
														PursueBeetle(bTarget);
													}
												}
											}
										}
									}
								}
								else {
									if(aiCont) {
										PursueBeetle(bTarget);
									}
									else {
										StopAttacking();
									}
								}
							}
							else {
								// Counts a destroyed beetle in the saved NumberOfBeetleKills tally
								// and passes the new total to the achievement helper before
								// dropping the target.
								ConvertToES.SetInt("NumberOfBeetleKills", ConvertToES.GetInt("NumberOfBeetleKills",0) + 1);
								GameCenterExample.instance.SubmitAchivementAddition(GameCenterExample.instance.ach_100Beetles,ConvertToES.GetInt("NumberOfBeetleKills"));
								StopAttacking();
							}
						}
						else {
							StopAttacking();
						}
					}
					else {
						DeadCheck();
					}	
					break;
				// While reloading, the ant keeps turning toward an ant target. The countdown
				// itself runs in the reload block above.
				case State.reload:
					if(myTarget != null) {
						RotateToward(myTarget.transform.position);
						if(myTarget.health < 0) {
							StopAttacking();
						}
					}
					break;
				
				// After Victory the ant alternates: a cheer with its voice line whenever
				// victoryTimer passes zero, and breathing once it is under 2.6 seconds. For
				// example, a roll of 4.0 gives 1.4 seconds of cheer before the idle clip.
				case State.victory:
					if (gameObject.activeSelf) {
						runDust.particleSystem.enableEmission = false;
						victoryTimer -= Time.deltaTime;
						if(victoryTimer < 0) {
							WhoSoundsPlay(startCheerSound,1f,PlaySpot.voice);
							if(DoesAnimExist("VictoryCheer")) {
								animation.CrossFade("VictoryCheer",0.4f);
							}
							victoryTimer = UnityEngine.Random.Range(1.5f, 4.5f);
						}
						else if (victoryTimer < 2.6f) {
							if(DoesAnimExist("BreathIdle")) {
								animation.CrossFade("BreathIdle",0.4f);
							}
						}
					}
					break;
				// A fight move ends within 0.3 units, and Arrived then puts the ant into the fight
				// because fightCon is set.
				case State.fightMove:
					Vector3 pPos = new Vector3(transform.position.x,0,transform.position.z);
					Vector3 mePos = new Vector3(movePos.x,0,movePos.z);
					if(0.3f > Vector3.Distance(pPos,mePos)) {
						Arrived();
					}
				
				break;
				// After 1.5 seconds of ducking the ant gets 3 seconds of stun immunity, or 25 for
				// types 9 and 12. An AI ant that was retreating restarts its retreat, and a
				// pending player move resumes.
				case State.ducking:
					duckTimer -= Time.deltaTime;
					if (duckTimer <= 0) {
						stunFreeTimer = 3;
						if (antType == 9 || antType == 12) {
							stunFreeTimer = 25f;
						}
						stunFree = true;
						currentState = State.idle;
						if (aiCont && aiCon.aiState == AntAIController.State.retreating) {
							aiCon.aiState = AntAIController.State.normal;
							aiCon.Retreat();
						}
						if (myX != null) {
							Vector3 v = new Vector3(transform.position.x,0f,transform.position.z);
							Vector3 m = new Vector3(movePos.x,0f,movePos.z);
							if (0.1f > Vector3.Distance(v,m)) {
								Arrived();
							}
							else {
								Move(movePos,true);
							}
							return;
						}
					}
				break;
				case State.fightPause:
				break;
			}
		}
	}
	
	IEnumerator DisableGameObj() {
		yield return new WaitForSeconds(3.1f);
		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Freezes the ant for a fight and saves its state in preFightState. StopAllCoroutines can cut
	/// an attack coroutine short before it sets canFire back, so canFire is set here directly.
	/// </summary>
	public void FightPause() {
		if (navAgent.enabled && gameObject.activeSelf) {
			navAgent.Stop();
		}
		if (aiCon != null && aiCont)
			aiCon.enabled = false;
		preFightState = currentState;
		if (health > 0) {
			if (DoesAnimExist("BreathIdle"))
				animation.CrossFade("BreathIdle", 0.4f);
		}
		AllTimersZero();
		StopAllCoroutines();
		canFire = true;
		currentState = State.fightPause;
	}
	
	/// <summary>
	/// Restores the saved state. A move is issued again because FightPause stopped the agent; an AI
	/// ant in any other state re-plans through aiCon.Arrived.
	/// </summary>
	public void FightPauseEnd() {
		if (aiCon != null && aiCont)
			aiCon.enabled = true;
		currentState = preFightState;
		if (health > 0) {
			if (currentState == State.move) {
				Move(movePos);
			}
			else if (aiCont) {
				aiCon.Arrived();
			}
		}
	}
	
	/// <summary>
	/// Ends the ant for good after a lost fight. It reports the death to GamePlay and marks the UI
	/// dead, without the death clip or the realDead state set by DeadCheck.
	/// </summary>
	public void LostFight() {
		health = 0;
		canRevive = false;
		placeK = true;
		gP.AntDied(team);
		for(int i = 0; i < floatingHealthBars.Count; i++) {
			floatingHealthBars[i].gameObject.SetActive(false);
		}
		if(floatingIcon != null) {
			floatingIcon.UpdateHealth();
		}
		for(int i = 0; i < unitIcons.Count; i++) {
			unitIcons[i].UpdateHealth();
		}
		if(floatingIcon != null) {
			floatingIcon.Died();
		}
		for(int i = 0; i < unitIcons.Count; i++) {
			unitIcons[i].Died();
		}
	}
	
	/// <summary>
	/// Drops all four targets and cancels the running attack coroutines without changing
	/// currentState.
	/// </summary>
	public void BreakContact() {
		myTarget = null;
		dTarget = null;
		lTarget = null;
		bTarget = null;
		StopAttacks();
	}
	
	/// <summary>
	/// Drops all targets, silences flame weapons, returns to idle and lets an AI ant pick a new
	/// move.
	/// </summary>
	public void StopAttacking() {
		myTarget = null;
		dTarget = null;
		lTarget = null;
		bTarget = null;
		if (attackType == Attacks.flame || antStatsNum == 12) {
			for (int i = 0; i < flames.Count; i++) {
				StopSound(PlaySpot.weapon);
				flames[i].emit = false;
			}
		}
		currentState = State.idle;
		if(aiCont) {
			aiCon.Move ();
		}
	}
	/// <summary>
	/// Drowning kills outright by zeroing health with damage type 4, so DeathAnim picks the Drown
	/// clip.
	/// </summary>
	private void Drown() {
		health = 0;
		lastDmgType = 4;
		for(int i = 0; i < floatingHealthBars.Count; i++) {
			floatingHealthBars[i].InWater(false);
		}
		for(int i = 0; i < floatingHealthBars.Count; i++) {
			floatingHealthBars[i].gameObject.SetActive(false);
		}
		WhoSoundsPlay(drownSounds,1f,PlaySpot.voice);
		DeadCheck();
	}
	
	private void ContAngle(Vector3 fwd, Vector3 targetDir, Vector3 upDir){
		float ang = Vector3.Angle(fwd, targetDir);
    }
	
	/// <summary>
	/// Turns flat toward the point by a Slerp fraction of 10 times the step time; with a
	/// 0.02-second step, each call closes 20% of the remaining angle. It returns true once the ant
	/// faces within 8 degrees, and the attack states fire only then.
	/// </summary>
	private bool RotateToward(Vector3 tPos) {
		Vector3 v = tPos - transform.position;
		v.y = 0;
		Quaternion rotation = Quaternion.LookRotation(v);
		transform.rotation = Quaternion.Slerp(transform.rotation, rotation, 10 * Time.deltaTime);
		
		Vector3 targetPos = tPos - transform.position;
		targetPos.y = 0;
		float an = Vector3.Angle(targetPos, transform.forward);
		if(an < 8f) {
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Height at the moment of death. DeadInWater bobs the body around it.
	/// </summary>
	private float yDeadStart;
	private float floatTimer = 0;
	public bool gotByMedic = false;
	
	/// <summary>
	/// A revivable body not yet collected by a medic bobs 0.05 units up and down around yDeadStart
	/// at cos(2t).
	/// </summary>
	private void DeadInWater() {
		if(!gotByMedic && canRevive) {
			float newY = (Mathf.Cos(floatTimer * 2 ) * 0.05f);
			floatTimer += Time.deltaTime;
			transform.position = new Vector3(transform.position.x,newY+yDeadStart,transform.position.z);
		}
	}
	
	/// <summary>
	/// Freezes a living ant in the victory state. cantMove blocks later Move orders.
	/// </summary>
	public void Victory() {
		if (health > 0) {
			StopAllCoroutines();
			navAgent.Stop();
			cantMove = true;
			currentState = State.victory;
			if(DoesAnimExist("VictoryCheer")) {
				animation.CrossFade("VictoryCheer",0.2f);
			}
		}
	}
	
	public State preFightState;
	
	/// <summary>
	/// True when any teammate is already heading to within 0.9 units of p. Move and MoveToFight use
	/// it to spread ants out.
	/// </summary>
	private bool MovePosNearAnt(Vector3 p) {
		for(int i = 0; i < teamAnts.Count; i++) {
			if (0.9f > Vector3.Distance(teamAnts[i].GetComponent<AntController>().movePos,p)) {
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Shifts movePos 1.5 units from p along x, z or both, chosen by a random roll. Callers retry
	/// up to 10 times while the spot stays crowded.
	/// </summary>
	private void Scramble(Vector3 p) {
		int ap = UnityEngine.Random.Range(1, 8);
		if (ap == 1) {
			movePos = new Vector3(p.x + 1.5f, p.y, p.z);
		}
		else if (ap == 2) {
			movePos = new Vector3(p.x - 1.5f, p.y, p.z);
		}
		else if (ap == 3) {
			movePos = new Vector3(p.x, p.y, p.z + 1.5f);
		}
		else if (ap == 4) {
			movePos = new Vector3(p.x + 1.5f, p.y, p.z + 1.5f);
		}
		else if (ap == 5) {
			movePos = new Vector3(p.x - 1.5f, p.y, p.z + 1.5f);
		}
		else if (ap == 6) {
			movePos = new Vector3(p.x - 1.5f, p.y, p.z - 1.5f);
		}
		else if (ap == 7) {
			movePos = new Vector3(p.x + 1.5f, p.y, p.z - 1.5f);
		}
		else {
			movePos = new Vector3(p.x, p.y, p.z - 1.5f);
		}
	}
	
	/// <summary>
	/// Like Scramble, but with 3-unit offsets. Move calls it to look for a spot that OffMesh
	/// accepts near the requested point.
	/// </summary>
	private void ReLocate(Vector3 p) {
		int ap = UnityEngine.Random.Range(1, 8);
		if (ap == 1) {
			movePos = new Vector3(p.x + 3f, p.y, p.z);
		}
		else if (ap == 2) {
			movePos = new Vector3(p.x - 3f, p.y, p.z);
		}
		else if (ap == 3) {
			movePos = new Vector3(p.x, p.y, p.z + 3f);
		}
		else if (ap == 4) {
			movePos = new Vector3(p.x + 3f, p.y, p.z + 3f);
		}
		else if (ap == 5) {
			movePos = new Vector3(p.x - 3f, p.y, p.z + 3f);
		}
		else if (ap == 6) {
			movePos = new Vector3(p.x - 3f, p.y, p.z - 3f);
		}
		else if (ap == 7) {
			movePos = new Vector3(p.x + 3f, p.y, p.z - 3f);
		}
		else {
			movePos = new Vector3(p.x, p.y, p.z - 3f);
		}
	}
	
	/// <summary>
	/// Resumes movement with no off-mesh or crowding checks. It re-enables agent rotation and
	/// movement, and arrives at once if the flat distance is under 0.1.
	/// </summary>
	public void MoveAfterVolume(Vector3 mPos) {
		navAgent.updateRotation = true;
		if (cantMove) {
			cantMove = false;	
		}
		Vector3 mPosition = new Vector3(transform.position.x,0,transform.position.z);
		Vector3 newPos = new Vector3(mPos.x,0,mPos.z);
		if(0.1f > Vector3.Distance(mPosition,newPos)) {
			Arrived();
			return;
		}
		PlayMovementAnimation();
		movePos = mPos;
		navAgent.SetDestination(movePos);
	}
	
	/// <summary>
	/// attackStopped makes this run once until StartAttack or RemoteAttack clear it. The named
	/// StopCoroutine calls stop only coroutines that were started with the same string name.
	/// </summary>
	private void StopAttacks() {
		if (attackStopped)
			return;
		attackStopped = true;
		flameHit = false;
		canFire = true;
		for(int i = 0; i < flames.Count;i++) {
			StopSound(PlaySpot.weapon);
			flames[i].emit = false;
		}
		StopCoroutine("Shoot");
		StopCoroutine("Sniper");
		StopCoroutine("ThrowGrenade");
		StopCoroutine("FireRocket");
		StopCoroutine("FlameThrower");
		StopCoroutine("ShootAlternate");
		StopCoroutine("ShootKnife");
		StopCoroutine("ShotGun");
	}
	
	/// <summary>
	/// A point counts as on the ground when a ray cast down from 3 units above it, up to 15 units
	/// and against the fixed layer mask, hits an object tagged "Orderable". The temporary
	/// GameObject only holds the ray's start and is destroyed on both paths.
	/// </summary>
	private bool OffMesh(Vector3 p) {
		GameObject emptyGO = new GameObject();
		emptyGO.transform.position = p + new Vector3(0,3,0);
		RaycastHit hit;
		LayerMask m = 139264;
		if (Physics.Raycast(emptyGO.transform.position, -Vector3.up, out hit, 15f, m) && hit.transform.gameObject.tag == "Orderable") {
			Destroy(emptyGO);
			return false;
		}
		Destroy(emptyGO);
		return true;
	}
	
	private float x;
	private float y;
	private float z;
	
	/// <summary>
	/// movePos is stored before any state check, so an order given while busy still sets the
	/// destination that later resumes use.
	/// </summary>
	public void Move(Vector3 mPos, bool putX = true) {
		// A remotely controlled ant steps toward mPos by the sign of each axis, times runSpeed,
		// times the time since the last sync. For example, a target toward +x and -z with runSpeed
		// 3 and 0.1 seconds gives a step of (0.3, 0, -0.3).
		if (Multiplayer.realTimeMatch && isRemotelyControlled) {
			x = Mathf.Sign(mPos.x - transform.position.x);
			y = 0;
			z = Mathf.Sign(mPos.z - transform.position.z);
			transform.position = transform.position + new Vector3(x,y,z) * runSpeed * (messageReceiver.syncTimer - messageReceiver.lastSyncTime);		
		}
		
		movePos = mPos;
		if (attackType == Attacks.flame || antStatsNum == 12) {
			for (int i = 0; i < flames.Count; i++) {
				StopSound(PlaySpot.weapon);
				flames[i].emit = false;
			}
		}
		if (!cantMove) { 
			// A full move is allowed only for a living ant that is not stunned, in a volume, in
			// victory, fighting, ducking or placing an item.
			if(health > 0 && currentState != State.stun && !inVolume && currentState != State.victory && currentState != State.fight && currentState != State.ducking && currentState != State.placeBombFlare && currentState != State.placeDummy && currentState != State.placeMine && currentState != State.kama && currentState != State.fight && currentState != State.fightMove) {
				StopCoroutine("RandomIdle");
				StopAttacks();
				pathPos.Clear();
				attackingDummy = false;
				navAgent.updateRotation = true;
				PlayMovementAnimation();
				if(!inWater && canRevive) {
					runDust.SetActive(true);
				}
				// The destination is first moved off bad ground, then away from teammates'
				// destinations, then checked for ground again, because the crowding shift can land
				// off the mesh. Each pass tries at most 10 times.
				int tries = 10;
				while(OffMesh(movePos) && tries > 0) {
					tries--;
					ReLocate(mPos);
				}
				tries = 10;
				while(MovePosNearAnt(movePos) && tries > 0) {
					tries--;
					Scramble(mPos);
				}
				
				tries = 10;
				while(OffMesh(movePos) && tries > 0) {
					tries--;
					ReLocate(mPos);
				}
				// Only the player's own selected ant speaks on a move, only on a roll above
				// moveChance, and only while no more than 5 team or charge lines are counted as
				// playing.
				if (UnityEngine.Random.Range(0, 100) > moveChance && !aiCont && pC != null && this == pC.myAnt && gP.totalSounds <= 5) {
					if (pC.teamMove) {
						WhoSoundsPlay(teamVoiceSound, 1f, PlaySpot.voice);
					}
					else {
						WhoSoundsPlay(chargeSound, 1f, PlaySpot.voice);
					}
				}
				if (navAgent.isActiveAndEnabled)
					navAgent.SetDestination(movePos);
				
				if(myX != null) {
					myX.GetComponent<UnitX>().Gone();
				}
				
				// Player moves leave a ground marker unless putX is false. That marker is what
				// later tells stun, reload and duck endings to resume the walk.
				if(!aiCont && putX) {
					myX = Instantiate(movementX,movePos + new Vector3(0,0.1f,0),transform.rotation) as GameObject;	
				}
				disCheck = false;
				disCheckTimer = 0;
				// A move given during a reload cancels the reload countdown, and the reload runs
				// again on arrival through willReload.
				if (currentState == State.reload) {
					willReload = true;
					reloadTimer = 0;
				}
				currentState =State.move;
			}
			else if(currentState == State.stun && currentState != State.victory && currentState != State.fight) {
				movePos = mPos;
				disCheck = false;
				disCheckTimer = 0;
				if(myX != null) {
					myX.GetComponent<UnitX>().Gone();
				}
				if(!aiCont) {
					myX = Instantiate(movementX,movePos + new Vector3(0,0.1f,0),transform.rotation) as GameObject;	
				}
			}
			else if(inVolume && currentState != State.victory && currentState != State.fight) {
				PlayMovementAnimation();
				movePos = mPos;
				disCheck = false;
				disCheckTimer = 0;
				if(myX != null) {
					myX.GetComponent<UnitX>().Gone();
				}
				if(!aiCont) {
					myX = Instantiate(movementX,movePos + new Vector3(0,0.1f,0),transform.rotation) as GameObject;	
				}
				int tries = 10;
				while(MovePosNearAnt(movePos) && tries > 0) {
					tries--;
					Scramble(mPos);
				}
				if(navAgent.isActiveAndEnabled)
					navAgent.SetDestination(movePos);
				currentState =State.move;
			}
			
			hasArrived = false;
		}
	}
	
	/// <summary>
	/// Network position sync. It records the reported position and nudges the agent by the
	/// difference when it has a path and is more than 0.01 away.
	/// </summary>
	public void MoveMulti(Vector3 curPos) 
	{
		if (currentState == State.dead || currentState == State.realDead) {
			return;
		}
		
		lastPosition = curPos;

		if (navAgent.hasPath && Vector3.Distance(transform.position, curPos) > 0.01f) {
			navAgent.Move(curPos - transform.position);
		}
	}
	
	/// <summary>
	/// Each frame, turns toward the last synced position and moves the agent there, until a move is
	/// called, the ant comes within 0.1 of movePos or it dies.
	/// </summary>
	IEnumerator MapPosition() {
		while (!moveCalled && Vector3.Distance(transform.position, movePos) >= 0.1f && currentState != State.dead) {
			if (currentState != State.move) {
				currentState = State.move;
			}
			RotateToward(lastPosition);
			navAgent.Move(lastPosition - transform.position);
			yield return null;
		}
		if (Vector3.Distance(transform.position, movePos) < 0.1f) {
			Arrived();
		}
	}
	
	private bool moveCalled;
	private float nextTime = 0f;
	
	private float val;
	private float currentLerpTime;

	private float lerpTime = 1f;
	private float oldRunSpeed = -1f;
		
	Vector3 lastmPos = Vector3.zero;
	
	private float smoothTime = 0.1f;
	Vector3 velocity = Vector3.zero;
	
	Vector3 lastPosition = Vector3.zero;
	
	public bool updatePosition = false;

	public int posPacketNumber = 0;
	
	public int healthPackNum = 0;
	public int deadPackNum = 0;
	public int statePack = 0;
	
	/// <summary>
	/// Cleared by Move and set by Arrived.
	/// </summary>
	public bool hasArrived = true;
	
	public bool attacking = false;
	/// <summary>
	/// Cleared when an attack starts; lets StopAttacks run only once per attack.
	/// </summary>
	public bool attackStopped = false;
	
	private bool isStopped = false;
	
	private void SetStopFalse() {
		isStopped = false;
	}

	/// <summary>
	/// Enters fightMove before pathing and stores the fight zone, so Arrived at the end starts the
	/// fight. Like MoveToFight's caller, it skips Move's state guards and off-mesh checks.
	/// </summary>
	public void MoveToFight(Vector3 mPos, FightZone fc) {
		currentState = AntController.State.fightMove;
		fightCon = fc;
		pathPos.Clear();
		attackingDummy = false;
		attackingBeetle = false;
		navAgent.updateRotation = true;
		PlayMovementAnimation();
		movePos = mPos;
		if(!inWater && canRevive) {
			runDust.SetActive(true);
		}
		int tries = 10;
		while(MovePosNearAnt(movePos) && tries > 0) {
			tries--;
			Scramble(mPos);
		}
		navAgent.SetDestination(movePos);
	}
	
	private Vector3 savedPath;
	
	/// <summary>
	/// Starts the next leg of a queued path for a living ant and puts it back into the move state.
	/// </summary>
	public void NextWayPoint(Vector3 mPos) {
		if(currentState != State.dead && currentState != State.realDead) {
			navAgent.updateRotation = true;
			PlayMovementAnimation();
			movePos = mPos;
			navAgent.SetDestination(mPos);
			navPath = navAgent.path;
			navAgent.CalculatePath(mPos, navPath);
			currentState = State.move;
		}
	}
	
	/// <summary>
	/// Type 12 never enters this mode. fightMode makes the next Arrived call StartFightMode at the
	/// target's position.
	/// </summary>
	public void FightMode(AntController fTar) {
		if (antType != 12 && currentState != State.dead && currentState != State.realDead) {
			fightTarget = fTar;
			fightMode = true;
			Move(fTar.transform.position);
		}
	}
	
	public FightZone fightCon;
	public bool fightMode;
	private AntController fightTarget;
	
	/// <summary>
	/// Arrived calls this once the ant reaches its fight target, and the fight is set up through a
	/// PlayerController.
	/// </summary>
	public void StartFightMode() {
		// A computer ant has no player of its own: the player of the ant it fights sets the fight up.
		(pC != null ? pC : fightTarget.pC).StartFight(this,fightTarget);
	}
	
	/// <summary>
	/// The pursue state calls this every step. Re-aiming the agent at the target's current position
	/// makes the ant follow a moving target. StopAllCoroutines cuts short any shot in progress,
	/// which is why canFire is set again.
	/// </summary>
	public void Pursue(AntController a) {
		if(myX != null) {
			myX.GetComponent<UnitX>().Gone();
		}
		if(currentState != State.dead && currentState != State.realDead && a.currentState != State.fight && a.currentState != State.fightMove) {
			StopAllCoroutines();
			navAgent.updateRotation = true;
			PlayMovementAnimation();
			movePos = a.transform.position;
			if (navAgent.isActiveAndEnabled) {
				navAgent.SetDestination(movePos);
				navPath = navAgent.path;
				navAgent.CalculatePath(movePos, navPath);
			}
			currentState = State.pursue;
			canFire = true;
		}
	}
	
	/// <summary>
	/// Dummy version of Pursue. It has no check on the target's state and does not compute a
	/// separate path.
	/// </summary>
	public void PursueDummy(Dummy a) {
		if(myX != null) {
			myX.GetComponent<UnitX>().Gone();
		}
		if(currentState != State.dead && currentState != State.realDead) {
			StopAllCoroutines();
			navAgent.updateRotation = true;
			PlayMovementAnimation();
			movePos = a.transform.position;
			navAgent.SetDestination(movePos);
			currentState = State.pursueDummy;
			canFire = true;
		}		
	}
	
	public void PursueLandMine(LandMine a) {
		if(myX != null) {
			myX.GetComponent<UnitX>().Gone();
		}
		if(currentState != State.dead && currentState != State.realDead) {
			StopAllCoroutines();
			navAgent.updateRotation = true;
			PlayMovementAnimation();
			movePos = a.transform.position;
			navAgent.SetDestination(movePos);
			currentState = State.pursueLandMine;
			canFire = true;
		}
	}
	
	public void PursueBeetle(Beetle a) {
		if(myX != null) {
			myX.GetComponent<UnitX>().Gone();
		}
		if(currentState != State.dead && currentState != State.realDead) {
			StopAllCoroutines();
			navAgent.updateRotation = true;
			PlayMovementAnimation();
			movePos = a.transform.position;
			navAgent.SetDestination(movePos);
			currentState = State.pursueBeetle;
			canFire = true;
		}
	}
	
	/// <summary>
	/// Casts a ray from 0.25 units above the ant toward a point 0.4 above the target, raised a
	/// further 0.4 (0.1 for land mines), for up to 100 units, ignoring layers 8–10 and 12–15. The
	/// target counts as visible only when the first hit is the target itself or any object tagged
	/// LandMine; hitting the ant itself counts as blocked.
	/// </summary>
	private bool CanSee(GameObject g) {
		RaycastHit hit;
		Vector3 targetPos;
		
		if(g.gameObject.tag == "LandMine") {
			targetPos = g.transform.position + new Vector3(0,0.4f,0)- this.transform.position + new Vector3(0,0.1f,0);
		}
		else {
			targetPos = g.transform.position + new Vector3(0,0.4f,0)- this.transform.position + new Vector3(0,0.4f,0);
		}
		LayerMask mask = (1 << 8 | 1 << 9 | 1 << 10 | 1 << 12 | 1 << 13 | 1 << 14 | 1 << 15);
		mask = ~mask;
		if (Physics.Raycast(this.transform.position + new Vector3(0,0.25f,0), targetPos, out hit, 100, mask)) {
			if(hit.transform == transform) {
				return false;
			}
			if(hit.transform.gameObject == g || hit.transform.gameObject.tag == "LandMine") {
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Picks the movement clip and agent speed for a living ant. In water it swims, or plays
	/// DrownWarn under 10 seconds of air; with tipToe it tiptoes. Otherwise it runs above a quarter
	/// of max health and limps at or below it, so 25 of 100 already limps.
	/// </summary>
	public void PlayMovementAnimation() {
		if(health > 0) {
			if(health > maxHealth * 0.25f) {
				if(inWater){
					if(drowntimer < 10) {
						if(DoesAnimExist("DrownWarn")) {
							animation.CrossFade("DrownWarn",0.5f);
						}
					}
					else if(DoesAnimExist("Swim")) {
						animation.CrossFade("Swim",0.5f);
					}
					navAgent.speed = swimSpeed;
				}
				else if(tipToe) {
					
					if(DoesAnimExist("TipToe")) {
						animation.CrossFade("TipToe",0.5f);
					}
					navAgent.speed = tipToeSpeed;
				}
				else {
					if(DoesAnimExist("Run")) {
						animation.CrossFade("Run",0.5f);
					}
					navAgent.speed = runSpeed;
				}
			}
			else {
				if(inWater){
					if(drowntimer < 10) {
						if(DoesAnimExist("DrownWarn")) {
							animation.CrossFade("DrownWarn",0.5f);
						}
					}
					else if(DoesAnimExist("Swim")) {
						animation.CrossFade("Swim",0.5f);
					}
					navAgent.speed = swimSpeed;
				}
				else if(tipToe) {
					
					if(DoesAnimExist("TipToe")) {
						animation.CrossFade("TipToe",0.5f);
					}
					navAgent.speed = tipToeSpeed;
				}
				else {
					if(DoesAnimExist("Limping")) {
						animation.CrossFade("Limping",0.5f);
					}
					navAgent.speed = limpSpeed;
				}
			}
		}
	}
	
	/// <summary>
	/// Holds fire for 0.5 seconds when attacking from cover, with a voice line on a roll above
	/// takeCoverChance.
	/// </summary>
	IEnumerator TakeCover() {
		canFire = false;
		
		if(UnityEngine.Random.Range(0,100) > takeCoverChance) {
			WhoSoundsPlay(takeCoverSound,1f,PlaySpot.voice);
		}
		yield return new WaitForSeconds(0.5f);
		canFire = true;
	}
	
	public Coin coinTarget;
	
	/// <summary>
	/// Stores the coin after clearing every earlier target and marker.
	/// </summary>
	public void CoinTarget(Coin c) {
		if(c != null) {
			RemoveOldTargets();
			coinTarget = c;
		}
	}
	
	/// <summary>
	/// Un-highlights every current target before clearing it. Beetles and coins are reset for both
	/// "Blue" and "Red", since either colour may have marked them.
	/// </summary>
	public void RemoveOldTargets() {
		if(myX != null) {
			myX.GetComponent<UnitX>().Gone();
		}
		if(myTarget != null) {
			myTarget.Targeted(false);
		}
		if(dTarget != null) {
			dTarget.Targeted(false);
		}
		if(lTarget != null) {
			lTarget.Targeted(false);
		}
		if(bTarget != null) {
			bTarget.Targeted(false,"Blue");
			bTarget.Targeted(false,"Red");
		}
		if(coinTarget != null) {
			coinTarget.Selected(false, "Blue");
			coinTarget.Selected(false, "Red");
		}
		attackingBeetle = false;
		attakingLandMine = false;
		attackingDummy = false;
		myTarget = null;
		lTarget = null;
		dTarget = null;
		bTarget = null;
	}
	
	/// <summary>
	/// The ant refuses to attack a null or dead target, or while in water. A pending kamikaze turns
	/// the order into a walk onto the target. A visible target is attacked at once if it is in
	/// range and pursued otherwise; a target out of sight is always pursued.
	/// </summary>
	public void Attack(AntController tar) {
		if(tar == null) {
			return;
		}
		if(tar.health <= 0) {
			return;
		}
		
		if (willKama) {
			Move(tar.transform.position,true);
			return;
		}
		
		if(tar.currentState != State.fight && tar.currentState != State.fightMove && currentState != State.dead && currentState != State.realDead && currentState != State.ducking && currentState != State.stun && currentState != State.fight && currentState != State.fightMove) {
			if(inWater) {
				return;
			}
			if(inCover) {
				StartCoroutine(TakeCover());
			}
			if(myX != null) {
				myX.GetComponent<UnitX>().Gone();
			}
			if(CanSee(tar.gameObject)) {
				if(navAgent.isActiveAndEnabled) {
					navAgent.Stop();
				}
				Arrived();
				RemoveOldTargets();
				myTarget = tar;
				if(!aiCont) {
					myTarget.Targeted(true);
				}
				if(ThisEnemyInRange(myTarget)) {
					currentState = State.attack;
				}
				else {
					GetPursueTime();
					WhoSoundsPlay(pursueSounds,1.0f,PlaySpot.voice);
					Pursue(myTarget);
				}
				// A player ant outside team move hands selection to the next ant after taking an
				// attack order.
				if(!aiCont && !pC.teamMove) {
					pC.SwitchAnt();
				}
			}
			else {
				RemoveOldTargets();
				
				myTarget = tar;
				if(!aiCont) {
					myTarget.Targeted(true);
				}
				GetPursueTime();
				WhoSoundsPlay(pursueSounds,1.0f,PlaySpot.voice);
				Pursue(tar);
				if(!aiCont && !pC.teamMove) {
					pC.SwitchAnt();
				}
			}
		}
	}
	
	/// <summary>
	/// Starts the same attack coroutine as StartAttack for the current attackType, used for
	/// network-driven attacks.
	/// </summary>
	public void RemoteAttack() {
		attackStopped = false;
		attacking = true;
		smallBarTimer = 3f;
		if(attackType == Attacks.bullet) {
			StartCoroutine("Shoot");
		}
		else if (attackType == Attacks.grenade) {
			StartCoroutine("ThrowGrenade");
		}
		else if(attackType == Attacks.rocket) {
			StartCoroutine("FireRocket");
		}
		else if(attackType == Attacks.flame) {
			StartCoroutine("FlameThrower");
		}
		else if(attackType == Attacks.alternating) {
			StartCoroutine("ShootAlternate");
		}
		else if(attackType == Attacks.knife) {
			StartCoroutine("ShootKnife");
		}
		else if(attackType == Attacks.shotGun) {
			StartCoroutine("ShotGun");
		}
		else if(attackType == Attacks.sniper) {
			StartCoroutine("Sniper");
		}
		else if(attackType == Attacks.melee) {
			StartCoroutine("Sniper");
		}
	}
	/// <summary>
	/// The dummy attack order stops the ant, sets the dummy as the only target and attacks or
	/// pursues it. Only the selected player ant passes selection on afterward.
	/// </summary>
	public void AttackDummy(Dummy d) {
		if(currentState != State.dead && currentState != State.realDead && currentState != State.ducking && currentState != State.stun && currentState != State.fight && currentState != State.fightMove) {
			if(inWater) {
				return;
			}
			navAgent.Stop();
			Arrived();
			RemoveOldTargets();
			dTarget = d;
			if(!aiCont) {
				dTarget.Targeted(true);
			}
			if(ThisThingInRange(dTarget.gameObject) && CanSee(dTarget.gameObject)) {
				currentState = State.attackDummy;
				attackingDummy = true;
			}
			else {
				PursueDummy(d);
			}
			
			if(pC != null && !pC.teamMove && pC.myAnt == this) {
				pC.SwitchAnt();
			}
		}
	}
	
	/// <summary>
	/// Same as AttackDummy without the selection hand-off; the pursueDummy state uses it, so
	/// reaching a dummy does not change the player's selection.
	/// </summary>
	public void AttackDummyFromDummy(Dummy d) {
		if(currentState != State.dead && currentState != State.realDead && currentState != State.ducking && currentState != State.stun && currentState != State.fight && currentState != State.fightMove) {
			if(inWater) {
				return;
			}
			navAgent.Stop();
			Arrived();
			RemoveOldTargets();
			dTarget = d;
			if(!aiCont) {
				dTarget.Targeted(true);
			}
			if(ThisThingInRange(dTarget.gameObject) && CanSee(dTarget.gameObject)) {
				currentState = State.attackDummy;
				attackingDummy = true;
			}
			else {
				PursueDummy(d);
			}
		}
	}
	
	/// <summary>
	/// Land-mine version of the attack order. It stops the agent only if it is active, and any
	/// player ant outside team move passes selection on.
	/// </summary>
	public void AttackLandMine(LandMine lm) {
		if(currentState != State.dead && currentState != State.realDead && currentState != State.ducking && currentState != State.stun && currentState != State.fight && currentState != State.fightMove) {
			if(inWater) {
				return;
			}
			if(navAgent.isActiveAndEnabled) {
				navAgent.Stop();
			}
			Arrived();
			RemoveOldTargets();
			lTarget = lm;
			if(!aiCont) {
				lTarget.Targeted(true);
			}
			if(ThisThingInRange(lTarget.gameObject) && CanSee(lTarget.gameObject)) {
				currentState = State.attackLandMine;
				attakingLandMine = true;
			}
			else {
				PursueLandMine(lm);
			}
			if(pC != null && !pC.teamMove) {
				pC.SwitchAnt();
			}
		}
	}
	
	/// <summary>
	/// Beetle version of the attack order. The beetle is highlighted in this ant's colour for a
	/// player ant.
	/// </summary>
	public void AttackBeetle(Beetle b) {
		if(currentState != State.dead && currentState != State.realDead && currentState != State.ducking && currentState != State.stun && currentState != State.fight && currentState != State.fightMove) {
			if(inWater) {
				return;
			}
			navAgent.Stop();
			Arrived();
			RemoveOldTargets();
			bTarget = b;
			if(!aiCont) {
				bTarget.Targeted(true,antColor);
			}
			if(ThisThingInRange(bTarget.gameObject) && CanSee(bTarget.gameObject)) {
				currentState = State.attackBeetle;
				attackingBeetle = true;
			}
			else {
				PursueBeetle(b);
			}
			if(pC != null && !pC.teamMove) {
				pC.SwitchAnt();
			}
		}
	}
	
	/// <summary>
	/// Finishes any move: it stops the agent, swaps the run clip for breathing and clears the
	/// marker. It then runs at most one follow-up in a fixed order: mine, gas mine, flame mine,
	/// water mine, wire, fight zone, dummy, bomb, kama, fight mode, otherwise a plain arrival.
	/// </summary>
	public void Arrived() {
		moveCalled = false;
		hasArrived = true;
		if(navAgent.isActiveAndEnabled) {
			navAgent.Stop();
		}
		if(animation.IsPlaying("Run") && DoesAnimExist("BreathIdle")) {
			animation.CrossFade("BreathIdle",0.2f);
		}
		StopSound(PlaySpot.weapon);
		runDust.SetActive(false);
		if(health > 0) {
			if(myX != null) {
				myX.GetComponent<UnitX>().Gone();
			}
			if(willPlaceMine) {
				willPlaceMine = false;
				Mine();
			}
			else if(willPlaceGasMine) {
				willPlaceGasMine = false;
				GasMine();
			}
			else if(willPlaceFlameMine) {
				willPlaceFlameMine = false;
				FlameMine();
			}
			else if(willPlaceWaterMine) {
				willPlaceWaterMine = false;
				WaterMine();
			}
			else if(willPlaceWire) {
				willPlaceWire = false;
				PlaceWire();
			}
			else if(fightCon != null) {
				currentState = State.fight;
				fightCon.AtStart(this);
			}
			else if(willPlaceDummy) {
				willPlaceDummy = false;
				Dummy();
			}
			else if(willPlaceBomb) {
				willPlaceBomb = false;
				Bomb();
			}
			else if(willKama) {
				willKama = false;
				Kama();
			}
			else if(fightMode) {
				currentState = State.fight;
				StartFightMode();
			}
			else {
				// On a plain arrival the ant faces its drop spot after an item trip, informs the
				// AI, and either runs a deferred reload or goes idle.
				if(comeBack) {
					comeBack = false;
					transform.LookAt(dropSpot);
				}
				if(aiCont) {
					aiCon.Arrived();
				}
				if(willReload) {
					willReload = false;
					ReloadCheck();
				}
				else {
					if(!inWater && DoesAnimExist("BreathIdle")) {
						animation.CrossFade("BreathIdle",0.2f);
					}
					currentState = State.idle;
				}
				// Random.Range(0, 10) gives 0 to 9, so the AI checks for a mine point on 6 to 9, 4
				// times in 10, and for a dummy point otherwise.
				if(aiCont) {
					if(UnityEngine.Random.Range(0,10) > 5) {
						aiCon.CheckForMinePoint();
					}
					else {
						aiCon.CheckForDummyPoint();
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Starts the placeMine state with a 1-second fuse and the PlaceMine clip. The state spawns
	/// whatever mineToPlace holds, so the four mine methods differ only in that prefab.
	/// </summary>
	public void Mine() {
		mineTimer = 1f;
		placeM = false;
		mineToPlace = landMine;
		currentState = State.placeMine;
		navAgent.Stop();
		if(DoesAnimExist("PlaceMine")) {
			animation.CrossFade("PlaceMine",0.5f);
		}
	}
	
	public void GasMine() {
		mineTimer = 1f;
		placeM = false;
		mineToPlace = gasMine;
		currentState = State.placeMine;
		navAgent.Stop();
		if(DoesAnimExist("PlaceMine")) {
			animation.CrossFade("PlaceMine",0.5f);
		}
	}
	
	public void FlameMine() {
		mineTimer = 1f;
		placeM = false;
		mineToPlace = flameMine;
		currentState = State.placeMine;
		navAgent.Stop();
		if(DoesAnimExist("PlaceMine")) {
			animation.CrossFade("PlaceMine",0.5f);
		}
	}
	
	public void WaterMine() {
		mineTimer = 1f;
		placeM = false;
		mineToPlace = waterMine;
		currentState = State.placeMine;
		navAgent.Stop();
		if(DoesAnimExist("PlaceMine")) {
			animation.CrossFade("PlaceMine",0.5f);
		}
	}
	
	public void Dummy() {
		dummyTimer = 1f;
		placeD = false;
		currentState = State.placeDummy;
		navAgent.Stop();
		if(DoesAnimExist("PlaceMine")) {
			animation.CrossFade("PlaceMine",0.5f);
		}
	}
	
	/// <summary>
	/// An AI ant may bomb only while its controller's canBomb allows it, and starts the
	/// controller's BombDelay when it does. The placeBombFlare state then drops the flare after 1
	/// second.
	/// </summary>
	public void Bomb() {
		if(aiCont) {
			if(aiController.canBomb) {
				StartCoroutine(aiController.BombDelay());
			}
			else {
				return;
			}
		}
		bombTimer = 1f;
		placeD = false;
		currentState = State.placeBombFlare;
		navAgent.Stop();
		if(DoesAnimExist("PlaceMine")) {
			animation.CrossFade("PlaceMine",0.5f);
		}
	}
	
	/// <summary>
	/// Plays a death-style clip and starts the 1-second fuse of the kama state. DeadCheck also
	/// calls it when a pending kamikaze ant dies.
	/// </summary>
	public void Kama() {
		if(navAgent.isActiveAndEnabled) {
			navAgent.Stop();
		}
		if(antType == 1) {
			if(DoesAnimExist("Death")) {
				animation.CrossFade("Death",0.5f);
			}
		}
		else if(DoesAnimExist("DeathFire")) {
			animation.CrossFade("DeathFire",0.5f);
		}
		currentState = State.kama;
		kamaTimer = 1f;
		placeK = false;
	}
	
	/// <summary>
	/// Marks the wire job and walks to the wire's move point; comeBack sends a player ant back
	/// afterward.
	/// </summary>
	public void MoveToPlaceWire(GameObject w) {
		wire = w.GetComponent<Wire>();
		willPlaceWire = true;
		comeBack = true;
		Move(wire.movePoint.position,true);
	}
	
	public void PlaceWire() {
		wireTimer = 1f;
		placeW = false;
		currentState = State.placeWire;
		navAgent.Stop();
		if(DoesAnimExist("PlaceMine")) {
			animation.CrossFade("PlaceMine",0.5f);
		}
	}
	
	/// <summary>
	/// Pitch for a shot at the current attack target. The angle between the full direction and the
	/// forward axis is made negative when the target is higher, which tilts the shot up. For
	/// example, a target 1 unit up and 3 ahead gives about -18.4 degrees.
	/// </summary>
	private float VerticalAngle() {
		Transform tarTrans = null;
		if(currentState == State.attack) {
			tarTrans = myTarget.transform;
		}
		else if(currentState == State.attackBeetle) {
			if(bTarget != null) {
				tarTrans = bTarget.transform;
			}
		}
		else if(currentState == State.attackDummy) {
			if(dTarget != null) {
				tarTrans = dTarget.transform;
			}
		}
		else if(currentState == State.attackLandMine) {
			tarTrans = lTarget.transform;
		}
		if(tarTrans != null) {
			Vector3 dir = tarTrans.position - transform.position;
			float vAngle = Vector3.Angle(dir, transform.forward);
			if(tarTrans.position.y > transform.position.y) {
				return -vAngle;
			}
			return vAngle;
		}
		return 0f;
	}
	
	/// <summary>
	/// Starts a reload only when the magazine is empty and the ant is not stunned, ducking,
	/// pursuing or on a kamikaze. It stops the agent, plays the reload sound, and uses the cover or
	/// normal reload clip at its own speed; type 12 breathes instead.
	/// </summary>
	private void ReloadCheck() {
		if(currentState != State.stun && currentState != State.ducking && currentState != State.pursue && currentState != State.pursueLandMine && currentState != State.pursueDummy && currentState != State.pursueBeetle && needsToReload && !willKama && currentState != State.kama) {
			if(curAmmoCount <= 0 && needsToReload) {
				if(navAgent.gameObject.activeSelf) {
					navAgent.Stop();
				}
				currentState = State.reload;
				reloadTimer = reloadSpeed;
				WhoSoundsPlay(reloadSound,1f,PlaySpot.weapon);
				if (antType != 12) {
					if(inCover) {
						if(DoesAnimExist("ReloadCover")) {
							animation["ReloadCover"].speed = reloadCoverAnimSpeed;
							animation.CrossFade("ReloadCover",0.2f);
						}
					}
					else {
						if(DoesAnimExist("Reload")) {
							animation["Reload"].speed = reloadAnimSpeed;
							animation.CrossFade("Reload",0.2f);
						}
					}
				}
				else if (antType == 9 && health > maxHealth * 0.75f) {
					if(DoesAnimExist("Fly")) {
						animation.CrossFade("Fly", 0.2f);
					}
				}
				else {
					if(DoesAnimExist("BreathIdle")) {
						animation.CrossFade("BreathIdle",0.2f);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Delayed reload used by FireRocket. If the ant started moving during the delay, it reloads
	/// later through willReload instead.
	/// </summary>
	IEnumerator ReloadCheck(float delay) {
		if(currentState != State.stun && currentState != State.ducking && currentState != State.pursue && currentState != State.pursueLandMine && currentState != State.pursueDummy && currentState != State.pursueBeetle && needsToReload && !willKama && currentState != State.kama) {
			if(curAmmoCount <= 0 && needsToReload) {
				needsToReload = true;
				
				yield return new WaitForSeconds(delay);
				if(currentState != State.move) {
					currentState = State.reload;
					reloadTimer = reloadSpeed;
					if (DoesAnimExist("BreathIdle")) {
						animation.CrossFade("BreathIdle",0.2f);
					}
					if(navAgent.gameObject.activeSelf) {
						navAgent.Stop();
					}
					WhoSoundsPlay(reloadSound,1f,PlaySpot.weapon);
					if (antType != 12) {
						if(inCover && DoesAnimExist("ReloadCover")) {
							animation["ReloadCover"].speed = reloadCoverAnimSpeed;
							animation.CrossFade("ReloadCover",0.2f);
						}
						else if(DoesAnimExist("Reload")) {
							animation["Reload"].speed = reloadAnimSpeed;
							animation.CrossFade("Reload",0.2f);
						}
					}
					else if (antType == 9 && health > maxHealth * 0.75f) {
						if(DoesAnimExist("Fly")) {
							animation.CrossFade("Fly", 0.2f);
						}
					}
					else {
						if(DoesAnimExist("BreathIdle")) {
							animation.CrossFade("BreathIdle",0.2f);
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Plays the fire clip, waits shotAnimDelay, then spawns a bullet yawed by a random angle in
	/// ±spread (±9 degrees by default) and pitched by VerticalAngle. The bullet ignores the firing
	/// ant's collider.
	/// </summary>
	IEnumerator Shoot() {
		if (antType == 9) {
			if(DoesAnimExist("Shoot") && !animation["Shoot"].enabled) {
				animation["Shoot"].speed = fireAnimSpeed;
				animation.CrossFade("Shoot",0.5f);
			}
		}
		else if(inCover) {
			if(DoesAnimExist("ShootCover")) {
				animation["ShootCover"].speed = fireCoverAnimSpeed;
				animation.CrossFade("ShootCover",0.5f);
			}
		}
		else {
			if(DoesAnimExist("Shoot") && !animation["Shoot"].enabled) {
				animation["Shoot"].speed = fireAnimSpeed;
				animation.CrossFade("Shoot",0.5f);
			}
		}
		yield return new WaitForSeconds(shotAnimDelay);
		
		float ang = UnityEngine.Random.Range(-spread, spread);
			WhoSoundsPlay(shotSound,1.0f,PlaySpot.weapon);
			GameObject bul = Instantiate(bullet, firePoint.transform.position, transform.rotation * Quaternion.Euler(new Vector3(VerticalAngle(),ang, 0))) as GameObject;
			Physics.IgnoreCollision(bul.collider,collider);
			bul.GetComponent<Bullet>().team = team;
			bul.GetComponent<Bullet>().damage = damage;
			bul.GetComponent<Bullet>().bulletStun = bulletStunCount;
			bul.GetComponent<Bullet>().speed = bulletSpeed;
			bul.GetComponent<Bullet>().range = fireDistance;
			bul.GetComponent<Bullet>().myAnt = this;
		// Type 5 has no muzzle effect. After the shot it checks for a reload, and after fireRate
		// it unlocks firing.
		if (antType != 5) {	
			weaponPFX.Play();
		}
		curAmmoCount -= 1;
		ReloadCheck();
		
		yield return new WaitForSeconds(fireRate);
		canFire = true;
		if (antType != 5) {
			weaponPFX.Stop();
		}
	}
	
	/// <summary>
	/// Same shot as Shoot, except that the fire clip is restarted every time instead of only when
	/// it is not playing.
	/// </summary>
	IEnumerator Sniper() {
		if(inCover) {
			if(DoesAnimExist("ShootCover")) {
				animation["ShootCover"].speed = fireCoverAnimSpeed;
				animation.CrossFade("ShootCover",0.5f);
			}
		}
		else {
			if(DoesAnimExist("Shoot")) {
				animation["Shoot"].speed = fireAnimSpeed;
				animation.CrossFade("Shoot",0.5f);
			}
		}
		yield return new WaitForSeconds(shotAnimDelay);
		
		float ang = UnityEngine.Random.Range(-spread, spread);
			WhoSoundsPlay(shotSound,1.0f,PlaySpot.weapon);
			GameObject bul = Instantiate(bullet, firePoint.transform.position, transform.rotation * Quaternion.Euler(new Vector3(VerticalAngle(),ang, 0))) as GameObject;
			Physics.IgnoreCollision(bul.collider,collider);
			bul.GetComponent<Bullet>().team = team;
			bul.GetComponent<Bullet>().damage = damage;
			bul.GetComponent<Bullet>().bulletStun = bulletStunCount;
			bul.GetComponent<Bullet>().speed = bulletSpeed;
			bul.GetComponent<Bullet>().range = fireDistance;
			bul.GetComponent<Bullet>().myAnt = this;
		if (antType != 5) {
			weaponPFX.Play();	
		}
				curAmmoCount -= 1;
				ReloadCheck();
				yield return new WaitForSeconds(fireRate);
				if (antType != 5) {
					weaponPFX.Stop();
				}
				canFire = true;
	}
	
	/// <summary>
	/// After throwAnimDelay, an ant target must still be in firing range or nothing is thrown. A
	/// living ant throws with a 40% voice line (a roll of 0 to 39 out of 0 to 99).
	/// </summary>
	IEnumerator ThrowGrenade() {
		bool stillInRange = true;
		if(inCover) {
			if(DoesAnimExist("ShootCover")) {
				animation["ShootCover"].speed = fireCoverAnimSpeed;
				animation.CrossFade("ShootCover",0.3f);
			}
		}
		else {
			if(DoesAnimExist("Shoot")) {
				animation["Shoot"].speed = fireAnimSpeed;
				animation.CrossFade("Shoot",0.3f);
			}
		}
		yield return new WaitForSeconds(throwAnimDelay);
		
		if(currentState != State.stun) {
			if(!attakingLandMine && !attackingDummy && !attackingBeetle) {
				if(EnemyInFiringRange()) {
					stillInRange = true;
				} else {
					// If the ant is alive but out of range at this point, nothing is thrown and
					// canFire is turned back on at once.
					stillInRange = false;
				}
			}
			
			if(health > 0 && stillInRange) {
				if(UnityEngine.Random.Range(0,100) < 40) {
					WhoSoundsPlay(throwGreandeSound,1f,PlaySpot.voice);
				}
				GameObject gre = Instantiate(grenade, firePoint.transform.position, transform.rotation * Quaternion.Euler(new Vector3(0,0,0))) as GameObject;
				Physics.IgnoreCollision(gre.collider,collider);
				gre.GetComponent<Projectile>().team = team;
				gre.GetComponent<Projectile>().damage = damage;
				gre.GetComponent<Projectile>().maxRange = fireDistance;
				gre.GetComponent<Projectile>().myAnt = gameObject;
				gre.GetComponent<Projectile>().range = damageRange;
				gre.GetComponent<Projectile>().ant = this;
				gre.GetComponent<Projectile>().pc = pC;
				curAmmoCount -= 1;
				// The grenade flies to the current target's position. If no target fits the
				// attacking flags, it is destroyed straight away, but the ammo has already been
				// spent.
				if(myTarget != null && !attackingDummy && !attakingLandMine && !attackingBeetle) {
					gre.GetComponent<Projectile>().targetPosition = myTarget.transform.position;
				}
				else if(attackingDummy && dTarget != null) {
					gre.GetComponent<Projectile>().targetPosition = dTarget.transform.position;
				}
				else if(attakingLandMine && lTarget != null) {
					gre.GetComponent<Projectile>().targetPosition = lTarget.transform.position;
				}
				else if(attackingBeetle && bTarget != null) {
					gre.GetComponent<Projectile>().targetPosition = bTarget.transform.position;
				}
				else{
					Destroy(gre);
				}
				if(!inCover && DoesAnimExist("BreathIdle")) {
					animation.CrossFade("BreathIdle",0.3f);
				}
				
				ReloadCheck();
				
				yield return new WaitForSeconds(fireRate);
				canFire = true;
			}
			else {
				canFire = true;
			}
		}
		else {
			canFire =true;
		}
	}
	/// <summary>
	/// Waits 0.5 seconds, plus another 0.5 for type 9's missile clip, then fires a rocket yawed 2
	/// degrees left of the random spread. Its blast range is damageRange, and the reload check is
	/// deferred by shotAnimDelay.
	/// </summary>
	IEnumerator FireRocket() {
		yield return new WaitForSeconds(0.5f);
		if (antType == 9) {
			if(DoesAnimExist("Missile") && !animation["Missile"].enabled) {
				animation["Missile"].speed = fireAnimSpeed;
				animation.CrossFade("Missile",0.5f);
			}
			yield return new WaitForSeconds(0.5f);
		}
		else if(inCover) {
			if(DoesAnimExist("ShootCover")) {
				animation["ShootCover"].speed = fireCoverAnimSpeed;
				animation.CrossFade("ShootCover",0.3f);
			}
		}
		else {
			if(DoesAnimExist("Shoot")) {
				animation["Shoot"].speed = fireAnimSpeed;
				animation.CrossFade("Shoot",0.3f);
			}
		}
		if(health > 0) {				
			WhoSoundsPlay(shotSound,1f,PlaySpot.weapon);
			float ang = UnityEngine.Random.Range(-spread, spread);
			GameObject roc =  Instantiate(rocket, firePoint.transform.position, transform.rotation * Quaternion.Euler(new Vector3(VerticalAngle(),ang-2, 0))) as GameObject;
			Physics.IgnoreCollision(roc.collider,collider);
			roc.GetComponent<Bullet>().team = team;
			roc.GetComponent<Bullet>().damage = damage;
			roc.GetComponent<Bullet>().explosionRange = damageRange;
			roc.GetComponent<Bullet>().speed = bulletSpeed;
			roc.GetComponent<Bullet>().range = fireDistance;
			roc.GetComponent<Bullet>().myAnt = this;
			curAmmoCount -= 1;
			weaponPFX.Play();
			
			StartCoroutine(ReloadCheck(shotAnimDelay));
			yield return new WaitForSeconds(fireRate);
			canFire = true;
			weaponPFX.Stop();
		}
	}
	
	/// <summary>
	/// Emitters and the looping sound start at once. After fireRate, every enemy ant within
	/// fireDistance and within flameAngle of the forward axis takes fire damage, along with the
	/// current dummy, beetle or land mine, but only while flameHit is set.
	/// </summary>
	IEnumerator FlameThrower() {
		WhoSoundsPlayForLoop(shotSound,1f,PlaySpot.weapon);
		for(int i = 0; i < flames.Count;i++) {
			flames[i].emit = true;
		}
		yield return new WaitForSeconds(fireRate);
		
		if (antType == 9) {
			if(DoesAnimExist("Flame")) {
				animation["Flame"].speed = fireAnimSpeed;
				animation.CrossFade("Flame",0.3f);
			}
		}
		else if(inCover) {
			if(DoesAnimExist("ShootCover")) {
				animation["ShootCover"].speed = fireCoverAnimSpeed;
				animation.CrossFade("ShootCover",0.3f);
			}
		}
		else {
			if(DoesAnimExist("Shoot")) {
				animation["Shoot"].speed = fireAnimSpeed;
				animation.CrossFade("Shoot",0.3f);
			}
		}
		for(int i = 0; i < enemyAnts.Count;i++) {
			if(fireDistance > Vector3.Distance(transform.position, enemyAnts[i].transform.position)) {
				Vector3 eDir = enemyAnts[i].transform.position-transform.position;
				float angleTo = Vector3.Angle(transform.forward, eDir);
				if(angleTo <= flameAngle && flameHit) {
					if(enemyAnts[i].GetComponent<AntController>().health > 0) {
						enemyAnts[i].GetComponent<AntController>().GunShot(damage,3,this,1);
					}
				}
			}
		}
		if(dTarget != null) {
			if(fireDistance > Vector3.Distance(transform.position, dTarget.transform.position) && flameHit) {
				Vector3 eDir = dTarget.transform.position - transform.position;
				float angleTo = Vector3.Angle(transform.forward, eDir);
				if(angleTo <= flameAngle) {
					dTarget.FlameDamage(damage);
				}
			}
		}
		if(bTarget != null) {
			if(fireDistance > Vector3.Distance(transform.position, bTarget.transform.position) && flameHit) {
				Vector3 eDir = bTarget.transform.position - transform.position;
				float angleTo = Vector3.Angle(transform.forward, eDir);
				if(angleTo <= flameAngle) {
					bTarget.Damage(damage,this);
				}
			}
		}
		if(lTarget != null) {
			if(fireDistance > Vector3.Distance(transform.position, lTarget.transform.position) && flameHit && !isRemotelyControlled) {
				Vector3 eDir = lTarget.transform.position - transform.position;
				float angleTo = Vector3.Angle(transform.forward, eDir);
				if(angleTo <= flameAngle && !isRemotelyControlled) {
					lTarget.health -= damage;
				}
			}
		}

		// Leaving an attack state during the burst switches the flames off. A move also restores
		// the movement clip.
		if (currentState != State.attack && currentState != State.attackLandMine && currentState != State.attackDummy) {
			for(int i = 0; i < flames.Count;i++) {
				StopSound(PlaySpot.weapon);
				flames[i].emit = false;
			}
		}
		if(currentState == State.move) {
			for(int i = 0; i < flames.Count;i++) {
				StopSound(PlaySpot.weapon);
				flames[i].emit = false;
			}
			PlayMovementAnimation();
		}
		
		canFire =true;
	}
	/// <summary>
	/// Alternates between firePoint and firePoint2 on each shot through shotSideOne. Type 3 aims
	/// from each fire point's own rotation, while other types use the ant's rotation.
	/// </summary>
	IEnumerator ShootAlternate() {
		if(inCover) {
			if(DoesAnimExist("ShootCover")) {
				animation["ShootCover"].speed = fireCoverAnimSpeed;
				animation.CrossFade("ShootCover",0.5f);
			}
		}
		else {
			if(DoesAnimExist("Shoot")) {
				animation["Shoot"].speed = fireAnimSpeed;
				animation.CrossFade("Shoot",0.5f);
			}
		}
		yield return new WaitForSeconds(shotAnimDelay);
		
		float ang = UnityEngine.Random.Range(-spread, spread);
		WhoSoundsPlay(shotSound,1.0f,PlaySpot.weapon);
		// Type 12 adds a hit voice line on a roll of 9 from 0 to 9, one shot in ten.
		if (antType == 12 && UnityEngine.Random.Range(0,10) > 8) {
			WhoSoundsPlay(hitShotSounds,1f,PlaySpot.voice);
		}
		GameObject bul;
		if(antType == 3) {
			if(shotSideOne) {
				bul = Instantiate(bullet, firePoint.transform.position, firePoint.transform.rotation * Quaternion.Euler(new Vector3(VerticalAngle(),ang, 0))) as GameObject;
				Physics.IgnoreCollision(bul.collider,collider);
				bul.GetComponent<Bullet>().team = team;
				bul.GetComponent<Bullet>().damage = damage;
				bul.GetComponent<Bullet>().bulletStun = bulletStunCount;
				bul.GetComponent<Bullet>().speed = bulletSpeed;
				bul.GetComponent<Bullet>().range = fireDistance;
				bul.GetComponent<Bullet>().myAnt = this;
				if(weaponPFX != null)
					weaponPFX.Play();	
			}
			else {
				bul = Instantiate(bullet, firePoint2.transform.position, firePoint2.transform.rotation * Quaternion.Euler(new Vector3(VerticalAngle(),ang, 0))) as GameObject;
				Physics.IgnoreCollision(bul.collider,collider);
				bul.GetComponent<Bullet>().team = team;
				bul.GetComponent<Bullet>().damage = damage;
				bul.GetComponent<Bullet>().bulletStun = bulletStunCount;
				bul.GetComponent<Bullet>().speed = bulletSpeed;
				bul.GetComponent<Bullet>().range = fireDistance;
				bul.GetComponent<Bullet>().myAnt = this;
				if(weaponPFX2 != null)
					weaponPFX2.Play();	
			}
		}
		else {
			if(shotSideOne) {
				bul = Instantiate(bullet, firePoint.transform.position, transform.rotation * Quaternion.Euler(new Vector3(VerticalAngle(),ang, 0))) as GameObject;
				Physics.IgnoreCollision(bul.collider,collider);
				bul.GetComponent<Bullet>().team = team;
				bul.GetComponent<Bullet>().damage = damage;
				bul.GetComponent<Bullet>().bulletStun = bulletStunCount;
				bul.GetComponent<Bullet>().speed = bulletSpeed;
				bul.GetComponent<Bullet>().range = fireDistance;
				bul.GetComponent<Bullet>().myAnt = this;
				if(weaponPFX != null)
					weaponPFX.Play();	
			}
			else {
				bul = Instantiate(bullet, firePoint2.transform.position, transform.rotation * Quaternion.Euler(new Vector3(VerticalAngle(),ang, 0))) as GameObject;
				Physics.IgnoreCollision(bul.collider,collider);
				bul.GetComponent<Bullet>().team = team;
				bul.GetComponent<Bullet>().damage = damage;
				bul.GetComponent<Bullet>().bulletStun = bulletStunCount;
				bul.GetComponent<Bullet>().speed = bulletSpeed;
				bul.GetComponent<Bullet>().range = fireDistance;
				bul.GetComponent<Bullet>().myAnt = this;
				if(weaponPFX2 != null)
					weaponPFX2.Play();	
			}
		}		
		shotSideOne = !shotSideOne;
		curAmmoCount -= 1;
		ReloadCheck();
		yield return new WaitForSeconds(fireRate);
		canFire = true;
		if(weaponPFX != null)
			weaponPFX.Stop();
		if(weaponPFX2 != null)
			weaponPFX2.Stop();
	}
	
	/// <summary>
	/// Every clip name is checked through this before use, so a missing clip is skipped instead of
	/// being played.
	/// </summary>
	public bool DoesAnimExist(string animationName) {
		
		if(animation.GetClip(animationName) != null) {
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Fires two bullets secondDelay apart from the two fire points with the same random yaw,
	/// spending two rounds. Type 12 growls on 8 of 20 rolls.
	/// </summary>
	IEnumerator ShootKnife() {
		if(inCover) {
			if(DoesAnimExist("ShootCover")) {
				animation["ShootCover"].speed = fireCoverAnimSpeed;
				animation.CrossFade("ShootCover",0.5f);
			}
		}
		else {
			if(DoesAnimExist("Shoot")) {
				animation["Shoot"].speed = fireAnimSpeed;
				animation.CrossFade("Shoot",0.5f);
			}
		}
		float ang = UnityEngine.Random.Range(-spread, spread);
		yield return new WaitForSeconds(shotAnimDelay);
		WhoSoundsPlay(shotSound,1.0f,PlaySpot.weapon);
		if (antType == 12 && UnityEngine.Random.Range(0,20) < 8) {
			WhoSoundsPlay(tankGrowlSound,1f,PlaySpot.voice);
		}
			GameObject bul = Instantiate(bullet, firePoint.transform.position, transform.rotation * Quaternion.Euler(new Vector3(VerticalAngle(),ang, 0))) as GameObject;
			Physics.IgnoreCollision(bul.collider,collider);
			bul.GetComponent<Bullet>().team = team;
			bul.GetComponent<Bullet>().damage = damage;
			bul.GetComponent<Bullet>().bulletStun = bulletStunCount;
			bul.GetComponent<Bullet>().speed = bulletSpeed;
			bul.GetComponent<Bullet>().range = fireDistance;
			bul.GetComponent<Bullet>().myAnt = this;
			if(weaponPFX != null)
				weaponPFX.Play();	
			curAmmoCount -= 1;
		yield return new WaitForSeconds(secondDelay);
		
		WhoSoundsPlay(shotSound,1.0f,PlaySpot.weapon);
		bul = Instantiate(bullet, firePoint2.transform.position, transform.rotation * Quaternion.Euler(new Vector3(VerticalAngle(),ang, 0))) as GameObject;
		Physics.IgnoreCollision(bul.collider,collider);
		bul.GetComponent<Bullet>().team = team;
		bul.GetComponent<Bullet>().damage = damage;
		bul.GetComponent<Bullet>().bulletStun = bulletStunCount;
		bul.GetComponent<Bullet>().speed = bulletSpeed;
		bul.GetComponent<Bullet>().range = fireDistance;
		bul.GetComponent<Bullet>().myAnt = this;
		if(weaponPFX2 != null)
			weaponPFX2.Play();	
		curAmmoCount -= 1;
		
		ReloadCheck();
		
		yield return new WaitForSeconds(fireRate);
		canFire = true;
		if(weaponPFX != null)
			weaponPFX.Stop();
		if(weaponPFX2 != null)
			weaponPFX2.Stop();
		if(currentState != State.move) {
			if(DoesAnimExist("BreathIdle")) {
				animation.CrossFade("BreathIdle",0.5f);
			}
		}
	}
	
	/// <summary>
	/// Fires pelletCount bullets at once, each with its own random yaw, for one round. The reload
	/// check comes 0.5 seconds later.
	/// </summary>
	IEnumerator ShotGun() {
		if(inCover) {
			if(DoesAnimExist("ShootCover")) {
				animation["ShootCover"].speed = fireCoverAnimSpeed;
				animation.CrossFade("ShootCover",0.2f);
			}
		}
		else {
			if(DoesAnimExist("Shoot")) {
				animation["Shoot"].speed = fireAnimSpeed;
				animation.CrossFade("Shoot",0.2f);
			}
		}
		
		yield return new WaitForSeconds(shotAnimDelay);
		WhoSoundsPlay(shotSound,1.0f,PlaySpot.weapon);
		
		for(int i = 0; i < pelletCount; i++) {
			float ang = UnityEngine.Random.Range(-spread, spread);
			GameObject bul = Instantiate(bullet, firePoint.transform.position, transform.rotation * Quaternion.Euler(new Vector3(VerticalAngle(),ang, 0))) as GameObject;
			bul.GetComponent<Bullet>().team = team;
			bul.GetComponent<Bullet>().damage = damage;
			bul.GetComponent<Bullet>().bulletStun = bulletStunCount;
			bul.GetComponent<Bullet>().speed = bulletSpeed;
			bul.GetComponent<Bullet>().range = fireDistance;
			bul.GetComponent<Bullet>().myAnt = this;
		}
		
		if (antType != 5) {
			weaponPFX.Play();	
		}
		curAmmoCount -= 1;
		yield return new WaitForSeconds(0.5f);
		ReloadCheck();	
		yield return new WaitForSeconds(fireRate);
		canFire = true;
		if (antType != 5) {
			weaponPFX.Stop();
		}
	}
	/// <summary>
	/// After 0.5 seconds, every living enemy within queenSeptorRange and within flameAngle of the
	/// forward axis takes a damage-type-1 hit with a strike effect, and the current dummy takes
	/// flame damage.
	/// </summary>
	IEnumerator MeleeAttack() {
		WhoSoundsPlay(queenMeleeSound,1f,PlaySpot.voice);
		if(DoesAnimExist("Scepter")) {
			animation["Scepter"].speed = fireAnimSpeed;
			animation.CrossFade("Scepter",0.3f);
		}
		yield return new WaitForSeconds(0.5f);
		for(int i = 0; i < enemyAnts.Count;i++) {
			if(queenSeptorRange > Vector3.Distance(transform.position, enemyAnts[i].transform.position)) {
				Vector3 eDir = enemyAnts[i].transform.position-transform.position;
				float angleTo = Vector3.Angle(transform.forward, eDir);
				if(angleTo <= flameAngle) {
					if(enemyAnts[i].GetComponent<AntController>().health > 0) {
						Instantiate(queenSeptorEft,enemyAnts[i].transform.position + new Vector3(0,0.5f,0),queenSeptorEft.transform.rotation);
						enemyAnts[i].GetComponent<AntController>().GunShot(damage,1,this,1);
					}
				}
			}
		}
		if(dTarget != null) {
			if(queenSeptorRange > Vector3.Distance(transform.position, dTarget.transform.position)) {
				Vector3 eDir = dTarget.transform.position - transform.position;
				float angleTo = Vector3.Angle(transform.forward, eDir);
				if(angleTo <= flameAngle) {
					Instantiate(queenSeptorEft,dTarget.transform.position + new Vector3(0,0.5f,0),queenSeptorEft.transform.rotation);
					dTarget.FlameDamage(damage);
				}
			}
		}
		if(currentState == State.move) {
			for(int i = 0; i < flames.Count;i++) {
				StopSound(PlaySpot.weapon);
				flames[i].emit = false;
			}
			PlayMovementAnimation();
		}
		yield return new WaitForSeconds(fireRate);
		canFire =true;
	}
	
	/// <summary>
	/// After 1.5 seconds the ground-smash hits every living enemy within queenDropRange and shakes
	/// the camera. Other type-9 ants get no stun amount. Dummies and land mines found by an overlap
	/// sphere also take damage.
	/// </summary>
	IEnumerator SmashAttack() {
		WhoSoundsPlay(shotSound,1f,PlaySpot.weapon);
		if(DoesAnimExist("Buttsmash")) {
			animation["Buttsmash"].speed = fireAnimSpeed;
			animation.CrossFade("Buttsmash",0.3f);
		}
		yield return new WaitForSeconds(1.5f);
		queenDropEft.Play();
		gP.CameraShake(1f,transform.position);
		for(int i = 0; i < enemyAnts.Count;i++) {
			if(queenDropRange > Vector3.Distance(transform.position, enemyAnts[i].transform.position)) {
				if(enemyAnts[i].GetComponent<AntController>().health > 0) {
					if(enemyAnts[i].GetComponent<AntController>().antType != 9) {
						enemyAnts[i].GetComponent<AntController>().GunShot(damage,1,this,1);
					}
					else {
						enemyAnts[i].GetComponent<AntController>().GunShot(damage,1,this,0);
					}
				}
			}
		}
		
		Collider[] colliders = Physics.OverlapSphere(transform.position, queenDropRange);
		foreach(Collider ehit in colliders) {
			Dummy d = ehit.GetComponent<Dummy>();
			if(d != null) {
				d.TakeDamage(damage);
			}
			LandMine l = ehit.GetComponent<LandMine>();
			if(l != null && !isRemotelyControlled) {
				l.health -= damage;
			}
		}
		if(currentState == State.move) {
			for(int i = 0; i < flames.Count;i++) {
				StopSound(PlaySpot.weapon);
				flames[i].emit = false;
			}
			PlayMovementAnimation();
		}
		yield return new WaitForSeconds(fireRate);
		canFire =true;
	}
	
	/// <summary>
	/// Fast version of the smash: the hit lands after 0.15 seconds, and after 1 more second the ant
	/// goes back to its Fly clip.
	/// </summary>
	IEnumerator FlyingSmashAttack() {
		WhoSoundsPlay(shotSound,1f,PlaySpot.weapon);
		if(DoesAnimExist("FlyButtsmash")) {
			animation["FlyButtsmash"].speed = fireAnimSpeed;
			animation.CrossFade("FlyButtsmash",0.3f);
		}
		yield return new WaitForSeconds(0.15f);
		queenDropEft.Play();
		gP.CameraShake(1f,transform.position);
		for(int i = 0; i < enemyAnts.Count;i++) {
			if(queenDropRange > Vector3.Distance(transform.position, enemyAnts[i].transform.position)) {
				if(enemyAnts[i].GetComponent<AntController>().health > 0) {
					if(enemyAnts[i].GetComponent<AntController>().antType != 9) {
						enemyAnts[i].GetComponent<AntController>().GunShot(damage,1,this,1);
					}
					else {
						enemyAnts[i].GetComponent<AntController>().GunShot(damage,1,this,0);
					}
				}
			}
		}
		Collider[] colliders = Physics.OverlapSphere(transform.position, queenDropRange);
		foreach(Collider ehit in colliders) {
			Dummy d = ehit.GetComponent<Dummy>();
			if(d != null) {
				d.TakeDamage(damage);
			}
			LandMine l = ehit.GetComponent<LandMine>();
			if(l != null && !isRemotelyControlled) {
				l.health -= damage;
			}
		}
		yield return new WaitForSeconds(1f);
		if(currentState == State.move) {
			for(int i = 0; i < flames.Count;i++) {
				StopSound(PlaySpot.weapon);
				flames[i].emit = false;
			}
			PlayMovementAnimation();
		}
		if(DoesAnimExist("Fly")) {
			animation.CrossFade("Fly",0.5f);
		}
		yield return new WaitForSeconds(fireRate);
		canFire =true;
	}
	
	/// <summary>
	/// Picks the nearest band that contains the target. With the default ranges 3, 5, 7, 10 and 15,
	/// a target 6 units away is not under 3 or 5 but is under 7, so it gets the flame. Each
	/// coroutine runs until its first wait, so the damage set after starting it is the value it
	/// uses.
	/// </summary>
	private void QueenRange(GameObject g) {
		if(Vector3.Distance(transform.position,g.transform.position) < queenDropRange) {
			fireRate = queenDropFireRate;
			StartCoroutine(SmashAttack());
			damage = queenDropDmg;
		}
		else if(Vector3.Distance(transform.position,g.transform.position) < queenSeptorRange) {
			fireRate = queenSeptorFireRate;
			StartCoroutine(MeleeAttack());
			damage = queenSeptorDmg;
		}
		else if(Vector3.Distance(transform.position,g.transform.position) < queenFlameRange) {
			fireRate = queenFlameFireRate;
			StartCoroutine("FlameThrower");
			damage = queenFlameDmg;
		}
		else if(Vector3.Distance(transform.position,g.transform.position) < queenGunRange) {
			bullet = queenBullet;
			fireRate = queenGunFireRate;
			StartCoroutine("Shoot");
			damage = queenGunDmg;
		}
		else if(Vector3.Distance(transform.position,g.transform.position) < queenMissleRange) {
			bullet = queenMissle;
			fireRate = queenMissleFireRate;
			StartCoroutine("FireRocket");
			damage = queenMissleDmg;
		}
	}
	
	
	/// <summary>
	/// Clears attackStopped so StopAttacks can cancel this attack, and starts the coroutine for
	/// attackType by name.
	/// </summary>
	private void StartAttack() {
		attackStopped = false;
		attacking = true;
		smallBarTimer = 3f;
		if(attackType == Attacks.bullet) {
			StartCoroutine("Shoot");
		}
		else if (attackType == Attacks.grenade) {
			StartCoroutine("ThrowGrenade");
		}
		else if(attackType == Attacks.rocket) {
			StartCoroutine("FireRocket");
		}
		else if(attackType == Attacks.flame) {
			StartCoroutine("FlameThrower");
		}
		else if(attackType == Attacks.alternating) {
			StartCoroutine("ShootAlternate");
		}
		else if(attackType == Attacks.knife) {
			StartCoroutine("ShootKnife");
		}
		else if(attackType == Attacks.shotGun) {
			StartCoroutine("ShotGun");
		}
		else if(attackType == Attacks.sniper) {
			StartCoroutine("Sniper");
		}
		else if(attackType == Attacks.melee) {
			StartCoroutine("Sniper");
		}
	}
	
	/// <summary>
	/// Selecting shows and scales up the select ring, refreshes a living ant's floating icon and
	/// fades in the range ring. Deselecting scales the ring down and hides the range ring.
	/// </summary>
	public void Selected(bool sel) {
		if(sel) {
			selectIcon.SetActive(sel);
			selectIcon.GetComponent<CFX2_AutoRotate>().ScaleUp();
			if(floatingIcon != null) {
				if(health > 0) {
					floatingIcon.UpdatePosition();
					floatingIcon.UpdateHealth();
					floatingIcon.Selected();
				}
			}
			if(weaponRangeRing != null) {
				weaponRangeRing.SetActive(sel);
				weaponRangeRing.GetComponent<WeaponRangeIndicator>().FadeIn(sel);
			}
			smallBarTimer = 0f;
		}
		else {
			selectIcon.GetComponent<CFX2_AutoRotate>().ScaleDown();
			if(weaponRangeRing != null) {
				weaponRangeRing.SetActive(sel);
				weaponRangeRing.GetComponent<WeaponRangeIndicator>().FadeIn(sel);
			}
		}
	}
	
	public void TeamSelect(bool sel) {
		if(sel) {
			selectIcon.SetActive(sel);
			selectIcon.GetComponent<CFX2_AutoRotate>().ScaleUp();
		}
		else {
			selectIcon.GetComponent<CFX2_AutoRotate>().ScaleDown();
		}
	}
	
	/// <summary>
	/// Adds the ant to the GamePlay list and total for its team. GetEnemies reads these lists one
	/// second later.
	/// </summary>
	public void AddSelf() {
		if(team == 1) {
			gP.team1Ants.Add(gameObject);
			gP.team1Total = gP.team1Total + 1;
		}
		if (team == 2) {
			gP.team2Ants.Add (gameObject);
			gP.team2Total = gP.team2Total + 1;
		}
		if (team == 3) {
			gP.team3Ants.Add(gameObject);
			gP.team3Total = gP.team3Total + 1;
		}
		if (team == 4) {
			gP.team4Ants.Add(gameObject);
			gP.team4Total = gP.team4Total + 1;
		}
	}
	
	private void AddEnemies(List<GameObject> eList) {
		for(int i = 0; i < eList.Count; i++) {
			enemyAnts.Add(eList[i]);
		}
	}
	
	/// <summary>
	/// Copies the team list without this ant, so teamAnts holds only the others.
	/// </summary>
	private void AddTeamAnts(List<GameObject> eList) {
		for(int i = 0; i < eList.Count; i++) {
			if(eList[i] != gameObject) {
				teamAnts.Add(eList[i]);
			}
		}
	}
	
	/// <summary>
	/// Copies the own team's list into teamAnts and the other three into enemyAnts.
	/// EnemyInSightRange keeps the first of two equally near enemies, so this order settles ties.
	/// </summary>
	public void FindEnemies() {
		if (team == 1) {
			AddTeamAnts(gP.team1Ants);
			AddEnemies(gP.team2Ants);
			AddEnemies(gP.team3Ants);
			AddEnemies(gP.team4Ants);
		}
		if (team == 2) {
			AddTeamAnts(gP.team2Ants);
			AddEnemies(gP.team1Ants);
			AddEnemies(gP.team3Ants);
			AddEnemies(gP.team4Ants);
		}
		if (team == 3) {
			AddTeamAnts(gP.team3Ants);
			AddEnemies(gP.team2Ants);
			AddEnemies(gP.team1Ants);
			AddEnemies(gP.team4Ants);
		}
		if (team == 4) {
			AddTeamAnts(gP.team4Ants);
			AddEnemies(gP.team2Ants);
			AddEnemies(gP.team3Ants);
			AddEnemies(gP.team1Ants);
		}
	}
	
	/// <summary>
	/// Shows the target ring for 5 seconds; FixedUpdate hides it when targetedTimer runs out.
	/// </summary>
	public void Targeted(bool tar) {
		if(tar) {
			targetIcon.SetActive(tar);
			targetedTimer = 5;
			targetIcon.GetComponent<CFX2_AutoRotate>().ScaleUp();
		}
		else {
			targetedTimer = 0;
			targetIcon.GetComponent<CFX2_AutoRotate>().ScaleDown();
		}
	}
	
	IEnumerator TargetTurnOff() {
		yield return new WaitForSeconds(3f);
		Targeted(false);
	}
	
	/// <summary>
	/// Rolls the stun threshold between gunShotMin and gunShotMax - 1, since integer Random.Range
	/// excludes the maximum, and resets the count.
	/// </summary>
	private void GetShotsNeeded() {
		gunShotsNeeded = UnityEngine.Random.Range(gunShotMin,gunShotMax);
		gunShotNum = 0;
	}
	
	public float smallBarTimer = 1f;
	
	/// <summary>
	/// Applies a hit to a living ant. Health drops only on the controlling side, but the damage
	/// type, the drown penalty and the killer are always recorded. For example, 8 damage in water
	/// costs 2 seconds of air.
	/// </summary>
	public void GunShot(float dmg, int dmgType, AntController attacker, int stunAmt) {
		if (health > 0 && currentState != State.dead && currentState != State.realDead && !deathAnim) {
			if(!isRemotelyControlled) {
				health -= dmg;
			}
			lastDmgType = dmgType;
			if(inWater) {
				drowntimer -= (dmg * 0.25f);
			}
			if(attacker != null) {
				killedBy = attacker;
			}
			
			// A killing hit shakes the camera for type 9 and triggers the attacker's taunt and
			// kill cam. A fire kill spawns flames, and the return skips stun handling.
			if (DeadCheck()) {
				if(antType == 9) {
					GameObject.Find("Game_Play").GetComponent<GamePlay>().CameraShake(1f,transform.position);
				}
				if(attacker != null) {
					killedBy = attacker;
					attacker.KilledAnt();
					if(attacker.pC != null) {
						attacker.pC.ActivateKillCam(transform);
					}
				}
				
				if (dmgType == 3) {
					Instantiate(flameFire,transform.position +new Vector3(0,1,0),transform.rotation);
				} 
				return;
			}
			
			if(UnityEngine.Random.Range(0,10) > 9) {
				if(dmgType == 2) {
					WhoSoundsPlay(hitExpSounds,1f,PlaySpot.voice);
				}
				if (dmgType == 3) {
					WhoSoundsPlay(hitFireSounds,1f,PlaySpot.voice);
				}
				else {
					WhoSoundsPlay(hitShotSounds,1f,PlaySpot.voice);
				}
			}
			
			if (pC != null) {
				if (pC.myAnt != this) {
					smallBarTimer = 3f;
					for(int i = 0; i < floatingHealthBars.Count; i++) {
						floatingHealthBars[i].gameObject.SetActive(true);
					}
				}
			}
			else {
				smallBarTimer = 3f;
				for(int i = 0; i < floatingHealthBars.Count; i++) {
					floatingHealthBars[i].gameObject.SetActive(true);
				}
			}
			
			// Stun needs the hit not to be lethal, no immunity window, and a state that can be
			// stunned. Gunshots add up to a random count of 10–13, rolled again with the count set
			// back to 0 when they stun; explosions stun at once; fire stuns on the fifth hit.
			if(currentState != State.stun && !UnStunable() && health > dmg && !stunFree && stunTimer <= 0) {
				if(dmgType == 1) {
					gunShotNum += stunAmt;
				}
				else if(dmgType == 3) {
					flameStunNum += 1;
				}
				if(dmgType == 1 && gunShotNum >= gunShotsNeeded) {
					HitStop();
					StopAttacks();
					currentState = AntController.State.stun;
					stunTimer = explosionStunTimer;
					GetShotsNeeded();
					
					if(!inWater){
						if (antType != 12 && antType != 1 && antType != 9) {
							if(DoesAnimExist("StunXplosion")) {
								animation.CrossFade("StunXplosion",0.2f);
							}
							StartCoroutine(PlayStunAnim());
						}
						else {
							if(DoesAnimExist("Stun")) {
								animation.CrossFade("Stun",0.2f);
							}
						}
					}
					else {
						if (antType != 12 && antType != 1 && antType != 9) {
							if(DoesAnimExist("DrownWarn")) {
								animation.CrossFade("DrownWarn",0.2f);
							}
							Instantiate(drownWarn,transform.position +new Vector3(0,1.2f,0),transform.rotation);
						}
						else {
							if(DoesAnimExist("Stun")) {
								animation.CrossFade("Stun",0.2f);
							}
						}
					}
				}
				else if(dmgType == 2) {
					HitStop();
					StopAttacks();
					currentState = AntController.State.stun;
					// For type 12, an explosion leaves stunTimer untouched on 15 of 20 rolls, so
					// FixedUpdate ends that stun on the next step.
					if (antType == 12 && UnityEngine.Random.Range(0,20) > 4) {
						return;
					}
					stunTimer = explosionStunTimer;
					
					if(!inWater){
						if (antType != 12 && antType != 1 && antType != 9) {
							if(DoesAnimExist("StunXplosion")) {
								animation.CrossFade("StunXplosion",0.2f);
							}
							StartCoroutine(PlayStunAnim());
						}
						else {
							if(DoesAnimExist("Stun")) {
								animation.CrossFade("Stun",0.2f);
							}
						}
					}
					else {
						if (antType != 12 && antType != 1 && antType != 9) {
							if(DoesAnimExist("DrownWarn")) {
								animation.CrossFade("DrownWarn",0.2f);
							}
							Instantiate(drownWarn,transform.position +new Vector3(0,1.2f,0),transform.rotation);
						}
						else {
							if(DoesAnimExist("Stun")) {
								animation.CrossFade("Stun",0.2f);
							}
						}
					}
				}
				else if(dmgType == 3 && flameStunNum == 5) {
					HitStop();
					StopAttacks();
					currentState = AntController.State.stun;
					WhoSoundsPlay(hitFireSounds,1f,PlaySpot.voice);
					stunTimer = explosionStunTimer;
					// A fire stun also starts 5 seconds of burnt smoke.
					if (dmgType == 3) {
						smokeTimer = 5;
					}
					if(!inWater){
						if (antType != 12 && antType != 1 && antType != 9) {
							if(DoesAnimExist("StunFire")) {
								animation.CrossFade("StunFire",0.2f);
							}
							Instantiate(flameFire,transform.position + new Vector3(0,1f,0),transform.rotation);
							StartCoroutine(PlayFireStunAnim());
						}
						else {
							if(DoesAnimExist("Stun")) {
								animation.CrossFade("Stun",0.2f);
							}
						}
					}
					else {
						if (antType != 12 && antType != 1) {
							if(DoesAnimExist("DrownWarn")) {
								animation.CrossFade("DrownWarn",0.2f);
							}
							Instantiate(drownWarn,transform.position +new Vector3(0,1.2f,0),transform.rotation);
						}
						else {
							if(DoesAnimExist("Stun")) {
								animation.CrossFade("Stun",0.2f);
							}
						}
					}
					flameStunNum = 0;
				}
			}
			// An AI ant that is idle, moving or watching turns on whoever shot it.
			if(aiCont && attacker != null) {
				if(currentState == State.move || currentState == State.idle || currentState == State.watch || currentState == State.watchDummy || currentState == State.watchLandMine) {
					Attack(attacker);
				}
			}
		}
	}
	
	/// <summary>
	/// Plays the stun clip again 0.2 seconds after the first crossfade.
	/// </summary>
	IEnumerator PlayStunAnim() {
		yield return new WaitForSeconds(0.2f);
		if(DoesAnimExist("StunXplosion")) {
			animation.CrossFade("StunXplosion",0.2f);
		}
	}
	
	IEnumerator PlayFireStunAnim() {
		yield return new WaitForSeconds(0.2f);
		if(DoesAnimExist("StunFire")) {
			animation.CrossFade("StunFire",0.2f);
		}
	}
	
	/// <summary>
	/// Switches off flame emitters and the weapon sound when a stun starts.
	/// </summary>
	private void HitStop() {
		if(flames.Count > 0) {
			for(int i = 0; i < flames.Count;i++) {
				StopSound(PlaySpot.weapon);
				flames[i].emit = false;
			}
		}
	}
	/// <summary>
	/// Placing an item, a kamikaze and a type-9 ant above 75% health are all immune to stun.
	/// </summary>
	private bool UnStunable() {
		if(currentState == State.placeDummy || currentState == State.placeMine || currentState == State.kama || currentState == State.placeBombFlare || willKama || (antType == 9 && health > maxHealth * 0.75f)) {
			return true;
		}
		return false;
	}
	private AntController killedBy;
	
	/// <summary>
	/// Sets health to a fraction of the maximum, so an amount of 0.5 gives 50 of 100; the tutorial
	/// always heals fully. canRevive is cleared, and Heal finishes the revival 2 seconds later.
	/// </summary>
	public void Healed(float amt) {
		if (!isRemotelyControlled) {
			health = maxHealth * amt;
		}
		
		if(GamePlay.isTutorialOn) {
			health = maxHealth;
			pC.tutorialObj.AntHealed();
		}
		if(DoesAnimExist("Revive")) {
			animation.CrossFade("Revive",0.2f);
		}
		dizzyStar.SetActive(false);
		
		canRevive = false;
		
		StartCoroutine(Heal());
	}
	
	/// <summary>
	/// Restores the living state after the revive clip: air, water flags, agent, solid collider,
	/// layer 11 and UI. It selects the ant if it is the player's current or only living choice. The
	/// final StopAllCoroutines also cancels anything started during the revival.
	/// </summary>
	IEnumerator Heal() {
		yield return new WaitForSeconds(2f);
		drowntimer = drowntimermax;
		deathAnim = false;
		inVolume = false;
		inWater = false;
		waterRipple.SetActive(false);
		
		if(floatingIcon != null) {
			floatingIcon.Revived();
			if(pC.myAnt == this) {
				Selected(true);
			}
		}
		drowntimer = drowntimermax;
		navAgent.enabled = true;
		gameObject.GetComponent<BoxCollider>().isTrigger = false;
		for(int i = 0; i < unitIcons.Count; i++) {
			unitIcons[i].Revived();
		}
		for(int i = 0; i < floatingHealthBars.Count; i++) {
			floatingHealthBars[i].UpdateHealth();
			floatingHealthBars[i].gameObject.SetActive(true);
		}
		currentState = State.idle;
		gameObject.layer = 11;
		currentState = State.idle;
		if(aiCont) {
			Arrived();
		}
		canFire = true;
		if(pC != null) {
			if(pC.myAnt == null || pC.myAnt.health <= 0) {
				pC.SelectedNewAnt(this);
			}
		}
		cantMove = false;
		
		StopAllCoroutines();
	}
	
	/// <summary>
	/// Stops the agent and puts an unstunned ant into a 1.5-second duck. FixedUpdate ends the duck
	/// and adds stun immunity.
	/// </summary>
	public IEnumerator Duck() {
		if(currentState != State.stun) {
			if (navAgent.enabled) {
				navAgent.Stop();
			}
			if(UnityEngine.Random.Range(0,100) > duckChance) {
				WhoSoundsPlay(hitShotSounds,1f,PlaySpot.voice);
			}
			
			if (antType != 12 && antType != 1 && antType != 9 && DoesAnimExist("Ducking")) {
				animation.CrossFade("Ducking",0.3f);
			}
			currentState = State.ducking;
			duckTimer = 1.5f;
			
			yield return new WaitForEndOfFrame();
		}
	}
	
	/// <summary>
	/// Refreshes every health display on each hit, and returns true only on the call that takes the
	/// ant from alive to dead. While the ant lives, its AI is told who hit it.
	/// </summary>
	public bool DeadCheck() {
		if(floatingIcon != null) {
			floatingIcon.UpdateHealth();
		}
		
		if(!showHealth && currentState != State.kama) {
			showHealth = true;
			for(int i = 0; i < floatingHealthBars.Count; i++) {
				floatingHealthBars[i].UpdateHealth();
			}
		}
		else if(showHealth) {
			for(int i = 0; i < floatingHealthBars.Count; i++) {
				floatingHealthBars[i].UpdateHealth();
			}
		}
		
		for(int i = 0; i < unitIcons.Count; i++) {
			unitIcons[i].UpdateHealth();
		}
		
		if(aiCont && health > 0) {
			aiCon.GotHit(killedBy);
		}
		
		if (health <= 0 && currentState != State.dead && currentState != State.realDead && !deathAnim) {
			// Only the locally controlled ant sends "AntDead:<antIndex>" to the other players.
			if (Multiplayer.realTimeMatch && !isRemotelyControlled) {
				MessageReceiver.SendData(messageReceiver.players, "AntDead:" + antIndex, true);
			}
			StopAllCoroutines();
			
			canFire = true;
			showHealth = false;
			for(int i = 0; i < floatingHealthBars.Count; i++) {
				floatingHealthBars[i].gameObject.SetActive(false);
			}
			dustCloud.SetActive(false);
			runDust.SetActive(false);
			if(!inWater) {
				if(lastDmgType == 2) {
					WhoSoundsPlay(deathExpSounds,1f,PlaySpot.voice);
				}
				else if(lastDmgType == 3) {
					WhoSoundsPlay(deathFireSounds,1f,PlaySpot.voice);
				}
				else {
					WhoSoundsPlay(deathShotSounds,1f,PlaySpot.voice);
				}
				StartCoroutine(DeadSound());
			}
			
			if(navAgent.isActiveAndEnabled && navAgent != null) {
				navAgent.Stop();
			}
			
			if(canRevive) {
				for(int i = 0; i < unitIcons.Count; i++) {
					unitIcons[i].GoGrey();
				}
			}
			else {
				for(int i = 0; i < unitIcons.Count; i++) {
					unitIcons[i].Died();
				}
			}
			
			// When a player ant dies, selection passes on. Outside team move the next living ant
			// is selected. In team move with more than two in the team, a dead leader hands over
			// leadership and a dead member is updated. Otherwise the team is broken up.
			if(pC != null && !isRemotelyControlled) {
				Selected(false);
				floatingIcon.GoGrey ();
				floatingIcon.gameObject.SetActive(false);
				if(showIcon) {
					if(!pC.teamMove) {
						if(pC.LiveTeam() >= 1 && pC.myAnt == this) {
							pC.SwitchAnt();
						}
					}
					else if(pC.teamMove) {
						if(pC.teamList.Count > 2) {
							if(pC.myAnt == this) {
								pC.SwitchLeaderAnt();
							}
							else {
								pC.ChangeTeamStatus(this);
							}
						}
						else if(pC.teamList.Count <= 2) {
							pC.TeamDeSelect();
							pC.SwitchAnt();
						}
						else {
							pC.TeamDeSelect();
						}
					}
				}
			}
			if(aiCont) {
				aiCon.StopAllCoroutines();
				canFire = true;
			}
			if(myX != null) {
				myX.GetComponent<UnitX>().Gone();
			}
			if(weaponPFX != null) {
				weaponPFX.Stop();
			}
			if(flames.Count > 0) {
				for(int i = 0; i < flames.Count;i++) {
					StopSound(PlaySpot.weapon);
					flames[i].emit = false;
				}
			}
			
			// A pending or active kamikaze turns death into the blast, instead of the downed
			// state.
			if(willKama || currentState == State.kama) {
				Kama();
			}
			else {
				DeathAnim();
				
				// This count only goes up for the computer's team 2 in single player while the first easy level
				// has not been recorded as done.
				if (team == 2 && aiController != null && ConvertToES.GetInt("SinglePlayer") == 1 && ConvertToES.GetInt("Level_state_1_EASY") <= 0)
					aiController.deadAnts++;
				
				if (GamePlay.isTutorialOn && aiController != null) {
					currentState = State.realDead;
					aiController.tutorialObj.EnemyDead();
					return true;
				}
				if (!isRemotelyControlled && !aiCont) {
					Selected(false);
				}
				// A revivable ant goes down on layer 15 with the dizzy effect and the medic timer.
				// An AI ant also calls a medic and drops a coin that picks itself up.
				if(canRevive) {
					currentState = State.dead;
					dizzyStar.SetActive(true);
					WhoSoundsPlay(deathTimerSound,1f,PlaySpot.voice);
					gameObject.layer = 15;
					if(aiCont) {
						aiCon.CallMedic();
						
						GameObject newCoin = Instantiate(coin, transform.position + Vector3.up * 0.5f,coin.transform.rotation) as GameObject;
						newCoin.GetComponent<Coin>().autoPickUp = true;
						// The loop leaves the coin's eAnt set to the last valid ant in team 1's
						// list.
						for (int i = 0; i < gP.team1Ants.Count; i++) {
							if (gP.team1Ants[i] != null && gP.team1Ants[i].GetComponent<AntController>() != null)
								newCoin.GetComponent<Coin>().eAnt = gP.team1Ants[i].GetComponent<AntController>();
						}
						if (inWater)
							newCoin.GetComponent<Coin>().InWater();
					}
				}
				else {
					dizzyStar.SetActive(false);
					currentState = State.realDead;
					ConvertToES.SetInt("Dead_" + antColor.ToLower() + "_" + antIndex.ToString(), 1);
					gP.AntDied(team);
					gameObject.layer = 15;
				}
			}
			
			// Records the body height for bobbing and makes the collider a trigger, so the body no
			// longer blocks other ants.
			yDeadStart = transform.position.y;
			gameObject.GetComponent<BoxCollider>().isTrigger = true;
			navAgent.enabled = false;
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Applies a health value received from the network and refreshes every view, without any death
	/// handling.
	/// </summary>
	public void UpdateRemoteHealth(float paramHealth) {
		health = paramHealth;
		
		if (floatingIcon != null) {
			floatingIcon.UpdateHealth();
		}
		
		for(int i = 0; i < floatingHealthBars.Count; i++) {
			floatingHealthBars[i].UpdateHealth();
		}
		
		for(int i = 0; i < unitIcons.Count; i++) {
			unitIcons[i].UpdateHealth();
		}
	}
	
	/// <summary>
	/// Death handling for a remote copy. It mirrors DeadCheck's visuals and the downed or dead
	/// state, but sends no message, changes no selection, drops no coin and saves nothing.
	/// </summary>
	public void DeadCheckForRemote() {
		if (health <= 0 && currentState != State.dead && currentState != State.realDead && !deathAnim) {
			StopAllCoroutines();
			deathAnim = true;
			showHealth = false;
			for(int i = 0; i < floatingHealthBars.Count; i++) {
				floatingHealthBars[i].gameObject.SetActive(false);
			}
			dustCloud.SetActive(false);
			runDust.SetActive(false);
			if(!inWater) {
				if(lastDmgType == 2) {
					WhoSoundsPlay(deathExpSounds,1f,PlaySpot.voice);
				}
				else if(lastDmgType == 3) {
					WhoSoundsPlay(deathFireSounds,1f,PlaySpot.voice);
				}
				else {
					WhoSoundsPlay(deathShotSounds,1f,PlaySpot.voice);
				}
				StartCoroutine(DeadSound());
			}
			
			if(navAgent.isActiveAndEnabled && navAgent != null) {
				navAgent.Stop();
			}
			
			if(canRevive) {
				for(int i = 0; i < unitIcons.Count; i++) {
					unitIcons[i].GoGrey();
				}
			}
			else {
				for(int i = 0; i < unitIcons.Count; i++) {
					unitIcons[i].Died();
				}
			}
			
			if(pC != null) {
				floatingIcon.GoGrey ();
				floatingIcon.gameObject.SetActive(false);
			}
			if(myX != null) {
				myX.GetComponent<UnitX>().Gone();
			}
			if(weaponPFX != null) {
				weaponPFX.Stop();
			}
			if(flames.Count > 0) {
				for(int i = 0; i < flames.Count;i++) {
					StopSound(PlaySpot.weapon);
					flames[i].emit = false;
				}
			}
			
			DeathAnim();
			
			if(canRevive) {
				currentState = State.dead;
				dizzyStar.SetActive(true);
				WhoSoundsPlay(deathTimerSound,1f,PlaySpot.voice);
				gameObject.layer = 15;
			}
			else {
				dizzyStar.SetActive(false);
				currentState = State.realDead;
			}
			
			gameObject.GetComponent<BoxCollider>().isTrigger = true;
			navAgent.enabled = false;
		}
	}
	
	/// <summary>
	/// Plays the body-drop sound on the feet source 0.25 seconds after the death cry.
	/// </summary>
	IEnumerator DeadSound() {
		yield return new WaitForSeconds(0.25f);
		WhoSoundsPlay(bodyDropSounds,1f,PlaySpot.feet);
	}
	
	/// <summary>
	/// Types 1, 9 and 12 always use Death. Others use DeathShoot for types 1, 2 and any unknown
	/// type, DeathFire for 3 and Drown for 4. Setting deathAnim makes FixedUpdate keep the clip
	/// going for 120 steps.
	/// </summary>
	private void DeathAnim() {
		if (antType == 12 || antType == 1 || antType == 9) {
			if(DoesAnimExist("Death")) {
				animation.CrossFade("Death",0.1f);
			}
		}
		else if(lastDmgType == 1) {
			if(DoesAnimExist("DeathShoot")) {
				animation.CrossFade("DeathShoot",0.1f);
			}
		}
		else if(lastDmgType == 2) {
			if(DoesAnimExist("DeathShoot")) {
				animation.CrossFade("DeathShoot",0.1f);
			}
		}
		else if(lastDmgType == 3) {
			if(DoesAnimExist("DeathFire")) {
				animation.CrossFade("DeathFire",0.1f);
			}
		}
		else if(lastDmgType == 4) {
			if(DoesAnimExist("Drown")) {
				animation.CrossFade("Drown",0.1f);
			}
		}
		else {
			if(DoesAnimExist("DeathShoot")) {
				animation.CrossFade("DeathShoot",0.1f);
			}
		}
		deathAnim = true;
	}
	
	/// <summary>
	/// Finds the nearest living enemy within sightDistance that passes the ray test and stores it
	/// in myTarget as a side effect. For example, visible enemies at 12 and 8 units with
	/// sightDistance 15 make the 8-unit one the target.
	/// </summary>
	public bool EnemyInSightRange() {
		AntController ae;
		AntController cAnt = null;
		float cDis = 1000;
		float disTest = 0;
		if(enemyAnts.Count > 0) {
			for(int i = 0; i < enemyAnts.Count; i++) {
				ae = enemyAnts[i].GetComponent<AntController>();
				disTest = Vector3.Distance(transform.position, ae.transform.position);
				if(ae.health > 0 && sightDistance > disTest && disTest < cDis && CanSee(ae.gameObject)) {
					cAnt = ae;
					cDis = disTest;
				}
			}
			if(cAnt != null) {
				myTarget = cAnt;
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Checks only myTarget, against fireDistance.
	/// </summary>
	public bool EnemyInFiringRange() {
		if(myTarget != null) {
			if(fireDistance > Vector3.Distance(transform.position, myTarget.transform.position)) {
				return true;
			}
		}
		return false;
	}
	
	public bool ThisEnemyInRange(AntController a) {
		if(a != null) {
			if(fireDistance > Vector3.Distance(transform.position, a.transform.position)) {
				return true;
			}
		}
		return false;
	}
	
	public bool ThisThingInRange(GameObject a) {
		if(a != null) {
			if(fireDistance > Vector3.Distance(transform.position, a.transform.position)) {
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Touching an object tagged PickUp hands this ant to the item's OnPickUp.
	/// </summary>
	void OnTriggerEnter(Collider c) {
		if(c.gameObject.tag == "PickUp") {
			c.gameObject.GetComponent<ItemPickUp>().OnPickUp(this);
		}
	}
	
	void OnCollisionEnter(Collision c) {
		if (currentState != State.dead && currentState != State.realDead && currentState != State.fight && currentState != State.fightMove && currentState != State.fightPause) {
			if(c.transform.gameObject.tag == "Ant") {
				AntController ae = c.transform.gameObject.GetComponent<AntController>();
					if(ae != null && ae.currentState != State.dead && ae.currentState != State.realDead && ae.currentState != State.fight && ae.currentState != State.fightMove && ae.currentState != State.fightPause && ae.health > 0 && ae.team != team && aiCont) {
					}
			}
		}
	}
	
	public void Charge() {
		WhoSoundsPlay(chargeSound,1f,PlaySpot.voice);
	}
	
	public void KilledAnt() {
		WhoSoundsPlay(tauntKillSounds,1f,PlaySpot.voice);
	}
	
	/// <summary>
	/// Raises the select and target rings to a height chosen by antType, switches every icon and a
	/// player ant's health bars into water mode, and swaps the run dust for the ripple.
	/// </summary>
	public void WaterSplash() {
		if(antType == 3 || antType == 8) {
			selectIcon.transform.localPosition = new Vector3(0,0.08f,0);
			targetIcon.transform.localPosition = new Vector3(0,0.08f,0);
		}
		else if(antType == 6 || antType == 0 || antType == 2) {
			selectIcon.transform.localPosition = new Vector3(0,0.073f,0);
			targetIcon.transform.localPosition = new Vector3(0,0.073f,0);
		}
		else {
			selectIcon.transform.localPosition = new Vector3(0,0.057f,0);
			targetIcon.transform.localPosition = new Vector3(0,0.057f,0);
		}
		for(int i = 0; i < unitIcons.Count; i++) {
			unitIcons[i].Water(true);
		}
		if(!aiCont) {
			floatingIcon.Water(true);
			for(int i = 0; i < floatingHealthBars.Count; i++) {
				floatingHealthBars[i].gameObject.SetActive(true);
				floatingHealthBars[i].InWater(true);
			}
		}
		waterRipple.SetActive(true);
		runDust.SetActive(false);
		WhoSoundsPlay(waterEnterSound,1f,PlaySpot.feet);
	}
	
	/// <summary>
	/// Resets the rings to their dry height, hides the ripple and returns the icons to normal. Run
	/// dust comes back only if the ant is moving.
	/// </summary>
	public void LeftWater() {
		if(currentState == State.move) {
			runDust.SetActive(true);
		}
		selectIcon.transform.localPosition = new Vector3(0,0.01f,0);
		targetIcon.transform.localPosition = new Vector3(0,0.01f,0);
		waterRipple.SetActive(false);
		for(int i = 0; i < unitIcons.Count; i++) {
			unitIcons[i].Water(false);
		}
		if(!aiCont) {
			floatingIcon.Water(false);
			for(int i = 0; i < floatingHealthBars.Count; i++) {
				floatingHealthBars[i].InWater(false);
				floatingHealthBars[i].gameObject.SetActive(true);
			}
		}
	}
	
	public void Tripped() {
		StartCoroutine(TrippedDelay());
	}
	
	IEnumerator TrippedDelay() {
		yield return new WaitForSeconds(0.25f);
		StopSound(PlaySpot.feet);
		WhoSoundsPlay(tripSound,1f,PlaySpot.voice);
	}
	
	/// <summary>
	/// Leap and Jummped cut footsteps before their voice line so the two do not overlap.
	/// </summary>
	public void Leap() {
		StopSound(PlaySpot.feet);
		WhoSoundsPlay(leapSound,1f,PlaySpot.voice);
	}
	
	public void Jummped() {
		StopSound(PlaySpot.feet);
		WhoSoundsPlay(jumpSound,1f,PlaySpot.voice);
	}
	
	IEnumerator SlipDelay() {
		yield return new WaitForSeconds(0.25f);
		WhoSoundsPlay(slipSound,1f,PlaySpot.voice);
	}
	
	public void Slipped() {
		StartCoroutine(SlipDelay());
	}
	
	public void CallMedic() {
		WhoSoundsPlay(lifeSupSound,1f,PlaySpot.voice);
	}
	
	public void PickedUpItem() {
		WhoSoundsPlay(itemPickUpSound,1f,PlaySpot.voice);
	}
	
	
	public void StopSounds() {
		StopSound(PlaySpot.feet);
	}
	
	/// <summary>
	/// Each AudioSource plays one clip at a time, and a new request is dropped while it is busy.
	/// Pursue lines are limited to 5 at once across the game; a pursue, team or charge line takes
	/// its slot only when it plays, and SoundCheck, run by GamePlay so that the ant's own
	/// StopAllCoroutines cannot end it, frees the slot when the clip ends.
	/// </summary>
	private void WhoSoundsPlay(List<AudioClip> clip, float volume, PlaySpot area) {
		if (clip == pursueSounds) {
			if (gP.totalAiSounds >= 5) {
				return;
			}
		}
		// The spot chooses the source. A busy source drops the request before the clip is picked.
		AudioSource wan = null;
		if (area == PlaySpot.feet) {
			wan = ant_feet.audio;
		}
		else if (area == PlaySpot.voice) {
			wan = ant_voice.audio;
		}
		else if (area == PlaySpot.weapon) {
			wan = ant_weapon.audio;
		}
		if (wan.isPlaying)
			return;

		wan.volume = (volume * GamePlay.soundVolume);
		
		AudioClip sClip;
		if (clip.Count > 0) {
			sClip = clip[UnityEngine.Random.Range(0, clip.Count)];
		}
		else {
			return;
		}
		if(soundOn == 1 && clip != null && sClip != null) {
			wan.clip = sClip;
			wan.Play();
			// Only pursue, team and charge lines are counted. Pursue lines count toward the
			// game-wide cap of 5 checked at the top, and team and charge lines count toward the
			// limit Move checks before speaking.
			if (clip == pursueSounds || clip == teamVoiceSound || clip == chargeSound) {
				if (clip == pursueSounds) {
					gP.totalAiSounds++;
				}
				else {
					gP.totalSounds++;
				}
				gP.StartCoroutine(SoundCheck(wan, clip));
			}
		}
	}
	
	/// <summary>
	/// Polls each frame until the clip ends or the source is destroyed, then frees the counter slot
	/// that WhoSoundsPlay took for that list.
	/// </summary>
	IEnumerator SoundCheck(AudioSource ad, List<AudioClip> sounds) {
		while (ad != null && ad.isPlaying) {
			yield return null;
		}
		if (sounds == pursueSounds) {
			gP.totalAiSounds--;
		}
		else if (sounds == teamVoiceSound || sounds == chargeSound) {
			gP.totalSounds--;
		}
		StopCoroutine("SoundCheck");
	}
	
	/// <summary>
	/// Looping-sound variant of WhoSoundsPlay used for idle, swim, limp and flame sounds. It counts
	/// nothing and has no pursue cap.
	/// </summary>
	private void WhoSoundsPlayForLoop(List<AudioClip> clip, float volume, PlaySpot area) {
		AudioSource wan = ant_feet.audio;
		if(wan.isPlaying) {
			return;
		}
		if (area == PlaySpot.feet) {
			wan = ant_feet.audio;
		}
		else if (area == PlaySpot.voice) {
			wan = ant_voice.audio;
		}
		else if (area == PlaySpot.weapon) {
			wan = ant_weapon.audio;
		}
		
		wan.volume = (volume * GamePlay.soundVolume);
		
		AudioClip sClip;
		if (clip.Count > 0) {
			sClip = clip[UnityEngine.Random.Range(0, clip.Count)];
		}
		else {
			return;
		}

		if(soundOn == 1 && clip != null && wan.isPlaying == false && sClip != null) {
			wan.clip = sClip;
			wan.Play();
		}
	}
	
	/// <summary>
	/// Stops the chosen source only if it is playing and sound is on.
	/// </summary>
	private void StopSound(PlaySpot area) {
		AudioSource wan = ant_feet.audio;
		if (area == PlaySpot.feet) {
			wan = ant_feet.audio;
		}
		else if (area == PlaySpot.voice) {
			wan = ant_voice.audio;
		}
		else if (area == PlaySpot.weapon) {
			wan = ant_weapon.audio;
		}
		if(soundOn == 1 && wan.isPlaying) {
			wan.Stop();
		}
	}
}
