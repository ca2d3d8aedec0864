/*
 * Makes this object the controller's current menu at start and on each enable; enabling also
 * starts the main menu, state MAIN.
 */
using UnityEngine;

public class MainMenuScript : MonoBehaviour {

    // Use this for initialization
    void Start () {
        NewMenuController.Instance.currentMenu = gameObject;
    }

    void OnEnable()
    {
        NewMenuController.Instance.currentMenu = gameObject;
        GameObject.Find("MenuController").GetComponent<NewMenuController>().StartMainMenu();
        NewMenuController.Instance.MenuState = "MAIN";
    }
}
