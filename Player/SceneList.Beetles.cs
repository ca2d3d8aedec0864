using System;
using UnityEngine;

/// <summary>
/// A battle's beetles and its close-quarters fight: the beetles roaming their waypoints, the spawner's
/// beetle of each item, the hill a new beetle comes out of, the fight zone, and the "Fight Cam" with its
/// fight ants, bars and buttons.
/// </summary>
public static partial class SceneList
{
	/// <summary>The pick-up that the beetle of each item (in item order) drops.</summary>
	static readonly Coin.Item[] beetleItems = { Coin.Item.medic, Coin.Item.mech, Coin.Item.dummy, Coin.Item.wire, Coin.Item.landMine,
		Coin.Item.flame, Coin.Item.water, Coin.Item.gas, Coin.Item.kama, Coin.Item.mag };

	static void Beetles(GamePlay gp)
	{
		for (int i = 0; i < 6; i++)
			gp.beetlePoints.Add(At(Make("BeetlePoint" + i), (i % 3 - 1) * 14, 0, i < 3 ? 12 : -12).transform);
		var spawner = Make<BeetleSpawner>("BeetleSpawner");
		spawner.itemClasses = (string[])itemClassNames.Clone();
		var death = Engine.Prefab(Make("BeetleDeath"));
		death.AddComponent<AudioSource>();
		death.AddComponent<Kamakazi>().kamaSplats.Add(new AudioClip { name = "splat" });
		for (int i = 0; i < 10; i++)
			spawner.beetles.Add(Beetle(itemClassNames[i], beetleItems[i], death));
		gp.beetleSpawner = spawner;
		gp.beetleHill = Engine.Prefab(Make("BeetleHill"));
		gp.beetleHill.AddComponent<BeetleHill>();
		// Two beetles roam from the start: the medic's and the dummy's.
		foreach (int i in new[] { 0, 2 })
		{
			var b = ((GameObject)UnityEngine.Object.Instantiate(spawner.beetles[i], gp.beetlePoints[i * 2].position, Quaternion.identity)).GetComponent<Beetle>();
			b.gameObject.name = spawner.beetles[i].name;
			b.pos = gp.beetlePoints;
			b.index = gp.beetlesMade++;
		}
	}

	/// <summary>A beetle that drops the pick-up of an item when it dies.</summary>
	static GameObject Beetle(string itemName, Coin.Item item, GameObject death)
	{
		var go = Engine.Prefab(Make("Beetle_" + itemName));
		go.tag = "Beetle";
		// As long as a beetle along its heading, and as tall as an ant for the line of sight.
		var box = go.AddComponent<BoxCollider>();
		box.center = new Vector3(0, 0.75f, 0);
		box.size = new Vector3(1, 1.5f, 2);
		// Narrower than an ant: it gets within its bite's reach (1) of one.
		go.AddComponent<NavMeshAgent>().radius = 0.3f;
		Clips(go.AddComponent<Animation>(), "idle", "walk", "attack");
		var b = go.AddComponent<Beetle>();
		b.speed = 2f;
		b.deathPart = death;
		b.mineObj = Make("Mine", go, false);
		b.selectIconB = Make("BlueRing", go, false);
		b.selectIconB.AddComponent<CFX2_AutoRotate>();
		b.selectIconR = Make("RedRing", go, false);
		b.selectIconR.AddComponent<CFX2_AutoRotate>();
		b.item = Engine.Prefab(Make("ItemCoin_" + itemName));
		b.item.tag = "Coin";
		b.item.AddComponent<Coin>().item = item;
		b.item.AddComponent<SphereCollider>().isTrigger = true;
		b.item.AddComponent<UISprite>().spriteName = "item_" + item;
		return go;
	}

