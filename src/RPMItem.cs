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
		// TODO: Role play: entering and leaving buildings, items and slots, the props inside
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
	/// Stops the item falling; with stop set it also loses the speed it had.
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
		// TODO: Role play: entering and leaving buildings, items and slots, the props inside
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
