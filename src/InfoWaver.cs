/*
 * Makes the object play a random one-second bounce (a tilt, a hop or a swell) at random gaps of
 * min_delay to max_delay seconds.
 */
using UnityEngine;

public class InfoWaver : MonoBehaviour {

	public float delay;
	public float min_delay;
	public float max_delay;

	// Use this for initialization
	void Start () {
		delay = Time.time+Random.Range(min_delay,max_delay);
	}
	
	// Update is called once per frame
	void Update () 
	{
		// The timer is checked only every tenth frame, so an animation can start up to ten frames
		// late.
		if(Time.frameCount%10 == 0)
		{
			if(delay < Time.time)
			{
				delay = Time.time+Random.Range(min_delay,max_delay);
				AnimateIcon();
			}
		}
	}

	void AnimateIcon()
	{
		// The integer Random.Range excludes its upper bound, so this gives 0, 1 or 2.
		int whichOne = Random.Range(0,3);

		switch(whichOne)
		{
		case 0:
		{
			this.gameObject.transform.localEulerAngles = new Vector3(0,0,Random.Range(-45f,45f));
			iTween.RotateTo(this.gameObject, iTween.Hash("z", 0f, "time", 1f, "easetype", "easeOutBounce", "islocal", true));
		}
		break;
		case 1:
		{
			Vector3 lepos = this.gameObject.transform.localPosition;
			lepos.y +=35;
			this.gameObject.transform.localPosition = lepos;
			// The object is lifted 35 units, then bounces back down to its earlier y.
			iTween.MoveTo(this.gameObject, iTween.Hash("y", lepos.y-35, "time", 1f, "easetype", "easeOutBounce", "islocal", true));
		}
		break;
		case 2:
		{
			Vector3 scale = this.gameObject.transform.localScale;
			Vector3 goalSize = scale;

			// The object grows by 25%, then bounces back to the scale it had before.
			scale *= 1.25f;
			this.gameObject.transform.localScale = scale;
			iTween.ScaleTo(this.gameObject, iTween.Hash("scale", goalSize, "time", 1f, "easetype", "easeOutBounce", "islocal", true));
		}
		break;
		}
	}
}
