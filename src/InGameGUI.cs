/*
 * Holds two shudder transforms and two speed values; Start and Update do nothing.
 */
using UnityEngine;

public class InGameGUI : MonoBehaviour 
{
	private Transform topShudder;
	private Transform bottomShudder;
	private float shudderSpeed = 1200.0f;
	private float bounceShudderSpeed = 450.0f;
	
	void Start () 
	{
	}
	
	void Update () 
	{
	}
}
