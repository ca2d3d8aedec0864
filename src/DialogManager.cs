/*
 * Keeps a static reference to this manager and, for a given team, activates one randomly chosen
 * win dialog object, but only while no object tagged DialogueObject exists.
 */
using UnityEngine;

public class DialogManager : MonoBehaviour {
	
	public static DialogManager Instance;
	public GameObject[] picsBlue;
	public GameObject[] picsRed;
	public GameObject[] winBlue;
	public GameObject[] winRed;
	
	void Awake()
	{
		Instance = this;
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void ShowRandomWinDialog(string team)
	{
		GameObject g = null;
		// Any team string other than "blue", including "red", picks from winRed; the integer
		// Random.Range excludes its upper bound, so every index stays within the array.
		if(team.Equals("blue") )
		{
			g = winBlue[Random.Range(0,winBlue.Length)];
		}
		else
		{
			g = winRed[Random.Range(0,winRed.Length)];
		}
		
		if(GameObject.FindGameObjectWithTag("DialogueObject") == null)
		{
			if(g!=null)
			{
				g.SetActive(true);
			}
			Debug.Log("ActivateDialog_Morgan");
		}
	}
}
