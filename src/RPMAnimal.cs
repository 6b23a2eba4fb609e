using UnityEngine;

/// <summary>
/// The role-play side of an animal: sits next to City2Animal and lets the animal be put on attach
/// points like an item.
/// </summary>
public class RPMAnimal : RPMItem
{
	private bool lookAtCamera = true;

	/// <summary>
	/// Whether the animal turns to look at the camera; off while it rides or sits somewhere.
	/// </summary>
	public void ToggleLookAtCamera(bool on)
	{
		lookAtCamera = on;
		// TODO: Role play: entering and leaving buildings, items and slots, the props inside
	}

	/// <summary>
	/// Undoes the role-play setup when the animal is used outside a building: it leaves the point it
	/// was on.
	/// </summary>
	public void OnDestructor()
	{
		ResetItemCurrentAttachedPoint(null);
		lookAtCamera = false;
	}
}
