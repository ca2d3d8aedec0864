/*
 * Shows one item slot. A value of -1 hides the slot, and values 0 to 9 turn on the matching icon
 * and turn off the rest. The amount is passed to the slot's counter.
 */
using UnityEngine;

public class InventoryGizmo : MonoBehaviour {


	public GameObject counter;
	public int amount;
	public GameObject[] icons = new GameObject[13];
	public int value = -1;

	public void RefreshSlot()
	{
		if(value == -1)
		{
			this.gameObject.SetActive(false);
		}
		else
		{
			for(int i=0;i <10;i++)
			{
				if(value == i)
				{
					icons[i].SetActive(true);
				}
				else
				{
					icons[i].SetActive(false);
				}
			}
		}
		// The counter is updated even when the slot is hidden, and IconCounter applies it on its
		// next fifth-frame refresh.
		counter.GetComponent<IconCounter>().targetNumber = amount;
	}

	// Update is called once per frame
	void Update () {
	
	}

}
