using System.Collections.Generic;
using UnityEngine;
using ZenvoRix;

/// <summary>
/// The root of a building's interior scene: its drag plane, camera, clipping planes, start points
/// and the items inside.
/// </summary>
public class RPMHouse : MonoBehaviour
{
	[SerializeField]
	private DPPlaneController draggingPlane;

	[SerializeField]
	private CameraSettings rpmCameraSettings;

	[SerializeField]
	private Vector3 upperClippingReference;

	[SerializeField]
	private Vector3 lowerClippingReference;

	/// <summary>Scale of the animals and items inside.</summary>
	[SerializeField]
	private float itemScale = 1;

	/// <summary>Where an animal coming in may walk to.</summary>
	[SerializeField]
	private Transform[] startPoints;

	[SerializeField]
	private Animation houseAnimation;

	[SerializeField]
	private AnimationClip closeHouseAnimation;

	private City2Building building;

	public DPPlaneController DraggingPlane
	{
		get
		{
			return draggingPlane;
		}
	}

	public CameraSettings RPMCameraSettings
	{
		get
		{
			return rpmCameraSettings;
		}
	}

	public Vector3 UpperClippingReference
	{
		get
		{
			return upperClippingReference;
		}
	}

	public Vector3 LowerClippingReference
	{
		get
		{
			return lowerClippingReference;
		}
	}

	public float ItemScale
	{
		get
		{
			return itemScale;
		}
	}

	/// <summary>
	/// Binds the house to the building it is the inside of and makes its items draggable on its plane.
	/// </summary>
	public void Initilaize(City2Building building)
	{
		this.building = building;

		foreach (AttachPoint point in GetComponentsInChildren<AttachPoint>())
		{
			point.TryInitializeAttachedItem(draggingPlane);
			if (point.HasItem())
			{
				(point.AttachedObject as RPMItem).ResetItemCurrentAttachedPoint(point);
			}
		}

		foreach (RPMItem item in GetComponentsInChildren<RPMItem>())
		{
			item.Initialize(draggingPlane);
		}
	}

	/// <summary>
	/// One of the start points at random; the house's own position when it has none.
	/// </summary>
	public Vector3 GetRandomStartPoint()
	{
		if (startPoints == null || startPoints.Length == 0)
		{
			return transform.position;
		}
		return startPoints[Random.Range(0, startPoints.Length)].position;
	}

	public void PlayCloseHouseAnimation()
	{
		if (houseAnimation != null && closeHouseAnimation != null)
		{
			houseAnimation.Play(closeHouseAnimation.name);
		}
	}

	/// <summary>
	/// Takes the building's animals off the points they are on and back to the map at the building,
	/// where they walk on, before the interior is unloaded.
	/// </summary>
	public void SetupAnimalsForMapScene()
	{
		if (building == null)
		{
			return;
		}

		// A copy: an animal still bound to the building leaves the building's list as it resets.
		List<City2Animal> animals = new List<City2Animal>(building.AnimalsInBuildingList);
		for (int i = 0; i < animals.Count; i++)
		{
			if (animals[i] != null)
			{
				animals[i].RpmAnimal.ResetItemCurrentAttachedPoint(null);
				animals[i].RpmAnimal.enabled = false;
				animals[i].SetAnimalToOrignalParent();
				animals[i].transform.position = building.transform.position;
				animals[i].SetColorMode(ColorMode.Normal);
				animals[i].ToggleCollider(true);
				// The reset state unbinds the building and walks the animal on from the nearest node.
				animals[i].AnimalFSMHelper.SetTransitionStateID(1010);
			}
		}
	}
}
