/*
 * Drags a transform along one axis with one finger, resisting overshoot past the bounds and
 * coasting after release. A touch on the raycast receiver records the finger and subscribes to the
 * global move and up events. On release, the last motion becomes panVelocity for the ScrollMove
 * coroutine, which decays it each frame and returns overshooting content to its bound. Each
 * position change raises scrollPositionUpdateNotify so listeners can read ScrollPercent.
 */
using UnityEngine;
using System.Collections;
using ZenvoRix;
using DG.Tweening;

public class DPScrollView : MonoBehaviour
{
	#region Parameters Settings
	[SerializeField]
	Camera targetCamera;
	[SerializeField]
	DPRaycastReceiver dpRaycastReceiver;
	[SerializeField]
	Transform scrollTargetTransform = null;
	[SerializeField]
	bool isHorizontal = true;
	[SerializeField]
	[Range(0, 0.99f)]
	float DampeningFactorPan = 0.8f;

	[SerializeField]
	float boundExceed = 2;

	/// <summary>
	/// Edges of the scrolled content; they are compared along the scroll axis with bound1 and
	/// bound2, which ScrollPercent expects in increasing order.
	/// </summary>
	public Transform contentBorder1;
	public Transform contentBorder2;
	public Transform bound1;
	public Transform bound2;

	public System.Action scrollPositionUpdateNotify = null;
	public System.Action<float> touchUpNotify = null;
	#endregion

	#region Parameters
	bool isTouch = false;
	int fingerID = -1;
	Vector3 touchingPosition = Vector3.zero;
	Vector3 touchPosition = Vector3.zero;
	float panVelocity = 0;
	float touchTime = 0;
	#endregion

    IEnumerator iEnumeratorScrollMove = null;

    Tweener scrollTween = null;

	#region Component Lifecycle Callbacks
	void OnDestroy()
	{
		ClearTween();
		
		// The global touch handlers are subscribed only between OnTouch and OnTouchUp, so they are
		// removed only mid-drag.
		if(DPTouchEventSender.Instance == null || !isTouch)
		{
			return;
		}
		
		DPTouchEventSender.Instance.OnTouchUp -= OnTouchUp;
		DPTouchEventSender.Instance.OnTouching -= OnTouching;
	}
	
	void Awake()
	{
		// Without a touch sender the receiver is never hooked up, and the view cannot be dragged.
		if(DPTouchEventSender.Instance == null)
		{
			return;
		}

		if(dpRaycastReceiver == null)
		{
			dpRaycastReceiver = GetComponent<DPRaycastReceiver>();
		}
		
		if(scrollTargetTransform == null)
		{
			scrollTargetTransform = transform;
		}

		dpRaycastReceiver.OnTouch += OnTouch;
	}
	#endregion
	
	#region Raycast Event Callbacks
	public void OnTouch(DPRaycastHit touch)
	{
		if(!enabled || isTouch)
		{
			return;
		}

        StopScrollMove();
		
		DPTouchEventSender.Instance.OnTouchUp += OnTouchUp;
		DPTouchEventSender.Instance.OnTouching += OnTouching;
		
		fingerID = touch.touch.fingerId;
		isTouch = true;
		panVelocity = 0;
		touchingPosition = targetCamera.ScreenToWorldPoint(touch.touch.touchPosition);
		touchPosition = touchingPosition;
		touchTime = Time.time;
	}
	
	void OnTouchUp(DPTouch touch)
	{
		if(!isTouch || touch.fingerId != fingerID)
		{
			return;
		}
		
		isTouch = false;
		
		DPTouchEventSender.Instance.OnTouchUp -= OnTouchUp;
		DPTouchEventSender.Instance.OnTouching -= OnTouching;

		CalculateVelocity(touch);
		StartScrollMove ();

		if (touchUpNotify != null)
		{
			touchUpNotify(panVelocity);
		}
	}
	
