using UnityEngine;

/// <summary>
/// Keeps a HUD object at the same place of its camera's view on any screen shape: factorX and
/// factorY are the viewport point, factorZ the distance from the camera.
/// </summary>
public class Multiplatform : MonoBehaviour
{
	public Camera cam;
	public float factorX = 0.5f;
	public float factorY = 0.5f;
	public float factorZ = 1f;

	void LateUpdate ()
	{
		if (cam != null)
		{
			transform.position = cam.ViewportToWorldPoint(new Vector3(factorX, factorY, factorZ));
		}
	}
}