	/// <summary>The fight zone, and the "Fight Cam": its camera is off until a fight is fought on screen.</summary>
	static void FightCam(PlayerController pc)
	{
		pc.fightZone = Engine.Prefab(Make("FightZone"));
		var fz = pc.fightZone.AddComponent<FightZone>();
		fz.fightPoint1 = At(Make("FightPoint1", pc.fightZone), 0, 0, -1.2f);
		fz.fightPoint2 = At(Make("FightPoint2", pc.fightZone), 0, 0, 1.2f);
		fz.fightCloud = Make("FightCloud", pc.fightZone).AddComponent<ParticleSystem>();

		// Its arena lies off the field's near edge: a computer ant that wins comes back from there.
		var go = At(Make("Fight Cam"), 0, 1, -36);
		var cam = go.AddComponent<Camera>();
		cam.fieldOfView = 60;
		// Drawn over the battle's HUD while a fight is on.
		cam.depth = 2;
		cam.enabled = false;
		var fc = go.AddComponent<FightController>();
		fc.antPoint1 = At(Make("AntPoint1"), -1, 0, -32).transform;
		fc.antPoint1.rotation = Quaternion.Euler(0, 90, 0);
		fc.antPoint2 = At(Make("AntPoint2"), 1, 0, -32).transform;
		fc.antPoint2.rotation = Quaternion.Euler(0, -90, 0);
		// By ant type: the fighters, their portraits and names on the left (the player's) and the right.
		for (int t = 0; t < 13; t++)
		{
			string c = antClassNames[Array.IndexOf(antTypes, t)];
			fc.blueAnts.Add(FightAnt("Fight_blue_" + c));
			fc.redAnts.Add(FightAnt("Fight_red_" + c));
			fc.leftBlueCharacters.Add(Make("LeftBlue_" + c, go, false));
			fc.rightBlueCharacters.Add(Make("RightBlue_" + c, go, false));
			fc.leftRedCharacters.Add(Make("LeftRed_" + c, go, false));
			fc.rightRedCharacters.Add(Make("RightRed_" + c, go, false));
			fc.leftNameCharacters.Add(Label("LeftName_" + c, go, c).gameObject);
			fc.rightNameCharacters.Add(Label("RightName_" + c, go, c).gameObject);
			fc.leftNameCharacters[t].SetActive(false);
			fc.rightNameCharacters[t].SetActive(false);
		}
		foreach (var f in typeof(FightController).GetFields())
			if (f.FieldType == typeof(GameObject) && f.Name.Contains("Bar"))
				f.SetValue(fc, Make(f.Name, go));
		fc.fightText = Label("FightText", go, "Fight!").gameObject;
		fc.finishText = Label("FinishText", go, "Finish him!").gameObject;
		fc.fightText.SetActive(false);
		fc.finishText.SetActive(false);
		// The buttons the camera's ray finds by tag, in the middle of the screen, clear of the HUD's.
		fc.bA = FightButton("FightPunch", go, "ButtonA", -0.8f, -0.2f);
		fc.bB = FightButton("FightKick", go, "ButtonB", -0.4f, -0.2f);
		fc.bC = FightButton("FightBlock", go, "ButtonC", 0f, -0.2f);
		fc.bX = FightButton("FightPunchLow", go, "ButtonX", -0.8f, -0.5f);
		fc.bY = FightButton("FightKickLow", go, "ButtonY", -0.4f, -0.5f);
		fc.bZ = FightButton("FightBlockLow", go, "ButtonZ", 0f, -0.5f);
		fc.bLow = FightButton("FightLow", go, "ButtonLow", 0.4f, -0.5f);
		fc.bP = FightButton("FightFinalPunch", go, "ButtonP", 0.8f, -0.2f);
		fc.bK = FightButton("FightFinalKick", go, "ButtonK", 0.8f, -0.5f);
		fc.bP.SetActive(false);
		fc.bK.SetActive(false);
	}

	static GameObject FightButton(string name, GameObject cam, string tag, float x, float y)
	{
		return At(Box(name, cam, new Vector3(0.3f, 0.2f, 0.05f), tag, 0), x, y, 2);
	}

	/// <summary>A fighter of one ant type: its fight clips and sounds, and the computer's moves for it.</summary>
	static GameObject FightAnt(string name)
	{
		var go = Engine.Prefab(Make(name));
		Clips(go.AddComponent<Animation>(), antClips);
		go.AddComponent<AudioSource>();
		var f = go.AddComponent<FightAntController>();
		f.gun = Make("Gun", go);
		foreach (var sounds in new[] { f.punchSounds, f.kickSounds, f.blockSounds, f.powerPunchSounds, f.powerKickSounds })
			sounds.Add(new AudioClip { name = "hit" });
		go.AddComponent<FightAIAntController>();
		return go;
	}
}
