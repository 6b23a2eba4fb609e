/*
 * Each entry restarts a frame-time count from zero, and the state hands over to Move once the
 * count passes celebrateTime. Leaving clears the target, so it does not carry over into the next
 * state.
 */
using UnityEngine;

/// <summary>
/// Turns to a new building and waves at it for a while, then walks on.
/// </summary>
public class FSMStateAnimal_Celebrate : FSMState
{
	private City2Animal animal;

	private float celebrateTime = 2f;
	private float elapseTime;

	public FSMStateAnimal_Celebrate(City2Animal animal)
	{
		this.animal = animal;

		this.stateID = City2ObjectAnimalState.AnimalSceneCelbrateStateID;
	}

	public override void DoBeforeEntering()
	{
		elapseTime = 0f;

		GameObject target = animal.TransformHelper.TargetGameObject;

		if (target != null)
		{
			Vector3 lookPosition = target.transform.position;
			// Levelled to the animal's height, so the animal turns only about the vertical axis.
			lookPosition.y = animal.transform.position.y;

			// Skipped when the animal stands on the target, which would leave LookRotation a zero
			// vector.
			if (lookPosition != animal.transform.position)
			{
				animal.transform.rotation = Quaternion.LookRotation(lookPosition - animal.transform.position);
			}
		}

		animal.AnimationPlayer.Play(AnimalAnimationEnum.Waving);
	}

	public override void DoBeforeLeaving()
	{
		animal.TransformHelper.TargetGameObject = null;
	}

	public override void Reason(GameObject npc)
	{
	}

	public override void Execute(GameObject npc)
	{
		elapseTime += Time.deltaTime;

		if (elapseTime > celebrateTime)
		{
			animal.AnimalFSMHelper.SetTransitionStateID(CharactorState.Move);
		}
	}
}
