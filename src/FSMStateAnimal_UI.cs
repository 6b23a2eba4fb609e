using UnityEngine;

/// <summary>
/// The copy on the animal bar stands still.
/// </summary>
public class FSMStateAnimal_UI : FSMState
{
	private City2Animal animal;

	public FSMStateAnimal_UI(City2Animal animal)
	{
		this.animal = animal;

		this.stateID = City2ObjectAnimalState.AnimalUIStateID;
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
	}
}
