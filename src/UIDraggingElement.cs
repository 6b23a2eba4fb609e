/*
 * Half-transparent sprite that follows one finger through the UI camera. It stays invisible for
 * the first 0.1 seconds. If that finger lifts before then, the object is destroyed without
 * reporting a release; otherwise the release delegate receives it and then it is destroyed.
 * StopDragging discards it without reporting.
 */
using UnityEngine;
using ZenvoRix;

public class UIDraggingElement : MonoBehaviour
{
	public int FingerId { get; private set; }

	private System.Action<UIDraggingElement> OnRelease;
	
	private Camera uiCamera;
	
	private Vector3 touchWorldPosition;

	public void Initialize(int fingerId, Sprite sprite, System.Action<UIDraggingElement> releaseDelegate)
	{
		FingerId = fingerId;
		OnRelease = releaseDelegate;

		SpriteRenderer spriteRenderer = this.gameObject.AddComponent<SpriteRenderer>();
		spriteRenderer.sprite = sprite;
		spriteRenderer.color = new Color(1.0f, 1.0f, 1.0f, 0.5f);
		// Sorting order 10 draws it above renderers with a lower order in the same sorting layer.
		spriteRenderer.sortingOrder = 10;
		spriteRenderer.enabled = false;
		
		uiCamera = City2UI.Instance.UICamera;
		
		Invoke("StartDragging", 0.1f);
		
		// Only FingerId's touch-up ends the drag.
		ZenvoRix.DPTouchEventSender.Instance.OnTouchUp += HandleOnTouchUp;
	}
	
	public void StopDragging()
	{
		// With the delegate cleared, nothing is reported for a discarded drag.
		OnRelease = null;
		
		CancelInvoke("StartDragging");
		
		if (this.gameObject != null) {
			Destroy(this.gameObject);
		}
	}

	private void OnDestroy()
	{
		if (ZenvoRix.DPTouchEventSender.Instance != null) {
			ZenvoRix.DPTouchEventSender.Instance.OnTouchUp -= HandleOnTouchUp;
		}
	}

	private void HandleOnTouchUp(DPTouch touch)
	{
		if (touch.fingerId != this.FingerId) {
			return;
		}
		
		// A pending StartDragging means the touch ended within 0.1 seconds, too soon to count as a
		// drop.
		if (IsInvoking()) {
			CancelInvoke();
		} else {
			if (this.OnRelease != null) {
				this.OnRelease(this);
			}
		}
		
		Destroy(this.gameObject);			
		
	}

	private void StartDragging()
	{
		this.GetComponent<SpriteRenderer>().enabled = true;
	}

	private void Update()
	{
		// Keeps its own z, so only x and y follow the finger.
		touchWorldPosition = uiCamera.ScreenToWorldPoint(DPInput.GetTouch(this.FingerId).touchPosition);
		touchWorldPosition.z = transform.position.z;
		transform.position = touchWorldPosition;
	}
}
