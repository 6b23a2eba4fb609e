/*
 * Detects a quick horizontal swipe that starts on this object's raycast receiver. The touch
 * records the start time and screen position, then waits for that finger's global touch-up. On
 * touch-up it compares horizontal travel and duration with the limits and fires the left or right
 * UnityEvent, then the matching Action.
 */
using UnityEngine;
using ZenvoRix;

public class SwapGesture : MonoBehaviour
{
    #region Public Parameters
    [SerializeField]
    UnityEngine.Events.UnityEvent swapToLeftHandler;
    [SerializeField]
    UnityEngine.Events.UnityEvent swapToRightHandler;
	//
	public System.Action OnSwapToLeft = null;
	public System.Action OnSwapToRight = null;
	#endregion

	#region Settings Parameters
	public float timeLimit = 2;
	/// <summary>
	/// distanceLimit is in the touch's screen position units; timeLimit is in seconds.
	/// </summary>
	public float distanceLimit = 20; 
	#endregion

	#region Private Parameters
	DPRaycastReceiver dpRaycastReceiver;
	int fingerID = City2Utils.DefaultFingerID;

    /// <summary>
    /// Holds the start time until release, then the elapsed time.
    /// </summary>
    float swapTime = 0;
    Vector2 swapPosition = Vector2.zero;
	#endregion


	#region Compoment Lifecycle Callbacks
	void OnDestroy()
	{
		if(DPTouchEventSender.Instance == null || fingerID == City2Utils.DefaultFingerID)
		{
			return;
		}
		
		DPTouchEventSender.Instance.OnTouchUp -= OnTouchUp;
	}
	
	void Awake()
	{
        dpRaycastReceiver = GetComponent<DPRaycastReceiver>();
        dpRaycastReceiver.OnTouch += OnTouch;

		// Handlers left unassigned are replaced with empty events, so Invoke needs no null check.
		if (swapToLeftHandler == null)
		{
			swapToLeftHandler = new UnityEngine.Events.UnityEvent();
		}
		
		if (swapToRightHandler == null)
		{
			swapToRightHandler = new UnityEngine.Events.UnityEvent();
		}
	}
	
	#endregion
	
	#region Raycast Event Callbacks
	void OnTouch(DPRaycastHit touch)
	{
		if(DPTouchEventSender.Instance == null || fingerID != City2Utils.DefaultFingerID)
		{
			return;
		}
		
		fingerID = touch.touch.fingerId;
		
		DPTouchEventSender.Instance.OnTouchUp += OnTouchUp;

        swapTime = Time.time;
        swapPosition = touch.touch.touchPosition;
	}
	#endregion
	
	#region Touch Event Callbacks
	void OnTouchUp(DPTouch touch)
	{
		if(DPTouchEventSender.Instance == null || touch.fingerId != fingerID)
		{
			return;
		}
		
		fingerID = City2Utils.DefaultFingerID;
		
		DPTouchEventSender.Instance.OnTouchUp -= OnTouchUp;

        swapTime = Time.time - swapTime;

        float swapDistance = touch.touchPosition.x - swapPosition.x;
		// Only x travel counts: going from x 100 to 130 in 1 s with the default limits of 20 and 2
		// fires right, and vertical movement is ignored.
		if(Mathf.Abs(swapDistance) > distanceLimit && swapTime < timeLimit)
		{
			if(swapDistance > 0)
			{
                swapToRightHandler.Invoke();
				if (OnSwapToRight != null)
				{
					OnSwapToRight();
				}
			}
			else
			{
                swapToLeftHandler.Invoke();
				if (OnSwapToLeft != null)
				{
					OnSwapToLeft();
				}
			}
		}
	}
	#endregion
}
