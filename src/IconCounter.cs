using UnityEngine;

/// <summary>
/// Shows a number from 0 to maxNumber with two digit objects. digit[0] is the ones and digit[1] is
/// the tens.
/// </summary>
public class IconCounter : MonoBehaviour {


	public int targetNumber = 0;
	public int maxNumber;

	
	public GameObject[] digit_obj = new GameObject[2];
	public int[] digit = new int[2];
	
	
	void Start()
	{
		
	}
	

	//Update the number counter to match the number given to it refresh speed is in the update function
	public void refreshNumber(int number)
	{
		targetNumber = number;
		// Clamping keeps the value inside two digits as long as maxNumber is 99 or less. For
		// example, 37 becomes tens 3 and ones 7.
		targetNumber = Mathf.Clamp(targetNumber,0,maxNumber);
		int decompTemp = targetNumber;
		
			digit[1] = decompTemp/10;
			decompTemp -= digit[1]*10;
		
		digit[0] = decompTemp;

		for(int i =0;i<2;i++)
		{
			digit_obj[i].GetComponent<DigitController>().SetNumber(digit[i]);
		}
	}
	
	//every 5th frame run refreshnumber with the most recently given number
	void Update () 
	{

		// Redraws every 5 frames, so a change to targetNumber can show up to 4 frames late.
		if(Time.frameCount%5 == 0)
		{
			refreshNumber(targetNumber);
		}
	}

}