	void OnTouching(DPTouch touch)
	{
		if(!isTouch || touch.fingerId != fingerID)
		{
			return;
		}

		Vector3 oldPosition = touchingPosition;
		touchingPosition = targetCamera.ScreenToWorldPoint (touch.touchPosition);

		float moveDistance = isHorizontal ? touchingPosition.x - oldPosition.x : touchingPosition.y - oldPosition.y;
		
		// Rubber-band resistance: a positive move is checked against the first bound and a
		// negative one against the second, and any overshoot divides the step, so 1 unit of
		// overshoot turns a 0.4 move into 0.2.
		float exceedBoundValue = moveDistance > 0 ? CheckFirstBound() : CheckSecondBound();
		if(exceedBoundValue > 0)
		{
			moveDistance /= (1 + exceedBoundValue);
		}

        scrollTargetTransform.position += new Vector3(moveDistance * (isHorizontal ? 1 : 0), moveDistance * (isHorizontal ? 0 : 1), 0);

		// After moving, overshoot beyond boundExceed is pushed back; with boundExceed 2 and
		// overshoot 2.5 while moving positive, the target shifts by -0.5.
		exceedBoundValue = moveDistance > 0 ? CheckFirstBound() : CheckSecondBound();
		if(exceedBoundValue > boundExceed)
		{
			exceedBoundValue = (exceedBoundValue - boundExceed) * (moveDistance > 0? -1 : 1);
			scrollTargetTransform.position += new Vector3(exceedBoundValue * (isHorizontal ? 1 : 0), exceedBoundValue * (isHorizontal ? 0 : 1), 0);
		}

		ScrollPositionUpdated ();
	}
	#endregion

	/// <summary>
	/// Positive when contentBorder1 has moved past bound1 in the positive direction; zero or
	/// negative otherwise, with CheckSecondBound mirroring this.
	/// </summary>
	float CheckFirstBound()
	{
		return isHorizontal? (contentBorder1.position.x - bound1.position.x) : (contentBorder1.position.y - bound1.position.y);
	}
	
	float CheckSecondBound()
	{
		return isHorizontal? (bound2.position.x - contentBorder2.position.x) : (bound2.position.y - contentBorder2.position.y);
	}

    void StartScrollMove()
    {
        StopScrollMove();

        iEnumeratorScrollMove = ScrollMove();
        StartCoroutine(iEnumeratorScrollMove);

    }

    public void StopScrollMove()
    {
        City2Utils.StopIEnumerator(iEnumeratorScrollMove, this);
		scrollTargetTransform.DOKill ();
    }

    IEnumerator ScrollMove()
    {
        do
        {
			Vector3 originalPosition = scrollTargetTransform.position;
			Vector3 moveDistance = isHorizontal? new Vector3(panVelocity, 0, 0) : new Vector3(0, panVelocity, 0);
			scrollTargetTransform.position += moveDistance;

			float firstBoundExceed = CheckFirstBound();
			float secondBoundExceed = CheckSecondBound();
			// A step that would reach boundExceed is undone, and the content returns to the bound
			// instead.
			if(firstBoundExceed >= boundExceed || secondBoundExceed >= boundExceed)
			{
				scrollTargetTransform.position = originalPosition;
				ScrollToReset(firstBoundExceed > 0);
				yield break;
			}
			
			if(firstBoundExceed >= 0 || secondBoundExceed >= 0)
			{
				panVelocity *= DampeningFactorPan;
			}

			ScrollPositionUpdated ();

            panVelocity *= DampeningFactorPan;
			// Past a bound and slowing below 0.1, inertia ends and the content springs back;
			// inside the bounds it coasts until below 0.0001.
			if(firstBoundExceed > 0 || secondBoundExceed > 0)
			{
				if (Mathf.Abs (panVelocity) < 0.1f)
				{
					ScrollToReset(firstBoundExceed > 0);
					yield break;
				}
			}
			
			if (Mathf.Abs(panVelocity) < 0.0001f)
            {
				yield break;
            }

            yield return new WaitForEndOfFrame();
        }
        while (true);
    }

    void CalculateVelocity(DPTouch touch)
	{
		Vector3 oldPosition = touchingPosition;
		touchingPosition = targetCamera.ScreenToWorldPoint (touch.touchPosition);

		panVelocity = isHorizontal ? touchingPosition.x - oldPosition.x : touchingPosition.y - oldPosition.y;

		float touchingTime = Time.time - touchTime;
		// A quick flick under 0.2 s uses the average speed instead of the last event's movement: 1
		// unit in 0.1 s gives 1 / 0.1 / 50 = 0.2 per step.
		if(touchingTime < 0.2f)
		{
			panVelocity = isHorizontal? touchingPosition.x - touchPosition.x : touchingPosition.y - touchPosition.y;
			panVelocity = panVelocity / touchingTime / 50;
		}
	}

