/*
 * Empty component; Start and Update have no body.
 */
using UnityEngine;

public class GameCenterController : MonoBehaviour 
{
	void Start () 
	{
	}
	
	void Update () 
	{
		
	}
}
