/*
 * Each unpaused frame, shifts the object along its local y by 0.005 times a cosine with a period
 * of about 3.14 seconds.
 */
using UnityEngine;

public class Bob : MonoBehaviour {
    private float timerCos;
    private void Start()
    {

    }
    private void Update()
    {
        if (GamePlay.paused)
            return;
        timerCos += Time.deltaTime;
        transform.Translate(new Vector3(0, Mathf.Cos(timerCos * 2) * 0.005f, 0));
    }
}
