using UnityEngine;
using System.Collections.Generic;
using U3DXT.iOS.Social;
using U3DXT.iOS.Social.Facebook;
/// <summary>
/// Holds the ant classes making up a team; the list starts empty and nothing here fills it.
/// </summary>
public class PlayerTeamInfo : MonoBehaviour {

	public List<AntClasses> ants = new List<AntClasses>();
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
