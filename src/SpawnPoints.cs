using UnityEngine;

/// <summary>
/// Marker object only; its sprite is hidden as soon as the scene starts.
/// </summary>
public class SpawnPoints : MonoBehaviour {
	// Use this for initialization
	void Start () {
		// Hide sprite at start
		this.renderer.enabled = false;
	}
}
