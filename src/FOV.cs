using UnityEngine;

public class FOV : MonoBehaviour {
    public float minHeight;
    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	    // Clamps only the z axis upward; a position already at or above minHeight is left as is.
	    if(this.transform.position.z < minHeight)
        {
            Vector3 pos = this.transform.position;
            pos.z = minHeight;
            this.transform.position = pos;
        }
	}
}
