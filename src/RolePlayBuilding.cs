using System.Collections.Generic;
using UnityEngine;
using ZenvoRix;

/// <summary>
/// A building that can be entered; entering is allowed only a moment after its bubble opens.
/// A touch on the building (or on its bubble) opens its bubble; a tap while the bubble is open
/// takes an animal in, through City2CharacterManager.EnterRolePlayScene.
/// </summary>
public class RolePlayBuilding : City2Building
{
	public bool bAllowedEnterRolePlayScene;

	private City2RPMBuildingBubbleHelper bubbleHelper;

	public City2RPMBuildingBubbleHelper BubbleHelper
	{
		get { return bubbleHelper; }
	}

	private void Start()
	{
		bubbleHelper = GetComponent<City2RPMBuildingBubbleHelper>();
		bubbleHelper.Initialize(this);

		foreach (DPRaycastReceiver receiver in GetComponentsInChildren<DPRaycastReceiver>(true))
		{
			receiver.OnTouch += HandleOnTouch;
			receiver.OnTouchAndRelease += HandleOnTouchAndRelease;
		}
	}

	private void HandleOnTouch(DPRaycastHit hit)
	{
		if (RolePlayScene.IsGameInRPM)
		{
			return;
		}

		// Only one bubble is open at a time.
		if (BuildLevel.BubbleRPMBuilding != null && BuildLevel.BubbleRPMBuilding != this)
		{
			BuildLevel.BubbleRPMBuilding.BubbleHelper.StopRPMBuildingBubble();
		}
		bubbleHelper.StartRPMBuildingBubble();
	}

	private void HandleOnTouchAndRelease(DPRaycastHit hit)
	{
		if (!bAllowedEnterRolePlayScene || RolePlayScene.IsGameInRPM || City2CharacterManager.Instance.EnterRolePlayScene == null)
		{
			return;
		}

		// An animal waiting or playing in this building is nearest; else one walking in the town.
		City2Animal animal = null;
		List<City2Animal> animals = City2CharacterManager.Instance.CharactorObjectPool.GetAllEnableAnimalsOnMapScene();
		foreach (City2Animal candidate in animals)
		{
			int state = candidate.AnimalFSMHelper.FsmSystem.CurrentStateID;
			bool inside = AnimalsInBuildingList.Contains(candidate) && (state == 1018 || state == 1020);
			if ((inside || state == CharactorState.Move)
				&& (animal == null || Vector3.Distance(candidate.transform.position, transform.position) < Vector3.Distance(animal.transform.position, transform.position)))
			{
				animal = candidate;
			}
		}

		if (animal != null)
		{
			// The animals playing here are not sent out while the building is entered; leaving
			// hands them all back to the town.
			if (buildingInteractHelper != null)
			{
				buildingInteractHelper.StopAllCoroutines();
			}
			City2CharacterManager.Instance.EnterRolePlayScene(this, animal);
		}
	}
}
