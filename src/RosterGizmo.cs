/*
 * Shows the one icon among 13 that matches value, or hides the whole object when value is -1.
 */
using UnityEngine;

public class RosterGizmo : MonoBehaviour {
	public GameObject[] icons = new GameObject[13];
	public int value = -1;
	
	public void RefreshSlot(){
		if(value == -1){
		this.gameObject.SetActive(false);
		}else{
		// Any value outside 0–12 other than -1 hides all 13 icons but keeps the object active.
		for(int i=0;i<13;i++){
			if(value!= i){
				icons[i].SetActive(false);
			}else{
				icons[i].SetActive(true);
			}
		}
		}
	}
	
	
	void Update () {
	
	}
}
