/*
 * Starts the object at scale 3.5 and, after delay seconds, shrinks it linearly to 0.42 over one
 * second. The activateOnComplete objects stay hidden until the tween ends, because iTween calls
 * OnCompleted at that point.
 */
using UnityEngine;
using System.Collections;

public class PopOut : MonoBehaviour {
	public float delay;
	private float scaleVal = 0.42f;
	public GameObject[] activateOnComplete;
	void Start () {
	this.gameObject.transform.localScale = new Vector3(3.5f,3.5f,3.5f);
	DisableCompleted();
	StartCoroutine(StartPop());
	}
	void OnEnable(){
	this.gameObject.transform.localScale = new Vector3(3.5f,3.5f,3.5f);
	DisableCompleted();
	StartCoroutine(StartPop());
	}
	private IEnumerator StartPop(){
		yield return new WaitForSeconds(delay);
		// The "oncomplete" key names the method iTween calls on this object when the tween ends,
		// which here is OnCompleted.
		iTween.ScaleTo(this.gameObject,iTween.Hash("x",scaleVal,"y",scaleVal,"z",scaleVal,"time",1.0f,"easetype","linear","islocal",true,"oncomplete","OnCompleted"));
	}
	void Update () {

	}
	void DisableCompleted(){
	foreach(GameObject g in activateOnComplete){
	g.SetActive(false);
	}
	}
	void OnCompleted(){
	foreach(GameObject g in activateOnComplete){
	g.SetActive(true);
	}
	}
}
