using UnityEngine;



/// <summary>
/// Turns this model about its y axis as the pointer is dragged sideways.
/// </summary>
public class UnitRotate : MonoBehaviour {
	
	public float speed;
	private Vector3 mDelta;
	public Camera c;
	
	bool turrning;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
		// A drag starts only when the press hits this object within 300 units. It then continues
		// until release, even off the object.
		if(Input.GetMouseButton(0)){
					Ray ray = c.ScreenPointToRay (Input.mousePosition);
			RaycastHit hit;
			if(Physics.Raycast(ray, out hit, 300f)){
				if(hit.transform.gameObject == gameObject){
					if(!turrning){
						mDelta = Input.mousePosition;
						turrning = true;
					}
				}
			}
			
			
		}else if(Input.touchCount >0){
					Ray ray = c.ScreenPointToRay (Input.GetTouch(0).position);
			RaycastHit hit;
			if(Physics.Raycast(ray, out hit,300f)){
				if(hit.transform.gameObject == gameObject){
					if(!turrning){
						mDelta = Input.GetTouch(0).position;
						turrning = true;
						
					}
					
				}
			}
				
		}else{
					turrning = false;
				}
		
		if(turrning == true){
							// The pointer that started the drag: the mouse while its button is held, else the touch.
							Vector3 pos = Input.GetMouseButton(0) ? Input.mousePosition : (Vector3)Input.GetTouch(0).position;
							float dPos = pos.x - mDelta.x;
							
							// Example: a 10 pixel drag to the right turns the model by -10 degrees
							// about y.
							transform.Rotate(0, -dPos, 0);
							// The reference resets every frame, so each step uses only that
							// frame's movement.
							mDelta = pos;
		}
		
	}
}
