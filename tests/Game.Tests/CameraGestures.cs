using UnityEngine;
using Xunit;

public class CameraGestures
{
	[Fact]
	public void DragPansPinchZoomsArrowTurnsLockKeepsTheAntAndADragAimsTheWire()
	{
		// A barbed wire in the squad's items: unlocked for crystals, then picked.
		var play = new Play("Tutorial", "1").ToItems().Do("click Item Barbwire", "click ItemUpButton", "wait 1",
			"click ItemUnlockYesButton", "wait 2", "click ItemAddButton", "click LaunchButton", "wait 10", "tap 568 200", "wait 2");
		var cam = Camera.main;
		var pc = cam.GetComponent<PlayerController>();

		// A finger dragged to the left pans the view to the right.
		var at = cam.transform.position;
		play.Do("drag 600 300 400 300", "wait 1");
		Assert.True(Vector3.Dot(cam.transform.position - at, cam.transform.rotation * Vector3.right) > 5);

		play.Do("pinch 568 320 100 300", "wait 0.5");
		Assert.True(cam.fieldOfView < 40);
		// Two fingers that keep their spacing leave the zoom as it is.
		float fov = cam.fieldOfView;
		play.Do("pinch 568 320 200 200", "wait 0.5");
		Assert.Equal(fov, cam.fieldOfView);

		// The arrow turns the view each frame it is held: a tap holds it for two.
		float yaw = cam.transform.eulerAngles.y;
		play.Do("tap ArrowLeft", "wait 2");
		Assert.InRange((cam.transform.eulerAngles.y - yaw + 540) % 360 - 180, 3.5f, 10f);

		// The lock (on from the start) keeps the ordered ant selected; off, selection moves on.
		var ant = Play.Ant("blue_Assault(Clone)_3");
		play.Do("tap " + ant.name).TapAt(new Vector3(-16, 0, 4)).Do("wait 4");
		Assert.Same(ant, pc.myAnt);
		play.Do("tap LockButton").TapAt(new Vector3(-20, 0, -6)).Do("wait 4");
		Assert.False(pc.unitLock);
		Assert.NotSame(ant, pc.myAnt);
		// A double tap on its unit button centres the view on it.
		play.Do("tap UnitButton2", "tap UnitButton2", "wait 3");
		Assert.True(Vector2.Distance(cam.WorldToScreenPoint(ant.transform.position), new Vector2(568, 320)) < 20);

		// The wire is laid where the finger goes down and faces where it is lifted.
		Vector2 from = cam.WorldToScreenPoint(new Vector3(-12, 0, -6)), to = cam.WorldToScreenPoint(new Vector3(-6, 0, -6));
		play.Do("tap ItemButton0", "drag " + (int)from.x + " " + (int)from.y + " " + (int)to.x + " " + (int)to.y + " 0.07");
		// (The computer lays its own wires on its side.)
		var wire = System.Array.Find((Wire[])Object.FindObjectsOfType(typeof(Wire)), w => w.transform.position.x < 0);
		Assert.True(Vector3.Distance(wire.transform.position, new Vector3(-12, 0, -6)) < 0.5f);
		Assert.True(Vector3.Dot(wire.transform.forward, Vector3.right) > 0.99f);
	}
}
