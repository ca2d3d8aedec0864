/*
 * Zeroes the scale at start; after ScaleUp, x and y grow each frame until x reaches the start
 * value, then snap to it.
 */
using UnityEngine;

public class ScaleImage : MonoBehaviour {

    private bool scaleUp;

    private Vector3 startScale;

    private float scaleSpeed = 2f;

	// Use this for initialization
	void Start () {

        startScale = transform.localScale;
        transform.localScale = Vector3.zero;

	}
	
	// Update is called once per frame
    void Update()
    {

        if (scaleUp)
        {
            if (transform.localScale.x < startScale.x)
            {
                // Z stays 1 while growing; at 2 per second an x of 1 takes half a second.
                transform.localScale = new Vector3(transform.localScale.x + scaleSpeed * Time.deltaTime, transform.localScale.y + scaleSpeed * Time.deltaTime, 1f);
            }
            else
            {
                transform.localScale = startScale;
            }
        }
	}

    public void ScaleUp()
    {
        scaleUp = true;
    }
}
