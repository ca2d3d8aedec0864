using UnityEngine;

public class Blink : MonoBehaviour {
    public float lTimer;    
    public UISprite sprite;
    public float multi = 3;
    public float addi = 1;
    public float interval = 0.01f;
    void Start () {
	
	}

	// Update is called once per frame
	void Update () {

        //the value between 0 and 1
        float t = Mathf.Cos(lTimer* multi)*0.5f+0.5f;

        // lTimer advances by interval once per frame, so blink speed follows the frame rate.
        lTimer += interval;
        sprite.color = new Color(1,1,1,t);
	}
}
