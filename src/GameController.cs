/*
 * Start spawns a camera rig per player, up to two, from the static players count. Each rig's
 * coroutine additively loads the toolbar scene and renames the Toolbar it finds for that player.
 */
using UnityEngine;
using System.Collections;

public class GameController : MonoBehaviour 
{
	public GameObject playersCameras;
	public GameObject playerToolbar;
	public static int players = 1;
	
	void Start () 
	{
		if (players >= 1)
			StartCoroutine(AddPlayerInfo(1));
		
		if (players == 2)
			StartCoroutine(AddPlayerInfo(2));
	}

	IEnumerator AddPlayerInfo(int p)
	{
		GameObject inst = Instantiate(playersCameras) as GameObject;
		inst.name = "Player_Camera_" + p.ToString();
		inst.GetComponent<TouchCamera>().player = p;

		AsyncOperation async = Application.LoadLevelAdditiveAsync("In-Game-Toolbar");
		// The toolbar is looked up once its additive load is done.
		yield return async;
		inst = GameObject.Find("Toolbar");

		if (inst != null)
		{
			inst.name = "Player_ToolBar_" + p.ToString();
		}
	}

}
