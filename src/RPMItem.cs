using System.Collections.Generic;
using UnityEngine;
using ZenvoRix;

/// <summary>
/// An item of role-play mode that can be dragged about and put on attach points.
/// </summary>
public class RPMItem : MonoBehaviour, IAttachable
{
	public event System.Action OnItemDestroyed;

	[SerializeField]
	private RPMItemType itemType;

	/// <summary>Kinds of attach point the item can go on.</summary>
	[SerializeField]
	private AttachPointType[] attachPointTypes;

	/// <summary>Poses the item takes on points of a given kind instead of the point's origin.</summary>
	[SerializeField]
	private SpecialAttachPosition[] specialAttachPositions;

	private Vector3 originalScale;

	private AttachPoint currentAttachPoint;

	private Vector3 dragStartPosition;

	public RPMItemType ItemType
	{
		get
		{
			return itemType;
		}
	}

	/// <summary>The scale the item had when it was made; dropping it from a point restores it.</summary>
	public Vector3 OriginalScale
	{
		get
		{
			return originalScale;
		}
	}

	protected virtual void Awake()
	{
		originalScale = transform.localScale;

		DPDrag drag = GetComponent<DPDrag>();
		if (drag != null)
		{
			drag.OnDragStart += HandleOnDragStart;
			drag.OnDragging += HandleOnDragging;
			drag.OnDragStop += HandleOnDragStop;
		}
	}

	protected virtual void OnDestroy()
	{
		if (OnItemDestroyed != null)
		{
			OnItemDestroyed();
		}
	}

	/// <summary>
	/// Lets the item be dragged on the given plane.
	/// </summary>
	public void Initialize(DPPlaneController plane)
	{
		DPDragOnPlane drag = GetComponent<DPDragOnPlane>();
		if (drag != null)
		{
			drag.planeController = plane;
		}
	}

	public void EnablePhysics()
	{
		Rigidbody body = GetComponent<Rigidbody>();
		if (body != null)
		{
			body.useGravity = true;
		}
	}

	/// <summary>
	/// Stops the item falling; with stop set it also loses the speed it had, its body's and the
	/// glide its drag gave it on release.
	/// </summary>
	public void DisablePhysics(bool stop)
	{
		Rigidbody body = GetComponent<Rigidbody>();
		if (body != null)
		{
			body.useGravity = false;
			if (stop)
			{
				body.velocity = Vector3.zero;
			}
		}
		DPDragOnPlane drag = GetComponent<DPDragOnPlane>();
		if (stop && drag != null && drag.dragObjectLerper != null)
		{
			drag.dragObjectLerper.OnClamping();
		}
	}

	public void ToggleDrag(bool enable)
	{
		DPDrag drag = GetComponent<DPDrag>();
		if (drag != null)
		{
			if (enable)
			{
				drag.EnableAutomaticDrag();
			}
			else
			{
				drag.DisableAutomaticDrag();
			}
		}
	}

	public void ToggleInputDetection(bool enable)
	{
		DPRaycastReceiver[] receivers = GetComponents<DPRaycastReceiver>();
		for (int i = 0; i < receivers.Length; i++)
		{
			receivers[i].enabled = enable;
		}
	}

	/// <summary>
	/// Finds the pose for a point of the given kind. Without one, target is the item itself, so the
	/// item goes to the origin of the point's parent.
	/// </summary>
	public bool GetSpecialAttachPosition(AttachPointType type, out Transform target)
	{
		if (specialAttachPositions != null)
		{
			for (int i = 0; i < specialAttachPositions.Length; i++)
			{
				if (specialAttachPositions[i].Type == type && specialAttachPositions[i].AttachPosition != null)
				{
					target = specialAttachPositions[i].AttachPosition;
					return true;
				}
			}
		}

		target = transform;
		return false;
	}

	/// <summary>
	/// Leaves the point the item was on before, if it is another one, and remembers the new point.
	/// </summary>
	public void ResetItemCurrentAttachedPoint(AttachPoint point)
	{
		if (currentAttachPoint != null && currentAttachPoint != point)
		{
			currentAttachPoint.TryLeave(this);
		}
		currentAttachPoint = point;
	}

	#region Drag

	/// <summary>Items and animals go on points and heed the areas only inside a house, not on the map.</summary>
	private bool InRolePlay
	{
		get
		{
			return enabled && RolePlayScene.CurrentHouse != null;
		}
	}

