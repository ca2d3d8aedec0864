/*
 * Shows an integer on seven digit objects, or four when places is 4 or less, plus thousand and
 * million commas. It redraws every fifth frame from targetNumber. refreshNumber splits the value
 * into decimal digits by repeated division and subtraction, sets leading places to -1, toggles the
 * commas to match the magnitude, and passes each digit to its DigitController.
 */
using UnityEngine;

public class NumberCounter : MonoBehaviour {
	public int targetNumber;
	public int maxNumber;
	public GameObject comma_thousand;
	public GameObject comma_million;
	public GameObject[] digit_obj = new GameObject[7];
	/// <summary>
	/// digit[0] holds the ones and digit[6] the millions, matching digit_obj by index.
	/// </summary>
	public int[] digit = new int[7];
	public int places = 7;

	// Use this for initialization
	void Start () {

	}
	
	public void refreshNumber(int number) {
		targetNumber = number;
		int tempNumber = targetNumber;
		// With four places the higher digits are never split off, so 12345 leaves 12 in digit[3].
		if (places > 4) {
			// For example, 1234567 gives digit[6] to digit[0] as 1, 2, 3, 4, 5, 6 and 7.
			digit [6] = tempNumber / 1000000;
			tempNumber -= digit [6] * 1000000;
			digit [5] = tempNumber / 100000;
			tempNumber -= digit [5] * 100000;
			digit [4] = tempNumber / 10000;
			tempNumber -= digit [4] * 10000;
		}
		digit [3] = tempNumber / 1000;
		tempNumber -= digit [3] * 1000;
		digit [2] = tempNumber / 100;
		tempNumber -= digit [2] * 100;
		digit [1] = tempNumber / 10;
		tempNumber -= digit [1] * 10;
		digit [0] = tempNumber;

		if (targetNumber > 999999) {
			comma_million.SetActive(true);
		}
		if (targetNumber > 999) {
			comma_thousand.SetActive(true);
		}
		// Leading places become -1; for example, 42 gives digit[1]=4 and digit[0]=2 with higher
		// places -1, and 0 still shows digit[0]=0.
		if (places > 4) {
			if (targetNumber < 1000000) {
				digit[6] = -1;
				comma_million.SetActive(false);
			} if (targetNumber < 100000) {
				digit[5] = -1;
			} if (targetNumber < 10000) {
				digit[4] = -1;
			}
		}
		if (targetNumber < 1000) {
			digit[3] = -1;
			comma_thousand.SetActive(false);
		} if (targetNumber < 100) {
			digit[2] = -1;
		} if (targetNumber < 10) {
			digit[1] = -1;
		}

		if ( places > 4 ) {
			for (int i = 6; i >= 0; i--) {
				digit_obj [i].GetComponent<DigitController> ().SetNumber (digit [i]);
			}
		}
		else {
			for (int i = 3; i >= 0; i--) {
				digit_obj [i].GetComponent<DigitController> ().SetNumber (digit [i]);
			}
		}
	}

	// Update is called once per frame
	void Update () {
		// Polling every fifth frame picks up changes to targetNumber within five frames.
		if (Time.frameCount % 5 == 0) {
			refreshNumber(targetNumber);
		}
	}
}
