using System.Linq;
using UnityEngine;

/// <summary>
/// Two players on one screen: team 2's player rig, and the HUD laid out as two-player mode resizes it.
/// </summary>
public static partial class SceneList
{
	/// <summary>World units of one HUD pixel: on the whole screen a pixel of the HUD is a pixel of the
	/// screen (the GUI camera's half height, 0.39, over half of 640).</summary>
	const float HudPixel = 0.39f / 320;

	/// <summary>Team 2's player for a match of two (GamePlay turns it off otherwise): a rig built as the
	/// first, on the given camp, the names of its objects ending in "2".</summary>
	static PlayerController SecondRig(GamePlay gp, TeamSetUp camp, BattlePrefabs prefabs)
	{
		var pc = PlayerRig(gp, camp, prefabs);
		foreach (var go in new[] { pc.gameObject, pc.audioList, pc.fovTrans.gameObject })
			foreach (var t in go.GetComponentsInChildren(typeof(Transform), true))
				t.name += "2";
		return pc;
	}

	/// <summary>
	/// What two-player mode enlarges and moves in NGUI's pixels (StartGameGUI) pops in when shown; then
	/// the GUI, placed in world units, goes under NGUI's root (GUIObj, which split screen turns) and is
	/// laid out in pixels there, the root scaled to world units. The GUI camera stays outside it.
	/// </summary>
	static void PixelHud(PlayerController pc)
	{
		pc.unitTitlesGroup = At(Make("UnitTitles", pc.hud), 0, -0.2f, 0);
		foreach (var t in pc.unitTitles) t.transform.SetParent(pc.unitTitlesGroup.transform, false);
		pc.woodTrim = At(Make("WoodTrim", pc.hud), 0, -0.3f, 0);
		foreach (var go in pc.unitButtons.Concat(new[] { pc.unitTitlesGroup, pc.woodTrim, pc.lockButton, pc.teamButton, pc.pauseButton }))
			go.AddComponent<PopIn>();
		var root = pc.guiObj;
		foreach (Transform t in pc.gui)
			if (t != root && t != pc.guiCam.transform) t.SetParent(root, false);
		foreach (Transform t in root.gameObject.GetComponentsInChildren(typeof(Transform), true))
			if (t != root) t.localPosition /= HudPixel;
		foreach (BoxCollider box in root.gameObject.GetComponentsInChildren(typeof(BoxCollider), true))
			box.size /= HudPixel;
		root.localScale = Vector3.one * HudPixel;
	}
}
