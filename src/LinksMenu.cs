/*
 * Registers this object as NewMenuController's current menu with the state "LINKS", both on Start
 * and each time it is enabled.
 */
using UnityEngine;

public class LinksMenu : MonoBehaviour {
	
	public GameObject linksPanel;
	public GameObject backButton;
	public GameObject shopButton;
	
	// Use this for initialization
	void Start () {
		NewMenuController.Instance.currentMenu = gameObject;
		NewMenuController.Instance.MenuState = "LINKS";
	}

	/// <summary>
	/// Repeating this on enable keeps the controller's state correct every time the menu is
	/// reopened.
	/// </summary>
	void OnEnable () {
		NewMenuController.Instance.currentMenu = gameObject;
		NewMenuController.Instance.MenuState = "LINKS";
	}

	void HideMenu() {
		gameObject.SetActive(true);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
