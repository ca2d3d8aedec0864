/*
 * Shows scroll arrows for the current team's centring panel. On enable it picks the blue or red
 * panel, end items and arrows, and hides all four arrows. Each frame it then hides the arrow that
 * would point past the centred end item and shows both arrows otherwise.
 */
using UnityEngine;

public class HideArrow : MonoBehaviour {

	public GameObject Panel;
	public UICenterOnChild panelCenter; 
	public GameObject panelBlue;
	public GameObject panelRed;
	public GameObject LeftObject;
	public GameObject RightObject;

	public GameObject LeftObjectB;
	public GameObject RightObjectB;
	public GameObject LeftObjectR;
	public GameObject RightObjectR;
	public GameObject LeftArrow;
	public GameObject RightArrow;
	public GameObject LeftArrowB;
	public GameObject RightArrowB;
	public GameObject LeftArrowR;
	public GameObject RightArrowR;

	float minLimit = -495f;
	float maxLimit = 500f;


	void  OnEnable ()
	{
		if(NewMenuController.Instance.team == "blue")
		{
			Panel = panelBlue;
			LeftObject = LeftObjectB;
			RightObject = RightObjectB;
			LeftArrow = LeftArrowB;
			RightArrow = RightArrowB;
		}
		else
		{
			Panel = panelRed;
			LeftObject = LeftObjectR;
			RightObject = RightObjectR;
			LeftArrow = LeftArrowR;
			RightArrow = RightArrowR;
		}

		// All four arrows start hidden, so the other team's pair stays off; Update only touches
		// the chosen team's pair.
		LeftArrowB.SetActive(false);
		LeftArrowR.SetActive(false);
		
		RightArrowB.SetActive(false);
		RightArrowR.SetActive(false);

		panelCenter = Panel.GetComponent<UICenterOnChild>();
	}

	private void Update ()
	{
		if(panelCenter.centeredObject == LeftObject)
		{
			LeftArrow.SetActive(false);
			RightArrow.SetActive(true);
		}
		else if(panelCenter.centeredObject == RightObject)
		{
			RightArrow.SetActive(false);
			LeftArrow.SetActive(true);
		}
		else
		{
			// This branch also covers a null centeredObject before any child has been centred, so
			// both arrows show.
			RightArrow.SetActive(true);
			LeftArrow.SetActive(true);
		}

		
	}
}
