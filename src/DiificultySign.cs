/*
 * Shows the badge for the menu's current difficulty, or a two-player badge instead when the saved
 * SinglePlayer value is 2 or a real-time match is running. The difficulty is read from the
 * MenuController object each time this is enabled.
 */
using UnityEngine;

public class DiificultySign : MonoBehaviour {

	public GameObject twoPlayers;
	void OnEnable ()
	{
		// Slot 0 is moved back onto slot 1's position before any shift, so the 1500-unit left
		// offset below starts from the same place on every enable instead of adding up.
		signs[0].transform.localPosition = signs[1].transform.localPosition;

		if(!Multiplayer.realTimeMatch){
			twoPlayers.SetActive(false);
		}

		string diff = GameObject.Find("MenuController").GetComponent<NewMenuController>().difficulty;

		if(diff == "EASY"){
			signs[0].SetActive(true);
			signs[1].SetActive(false);
			signs[2].SetActive(false);
			signs[3].SetActive(false);
		}

		if(diff == "NORM"){
			signs[0].SetActive(false);
			signs[1].SetActive(true);
			signs[2].SetActive(false);
			signs[3].SetActive(false);
		}

		if(diff == "HARD"){
			signs[0].SetActive(false);
			signs[1].SetActive(false);
			signs[2].SetActive(true);
			signs[3].SetActive(false);
		}


		if(diff == "KAMA"){
			signs[0].SetActive(false);
			signs[1].SetActive(false);
			signs[2].SetActive(false);
			signs[3].SetActive(true);
		}

		// This check runs after the difficulty checks and overrides them: slots 1 to 3 are hidden
		// and slot 0 is moved 1500 units left.
		if(ConvertToES.GetInt("SinglePlayer") == 2){
			twoPlayers.SetActive(true);
			signs[0].transform.localPosition +=Vector3.left*1500;
			signs[1].SetActive(false);
			signs[2].SetActive(false);
			signs[3].SetActive(false);
		}
		else if(Multiplayer.realTimeMatch){
			twoPlayers.SetActive(true);
			signs[0].transform.localPosition +=Vector3.left*1500;
			signs[1].SetActive(false);
			signs[2].SetActive(false);
			signs[3].SetActive(false);
		}


	}
	/// <summary>
	/// The four badges are expected in the order EASY, NORM, HARD, KAMA, to match the string checks
	/// in OnEnable.
	/// </summary>
	public GameObject[] signs = new GameObject[4];
}
