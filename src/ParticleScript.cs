using UnityEngine;

public class ParticleScript : MonoBehaviour {
	public float timer = 0.005f;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		timer -= Time.deltaTime;
		// The default 0.005 s usually elapses within one frame, so the object is destroyed on its
		// first or second Update.
		if (timer <=0){
			Destroy(gameObject);
		}
	}
}
