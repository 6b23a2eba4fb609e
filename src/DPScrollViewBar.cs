/*
 * Keeps a drag handle between two bounds in step with a DPScrollView and, when enableDrag is set,
 * lets the handle be dragged to scroll the view. The handle follows ScrollPercent through the
 * view's update notification, while a drag on the handle maps its position back to a percent for
 * SetPositionByPercent.
 */
using UnityEngine;
using ZenvoRix;

public class DPScrollViewBar : MonoBehaviour
{
	#region Parameters Settings
	[SerializeField]
	DPScrollView dpScrollView;
	[SerializeField]
	Transform drag;
	[SerializeField]
	Transform bound1;
	[SerializeField]
	Transform bound2;

	[SerializeField]
	DPRaycastReceiver dpRaycastReceiver;
	[SerializeField]
	Camera targetCamera;
	[SerializeField]
	bool isHorizontal = false;

	[SerializeField]
	bool enableDrag = false;
	#endregion
	
	#region Parameters
	bool isTouch = false;
	int fingerID = -1;
	#endregion

	void OnDestroy()
	{
		// The view and receiver subscriptions are always removed; the global touch events only
		// while a handle drag is in progress.
		dpScrollView.scrollPositionUpdateNotify -= ScrollPositionUpdated;
		dpRaycastReceiver.OnTouch -= OnTouch;

		if(DPTouchEventSender.Instance == null || !isTouch)
		{
			return;
		}
		
		DPTouchEventSender.Instance.OnTouchUp -= OnTouchUp;
		DPTouchEventSender.Instance.OnTouching -= OnTouching;
	}

    void Awake()
    {
        dpScrollView.scrollPositionUpdateNotify += ScrollPositionUpdated;
        ScrollPositionUpdated();
		
		dpRaycastReceiver.OnTouch += OnTouch;
    }

	void ScrollPositionUpdated()
	{
		// While the user drags the handle, the finger places it, not scroll updates.
		if(isTouch && enableDrag)
		{
			return;
		}
		
		float boundDistance = isHorizontal ? bound2.position.x - bound1.position.x : bound2.position.y - bound1.position.y;
		float bound1Position = isHorizontal? bound1.position.x : bound1.position.y;
		// With bounds at 0 and 4 and ScrollPercent 0.25, the handle sits at 1.
		float dragPosition = bound1Position + boundDistance * dpScrollView.ScrollPercent;
		
		if(isHorizontal)
		{
			drag.position = new Vector3(dragPosition, drag.position.y, drag.position.z);
		}
		else
		{
			drag.position = new Vector3(drag.position.x, dragPosition, drag.position.z);
		}
	}

	void OnTouch(DPRaycastHit touch)
	{
		if(!enableDrag)
		{
			return;
		}

        if (isTouch)
        {
            return;
        }

		fingerID = touch.touch.fingerId;

        // Grabbing the handle halts the view's inertia and snap-back.
        dpScrollView.StopScrollMove();

		isTouch = true;

		DPTouchEventSender.Instance.OnTouchUp += OnTouchUp;
		DPTouchEventSender.Instance.OnTouching += OnTouching;
	}
	
	void OnTouchUp(DPTouch touch)
	{
		if(!isTouch || touch.fingerId != fingerID)
		{
			return;
		}
		
		DPTouchEventSender.Instance.OnTouchUp -= OnTouchUp;
		DPTouchEventSender.Instance.OnTouching -= OnTouching;
		
		isTouch = false;
		// Release also applies the lift position, so the handle ends where the finger left.
		SetTouchPosition(touch);
	}
	
	void OnTouching(DPTouch touch)
	{
		if(!isTouch || touch.fingerId != fingerID)
		{
			return;
		}
		
		SetTouchPosition(touch);
	}
	
    void SetTouchPosition(DPTouch touch)
	{
		Vector3 touchPoint = targetCamera.ScreenToWorldPoint (touch.touchPosition);
		float currentPosition = isHorizontal ? touchPoint.x : touchPoint.y;

		float bound1Position = isHorizontal? bound1.position.x : bound1.position.y;
		float bound2Position = isHorizontal? bound2.position.x : bound2.position.y;

		// The finger is clamped to the bounds; with bounds 0 and 4 and a finger at 3, the view is
		// set to 3 / 4 = 0.75.
		currentPosition = currentPosition < bound1Position ? bound1Position : currentPosition;
		currentPosition = currentPosition > bound2Position ? bound2Position : currentPosition;

        float distance = bound2Position - bound1Position;

        if (currentPosition >= bound1Position && currentPosition <= bound2Position)
        {
			drag.position = new Vector3(isHorizontal ? currentPosition : drag.position.x, isHorizontal ? drag.position.y : currentPosition, drag.position.z);
			
			dpScrollView.SetPositionByPercent((currentPosition - bound1Position) / distance);
        }
    }
}
