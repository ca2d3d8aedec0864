/*
 * Plays the object's default animation on start. Gone then plays FX_XDeath and destroys the object
 * one second later.
 */
using UnityEngine;
using System.Collections;

public class UnitX : MonoBehaviour {
	
	
	public bool destroying;

	void Start () {
		
		animation.Play();
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void Gone () {
		
		// The flag stops repeat calls from restarting the clip or starting a second delayed
		// Destroy.
		if(!destroying){
			
			destroying = true;
			
			animation["FX_XDeath"].speed = 1;
			
			animation.Play("FX_XDeath");
			
			StartCoroutine(Des());
		}
	}
	
	IEnumerator Des(){
		
		yield return new WaitForSeconds(1f);
		
		Destroy(gameObject);
		
	}
}
