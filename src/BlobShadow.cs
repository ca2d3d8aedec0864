/*
 * Keeps the shadow turned toward the hip transform, and removes itself if no hip is assigned.
 */
using UnityEngine;

public class BlobShadow : MonoBehaviour {
    public Transform hip;
    void Start () {
        if (hip == null)
            Destroy(gameObject);
	}

	void Update () {
        if (GamePlay.paused)
            return;
        transform.LookAt(hip);
	}
}
