using UnityEngine;

/// <summary>
/// Picked up by a halted bus: boards it (1024), or resets if the bus is gone.
/// </summary>
public class FSMStateAnimal_BusWaiting : FSMState
{
	private City2Animal animal;

	public FSMStateAnimal_BusWaiting(City2Animal animal)
	{
		this.animal = animal;

		this.stateID = CharactorState.BusWaiting;
	}

	public override void DoBeforeEntering()
	{
		animal.AnimationPlayer.Play(AnimalAnimationEnum.StandIdle);
	}

	public override void DoBeforeLeaving()
	{
	}

	public override void Reason(GameObject npc)
	{
	}

	public override void Execute(GameObject npc)
	{
		if (animal.BoundCharactor != null && animal.BoundCharactor.gameObject.activeSelf)
		{
			animal.AnimalFSMHelper.SetTransitionStateID(1024);
		}
		else
		{
			animal.AnimalFSMHelper.SetTransitionStateID(1010);
		}
	}
}
