using UnityEngine;

/// <summary>
/// Stands at the near end of a zebra crossing until the crossing lets it on (AboveZebra), or
/// crosses on its own once the crossing no longer holds it.
/// </summary>
public class FSMStateAnimal_RunZebra : FSMState
{
	private City2Animal animal;

	public FSMStateAnimal_RunZebra(City2Animal animal)
	{
		this.animal = animal;

		this.stateID = CharactorState.RunZebra;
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
		if (!animal.TransformHelper.EnterTrans.GetComponentInParent<City2TriggerZebra>().HoldsAnimal(animal))
		{
			animal.AnimalFSMHelper.SetTransitionStateID(CharactorState.AboveZebra);
		}
	}

	public override void Execute(GameObject npc)
	{
	}
}
