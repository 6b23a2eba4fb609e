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
	private City2Animal draggedSceneAnimal;
	private City2Animal lastDraggedUIAnimal;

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
	/// The copy follows the finger along the bar; once the finger leaves the bar (or the drag is
	/// forced) the copy goes back to its place and its map partner, brought out if it is off the map,
	/// takes the finger: it is set under it, stops its own behaviour and follows the drag.
	/// </summary>
	public void TryDragUIAnimalInScene(City2Animal animal, DPTouch touch, Vector3 uiPos, bool bForceDrag, bool isSingleClick)
	{
		City2Animal sceneAnimal = animal.BoundUiOrSceneAnimal;

		if (sceneAnimal == null || (sceneAnimal == draggedSceneAnimal && sceneAnimal.IsBeingDragged))
		{
			return;
		}

		if (!bForceDrag && HasDetectedBar(touch.touchPosition))
		{
			animal.transform.position = uiPos;
			return;
		}

		lastDraggedUIAnimal = animal;
		animal.AnimalUIHelper.UpdateAnimalLocalPosition();

		if (!sceneAnimal.gameObject.activeSelf)
		{
			sceneAnimal = City2CharacterManager.Instance.AnimalManagerHelper.SpawnAnimal(sceneAnimal.transform.position, animal.Type, animal);
		}

		Vector3? scenePos = sceneAnimal.DpDrag.planeController.RaycastTouchPointOnSurface(touch.touchPosition, Camera.main, sceneAnimal.DpDrag, false);

		if (scenePos != null)
		{
			sceneAnimal.transform.position = (Vector3)scenePos;
		}

		draggedSceneAnimal = sceneAnimal;

		// In a building the animal comes in as a role-play item, which its drop places.
		if (RolePlayScene.IsGameInRPM)
		{
			sceneAnimal.InitializeAnimalInRPM();
			RolePlayScene.CurrentBuilding.TryRecordAnimalInBuilding(sceneAnimal);
			UpdateSpaceLeftInBuilding();
			sceneAnimal.DpDrag.ForceStartDragging(touch, sceneAnimal.transform.position);
		}
		else
		{
			sceneAnimal.DpDrag.ForceStartDragging(touch, sceneAnimal.transform.position);
			sceneAnimal.AnimalFSMHelper.SetTransitionStateID(1010);
			sceneAnimal.enabled = false;
		}

		if (sceneAnimal.OnDragAnimalFromUI != null)
		{
			sceneAnimal.OnDragAnimalFromUI();
		}
	}

	/// <summary>
	/// The map partner dragged out of the bar is let go: released over the bar it goes back (off the
	/// map), elsewhere on the map it walks on from where it was released.
	/// </summary>
	public void TryReleaseAnimalInScene(City2Animal animal, Vector3 uiPos, bool isSingleClick)
	{
		City2Animal sceneAnimal = animal.BoundUiOrSceneAnimal;

		if (sceneAnimal == null || sceneAnimal != draggedSceneAnimal)
		{
			return;
		}

		draggedSceneAnimal = null;
		sceneAnimal.DpDrag.ForceStopDragging();
		sceneAnimal.enabled = true;

		Vector3 screenPos = uiCamera.WorldToScreenPoint(uiPos);

		if (HasDetectedBar(screenPos))
		{
			// Inside a building it goes back to the town's animals, not out with the interior.
			if (RolePlayScene.IsGameInRPM)
			{
				RolePlayScene.CurrentBuilding.TryRemoveAnimalInBuilding(sceneAnimal);
				sceneAnimal.SetAnimalToOrignalParent();
				UpdateSpaceLeftInBuilding();
			}

			City2CharacterManager.Instance.CharactorObjectPool.DisableCharactor(sceneAnimal.Type, sceneAnimal);

			if (animal.AnimalUIStateSpriteHelper != null)
			{
				animal.AnimalUIStateSpriteHelper.ToggleBackgroundSpriteState(false);
			}
		}
		else if (!RolePlayScene.IsGameInRPM)
		{
			Vector3? scenePos = sceneAnimal.DpDrag.planeController.RaycastTouchPointOnSurface(screenPos, Camera.main, sceneAnimal.DpDrag, false);

			if (scenePos != null)
			{
				sceneAnimal.transform.position = (Vector3)scenePos;
			}
		}
	}

	/// <summary>
	/// The places left in the open building: none left greys the bar and stops its drags; the panel
	/// shows how many.
	/// </summary>
	private void UpdateSpaceLeftInBuilding()
	{
		int spaceLeft = RolePlayScene.CurrentBuilding.GetSpaceLeftInBuilding();
		City2CharacterManager.Instance.AnimalManagerHelper.UpdateUIAnimalTriggerAndVisualOnBar(spaceLeft);
		City2UI.Instance.UpdateSpaceLeftForAnimalInBuilding(spaceLeft);
	}

	/// <summary>
	/// The copy dragged before goes back to its place.
	/// </summary>
	public void OnTouchDownAnimalBar(DPTouch touch)
	{
		if (lastDraggedUIAnimal != null)
		{
			lastDraggedUIAnimal.AnimalUIHelper.UpdateAnimalLocalPosition();
			lastDraggedUIAnimal = null;
		}
	}
}
