/*
 * Latches clicked on OnClick for polling scripts to read, unless isAlwaysFalse holds it false.
 */
using UnityEngine;

public class ClickedOnClick : MonoBehaviour
{
	public bool clicked = false;
	public string activateScript;
	public bool isAlwaysFalse = false;
	void Update()
	{
	
	}
	void OnClick()
	{
		if(isAlwaysFalse == true)
		{
			clicked = false;
			return;
		}
		clicked = true;
	}
}
