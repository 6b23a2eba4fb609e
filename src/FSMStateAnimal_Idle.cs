using UnityEngine;

/// <summary>
/// Stands at rest in a role-play room.
/// </summary>
public class FSMStateAnimal_Idle : FSMState
{
	private City2Animal animal;

	public FSMStateAnimal_Idle(City2Animal animal)
	{
		this.animal = animal;

		this.stateID = CharactorState.RPMIdle;
	}

	public override void DoBeforeEntering()
	{
		// Played once on entry; the other hooks are empty, so nothing here ends this state.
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
	}
}
