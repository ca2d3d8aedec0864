/*
 * Shows one digit by keeping exactly one of ten number slides active.
 */
using UnityEngine;

public class DigitController : MonoBehaviour {
    public GameObject[] number_slides = new GameObject[10];

	public void SetNumber(int number)
	{
        // -1 blanks the digit. Any other value outside 0 to 9 also leaves all ten slides hidden,
        // since no index matches.
        if (number == -1)
        {
            for (int i = 0; i < 10; i++)
            {
                number_slides[i].SetActive(false);
            }
            return;
        }
        else
        {
            for (int i = 0; i < 10; i++)
            {
                if (i == number)
                {
                    number_slides[i].SetActive(true);
                }
                else
                {
                    number_slides[i].SetActive(false);
                }
            }
        }
	}
}
