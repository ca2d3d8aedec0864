/*
 * Keeps exactly one title active, titles[d]; DailyMenu passes 0 to 6 for weekdays and 7 and 8 as
 * markers.
 */
using UnityEngine;

public class DayTitle : MonoBehaviour
{
	
	public int myDay = 0;
	public GameObject[] titles = new GameObject[9];
	void Start ()
	{
	
	}
	
	void Update ()
	{
	
	}
	
	public void SetDay (int d)
	{
		myDay = d;
		for (int i = 0; i < titles.Length; i++) {
			titles [i].SetActive (false);
		}
		titles [d].SetActive (true);
	}
}
