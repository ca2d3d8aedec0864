using UnityEngine;

public class Projectiles : MonoBehaviour {

    private float myDist = 0;
    public float projectileSpeed = 10;
    public float projectileRange = 10;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Distance travelled is the same speed times frame time used for the move, so range is in
        // world units, e.g. speed 10 and range 10 destroy it after about one second.
        transform.Translate(Vector3.forward * Time.deltaTime * projectileSpeed);
        myDist += Time.deltaTime * projectileSpeed;
        // Uses >= so an exact hit on the range still destroys it; a range of zero or less destroys
        // it on the first frame.
        if (myDist >= projectileRange)
            Destroy(gameObject);
	}

   
}
