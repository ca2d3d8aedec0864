/*
 * Each frame the left mouse button is held, logs the object name, raycasts 200 units from cam and
 * presses any Button-tagged GUIButton hit.
 */
using UnityEngine;

public class GUIButtonController : MonoBehaviour 
{
	public Camera cam;

	void Start () 
	{
	
	}
	
	void Update () 
	{
		if(Input.GetMouseButton(0))
		{
			print (gameObject.name);
			Ray ray = cam.ScreenPointToRay( Input.mousePosition );
			RaycastHit hit;
			if(Physics.Raycast(ray, out hit, 200)){
				if(hit.transform.gameObject.tag == "Button")
				{
					hit.transform.gameObject.GetComponent<GUIButton>().ClickedButton();
				}
			}
		}
	}
}