	/// <summary>
	/// Picking the item up takes it off its point and out of the point's parent.
	/// </summary>
	private void HandleOnDragStart(DPDrag drag)
	{
		if (!InRolePlay)
		{
			return;
		}

		dragStartPosition = transform.position;
		if (currentAttachPoint != null)
		{
			AttachPoint point = currentAttachPoint;
			currentAttachPoint = null;
			point.TryLeave(this);
		}
		transform.parent = RolePlayScene.DraggingParent;
	}

	private void HandleOnDragging(DPDrag drag)
	{
		if (!InRolePlay)
		{
			return;
		}

		List<AttachPoint> points = AttachPointsUnder(drag.CurrentTouch.touchPosition);
		if (points.Count > 0)
		{
			((IAttachPoint)points[0]).AboveAttachPoint(transform.position);
		}
	}

	/// <summary>
	/// Dropped on a point of a kind it fits, the item tries to attach there; otherwise the areas
	/// below it decide: grey ground sends it back where it was picked up, water holds it at its
	/// surface, and it takes the in-house or outside look.
	/// </summary>
	private void HandleOnDragStop(DPDrag drag)
	{
		if (!InRolePlay)
		{
			return;
		}

		// The kinds of point are tried in the item's order, so food in front of an animal goes to
		// its mouth before its hand.
		List<AttachPoint> points = AttachPointsUnder(drag.CurrentTouch.touchPosition);
		foreach (AttachPointType type in ((IAttachable)this).GetAttachPointTypes())
		{
			foreach (AttachPoint point in points)
			{
				if (Fits(point, type) && point.TryAttach(this, transform.position))
				{
					ResetItemCurrentAttachedPoint(point);
					return;
				}
			}
		}

		float? waterSurfaceHight;
		bool inHouse, isGrey;
		AreaCheckerRaycaster.CheckArea(transform.position, out waterSurfaceHight, out inHouse, out isGrey);
		if (isGrey)
		{
			transform.position = dragStartPosition;
			return;
		}
		if (waterSurfaceHight != null)
		{
			transform.position = new Vector3(transform.position.x, waterSurfaceHight.Value, transform.position.z);
			DisablePhysics(true);
		}
		foreach (Renderer renderer in GetComponentsInChildren<Renderer>())
		{
			if (renderer.gameObject.tag != City2Tag.IgnoreChangeColor)
			{
				renderer.material = inHouse ? City2MaterialManager.ItemInHouse : City2MaterialManager.ItemOutside;
			}
		}
	}

	/// <summary>
	/// The attach points under the finger, nearest first, that are not part of this item: the one
	/// on each collider hit, then those below it (an animal's head, eyes and mouth).
	/// </summary>
	private List<AttachPoint> AttachPointsUnder(Vector2 screenPosition)
	{
		List<AttachPoint> points = new List<AttachPoint>();
		if (Camera.main == null)
		{
			return points;
		}

		RaycastHit[] hits = Physics.RaycastAll(Camera.main.ScreenPointToRay(screenPosition));
		System.Array.Sort(hits, (a, b) => a.distance.CompareTo(b.distance));
		foreach (RaycastHit hit in hits)
		{
			if (!hit.collider.transform.IsChildOf(transform))
			{
				foreach (AttachPoint point in hit.collider.GetComponentsInChildren<AttachPoint>())
				{
					if (!points.Contains(point))
					{
						points.Add(point);
					}
				}
			}
		}
		return points;
	}

	private static bool Fits(AttachPoint point, AttachPointType type)
	{
		return type == point.AttachPointType || (point.ExtroPointTypes != null && System.Array.IndexOf(point.ExtroPointTypes, type) >= 0);
	}

	#endregion

	#region IAttachable

	void IAttachable.DoAttachAction()
	{
		DisablePhysics(true);
	}

	void IAttachable.DoAttachFinish(AttachPointType type)
	{
	}

	void IAttachable.DoDettachAction(Vector3 position)
	{
		EnablePhysics();
	}

	AttachPointType[] IAttachable.GetAttachPointTypes()
	{
		return attachPointTypes != null ? attachPointTypes : new AttachPointType[0];
	}

	void IAttachable.ToggleEnable(bool enable)
	{
		Collider[] colliders = GetComponents<Collider>();
		for (int i = 0; i < colliders.Length; i++)
		{
			colliders[i].enabled = enable;
		}
	}

	#endregion
}
