using UnityEngine;

/// <summary>
/// Holds still while the tutorial moves the animal itself.
/// </summary>
public class FSMStateAnimal_Vehiclefront : FSMState
{
	private City2Animal animal;

	public FSMStateAnimal_Vehiclefront(City2Animal animal)
	{
		this.animal = animal;

		this.stateID = CharactorState.Vehiclefront;
	}

	public override void DoBeforeEntering()
	{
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
