/*
 * Builds a battle scene in code: Level lays out the ground, waypoints and mine and defence points,
 * then two camps, their flags, the player's camera rig with its HUD, the second rig, the
 * AIController, the end camera and the tutorial guide. A single BattlePrefabs, made once per Level
 * call, creates every prefab and hands them on: the player rig and the AI get the ant, medic and
 * mechanic arrays as fresh lists. The order of calls matters. Camps come before flags and rigs,
 * because both take the camp. The prefabs come before the rigs and the AI. PlayerRig comes before
 * EndCamera, which reads the rig's GUI camera. The "Player_Team" preference sets the army colours
 * and, outside the tutorial, which side team 1 camps on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The battle scenes: the 19 levels and the tutorial share one list. A battlefield of plain ground
/// between two camps, the player's camera rig and HUD on team 1, the computer's army on team 2, and
/// the prefabs the scripts instantiate.
/// </summary>
public static partial class SceneList
{
	/// <summary>
	/// Layer numbers given to colliders: GroundLayer for the ground box, AntLayer for ants and the
	/// dummy, UILayer for the GUI camera and every HUD or unit button.
	/// </summary>
	const int GroundLayer = 13, AntLayer = 11, UILayer = 5;

	// Per class (the "Ant_" key order): the ant type its icons and animations go by, and its attack.
	static readonly int[] antTypes = { 6, 7, 2, 3, 4, 5, 0, 1, 8, 11, 10, 12, 9 };
	/// <summary>
	/// Thirteen attacks in the same class order as antTypes; Ant reads entry c for the class it
	/// builds, so class 2 gets grenade.
	/// </summary>
	static readonly AntController.Attacks[] antAttacks = {
		AntController.Attacks.bullet, AntController.Attacks.shotGun, AntController.Attacks.grenade, AntController.Attacks.alternating,
		AntController.Attacks.sniper, AntController.Attacks.rocket, AntController.Attacks.flame, AntController.Attacks.bullet,
		AntController.Attacks.shotGun, AntController.Attacks.grenade, AntController.Attacks.rocket, AntController.Attacks.rocket,
		AntController.Attacks.bullet };

	/// <summary>The clips the battle scripts play on an ant by name.</summary>
	static readonly string[] antClips = { "BHigh", "BLow", "BreathIdle", "Buttsmash", "Death", "DeathFire", "DeathShoot", "Drown",
		"DrownWarn", "Ducking", "FightIdle", "Flame", "HHigh", "HLow", "Jump", "KHigh", "KLow", "KO", "Leap", "Limping", "Missile",
		"PHigh", "PKHigh", "PLow", "PPHigh", "PlaceMine", "PutGunAway", "RandomIdle", "Reload", "ReloadCover", "Revive", "Run",
		"Scepter", "Shoot", "ShootCover", "Stun", "StunFire", "StunHitgetup", "StunXplosion", "Swim", "TakeGunOut", "TipToe",
		"VictoryCheer", "Walkover", "WinFight", "aimidle", "Blue_RandomIdle", "Red_RandomIdle" };

	/// <summary>
	/// True for the tutorial scene or for any name in levelNames.
	/// </summary>
	static bool IsLevel(string name) { return name == "TutorialScene" || Array.IndexOf(levelNames, name) >= 0; }

	/// <summary>
	/// Every object that needs a hit box is made here with its tag and layer. The trigger flag is
	/// left false for the ground, so it stays solid, and set true for HUD buttons.
	/// </summary>
	static GameObject Box(string name, GameObject parent, Vector3 size, string tag, int layer, bool trigger = false)
	{
		var go = Make(name, parent);
		go.tag = tag;
		go.layer = layer;
		var box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = trigger;
		return go;
	}

	/// <summary>
	/// Sets the position relative to the parent, which for a root object is the world position, and
	/// returns the same object so calls can be nested around Make.
	/// </summary>
	static GameObject At(GameObject go, float x, float y, float z)
	{
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	/// <summary>
	/// A straight curve from (0,0) to (1,1), so every TouchCamera ease returns its input unchanged.
	/// </summary>
	static AnimationCurve Linear() { return AnimationCurve.Linear(0, 0, 1, 1); }

	/// <summary>Animation clips a script plays by name (one second each; their art is absent).</summary>
	static void Clips(Animation animation, params string[] names)
	{
		// Each clip is registered under its own name, so a script's Play or CrossFade by that name
		// finds it.
		foreach (var n in names)
			animation.AddClip(new AnimationClip { name = n, length = 1f }, n);
	}

	/// <summary>
	/// name is the scene being built; it is compared with "TutorialScene" to switch off the
	/// red-side swap and the beetles.
	/// </summary>
	static void Level(string name)
	{
		// Names layers 19 and 20 for the blue and red icons before any battle object is made.
		LayerMask.names[19] = "Blue_Icon";
		LayerMask.names[20] = "Red_Icon";

		var gpGo = Make("Game_Play");
		var gp = gpGo.AddComponent<GamePlay>();
		// The music source sits on the same object as GamePlay.
		gp.music = gpGo.AddComponent<AudioSource>();

		// A slab 120 by 60 and 1 thick; centred at y -0.5, its top face lies at y 0, where every
		// point and camp below is placed.
		var ground = Box("Ground", null, new Vector3(120, 1, 60), "Orderable", GroundLayer);
		At(ground, 0, -0.5f, 0);
		At(Make("Camera_Center"), 0, 0, 0);
		// Six waypoints from x -20 to 20 in steps of 8, alternating z +6 and -6: i = 0 is at (-20,
		// 0, 6) and i = 5 at (20, 0, -6).
		for (int i = 0; i < 6; i++)
			At(Make("WayPoint" + i), -20 + i * 8, 0, i % 2 == 0 ? 6 : -6).tag = "WayPoint";
		// Two points of each kind per army, always blue at negative x and red at positive x
		// whichever colour the player has: mine points at x ±12 with z -3 and 3, defence points at
		// x ±16 with z -4 and 4.
		for (int i = 0; i < 2; i++)
		{
			gp.blue_MinePoints.Add(At(Make("BlueMinePoint" + i), -12, 0, i * 6 - 3).transform);
			gp.red_MinePoints.Add(At(Make("RedMinePoint" + i), 12, 0, i * 6 - 3).transform);
			gp.blue_DefencePoints.Add(At(Make("BlueDefencePoint" + i), -16, 0, i * 8 - 4).transform);
			gp.red_DefencePoints.Add(At(Make("RedDefencePoint" + i), 16, 0, i * 8 - 4).transform);
		}
		// The blue army camps at -x, the red one at +x (the tutorial's lesson keeps the player at -x).
		string playerColour = PlayerPrefs.GetString("Player_Team") == "red" ? "Red" : "Blue";
		string aiColour = playerColour == "Red" ? "Blue" : "Red";
		// side is +1 only for a red player outside the tutorial. A blue player gets team 1 at x
		// -24 and team 2 at +24. A red player gets team 1 at +24, or at -24 in the tutorial.
		float side = playerColour == "Red" && name != "TutorialScene" ? 1 : -1;
		var team1 = Camp("Team_1", side * 24);
		var team2 = Camp("Team_2", -side * 24);
		// Only the player's camp gets a tent.
		Tent(team1);

		// One set of prefabs serves both rigs and the AI, so all refer to the same prefab objects.
		var prefabs = new BattlePrefabs();
		var player = PlayerRig(gp, team1, prefabs);
		gp.player = player;
		// The second rig is built on team 2's camp.
		gp.secondPlayer = SecondRig(gp, team2, prefabs);

		// Each camp's flag starts in the colour of the army camped there.
		var flag1 = Flag("Flag_1", team1, 1, playerColour);
		// Team 2's flag starts in the AI's colour, the opposite of flag 1's.
		var flag2 = Flag("Flag_2", team2, 2, aiColour);

		// The AI works from team 2's camp, defends flag 2 and goes for flag 1. Its lists are
		// copies, so changing them leaves the prefab arrays as they are.
		var ai = Make<AIController>("AI");
		ai.tSU = team2;
		ai.myFlag = flag2;
		ai.wire = prefabs.wire;
		ai.targetFlag = flag1;
		ai.allBlueAnts = new List<GameObject>(prefabs.blueAnts);
		ai.allRedAnts = new List<GameObject>(prefabs.redAnts);
		ai.allMedics = new List<GameObject>(prefabs.medics);
		ai.allMechs = new List<GameObject>(prefabs.mechs);
		gp.aiPlayer = ai;

		// Needs the finished player rig, whose GUI camera the end camera turns off.
		gp.endCam = EndCamera(player);
		// The tutorial's lesson has no beetles roaming through it.
		if (name != "TutorialScene") Beetles(gp);
		FightCam(player);
		TutorialGuide();
		// side is passed on, so the level's items follow which end the player camps at.
		LevelItems(name, gp, side);
	}

	/// <summary>A camp: five spawn points, the support spawn and waiting spots, and its flags.</summary>
	static TeamSetUp Camp(string name, float x)
	{
		// The camp root sits at x on the centre line. Its five spawn points run along z from -6 to
		// 6 in steps of 3.
		var go = At(Make(name), x, 0, 0);
		var camp = go.AddComponent<TeamSetUp>();
		for (int i = 0; i < 5; i++)
		{
			var point = At(Make("SpawnPoint" + i, go), 0, 0, i * 3 - 6);
			point.AddComponent<MeshRenderer>();
			camp.spawnPoints.Add(point.AddComponent<SpawnPoints>());
		}
		// inward is the sign that points toward the centre, so -inward pushes a spot outward. For
		// a camp at x 24, inward is -1: the support spawn lies at local x 6 (world 30) and the
		// waiting spots at local x 3.
		float inward = -Mathf.Sign(x);
		camp.supportSpawn = At(Make("SupportSpawn", go), -inward * 6, 0, 0);
		camp.medicWait = At(Make("MedicWait", go), -inward * 3, 0, 3);
		camp.mechWait = At(Make("MechWait", go), -inward * 3, 0, -3);
		// Both colour flags sit on the same spot, 4 units outward.
		camp.blueFlag = At(Sprite("BlueFlag", go, "flag_blue"), -inward * 4, 0, 0);
		camp.redFlag = At(Sprite("RedFlag", go, "flag_red"), -inward * 4, 0, 0);
		return camp;
	}

	/// <summary>A camp's flag pole: the flag of the colour that holds it is up, the other down.</summary>
	static GameObject Flag(string name, TeamSetUp camp, int team, string colour)
	{
		// The pole stands 2 units outward of the camp root. The camp's world position must already
		// be set, which Camp does before returning.
		var go = At(Make(name, camp.gameObject), Mathf.Sign(camp.transform.position.x) * 2, 0, 0);
		go.AddComponent<AudioSource>();
		var flag = go.AddComponent<FlagCap>();
		flag.team = team;
		// The flag starts held by the given colour; startTeam and curTeam get the same value.
		flag.startTeam = flag.curTeam = colour;
		// The up spot is 3 above the pole base and the down spot at the base; FlagMovement slides
		// each colour's sprite between them.
		flag.upPos = At(Make("Up", go), 0, 3, 0).transform;
		flag.downPos = At(Make("Down", go), 0, 0, 0).transform;
		flag.capPoint = go.transform;
		foreach (var c in new[] { "Blue", "Red" })
		{
			// The sprite name comes from the colour, so "Blue" uses "flag_blue".
			var f = Sprite(c + "Flag", go, "flag_" + c.ToLower()).AddComponent<FlagMovement>();
			f.start = flag.downPos;
			f.end = flag.upPos;
			if (c == "Blue") flag.blueFlag = f.gameObject; else flag.redFlag = f.gameObject;
		}
		return go;
	}

	/// <summary>The prefabs a battle instantiates (made once for the scene, kept out of it).</summary>
	partial class BattlePrefabs
	{
		/// <summary>
		/// Ant arrays are indexed by class number 0..12; medics and mechs hold blue at index 0 and
		/// red at 1.
		/// </summary>
		public readonly GameObject[] blueAnts = new GameObject[13], redAnts = new GameObject[13];
		public readonly GameObject[] medics = new GameObject[2], mechs = new GameObject[2];
		public readonly GameObject floatingIcon, floatingHealthBar, floatingHealthBarLM, floatingHealthBarDM, floatingHealthBarBT;
		public readonly GameObject killCam, wire;
		/// <summary>
		/// Kept private: they reach the scene only through the ants, mines and flare that hold
		/// them.
		/// </summary>
		readonly GameObject bullet, shell, grenade, coin, movementX, explosion, dummy, kama, bombFlare;
		readonly GameObject[] mines = new GameObject[4];

		public BattlePrefabs()
		{
			// Made first because bullets, mines and the bomb flare all receive it.
			explosion = Engine.Prefab(Make("Explosion"));
			explosion.AddComponent<AudioSource>();
			explosion.AddComponent<Explosion>();
			// One Bullet component serves both: the plain bullet and the explosive rocket, which
			// the ants get as rocket.
			bullet = Bullet("Bullet", false);
			shell = Bullet("Rocket", true);
			grenade = Engine.Prefab(Make("Grenade"));
			grenade.AddComponent<Projectile>();
			grenade.AddComponent<SphereCollider>().radius = 0.2f;
			// Kinematic, so physics never moves the grenade; its collider still meets triggers and
			// other colliders.
			grenade.AddComponent<Rigidbody>().isKinematic = true;
			coin = Engine.Prefab(Make("Coin"));
			coin.tag = "Coin";
			coin.AddComponent<Coin>();
			coin.AddComponent<SphereCollider>().isTrigger = true;
			coin.AddComponent<UISprite>().spriteName = "coin";
			wire = Engine.Prefab(Make("Wire"));
			wire.AddComponent<BoxCollider>().isTrigger = true;
			wire.AddComponent<Wire>().movePoint = At(Make("MovePoint", wire), 0, 0, -1).transform;
			dummy = Engine.Prefab(Make("Dummy"));
			dummy.tag = "Ant";
			dummy.layer = AntLayer;
			dummy.AddComponent<BoxCollider>().center = new Vector3(0, 0.5f, 0);
			dummy.AddComponent<Dummy>();
			// One mine per LandMine.mineType value 0..3, each named after its enum value. Ant
			// hands them out by this index.
			for (int m = 0; m < 4; m++)
			{
				mines[m] = Engine.Prefab(Make(((LandMine.mineType)m) + "Mine"));
				mines[m].tag = "LandMine";
				mines[m].AddComponent<SphereCollider>().radius = 0.5f;
				mines[m].AddComponent<AudioSource>();
				mines[m].AddComponent<Animation>();
				var mine = mines[m].AddComponent<LandMine>();
				mine.mType = (LandMine.mineType)m;
				mine.explosion = explosion;
			}
			kama = Engine.Prefab(Make("KamikazeBlast"));
			kama.AddComponent<AudioSource>();
			kama.AddComponent<Kamakazi>();
			bombFlare = Engine.Prefab(Make("BombFlare"));
			bombFlare.AddComponent<DragonFlyFlare>().explosion = explosion;
			movementX = Engine.Prefab(Make("MoveMarker"));
			// The move marker's only clip is "FX_XDeath", half a second long.
			movementX.AddComponent<Animation>().AddClip(new AnimationClip { name = "FX_XDeath", length = 0.5f }, "FX_XDeath");
			movementX.AddComponent<UnitX>();
			// Built after the projectiles, coin, mines and other parts, because Ant copies those
			// fields into every ant.
			for (int c = 0; c < 13; c++)
			{
				blueAnts[c] = Ant(c, "Blue");
				redAnts[c] = Ant(c, "Red");
			}
			for (int t = 0; t < 2; t++)
			{
				medics[t] = Support(t == 0 ? "BlueMedic" : "RedMedic");
				// The scripts take the NavMeshAgent that Support added, so Support must run first.
				medics[t].AddComponent<MedicScript>().navAgent = medics[t].GetComponent<NavMeshAgent>();
				mechs[t] = Support(t == 0 ? "BlueMechanic" : "RedMechanic");
				mechs[t].AddComponent<MechScript>().navAgent = mechs[t].GetComponent<NavMeshAgent>();
			}
			floatingIcon = Engine.Prefab(Make("FloatingIcon"));
			var icon = floatingIcon.AddComponent<FloatingIcon>();
			// Thirteen icons per colour, one for each ant type.
			icon.iconsBlue = new List<GameObject>(Many(13, i => Make("BlueIcon" + i, floatingIcon, false)));
			icon.iconsRed = new List<GameObject>(Many(13, i => Make("RedIcon" + i, floatingIcon, false)));
			icon.bgColor = new List<GameObject>(Many(2, i => Make("Background" + i, floatingIcon)));
			icon.bgHigh = new List<GameObject>(Many(2, i => Make("Highlight" + i, floatingIcon)));
			icon.bgClick = new List<GameObject>(Many(2, i => Make("Click" + i, floatingIcon)));
			icon.arrows = new List<GameObject>(Many(2, i => Make("Arrow" + i, floatingIcon, false)));
			floatingHealthBar = Engine.Prefab(Make("HealthBar"));
			floatingHealthBar.AddComponent<FloatingHealthBar>();
			floatingHealthBarLM = Engine.Prefab(Make("HealthBarLandMine"));
			floatingHealthBarLM.AddComponent<FloatingHealthBarLandMine>();
			floatingHealthBarDM = Engine.Prefab(Make("HealthBarDummy"));
			floatingHealthBarDM.AddComponent<FloatingHealthBarDummy>();
			floatingHealthBarBT = Engine.Prefab(Make("HealthBarBeetle"));
			floatingHealthBarBT.AddComponent<FloatingHealthBarBeetle>();
			killCam = Engine.Prefab(Make("KillCam"));
			killCam.AddComponent<Camera>().enabled = false;
			killCam.AddComponent<KillCamera>();
			// Called last, when the shared parts above already exist.
			ItemParts();
		}

		/// <summary>A medic or mechanic: it walks, and plays the clips its script names.</summary>
		static GameObject Support(string name)
		{
			// Both support units walk at 3, the same as the ants.
			var go = Engine.Prefab(Make(name));
			go.AddComponent<NavMeshAgent>().speed = 3f;
			Clips(go.AddComponent<Animation>(), "BreathIdle", "DeathShoot", "Fix", "Inject", "Run", "Swim", "Swinheal");
			return go;
		}

		GameObject Bullet(string name, bool explosive)
		{
			var go = Engine.Prefab(Make(name));
			go.AddComponent<SphereCollider>().radius = 0.15f;
			go.AddComponent<Rigidbody>().isKinematic = true;
			var b = go.AddComponent<Bullet>();
			b.explosive = explosive;
			b.explosion = explosion;
			return go;
		}

		/// <summary>One ant of a class and colour, with the class's inspector values.</summary>
		GameObject Ant(int c, string colour)
		{
			// The name joins the colour and the class, with spaces as underscores: blue class 11
			// is "blue_Tank_Beetle".
			var go = Engine.Prefab(Make(colour.ToLower() + "_" + antClassNames[c].Replace(' ', '_')));
			go.tag = "Ant";
			go.layer = AntLayer;
			var box = go.AddComponent<BoxCollider>();
			// Taller than the line of sight's ray (CanSee aims 0.8 above the ground at the target).
			box.center = new Vector3(0, 0.75f, 0);
			// The box spans y 0 to 1.5 on the ant's ground.
			box.size = new Vector3(1, 1.5f, 1);
			go.AddComponent<Rigidbody>().isKinematic = true;
			var agent = go.AddComponent<NavMeshAgent>();
			Clips(go.AddComponent<Animation>(), antClips);
			go.AddComponent<AudioSource>();
			var ant = go.AddComponent<AntController>();
			ant.navAgent = agent;
			// antStatsNum holds the class number; antType comes from the table, so the two differ
			// for most classes.
			ant.antStatsNum = c;
			ant.antType = antTypes[c];
			ant.antColor = colour;
			ant.attackType = antAttacks[c];
			ant.runSpeed = 3f;
			// The run speed and the agent's speed are both 3.
			agent.speed = 3f;
			// The fire point is 0.5 up and 0.6 forward; the second one sits 0.2 to the right of
			// it.
			ant.firePoint = At(Make("FirePoint", go), 0, 0.5f, 0.6f);
			ant.firePoint2 = At(Make("FirePoint2", go), 0.2f, 0.5f, 0.6f);
			ant.selectIcon = Make("SelectRing", go, false);
			ant.selectIcon.AddComponent<CFX2_AutoRotate>();
			ant.targetIcon = Make("TargetRing", go, false);
			ant.targetIcon.AddComponent<CFX2_AutoRotate>();
			ant.weaponRangeRing = Make("RangeRing", go, false);
			ant.weaponRangeRing.AddComponent<WeaponRangeIndicator>();
			ant.bullet = bullet;
			ant.rocket = shell;
			ant.grenade = grenade;
			ant.coin = coin;
			ant.movementX = movementX;
			ant.landMinePoint = At(Make("DropPoint", go), 0, 0, 0.8f).transform;
			// The order mines[0..3] matches the mineType values used in the constructor.
			ant.landMine = mines[0]; ant.gasMine = mines[1]; ant.flameMine = mines[2]; ant.waterMine = mines[3];
			ant.dummy = dummy;
			ant.kama = kama;
			ant.bombFlare = bombFlare;
			go.AddComponent<AntAIController>();
			return go;
		}
	}

	/// <summary>The player's camera rig: camera, touch camera, pinch zoom, PlayerController, its GUI camera and HUD.</summary>
	static PlayerController PlayerRig(GamePlay gp, TeamSetUp camp, BattlePrefabs prefabs)
	{
		// The one camera tagged MainCamera in the battle.
		var go = Make("Player_Camera");
		go.tag = "MainCamera";
		go.AddComponent<Camera>().fieldOfView = 60;
		go.AddComponent<AudioSource>();
		var touch = go.AddComponent<TouchCamera>();
		// Each current value equals its target, so the camera starts at rest, 40 away.
		touch.radialDistance = touch.radialDistanceTarget = 40;
		touch.inclination = touch.inclinationTarget = 0.9f;
		touch.EaseInclinationCurve = Linear();
		touch.EaseAzimuthCurve = Linear();
		touch.EaseZoomCurve = Linear();
		touch.EasePanCurve = Linear();
		// Room to pan about the centre of play at this distance; a turn of the arrows is 4 x this each frame held.
		touch.maxRadius = 70;
		touch.rotateSpeed = 0.01f;
		go.AddComponent<ZoomPinch>().cam = go.GetComponent<Camera>();
		var pc = go.AddComponent<PlayerController>();
		pc.gP = gp;
		pc.tSU = camp;
		pc.myCamera = touch;
		// Copies of the prefab arrays, as for the AI.
		pc.allBlueAnts = new List<GameObject>(prefabs.blueAnts);
		pc.allRedAnts = new List<GameObject>(prefabs.redAnts);
		pc.allMedics = new List<GameObject>(prefabs.medics);
		pc.allMechs = new List<GameObject>(prefabs.mechs);
		pc.floatingIcon = prefabs.floatingIcon;
		pc.floatingHealthBar = prefabs.floatingHealthBar;
		pc.floatingHealthBarLM = prefabs.floatingHealthBarLM;
		pc.floatingHealthBarDM = prefabs.floatingHealthBarDM;
		pc.floatingHealthBarBT = prefabs.floatingHealthBarBT;
		pc.killCam = prefabs.killCam;
		pc.wire = prefabs.wire;

		// The HUD, seen by the GUI camera well below the battlefield.
		var gui = Make("GUI", go);
		pc.gui = gui.transform;
		pc.guiObj = Make("GUIObj", gui).transform;
		var guiCamGo = At(Make("Camera_GUI", gui), 0, 0, -1);
		guiCamGo.layer = UILayer;
		var guiCam = guiCamGo.AddComponent<Camera>();
		guiCam.orthographic = true;
		// The HUD camera sees 0.39 units above and below its centre, so GUI objects at y ±0.8 are
		// out of view.
		guiCam.orthographicSize = 0.39f;
		// Drawn after cameras of lower depth, so the HUD lies on top of the battlefield.
		guiCam.depth = 1;
		guiCamGo.AddComponent<UICamera>();
		guiCamGo.AddComponent<GUILayer>();
		pc.guiCam = guiCam;
		var hud = Make("HUD", gui);
		pc.theHud = hud;
		pc.hud = hud;
		for (int i = 0; i < 5; i++)
		{
			// Five slots from x -0.4 to 0.2 in steps of 0.15; the player's row is at y -0.3 and
			// the enemy's at 0.3.
			pc.unitButtons.Add(UnitButton("UnitButton" + i, hud, -0.4f + i * 0.15f, -0.3f));
			pc.enemyButtons.Add(UnitButton("EnemyButton" + i, hud, -0.4f + i * 0.15f, 0.3f));
		}
		// Ten item types, in the same order as itemClassNames.
		var items = new[] { GUIButton.buttonType.item_medic, GUIButton.buttonType.item_mech, GUIButton.buttonType.item_dummy,
			GUIButton.buttonType.item_barbwire, GUIButton.buttonType.item_landmine, GUIButton.buttonType.item_fire,
			GUIButton.buttonType.item_water, GUIButton.buttonType.item_gas, GUIButton.buttonType.item_kamakaze, GUIButton.buttonType.item_mag };
		pc.items = new List<GUIButton.buttonType>(items);
		for (int i = 0; i < 6; i++)
			pc.itemButtons.Add(HudButton("ItemButton" + i, hud, GUIButton.buttonType.item_medic, 0.5f, 0.1f - i * 0.07f, pc));
		pc.lockButton = HudButton("LockButton", hud, GUIButton.buttonType.unit_Lock, -0.5f, -0.3f, pc);
		pc.teamButton = HudButton("TeamButton", hud, GUIButton.buttonType.team_button, -0.5f, -0.2f, pc);
		pc.pauseButton = HudButton("PauseButton", gui, GUIButton.buttonType.pause_button, -0.6f, 0.3f, pc);
		pc.arrowL = HudButton("ArrowLeft", hud, GUIButton.buttonType.arrowL, -0.45f, 0f, pc);
		pc.arrowR = HudButton("ArrowRight", hud, GUIButton.buttonType.arrowR, 0.45f, 0f, pc);
		pc.arrowL.tag = pc.arrowR.tag = "ArrowButton";
		pc.map = HudButton("MapButton", hud, GUIButton.buttonType.map, -0.5f, 0.1f, pc);
		pc.nextUp = HudButton("NextAntButton", hud, GUIButton.buttonType.nextUnit, 0.4f, -0.3f, pc);
		pc.nextDown = HudButton("PrevAntButton", hud, GUIButton.buttonType.prevUnit, 0.3f, -0.3f, pc);
		pc.guiAlphaItems = new[] { pc.lockButton, pc.teamButton, pc.nextUp, pc.nextDown };
		// Title i names the class whose type is i, found by inverting antTypes, so title 0 reads
		// "Flamer" (class 6, whose type is 0). Title 13 reads "Team". All start hidden.
		pc.unitTitles = new List<GameObject>(Many(14, i => Label("UnitTitle" + i, hud, i < 13 ? antClassNames[Array.IndexOf(antTypes, i)] : "Team").gameObject));
		foreach (var t in pc.unitTitles) t.SetActive(false);

		// The pause and leave menus start at y 0.8, out of view, and slide to the centre.
		pc.pauseMenu = Slider("PauseMenu", gui, new Vector3(0, 0.8f, 0), Vector3.zero);
		HudButton("ResumeButton", pc.pauseMenu, GUIButton.buttonType.pause_back, 0, 0.05f, pc);
		HudButton("LeaveButton", pc.pauseMenu, GUIButton.buttonType.leave, 0, -0.05f, pc);
		pc.leaveMenu = Slider("LeaveMenu", gui, new Vector3(0, 0.8f, 0), Vector3.zero);
		Label("LeaveLabel", pc.leaveMenu, "Leave the battle?");
		HudButton("LeaveYesButton", pc.leaveMenu, GUIButton.buttonType.leaveYes, -0.1f, -0.05f, pc);
		HudButton("LeaveNoButton", pc.leaveMenu, GUIButton.buttonType.leaveNo, 0.1f, -0.05f, pc);
		// The shutters and the touch-to-start label start in view (y ±0.2 and 0) and slide out to
		// y ±0.8.
		pc.shutterTop = Slider("ShutterTop", gui, new Vector3(0, 0.2f, 0), new Vector3(0, 0.8f, 0));
		pc.shutterBottom = Slider("ShutterBottom", gui, new Vector3(0, -0.2f, 0), new Vector3(0, -0.8f, 0));
		pc.touchToStart = Slider("TouchToStart", gui, new Vector3(0, 0, 0), new Vector3(0, -0.8f, 0));
		Label("TouchLabel", pc.touchToStart, "Touch to start");
		pc.waitingForPlayer = Slider("WaitingForPlayer", gui, new Vector3(0, -0.8f, 0), Vector3.zero);
		pc.waitingForPlayer.SetActive(false);
		pc.black = Make("Black", gui, false);
		pc.black.AddComponent<MeshRenderer>();
		pc.soundVolSlider = Make("SoundSlider", pc.pauseMenu).AddComponent<UISlider>();
		pc.musicVolSlider = Make("MusicSlider", pc.pauseMenu).AddComponent<UISlider>();
		pc.leftSide = Make("LeftSide", hud);
		pc.rightSide = Make("RightSide", hud);
		pc.leftSide.AddComponent<Multiplatform>();
		pc.rightSide.AddComponent<Multiplatform>();
		pc.iconBounds = Make("IconBounds", gui);
		pc.iconBounds.AddComponent<MeshRenderer>();
		PixelHud(pc);
		pc.audioList = Make("AudioList");
		pc.fovTrans = Make("FOV").transform;
		return pc;
	}

	/// <summary>A GUI object that slides between its shown and hidden spots (SmoothMove).</summary>
	static GameObject Slider(string name, GameObject parent, Vector3 hidden, Vector3 shown)
	{
		var go = Make(name, parent);
		var move = go.AddComponent<SmoothMove>();
		// The start and end markers are siblings of the slider, not children, so they stay put
		// while it moves between them.
		move.start = At(Make(name + "Out", parent), hidden.x, hidden.y, hidden.z).transform;
		move.end = At(Make(name + "In", parent), shown.x, shown.y, shown.z).transform;
		move.speed = 0.3f;
		move.autoDeactive = false;
		// Every slider starts on its first spot.
		go.transform.localPosition = hidden;
		return go;
	}

	/// <summary>A HUD button the GUI camera's ray finds: collider tagged "Button" and its GUIButton.</summary>
	static GameObject HudButton(string name, GameObject parent, GUIButton.buttonType type, float x, float y, PlayerController pc)
	{
		// An 0.08 cube on the UI layer, set as a trigger.
		var go = At(Box(name, parent, new Vector3(0.08f, 0.08f, 0.08f), "Button", UILayer, true), x, y, 0);
		var b = go.AddComponent<GUIButton>();
		b.button = type;
		// Every button reports to the player's controller.
		b.myCont = pc;
		b.sprite = Make("Sprite", go).AddComponent<UISprite>();
		b.bgColor = new List<GameObject>(Many(2, i => Make("Background" + i, go)));
		b.bgHigh = new List<GameObject>(Many(2, i => Make("Highlight" + i, go)));
		b.bgClick = new List<GameObject>(Many(2, i => Make("Click" + i, go)));
		b.normScale = b.hlScale = Vector3.one;
		return go;
	}

	/// <summary>A unit button: collider tagged "UnitButton", with an icon per ant type and colour.</summary>
	static GameObject UnitButton(string name, GameObject parent, float x, float y)
	{
		// Tagged "UnitButton", not "Button", so it is told apart from the HUD buttons.
		var go = At(Box(name, parent, new Vector3(0.08f, 0.08f, 0.08f), "UnitButton", UILayer, true), x, y, 0);
		var b = go.AddComponent<UnitButton>();
		b.iconsBlue = new List<GameObject>(Many(13, i => Make("BlueIcon" + i, go, false)));
		b.iconsRed = new List<GameObject>(Many(13, i => Make("RedIcon" + i, go, false)));
		b.icon_sprite = Make("Icon", go).AddComponent<UISprite>();
		return go;
	}

	/// <summary>The end camera: it flies over the winners posed on its points.</summary>
	static EndCam EndCamera(PlayerController pc)
	{
		// The camera starts on its EndCamFrom spot and slides to EndCamTo, lower and nearer.
		var go = At(Make("EndCam"), 0, 10, -20);
		var cam = go.AddComponent<Camera>();
		// Camera and listener are off while the battle runs.
		cam.enabled = false;
		go.AddComponent<AudioListener>().enabled = false;
		go.AddComponent<AudioSource>();
		var move = go.AddComponent<SmoothMove>();
		move.start = At(Make("EndCamFrom"), 0, 10, -20).transform;
		move.end = At(Make("EndCamTo"), 0, 6, -10).transform;
		var end = go.AddComponent<EndCam>();
		// Five winner spots along x from -4 to 4.
		end.points = new List<GameObject>(Many(5, i => At(Make("EndPoint" + i), i * 2 - 4, 0, 0)));
		// It turns off the battle HUD's camera (the player's rig carries on to the end of the match).
		end.mcam = pc.guiCam;
		end.guiCam = pc.guiCam;
		// The results HUD: its number rows (digit sprites), commas, messages and level table.
		var hud = Make("EndHUD", go);
		end.endGameHud = hud;
		end.doneButton = HudButton("DoneButton", hud, GUIButton.buttonType.done, 0.5f, -0.3f, pc).GetComponent<GUIButton>();
		// Fields are filled by type and name. Every public List<UISprite> field becomes a row of
		// seven digit sprites, and every List<GameObject> field whose name ends in "Coma" or "Com"
		// gets two comma sprites. A new field of those kinds is filled with no change here.
		foreach (var f in typeof(EndCam).GetFields())
		{
			if (f.FieldType == typeof(List<UISprite>))
			{
				var row = Make(f.Name, hud);
				f.SetValue(end, new List<UISprite>(Many(7, d => Sprite("Digit" + d, row, "number_0", false)).Select(g => g.GetComponent<UISprite>())));
			}
			else if (f.FieldType == typeof(List<GameObject>) && (f.Name.EndsWith("Coma") || f.Name.EndsWith("Com")))
				f.SetValue(end, new List<GameObject>(Many(2, c => Sprite(f.Name + c, hud, "comma", false))));
		}
		end.message = new List<GameObject>(Many(3, i => Label("Message" + i, hud, new[] { "Good job!", "Great job!", "Awesome!" }[i]).gameObject));
		foreach (var m in end.message) m.SetActive(false);
		end.winText = Label("WinText", hud, "Victory!").gameObject;
		end.loseText = Label("LoseText", hud, "Defeat").gameObject;
		end.winText.SetActive(false);
		end.loseText.SetActive(false);
		for (int i = 1; i <= 3; i++)
			typeof(EndCam).GetField("star" + i).SetValue(end, Sprite("Star" + i, hud, "star_gold", false));
		// Fifty-one entries, 1000 × (level + 1): level 0 needs 1000 and level 50 needs 51000.
		for (int level = 0; level <= 50; level++) end.xpNeedPerLevel.Add(1000 * (level + 1));
		end.menus = new List<GameObject>(Many(3, i => Slider("ResultsPage" + i, hud, new Vector3(0, -0.8f, 0), Vector3.zero)));
		// Seven row spots from y 0.2 down in steps of 0.06, the last at -0.16.
		end.killAmtsSpots = new List<Transform>(Many(7, i => At(Make("RowSpot" + i, hud), 0, 0.2f - i * 0.06f, 0)).Select(g => g.transform));
		// The results HUD stays hidden until it is shown.
		hud.SetActive(false);
		return end;
	}

	/// <summary>The general's guide: the tutorial's steps, and the first campaign battle's reinforcement.</summary>
	static void TutorialGuide()
	{
		var t = Make<Tutorial>("Tutorial");
		// Indexed by tutorial step; steps 0, 3 and 4 have no text.
		t.texts = new[] { "", "Good marching! Unlock your ant, and each tap on the ground moves the next soldier.",
			"Soldiers fall in battle. When one is down, send a medic to bring him back.", "", "",
			"The enemy squad is beaten. Your first real battle awaits!",
			"Well fought, soldiers! The general joins you for the final push." };
		// Seven captions, one per entry of texts, at the same index.
		t.buttonTexts = new[] { "OK", "Let me try", "Let me try", "OK", "OK", "To battle!", "OK" };
		// The general's dialog: the typed text and the button that the scene wired to Tapped.
		t.typeWriter = Label("DialogText", t.gameObject).gameObject;
		t.typeWriter.AddComponent<TypewriterEffect>();
		t.typeWriter.SetActive(false);
		// A tap on the dialog button sends "Tapped" to the tutorial's own object.
		t.imageButton = Button("DialogButton", t.gameObject, t.gameObject, "Tapped").AddComponent<UIImageButton>();
		t.buttonLabel = Label("DialogButtonLabel", t.imageButton.gameObject);
		// The hint: its label, shown where a step points.
		t.interactiveObj = Make("Hint", t.gameObject);
		t.interactiveLabel = Label("HintLabel", t.interactiveObj);
	}
}