	void ScrollToReset(bool isFirstBound)
	{
		Transform contentBorder = isFirstBound ? contentBorder1 : contentBorder2;
		Transform bound = isFirstBound ? bound1 : bound2;

		float contentBorderPosition = isHorizontal ? contentBorder.position.x : contentBorder.position.y;
		float boundPosition = isHorizontal ? bound.position.x : bound.position.y;

		// If contentBorder1 lies below bound1, or contentBorder2 above bound2, the content jumps
		// at once to align them; in the overshoot case it tweens there over 0.25 s; when they are
		// equal, nothing moves.
		if((isFirstBound && contentBorderPosition < boundPosition) || (!isFirstBound && contentBorderPosition > boundPosition))
		{
			float distance = boundPosition - contentBorderPosition;
            scrollTargetTransform.position += new Vector3(distance * (isHorizontal ? 1 : 0), distance * (isHorizontal ? 0 : 1), 0);
		}
		else if((isFirstBound && contentBorderPosition > boundPosition) || (!isFirstBound && contentBorderPosition < boundPosition))
		{
			float distance = boundPosition - contentBorderPosition;
			Vector3 targetPosition = scrollTargetTransform.position + new Vector3(distance * (isHorizontal ? 1 : 0), distance * (isHorizontal ? 0 : 1), 0);
			scrollTween = scrollTargetTransform.DOMove (targetPosition, 0.25f).SetEase (Ease.OutSine).OnComplete (ClearTween);
		}
		ScrollPositionUpdated();
	}

	void ClearTween()
	{
		if(scrollTween != null && scrollTween.IsPlaying())
		{
			DG.Tweening.DOTween.Kill(scrollTween);
		}
		scrollTween = null;
	}

	void ScrollPositionUpdated()
	{
		if (scrollPositionUpdateNotify != null)
		{
			scrollPositionUpdateNotify();
		}
	}

	public float ScrollPercent
	{
		get
		{
			float boundDistance = isHorizontal? bound2.position.x - bound1.position.x : bound2.position.y - bound1.position.y;
			float scrollDistance = isHorizontal? contentBorder2.position.x - contentBorder1.position.x : contentBorder2.position.y - contentBorder1.position.y;
			scrollDistance -= boundDistance;

			// The offset of the content's start behind bound1, clamped to 0..scrollDistance; with
			// bounds 0 and 10 and content borders -5 and 15 the result is 5 / 10 = 0.5.
			float currentDistance = isHorizontal? bound1.position.x - contentBorder1.position.x : bound1.position.y - contentBorder1.position.y;
			currentDistance = currentDistance > scrollDistance ? scrollDistance : currentDistance;
			currentDistance = currentDistance > 0 ? currentDistance : 0;

			return currentDistance / scrollDistance;
		}
	}

	public void SetPositionByPercent(float percent)
	{
		float boundDistance = isHorizontal? bound2.position.x - bound1.position.x : bound2.position.y - bound1.position.y;
		float scrollDistance = isHorizontal? contentBorder2.position.x - contentBorder1.position.x : contentBorder2.position.y - contentBorder1.position.y;
		scrollDistance -= boundDistance;
		
		float currentDistance = isHorizontal? bound1.position.x - contentBorder1.position.x : bound1.position.y - contentBorder1.position.y;

		// Moves the target by the gap between the wanted and current offsets: scrollDistance 10,
		// current offset 5 and percent 0.8 move it 3 units negative, giving offset 8.
		float scrollPosition = scrollDistance * percent - currentDistance;
		scrollTargetTransform.position = new Vector3(scrollTargetTransform.position.x - (isHorizontal ? 1 : 0) * scrollPosition, scrollTargetTransform.position.y - (isHorizontal ? 0 : 1) * scrollPosition, scrollTargetTransform.position.z);
	}
}
