using UnityEngine;

/// <summary>
/// The scenes no code loads, opened by name with the start's --scene: the prototype battle
/// (MatchScript, OrderScript, AntScript, EnemyScript), the split-screen prototype (GameController and
/// the additive "In-Game-Toolbar" it loads) and the movie test; and the tent prop of the levels.
/// </summary>
public static partial class SceneList
{
	const int OrderableLayer = 8, IgnoreRaycastLayer = 2;

	/// <summary>Five blue units against five red ones on open ground, seen from above.</summary>
	static void PrototypeBattle()
	{
		var cam = At(Make("Main Camera"), 0, 30, -12);
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>().fieldOfView = 60;
		cam.transform.LookAt(Vector3.zero);
		At(Box("Ground", null, new Vector3(60, 1, 40), "Orderable", OrderableLayer), 0, -0.5f, 0);
		At(Make("BlueStart"), -10, 0, 0);
		At(Make("RedStart"), 10, 0, 0);
		for (int i = 1; i <= 5; i++)
		{
			At(Make("Start_B" + i), -10, 0, i * 3 - 9);
			At(Make("Start_R" + i), 10, 0, i * 3 - 9);
			// The red units roam between waypoints within 1.5 of where they stand.
			At(Make("WayPoint_R" + i), 10, 0, i * 3 - 9).tag = "WayPoint";
			At(Make("WayPoint_R" + i + "b"), 11, 0, i * 3 - 9).tag = "WayPoint";
		}
		// What a unit is told to do is set as it plays: the scene leaves these at None.
		Engine.leftNone.Add(typeof(OrderScript).GetField("selectedUnit"));
		Engine.leftNone.Add(typeof(AntScript).GetField("target"));
		var manager = Make("_MatchManager");
		var match = manager.AddComponent<MatchScript>();
		manager.AddComponent<OrderScript>();
		for (int i = 0; i < 5; i++)
		{
			match.blueTeam[i] = new MatchScript.AntData { hp = 100, maxhp = 100 };
			match.redTeam[i] = new MatchScript.AntData { hp = 100, maxhp = 100 };
		}

		var flash = Engine.Prefab(Make("MuzzleFlash"));
		flash.AddComponent<ParticleScript>();
		var marker = Engine.Prefab(Make("MoveMarker"));
		var selector = Engine.Prefab(Make("Selector"));
		Make("Ring", selector);
		var range = Engine.Prefab(Make("Range"));
		range.layer = IgnoreRaycastLayer;
		range.transform.localScale = Vector3.one * 10;
		range.AddComponent<MeshRenderer>();
		range.AddComponent<RangeDetection>();

		var blue = PrototypeUnit("p_Artillary", "Ant", flash);
		var ant = blue.AddComponent<AntScript>();
		ant.health = 100;
		ant.pMovMarker = marker;
		ant.pSelector = selector;
		ant.pRange = range;
		ant.muzzleFlash = flash;
		ant.fxSpawn = blue.transform.Find("FxSpawn");
		match.p_Artillary = blue;

		var red = PrototypeUnit("e_Artillary", "Enemy", flash);
		var enemy = red.AddComponent<EnemyScript>();
		enemy.muzzleFlash = flash;
		enemy.fxSpawn = red.transform.Find("FxSpawn");
		match.e_Artillary = red;
	}

	/// <summary>A unit: a box that walks, with the clips it plays, its shadow projector and its muzzle point.</summary>
	static GameObject PrototypeUnit(string name, string tag, GameObject flash)
	{
		var go = Engine.Prefab(Box(name, null, Vector3.one, tag, 0));
		go.GetComponent<BoxCollider>().center = new Vector3(0, 0.5f, 0);
		go.AddComponent<Rigidbody>().isKinematic = true;
		go.AddComponent<NavMeshAgent>().speed = 3f;
		Clips(go.AddComponent<Animation>(), "BreathIdle", "Run", "Shoot");
		Make("Projector", go).AddComponent<Projector>();
		At(Make("FxSpawn", go), 0, 0.5f, 0.6f);
		return go;
	}

	/// <summary>A camera per player (from GameController's prefab) and the toolbar scene for each.</summary>
	static void SplitScreenPrototype()
	{
		var gpGo = Make("Game_Play");
		var gp = gpGo.AddComponent<GamePlay>();
		// The battle's rigs are off in the prototype: only the cameras GameController makes play.
		gp.player = Make("Player", null, false).AddComponent<PlayerController>();
		gp.aiPlayer = Make("AI", null, false).AddComponent<AIController>();
		At(Make("Camera_Center"), 0, 0, 0);
		var controller = Make<GameController>("GameController");
		var cameras = Engine.Prefab(Make("PlayerCamera"));
		cameras.AddComponent<Camera>();
		cameras.AddComponent<TouchCamera>();
		controller.playersCameras = cameras;
	}

	static void InGameToolbar()
	{
		var toolbar = Make("Toolbar");
		toolbar.AddComponent<InGameGUI>();
		toolbar.AddComponent<GameGUIScript>();
	}

	static void MovieTest()
	{
		Make<Test>("Test");
	}

	/// <summary>A tent by a camp: its trigger prints what walks in (on the volumes' layer, which the orders' and sight's rays skip).</summary>
	static void Tent(TeamSetUp camp)
	{
		var tent = Box("Tent", camp.gameObject, new Vector3(3, 2, 3), "Untagged", VolumeLayer, true);
		At(tent, -Mathf.Sign(camp.transform.position.x) * 3, 1, 6);
		tent.AddComponent<TentZone>();
	}
}
