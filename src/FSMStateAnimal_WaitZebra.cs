using UnityEngine;

/// <summary>
/// Walks to the near end of a zebra crossing (EnterTrans), then asks to cross (RunZebra). After
/// maxWaitTime seconds it gives up and walks on; a negative maxWaitTime waits as long as it takes.
/// It walks on too once the crossing no longer holds it.
/// </summary>
public class FSMStateAnimal_WaitZebra : FSMState
{
	private City2Animal animal;

	private float maxWaitTime = -1f;
	private float elapseTime;

	public FSMStateAnimal_WaitZebra(City2Animal animal)
	{
		this.animal = animal;

		this.stateID = CharactorState.WaitZebra;
	}

	public override void DoBeforeEntering()
	{
		elapseTime = 0f;
		animal.AnimationPlayer.Play(AnimalAnimationEnum.Walk01);
	}

	public override void DoBeforeLeaving()
	{
	}

	public override void Reason(GameObject npc)
	{
		if (animal.TransformHelper.EnterTrans == null || !animal.TransformHelper.EnterTrans.GetComponentInParent<City2TriggerZebra>().HoldsAnimal(animal))
		{
			animal.AnimalFSMHelper.SetTransitionStateID(CharactorState.Move);
		}
	}

	public override void Execute(GameObject npc)
	{
		if (maxWaitTime >= 0)
		{
			elapseTime += Time.deltaTime;

			if (elapseTime > maxWaitTime)
			{
				animal.AnimalFSMHelper.SetTransitionStateID(CharactorState.Move);
				return;
			}
		}

		if (animal.TransformHelper.TryMoveToPoint(animal.TransformHelper.EnterTrans.position, Time.deltaTime))
		{
			animal.AnimalFSMHelper.SetTransitionStateID(CharactorState.RunZebra);
		}
	}

	public void SetMaxTimeForWaitting(float time)
	{
		this.maxWaitTime = time;
	}
}
