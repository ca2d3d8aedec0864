/*
 * Popup that calls FacebookManager's Login, then deactivates its own GameObject to close.
 */
using UnityEngine;

public class FacebookPopup : MonoBehaviour {
	public void LoginToFacebook() {
		FacebookManager.instance.Login();
		ClosePopup();
	}

	public void ClosePopup() {
		gameObject.SetActive(false);
	}
}
