/*
 * Rotates a transform about one chosen local axis while a finger that first touched this object's
 * raycast receiver drags. The touch subscribes to the global move and up events for that finger.
 * Moves spin the transform, and release clears the finger and unsubscribes.
 */
using UnityEngine;
using ZenvoRix;

public class DragToSpin : MonoBehaviour
{
	#region Parameters Enum
	public enum SpinAxis
	{
		X,
		Y,
		Z
	}
	#endregion
	
	#region Parameters Settings
	public Transform spinTransform;
	public SpinAxis spinAxis;
	[SerializeField]
	float sensitivity = 0.5f;
	#endregion
	
	#region Parameters
	DPRaycastReceiver dpRaycastReceiver;
	/// <summary>
	/// Holds DefaultFingerID when idle, so only one finger drives the spin at a time.
	/// </summary>
	int fingerID = City2Utils.DefaultFingerID;
	Vector3 rotateValue = Vector3.zero;
	#endregion
	
	#region Component Lifecycle Callbacks
	void Awake()
	{
		dpRaycastReceiver = GetComponent<DPRaycastReceiver>();
		if(spinTransform == null)
		{
			spinTransform = transform;
		}
		
		dpRaycastReceiver.OnTouch += OnTouch;
	}
	
	void OnDestroy()
	{
		// Global events are subscribed only while a finger is tracked.
		if(DPTouchEventSender.Instance == null || fingerID == City2Utils.DefaultFingerID)
		{
			return;
		}
		
		DPTouchEventSender.Instance.OnTouchUp -= OnTouchUp;
		DPTouchEventSender.Instance.OnTouching -= OnTouching;
	}
	#endregion
	
	#region Raycast Event Callbacks
	void OnTouch(DPRaycastHit touch)
	{
		if(DPTouchEventSender.Instance == null || fingerID != City2Utils.DefaultFingerID)
		{
			return;
		}

		if(!enabled || !gameObject.activeSelf)
		{
			return;
		}
		
		fingerID = touch.touch.fingerId;
		
		DPTouchEventSender.Instance.OnTouchUp += OnTouchUp;
		DPTouchEventSender.Instance.OnTouching += OnTouching;
	}
	#endregion
	
	#region Touch Event Callbacks
	void OnTouching(DPTouch touch)
	{
		if(!enabled || !gameObject.activeSelf || touch.fingerId != fingerID)
		{
			return;
		}
		
		// touchMove pan
		rotateValue = (spinAxis == SpinAxis.X ? Vector3.right : spinAxis == SpinAxis.Y ? Vector3.up : Vector3.forward) * (touch.deltaPosition.x + touch.deltaPosition.y) * sensitivity;

		spinTransform.Rotate(-rotateValue);
	}
	
	void OnTouchUp(DPTouch touch)
	{
		if(DPTouchEventSender.Instance == null || touch.fingerId != fingerID)
		{
			return;
		}
		
		fingerID = City2Utils.DefaultFingerID;
		
		DPTouchEventSender.Instance.OnTouchUp -= OnTouchUp;
		DPTouchEventSender.Instance.OnTouching -= OnTouching;
	}
	#endregion
}
