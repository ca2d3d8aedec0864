/*
 * Plays a close-and-open shutter transition each time the object is enabled, then deactivates
 * itself, so callers only need SetActive(true). Timeline: the halves bounce to y 0 by 0.7 s and
 * the effect turns on at 0.35 s. At 1.1 s the halves open to ±500 and finish by 1.6 s. The effect
 * and the object turn off at 1.85 s.
 */
using UnityEngine;

public class ShutterAction : MonoBehaviour {
	public GameObject shutterTop; 
	public GameObject shutterEffect;
	public GameObject shutterBot;
	void OnEnable () {
		SlamShutters();
	}
	void SlamShutters(){
	// No start position is set, so the halves move from where they are, which after an earlier run
	// is ±500.
	iTween.MoveTo(shutterTop,iTween.Hash("y",0.0f,"time",0.7,"easetype","easeOutBounce","islocal",true));
	iTween.MoveTo(shutterBot,iTween.Hash("y",0.0f,"time",0.7,"easetype","easeOutBounce","islocal",true));
	Invoke("ShutterEffect",0.35f);
	Invoke("OpenShutters",1.1f);
	}
	void ShutterEffect(){
	shutterEffect.SetActive(true);
	Invoke("EffectOff",1.5f);
	}
	void OpenShutters(){
	iTween.MoveTo(shutterTop,iTween.Hash("y",500f,"time",0.5,"easetype","easeInQuad","islocal",true));
	iTween.MoveTo(shutterBot,iTween.Hash("y",-500f,"time",0.5,"easetype","easeInQuad","islocal",true));
	}
	void EffectOff(){
	shutterEffect.SetActive(false);
	this.gameObject.SetActive(false);
	}
	void Update () {
	
	}
}
