using UnityEngine;

/// <summary>
/// Plants berries in a role-play room.
/// </summary>
public class FSMStateAnimal_PlantBerry : FSMState
{
	private City2Animal animal;

	public FSMStateAnimal_PlantBerry(City2Animal animal)
	{
		this.animal = animal;

		this.stateID = City2ObjectAnimalState.AnimalSceneInPlantBerry;
	}

	public override void DoBeforeEntering()
	{
		// TODO: Role play: entering and leaving buildings, items and slots, the props inside
	}

	public override void DoBeforeLeaving()
	{
	}

	public override void Reason(GameObject npc)
	{
	}

	public override void Execute(GameObject npc)
	{
	}
}
