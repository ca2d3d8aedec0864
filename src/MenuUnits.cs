/*
 * Empty component: its constructor, Start and Update do nothing.
 */
using UnityEngine;

public class MenuUnits : MonoBehaviour {

	public MenuUnits() {
	}

	void Start () {

	}

	void Update () {
	
	}
}
