using UnityEngine;

/// <summary>
/// Queues at a bus stop until a bus's trigger picks it up (then BusWaiting).
/// </summary>
public class FSMStateAnimal_TrainStationQueueing : FSMState
{
	private City2Animal animal;

	/// <summary>
	/// With no bus by then, the animal walks on.
	/// </summary>
	private float maxQueueTime = 30f;
	private float elapseTime;

	public FSMStateAnimal_TrainStationQueueing(City2Animal animal)
	{
		this.animal = animal;

		this.stateID = CharactorState.TrainStationQueueing;
	}

	/// <summary>
	/// The trigger is off for a frame, so a bus already over the stop sees the animal come in.
	/// </summary>
	public override void DoBeforeEntering()
	{
		elapseTime = 0f;
		animal.DisableTrigger();
		animal.AnimationPlayer.Play(AnimalAnimationEnum.StandIdle);
	}

	/// <summary>
	/// The time is stamped so the same stop does not take the animal again at once.
	/// </summary>
	public override void DoBeforeLeaving()
	{
		animal.AnimalFSMHelper.EnterBuildingLastTime = Time.realtimeSinceStartup;
	}

	public override void Reason(GameObject npc)
	{
	}

	public override void Execute(GameObject npc)
	{
		animal.EnableTrigger();
		elapseTime += Time.deltaTime;

		if (elapseTime > maxQueueTime)
		{
			animal.AnimalFSMHelper.SetTransitionStateID(CharactorState.Move);
		}
	}
}
