/*
 * Prints the name of every collider that enters this trigger.
 */
using UnityEngine;

public class TentZone : MonoBehaviour {


	void OnTriggerEnter(Collider c){
		print(c.name);
		if(c.tag == "Ant"){
			
		}
	}

}
