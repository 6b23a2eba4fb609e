using UnityEngine;

/// <summary>
/// Crosses the zebra to its far end (ExitTrans), then walks on.
/// </summary>
public class FSMStateAnimal_AboveZebra : FSMState
{
	private City2Animal animal;

	public FSMStateAnimal_AboveZebra(City2Animal animal)
	{
		this.animal = animal;

		this.stateID = CharactorState.AboveZebra;
	}

	public override void DoBeforeEntering()
	{
		animal.AnimationPlayer.Play(AnimalAnimationEnum.Walk01);
	}

	/// <summary>
	/// The time is stamped so the same zebra does not catch the animal again at once.
	/// </summary>
	public override void DoBeforeLeaving()
	{
		animal.TransformHelper.EnterTrans = null;
		animal.TransformHelper.ExitTrans = null;
		animal.AnimalFSMHelper.EnterBuildingLastTime = Time.realtimeSinceStartup;
	}

	public override void Reason(GameObject npc)
	{
		if (animal.TransformHelper.ExitTrans == null)
		{
			animal.AnimalFSMHelper.SetTransitionStateID(CharactorState.Move);
		}
	}

	public override void Execute(GameObject npc)
	{
		if (animal.TransformHelper.TryMoveToPoint(animal.TransformHelper.ExitTrans.position, Time.deltaTime))
		{
			animal.AnimalFSMHelper.SetTransitionStateID(CharactorState.Move);
		}
	}
}
