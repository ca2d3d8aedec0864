/*
 * Each time the object starts or is enabled, it is shrunk to zero and, after delay seconds,
 * bounces up to scaleTo over one second.
 */
using UnityEngine;
using System.Collections;

public class PopIn : MonoBehaviour {
	public float delay;
	public Vector3 scaleTo = new Vector3(1.0f,1.0f,1.0f);
	void Start () {
	this.gameObject.transform.localScale = new Vector3(0,0,0);
		StartCoroutine(StartPop());
	}
	void OnEnable(){
	this.gameObject.transform.localScale = new Vector3(0,0,0);
	// An object named "Stars" gets scale 0.6, 0.6, 1 and position (0, 10, 0); the new scaleTo
	// stays set for later enables.
	if(this.gameObject.name == "Stars"){
		scaleTo = new Vector3(0.6f,0.6f,1.0f);
		this.transform.localPosition = new Vector3(0,10,0);
	}
		StartCoroutine(StartPop());
	}
	private IEnumerator StartPop(){
		// The scale stays at zero during the delay.
		yield return new WaitForSeconds(delay);
		iTween.ScaleTo(this.gameObject,iTween.Hash("x",this.scaleTo.x,"y",this.scaleTo.y,"z",this.scaleTo.z,"time",1.0f,"easetype","easeOutBounce","islocal",true));
	}
	void Update () {
		
	}
}
