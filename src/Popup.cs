/*
 * On every enable, fades the background from alpha 0 to 0.6 over half a second and bounces the
 * panel from zero scale to full size (z stays 1).
 */
using UnityEngine;

public class Popup : MonoBehaviour {
	public GameObject background;
	public GameObject panel;
	void OnEnable () {
		panel.transform.localScale = new Vector3(0,0,1);
		// A zero-duration tween snaps the alpha to 0 first, so the fade always starts from
		// transparent.
		TweenAlpha.Begin (background, 0f, 0);
		TweenAlpha.Begin (background, 0.5f, 0.6f);
		iTween.ScaleTo(panel,iTween.Hash("x",1,"y",1,"z",1,"time",0.5f,"easetype","easeOutBounce","islocal",true));
	}
	
	void Update () {
	
	}
}
