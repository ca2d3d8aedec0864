using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Fades the tree as a camera gets near on the ground plane and hides it when a camera is within
/// min.
/// </summary>
public class TreeHide : MonoBehaviour {
	public GameObject tree;
	
	public List<GameObject> pCamera = new List<GameObject>();
	
	private Color tColor;
	
	public int min = 2;
	
	public int max = 5;
	
	private bool canHide = false;

	// Use this for initialization
	void Start () {
		tColor = tree.renderer.material.color;
		
		// Waits 3 seconds so cameras created at scene start already exist.
		Invoke("FindCameras",3);
	}
	
	void FindCameras(){
		GameObject[] obj = GameObject.FindGameObjectsWithTag("MainCamera");
		
		foreach(GameObject o in obj){
			pCamera.Add(o);
			canHide = true;
		}
		
	}
	
	// Update is called once per frame
	void Update () {
		
		if(canHide){
			// Every camera writes the same tree in turn, but only one nearer than those before it,
			// so the nearest camera decides its state.
			float nearest = Mathf.Infinity;
			for(int  i = 0; i < pCamera.Count; i++){
				float distance = Vector3.Distance(new Vector3(transform.position.x,0,transform.position.z),new Vector3(pCamera[i].transform.position.x,0,pCamera[i].transform.position.z));
				if(distance >= nearest)
					continue;
				nearest = distance;
				
				if(max > distance &&  min < distance){
					tree.SetActive(true);
					// Alpha runs 0 to 1 across the band; with min 2, max 5, distance 3.5 gives
					// 0.5.
					float dis = (distance - min)/(max - min);
					tree.transform.renderer.material.color  = new Color(tColor.r,tColor.g,tColor.b,dis);
				}else if(min > distance){
					tree.SetActive(false);
				}else{
					tree.SetActive(true);
	 				tree.transform.renderer.material.color  = tColor;
				}
			}
			
		}
	}
}
