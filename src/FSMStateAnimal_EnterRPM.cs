using UnityEngine;
using DG.Tweening;

/// <summary>
/// Moves the animal into a role-play room, where it comes to rest (RPMIdle).
/// </summary>
public class FSMStateAnimal_EnterRPM : FSMState
{
	private City2Animal animal;

	public FSMStateAnimal_EnterRPM(City2Animal animal)
	{
		this.animal = animal;

		this.stateID = (int)Animal_State.EnterRPM;
	}

	public override void DoBeforeEntering()
	{
		animal.AnimalSpeechBubble.StopSpeechBubble();
		animal.IgnoreCameraDistanceScaling = true;
		animal.DisableTrigger();
		animal.AnimationPlayer.Play(AnimalAnimationEnum.Walk01);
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

	/// <summary>
	/// Tweens the animal to target and to the room's item scale over time seconds.
	/// </summary>
	public void MoveTo(Vector3 target, float time, float scale)
	{
		animal.transform.DOKill();
		animal.transform.DOMove(target, time);
		animal.transform.DOScale(Vector3.one * scale, time).OnComplete(() =>
		{
			// The animal may have been taken elsewhere meanwhile.
			if (animal.AnimalFSMHelper.FsmSystem.CurrentStateID == stateID)
			{
				animal.AnimalFSMHelper.SetTransitionStateID(CharactorState.RPMIdle);
			}
		});
	}
}
