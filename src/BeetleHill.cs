/*
 * Animates a mound that rises and then vanishes. For 1.5 seconds its y scale grows at scaleSpeed
 * (8 gives +12), it holds for 3.5 seconds, and then all axes shrink at scaleDownSpeed for 1.5
 * seconds before the object is destroyed.
 */
using UnityEngine;
using System.Collections;

public class BeetleHill : MonoBehaviour {
    private bool scaleUp;
    private bool scaleDown;
    public float scaleSpeed = 8f;
    public float scaleDownSpeed = 13f;
	// Use this for initialization
	void Start () {
        StartCoroutine(Motion());
	}
	
	void FixedUpdate () {
        if (GamePlay.paused)
            return;

        if (scaleUp)
            transform.localScale += Vector3.up * scaleSpeed * Time.deltaTime;
        if (scaleDown)
        {
            transform.localScale -= Vector3.one * scaleDownSpeed * Time.deltaTime;
        }
	}
    private IEnumerator Motion()
    {
        scaleUp = true;
        yield return new WaitForSeconds(1.5f);
        scaleUp = false;
        yield return new WaitForSeconds(3.5f);
        scaleDown = true;
        yield return new WaitForSeconds(1.5f);
        Destroy(gameObject);
    }
}
