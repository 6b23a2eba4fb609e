using System.Collections.Generic;
using UnityEngine;
using ZenvoRix;

/// <summary>
/// The row of animal copies in the animal panel, from which animals are dragged onto the map.
/// </summary>
public class UIAnimalsBar : MonoBehaviour
{
	/// <summary>
	/// Marks the bar's area for the role-play area checks (House while animals may be dropped in,
	/// Grey while the building is full).
	/// </summary>
	[SerializeField]
	private RPMAreaChecker areaChecker;

	/// <summary>
	/// Distance between two neighbouring copies on the bar.
	/// </summary>
	[SerializeField]
	private float animalGap = 1.5f;

	private Camera uiCamera;

	public void Initilaize(Camera uiCamera)
	{
		this.uiCamera = uiCamera;
	}

	public void SetUIAnimalConfigurations(City2Animal animal, Transform uiAnimalParent)
	{
		animal.AnimalUIHelper.InitilaizeUIAnimal(animal, uiCamera, this, uiAnimalParent);
	}

	/// <summary>
	/// Lines up the shown copies by type and index, from x = 0; the given animal, if any, is left
	/// out of the line.
	/// </summary>
	public void SortingAllUIAnimals(City2Animal leavingAnimal)
	{
		List<City2Animal> uiAnimals = City2CharacterManager.Instance.CharactorObjectPool.GetAllAnimalsOnUI(true);
		uiAnimals.Remove(leavingAnimal);
		uiAnimals.Sort((a, b) => a.Type != b.Type ? a.Type.CompareTo(b.Type) : a.IndexOfCurrentType.CompareTo(b.IndexOfCurrentType));

		for (int i = 0; i < uiAnimals.Count; i++)
		{
			uiAnimals[i].AnimalUIHelper.ResetTargetPositionX(i * animalGap);
			uiAnimals[i].AnimalUIHelper.UpdateAnimalLocalPosition();
		}
	}

	public bool HasTriggeredAnimalPanel(Vector3 screenPos)
	{
		return IsOnBar(screenPos);
	}

	public bool HasDetectedBar(Vector3 screenPos)
	{
		return IsOnBar(screenPos);
	}

	private bool IsOnBar(Vector3 screenPos)
	{
		Collider barCollider = GetComponent<Collider>();
		RaycastHit hit;

		return barCollider != null && barCollider.Raycast(uiCamera.ScreenPointToRay(screenPos), out hit, float.MaxValue);
	}

	public void UpdateAreaChecker(AreaType type)
	{
		areaChecker.Type = type;
	}

	/// <summary>
	/// The copy follows the finger along the bar.
	/// </summary>
	public void TryDragUIAnimalInScene(City2Animal animal, DPTouch touch, Vector3 uiPos, bool bForceDrag, bool isSingleClick)
	{
		animal.transform.position = uiPos;
		// TODO: Animals: the animal bar, unlocking, roaming, visiting buildings, riding buses and boats, crossing roads
		// (once off the bar, hand the drag to the map partner and raise its OnDragAnimalFromUI)
	}

	public void TryReleaseAnimalInScene(City2Animal animal, Vector3 uiPos, bool isSingleClick)
	{
		// TODO: Animals: the animal bar, unlocking, roaming, visiting buildings, riding buses and boats, crossing roads
		// (drop the map partner where it was released)
	}

	public void OnTouchDownAnimalBar(DPTouch touch)
	{
		// TODO: Animals: the animal bar, unlocking, roaming, visiting buildings, riding buses and boats, crossing roads
		// (the copy dragged before goes back to its place)
	}
}
