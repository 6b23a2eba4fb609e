using UnityEngine;

/// <summary>
/// Stays at home, where the tutorial left it.
/// </summary>
public class FSMStateAnimal_HideInHome : FSMState
{
	private City2Animal animal;

	public FSMStateAnimal_HideInHome(City2Animal animal)
	{
		this.animal = animal;

		this.stateID = CharactorState.HideInHome;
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
