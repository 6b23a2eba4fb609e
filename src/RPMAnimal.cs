using UnityEngine;

/// <summary>
/// The role-play side of an animal: sits next to City2Animal and lets the animal be put on attach
/// points like an item. A hat put on its head dresses it to match.
/// </summary>
public class RPMAnimal : RPMItem
{
	/// <summary>The part that turns to the camera; nothing turns when not set.</summary>
	[SerializeField]
	private Transform lookAtPart;

	private bool lookAtCamera = true;

	protected override void Awake()
	{
		base.Awake();

		City2Animal animal = GetComponent<City2Animal>();
		foreach (AnimalHeadAttachPoint head in GetComponentsInChildren<AnimalHeadAttachPoint>(true))
		{
			head.OnHatAttach += type =>
			{
				if (animal != null && animal.RenderHelper != null)
				{
					animal.RenderHelper.ChangeClothTexture(type);
				}
			};
		}
	}

	/// <summary>
	/// Whether the animal turns to look at the camera; off while it rides or sits somewhere.
	/// </summary>
	public void ToggleLookAtCamera(bool on)
	{
		lookAtCamera = on;
	}

	private void LateUpdate()
	{
		if (lookAtCamera && lookAtPart != null && RolePlayScene.IsGameInRPM && Camera.main != null)
		{
			lookAtPart.LookAt(Camera.main.transform);
		}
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
