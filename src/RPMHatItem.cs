using UnityEngine;

/// <summary>
/// An item worn on an animal's head; it tells the head which clothes go with it.
/// </summary>
public class RPMHatItem : RPMItem
{
	/// <summary>Keeps the hat's own size whatever the scale of the head it sits on.</summary>
	[SerializeField]
	private bool lockScaleOnHead;

	/// <summary>The part of the hat that stays on the head when the item is worn as glasses.</summary>
	[SerializeField]
	private Transform hatPart;

	public bool LockScaleOnHead
	{
		get
		{
			return lockScaleOnHead;
		}
	}

	public void SetHatPartTo(Vector3 position)
	{
		if (hatPart != null)
		{
			hatPart.position = position;
		}
	}
}
