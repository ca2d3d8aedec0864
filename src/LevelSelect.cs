/*
 * Handles clicks on the level-select screen: a ray from the object named "Camera" that hits a
 * LevelButton while canPress is true calls that button's LoadLevel, then blocks presses for 0.1
 * seconds. SwitchLevelSelected turns off the previous button and shows only the level name whose
 * index matches the chosen button.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;

public class LevelSelect : MonoBehaviour 
{
	public LevelSelectButtons lastButton;
	
	public List<LevelSelectButtons> levelButtons = new List<LevelSelectButtons>();
	
	public List<GameObject> bluePins = new List<GameObject>();
	
	public List<GameObject> blueShadows = new List<GameObject>();
	
	public List<GameObject> levelNames = new List<GameObject>();
	
	public bool canPress = true;
	
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(Input.GetButtonDown("Fire1"))
		{
			Ray ray = GameObject.Find("Camera").camera.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			if(Physics.Raycast(ray, out hit))
			{
				if(hit.transform.gameObject.tag == "LevelButton" && canPress == true)
				{
					hit.transform.gameObject.GetComponent<LevelSelectButtons>().LoadLevel();
					StartCoroutine(PressPause());
				}
			}
		}
	}
	
	IEnumerator PressPause()
	{
		canPress = false;
		yield return new WaitForSeconds(0.1f);
		canPress = true;
	}
	
	public void SwitchLevelSelected(LevelSelectButtons l)
	{
		if(lastButton != null)
			lastButton.TurnOff();
		
		// levelNames and levelButtons are matched by index, so levelButtons needs at least as many
		// entries as levelNames.
		for(int i = 0; i < levelNames.Count; i++)
		{
			if (l == levelButtons[i]) {
				levelNames[i].SetActive(true);
			}
			else {
			levelNames[i].SetActive(false);
			}
		}
		
		
		lastButton = l;
	}
}
