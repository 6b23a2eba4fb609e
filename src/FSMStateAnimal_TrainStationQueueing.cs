using UnityEngine;

/// <summary>
/// Queues at a bus stop until a bus's trigger picks it up (then BusWaiting).
/// </summary>
public class FSMStateAnimal_TrainStationQueueing : FSMState
{
	private City2Animal animal;

	public FSMStateAnimal_TrainStationQueueing(City2Animal animal)
	{
		this.animal = animal;

		this.stateID = CharactorState.TrainStationQueueing;
	}

	public override void DoBeforeEntering()
	{
		animal.AnimationPlayer.Play(AnimalAnimationEnum.StandIdle);
		// TODO: Animals: the animal bar, unlocking, roaming, visiting buildings, riding buses and boats, crossing roads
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
