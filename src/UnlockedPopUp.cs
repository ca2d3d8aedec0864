/*
 * Popup for one unlocked character or item. Each Show call first hides everything, then turns on
 * the icon and name at index. Character arrays and item arrays must have an entry at that index.
 * The team color picks the blue or red icon set; any other color shows only the name.
 */
using UnityEngine;

public class UnlockedPopUp : MonoBehaviour {
	public GameObject iconBlue;
	public GameObject iconRed;
	public GameObject[] charNames = new GameObject[13];
	public GameObject[] charIconsBlue =  new GameObject[13];
	public GameObject[] charIconsRed =  new GameObject[13];
	public GameObject[] itemIcons =  new GameObject[10];
	public GameObject[] itemNames =  new GameObject[10];
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public void ShowPopUpCharacters(int index,string teamColor){
		HideEverything();
		if(teamColor == "blue"){
		iconBlue.SetActive(true);
		charIconsBlue[index].SetActive(true);
		}else if(teamColor == "red"){
		iconRed.SetActive(true);
		charIconsRed[index].SetActive(true);
		}
		// The name shows whatever the team color is.
		charNames[index].SetActive(true);
	}
	public void ShowPopUpItems(int index){
		HideEverything();
		itemIcons[index].SetActive(true);
		itemNames[index].SetActive(true);
	}
	void ClosePopUp(){
	HideEverything();
	this.gameObject.SetActive(false);
	}
	void HideEverything(){
	iconBlue.SetActive(false);
	iconRed.SetActive(false);
	Hide(charIconsBlue);
	Hide(charIconsRed);
	Hide(charNames);
	Hide(itemIcons);
	Hide(itemNames);
	}
	void Hide(GameObject[] objs){
		// Every element must be assigned, because a null entry throws here and stops the rest of
		// the hiding.
		for(int i =0;i<objs.Length;i++){
		objs[i].SetActive(false);
		}
	}
}
