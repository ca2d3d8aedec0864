/*
 * Stores a menu unit number and color name; has no behavior.
 */
using UnityEngine;

public class MenuUnitButton : MonoBehaviour {

	public int unitNum;
	public string color = "Blue";

	void Start () {
	
	}

	void Update () {
	
	}
}
