/*
 * Shows one picture in each of five slots, each with 13 choices, based on the index stored in
 * slot. It also swaps blue or red team sprites to match MenuController.team. While refresh is
 * true, Update redraws every frame.
 */
using System.Collections.Generic;
using UnityEngine;

public class PolaroidController : MonoBehaviour {
	public int[] slot;
	public GameObject[] slot0Pics;
	public GameObject[] slot1Pics;
	public GameObject[] slot2Pics;
	public GameObject[] slot3Pics;
	public GameObject[] slot4Pics;
	public List<GameObject> blueSprites = new List<GameObject>();
	public List<GameObject> redSprites = new List<GameObject>();
	public NewMenuController MenuController;
    public bool refresh;
	void Start () {
		
	}
	
	public void SetColor(){
	// A team other than "blue" or "red" leaves every sprite as it is.
	if(MenuController.team == "blue"){
		for(int i=0;i<blueSprites.Count;i++){
		blueSprites[i].SetActive(true);
		}
		for(int j=0;j<redSprites.Count;j++){
		redSprites[j].SetActive(false);
		}
	}
	else if(MenuController.team == "red"){
		for(int i=0;i<blueSprites.Count;i++){
		blueSprites[i].SetActive(false);
		}
		for(int j=0;j<redSprites.Count;j++){
		redSprites[j].SetActive(true);
		}
	}
	}
	void refreshPolaroid(){
		// The count of 13 is fixed, so each slotNPics array needs at least 13 entries and slot
		// needs at least five. An index outside 0–12, such as -1, hides every picture in that
		// slot.
		for(int i=0;i<13;i++){
			if(slot[0]==i){
				slot0Pics[i].SetActive(true);
			}else{
				slot0Pics[i].SetActive(false);
			}
			if(slot[1]==i){
				slot1Pics[i].SetActive(true);
			}else{
				slot1Pics[i].SetActive(false);
			}
			if(slot[2]==i){
				slot2Pics[i].SetActive(true);
			}else{
				slot2Pics[i].SetActive(false);
			}
			if(slot[3]==i){
				slot3Pics[i].SetActive(true);
			}else{
				slot3Pics[i].SetActive(false);
			}
			if(slot[4]==i){
				slot4Pics[i].SetActive(true);
			}else{
				slot4Pics[i].SetActive(false);
			}
		}
	}
	void Update () {
		if(refresh){
		refreshPolaroid();	
		}
	}
}
