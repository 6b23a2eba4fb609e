using UnityEngine;

/// <summary>
/// Roams between the wander points of a role-play room.
/// </summary>
public class FSMStateAnimal_RoamingBetweenWander : FSMState
{
	private City2Animal animal;

	public FSMStateAnimal_RoamingBetweenWander(City2Animal animal)
	{
		this.animal = animal;

		this.stateID = CharactorState.RoamingBetweenWander;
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
