using System;
using UnityEngine;

/// <summary>
/// The battle's items and what lies on the field: the fire and gas mines' lingering blasts, the wire,
/// the kamikaze's sound, the Queen's shots, the dragonfly's way in, the water of the water levels, and
/// the health pick-ups and item coins of the levels.
/// </summary>
public static partial class SceneList
{
	/// <summary>Volumes and pick-ups: order rays and sight lines pass through this layer.</summary>
	const int VolumeLayer = 10;
	static readonly string[] waterLevels = { "lvl05_shallowcreek", "lvl12_Island", "lvl13_soapy_fountain", "lvl15_waterpark" };

	partial class BattlePrefabs
	{
		void ItemParts()
		{
			foreach (var m in mines)
				Sprite("Art", m, "mine_" + m.GetComponent<LandMine>().mType);
			// The fire and gas mines leave a patch that burns or chokes the ants in it for a while.
			mines[1].GetComponent<LandMine>().explosion = Patch("GasMineBlast", AnimationTrigger.TriggerType.Gas, AnimationTrigger.mineType.gas);
			mines[2].GetComponent<LandMine>().explosion = Patch("FlameMineBlast", AnimationTrigger.TriggerType.Fire, AnimationTrigger.mineType.flame);
			mines[2].GetComponent<LandMine>().dmgType = 3;

			// The wire runs along its facing (the drag aims it); the ant builds it from beside it.
			wire.GetComponent<BoxCollider>().size = new Vector3(0.5f, 1, 4);
			var w = wire.GetComponent<Wire>();
			w.movePoint.localPosition = new Vector3(-1, 0, 0);
			w.plan = Sprite("Plan", wire, "wire_plan");
			w.blueWire = Sprite("BlueWire", wire, "wire_blue", false);
			w.redWire = Sprite("RedWire", wire, "wire_red", false);

			kama.GetComponent<Kamakazi>().kamaSplats.Add(new AudioClip { name = "KamaSplat" });
			var fly = Engine.Prefab(Make("DragonFly"));
			fly.AddComponent<UISprite>().spriteName = "dragonfly";
			bombFlare.GetComponent<DragonFlyFlare>().dragonFly = fly;
			Sprite("Art", bombFlare, "flare");

			foreach (var queen in new[] { blueAnts[12], redAnts[12] })
			{
				var ant = queen.GetComponent<AntController>();
				ant.queenBullet = bullet;
				ant.queenMissle = shell;
			}
			// The parts added above are the prefabs' too, not the scene's.
			foreach (var p in new[] { mines[0], mines[1], mines[2], mines[3], wire, bombFlare })
				Engine.Prefab(p);
		}

		/// <summary>A mine's blast that leaves a burning or choking patch (an AnimationTrigger) for 8 s.</summary>
		GameObject Patch(string name, AnimationTrigger.TriggerType type, AnimationTrigger.mineType mine)
		{
			var go = Make(name);
			go.AddComponent<AudioSource>();
			go.AddComponent<ParticleScript>().timer = 8f;
			var patch = Make(type.ToString(), go);
			patch.layer = VolumeLayer;
			var sphere = patch.AddComponent<SphereCollider>();
			sphere.radius = 2.5f;
			sphere.isTrigger = true;
			patch.AddComponent<UISprite>().spriteName = type == AnimationTrigger.TriggerType.Fire ? "fire" : "gas";
			var trigger = patch.AddComponent<AnimationTrigger>();
			trigger.triggerType = type;
			trigger.mType = mine;
			trigger.MoveModifier = false;
			trigger.DropFlagImmediately = false;
			go.AddComponent<Explosion>().aT = trigger;
			return Engine.Prefab(go);
		}
	}

	/// <summary>What lies on a level's field: the dragonfly's entry points, water, health pick-ups and an item coin.</summary>
	static void LevelItems(string level, GamePlay gp, float side)
	{
		At(Make("DragonFly_Enter_1"), side * 45, 8, 0);
		At(Make("DragonFly_Enter_2"), -side * 45, 8, 0);
		if (Array.IndexOf(waterLevels, level) >= 0)
		{
			var water = At(Box("Water", null, new Vector3(16, 1, 8), "water", VolumeLayer, true), 0, 0, -14);
			var swim = water.AddComponent<AnimationTrigger>();
			swim.triggerType = AnimationTrigger.TriggerType.Swim;
			swim.SpeedAdjust = 2f;
			swim.DropFlagImmediately = false;
			water.AddComponent<UISprite>().spriteName = "water";
		}
		int index = Array.IndexOf(levelNames, level);
		if (index < 0) return;
		gp.healthPickUp = Engine.Prefab(HealthPickUp());
		foreach (var p in new[] { new Vector3(-14, 0, 8), new Vector3(14, 0, -8) })
		{
			var point = At(Make("PickUpPoint"), p.x, p.y, p.z);
			gp.pickUpPoints.Add(point.transform);
			At(HealthPickUp(), p.x, p.y, p.z);
		}
		// One item coin a level, an item by the level's number.
		var item = (Coin.Item)(1 + index % 10);
		var coin = At(Make("ItemCoin"), 0, 0, 8);
		coin.tag = "Coin";
		coin.layer = VolumeLayer;
		coin.AddComponent<SphereCollider>().isTrigger = true;
		coin.AddComponent<Coin>().item = item;
		coin.AddComponent<UISprite>().spriteName = "coin_" + item;
	}

	static GameObject HealthPickUp()
	{
		var go = Make("HealthPickUp");
		go.tag = "PickUp";
		go.layer = VolumeLayer;
		go.AddComponent<SphereCollider>().isTrigger = true;
		go.AddComponent<ItemPickUp>();
		go.AddComponent<UISprite>().spriteName = "pickup_health";
		return go;
	}
}
