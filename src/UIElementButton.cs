/*
 * One element choice on the element panel. A touch-and-release toggles its selected look and
 * reports its type, or None when deselected, through the touch delegate. Each touch-down also
 * spawns a UIDraggingElement for that finger. When such a drag is released, the button removes it
 * from its list and reports the type and finger through the release delegate. DisableTouch turns
 * the collider off and discards drags still in progress.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class UIElementButton : MonoBehaviour
{
	private System.Action<ElementType> OnElementButtonTouch;
	private System.Action<ElementType, int> OnDraggingElementRelease;
	
	public ElementType Type{
		get{
			return this.type;
		}
	}

	[SerializeField]
	private ElementType type;
	
	[SerializeField]
	private SpriteRenderer backGround;
	
	[SerializeField]
	private Sprite element;
	
	[SerializeField]
	private Sprite normal;
	
	[SerializeField]
	private Sprite select;
	
	[SerializeField]
	private Sprite label;

	[SerializeField]
	private Transform scaleTransform;
	
	private List<UIDraggingElement> draggingElements;
	
	public Sprite ElementIcon{
		get{
			return this.label;
		}
	}
	
	private Collider buttonCollider;

	public virtual void Initialize(System.Action<ElementType> touchDelegate, System.Action<ElementType, int> releaseDelegate)
	{
		OnElementButtonTouch = touchDelegate;
		OnDraggingElementRelease = releaseDelegate;
		
		buttonCollider = this.GetComponentInChildren<Collider>();
		
		// One touch can fire both handlers: OnTouch at touch-down creates a drag, and
		// OnTouchAndRelease toggles selection. A quick tap therefore also spawns a drag, which is
		// discarded if released within 0.1 seconds.
		this.GetComponentInChildren<ZenvoRix.DPRaycastReceiver>().OnTouch += HandleOnTouch;
		
		this.GetComponentInChildren<ZenvoRix.DPRaycastReceiver>().OnTouchAndRelease += HandleOnTouchAndRelease;

		draggingElements = new List<UIDraggingElement>();
		ToggleActive(false, 0);
	}

	public void SetPosition(Vector2 viewPosition)
	{
		GetComponent<AutoFitScreen>().SetPosition(viewPosition);
	}
	
	public void EnableTouch()
	{
		buttonCollider.enabled = true;
	}
	
	public void DisableTouch()
	{
		buttonCollider.enabled = false;
		
		StopDragging();
	}

	private void HandleOnTouchAndRelease(ZenvoRix.DPRaycastHit touch)
	{
		DoOnTouchAction();
	}
	private void DoOnTouchAction()
	{
		ToggleActive(!active);
		
		ElementType chosenType = active ? this.type : ElementType.None;
		if (OnElementButtonTouch != null) {
			OnElementButtonTouch(chosenType);
		}
	}

	private bool active = false;

	public virtual void ToggleActive(bool toggle, float duration = 0.3f)
	{
		// A call with the current state does nothing, so no tween restarts.
		if (this.active != toggle) {
			this.active = toggle;
			
			// Without a select sprite, the normal one is kept. Selecting scales to 1.33 with an
			// overshooting ease, and deselecting returns linearly to 1 over the given duration.
			backGround.sprite = active && select != null ? select : normal;
			
            Vector3 toScale = active ? Vector3.one * 1.33f : Vector3.one;
			
			Ease toEase = active ? Ease.OutBack : Ease.Linear;
			
			scaleTransform.DOScale(toScale, duration).SetEase(toEase);
		}
	}
	
	protected virtual void HandleOnTouch(ZenvoRix.DPRaycastHit touch)
	{
		CreateDraggingElement(touch.touch.fingerId);
	}
	
	private void CreateDraggingElement(int fingerId)
	{		
		// Starts at the button's position; the dragging element then moves to the finger each
		// frame.
		GameObject go = new GameObject("dragging_element_" + fingerId);
		
		go.transform.position = this.transform.position;
		
		UIDraggingElement draggingElement = go.AddComponent<UIDraggingElement>();
		
		draggingElement.Initialize(fingerId, element, OnElementRelease);
		
		draggingElements.Add(draggingElement);
	}
	
	/*
	 * 放開UI元素時會被呼叫
	 * */
	private void OnElementRelease(UIDraggingElement element)
	{
		// Elements no longer in the list are ignored, as is any release when no delegate was
		// given.
		if (draggingElements.Contains(element) == true && OnDraggingElementRelease != null) {
			draggingElements.Remove(element);
			
			OnDraggingElementRelease(this.type, element.FingerId);
		}
	}
	
	/*
	 * 離開元素UI panel 會把仍在 draging 的元素都刪除
	 * */
	private void StopDragging()
	{
		// Destroyed entries compare equal to null in Unity and are pruned, with i stepped back so
		// the shifted entry is not skipped. Live entries are told to stop, which destroys them, so
		// they are pruned on a later call.
		for (int i = 0; i < draggingElements.Count; i++) {
			if (draggingElements[i] == null) {
				draggingElements.RemoveAt(i);
				i--;
				continue;
			}
			
			draggingElements[i].StopDragging();
		}
	}
}
