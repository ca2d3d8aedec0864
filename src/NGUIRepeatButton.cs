/*
 * Scrolls an NGUI panel sideways while a left or right arrow is held, stepping a target position
 * and clip offset each frame and easing the panel toward them. Pressing turns off dragging,
 * centring and any spring so they don't fight the movement. Update turns dragging and centring
 * back on once neither linked arrow is held.
 */
using UnityEngine;

[RequireComponent (typeof (BoxCollider))]
public class NGUIRepeatButton : MonoBehaviour 
{
	public float delay = 1.0f;
	public float interval = 0.25f;
	public UIPanel panel;
	public UIDraggablePanel dragPanel;
	public UICenterOnChild centerOnChild;
	public bool mIsPressed;
	float mNextClick = 0f;

	bool otherPressed;

	float xVal;
	float clipValue = 5;
	float speed = 250;

	/// <summary>
	/// Both must be set, since Update reads them every frame.
	/// </summary>
	public NGUIRepeatButton leftArrow;
	public NGUIRepeatButton rightArrow;

	public SpringPanel springPanel;

		void OnPress (bool isPressed)
		{
				if(springPanel == null)
					springPanel = panel.gameObject.GetComponent<SpringPanel>();

				if(springPanel != null )
						springPanel.enabled = false;

				dragPanel.enabled = false;
				centerOnChild.enabled = false;

				mIsPressed = isPressed;

		
	
				otherPressed=true;
		

	
				if(mIsPressed)
				{
						// Each press steps on from where the panel is now, after a drag or the other arrow.
						xVal = panel.transform.localPosition.x;
						clipValue = panel.clipRange.x;
						PerformAction();
			

				}
			
				else
				{
						mIsPressed = false;
				}
			
	
		}
	
		void Update ()
		{
				if(mIsPressed)
				{
							mNextClick = Time.realtimeSinceStartup + interval;
							PerformAction();

					ChangePosition(xVal, clipValue);

				}



			if(!leftArrow.mIsPressed && !rightArrow.mIsPressed)
			{
				dragPanel.enabled = true;
				centerOnChild.enabled = true;
			}

		
		}
	
		void PerformAction ()
		{
			// Direction comes from the object name: a name containing "Left" moves the target 10
			// left and the clip 10 right, and any other name does the reverse.
			if (transform.name.Contains("Left"))
			{
			
			xVal -= 10;
			clipValue +=10;
			}
			
			else
			{
			xVal += 10;
			clipValue -= 10;
			}
		}

	void ChangePosition(float x, float clipVal)
	{

		// Only these copies are clamped, so xVal keeps changing while the button is held. From x
		// 0, a right press takes xVal to 10, 20 and so on, but the target stays 0 and the clip
		// stays 5.
		x = Mathf.Clamp(x,-495,0);
		clipVal = Mathf.Clamp(clipVal, 5,490);

		
		
		Transform currentTrans = panel.cachedTransform;
		Vector4 currentClip = panel.clipRange;
		
		Vector3 dragPos = dragPanel.transform.localPosition;
		currentClip.x = clipVal;
			

			// MoveTowards moves at most speed × smoothDeltaTime per frame, 250 units per second,
			// so the panel eases toward the target.
			panel.transform.localPosition = Vector3.MoveTowards(panel.transform.localPosition, new Vector3(x,panel.transform.localPosition.y,panel.transform.localPosition.z), Time.smoothDeltaTime * speed); 
			panel.clipRange = Vector4.MoveTowards (panel.clipRange, currentClip, Time.smoothDeltaTime * speed);

	}


}
