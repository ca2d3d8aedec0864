/*
 * Start runs Loading before Loaded, so async is assigned before Loaded reads it. The scene then
 * waits at 0.9 progress, gets three more seconds, and only then activates.
 */
using UnityEngine;
using System.Collections;

public class LoadingScreen : MonoBehaviour {

	AsyncOperation async;  

	// Use this for initialization
	void Start () {
		StartCoroutine(Loading());
		StartCoroutine(Loaded());
	}
	
	IEnumerator Loading() {
		async = Application.LoadLevelAsync("NewMenu");
		async.allowSceneActivation = false;
		yield return async;
	}
	IEnumerator Loaded(){
	
		while(async.progress < 0.9f){
	    yield return new WaitForEndOfFrame();
		}
		yield return new WaitForSeconds(3.0f);
		async.allowSceneActivation = true;
	}
}
