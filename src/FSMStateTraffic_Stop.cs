using UnityEngine;

/// <summary>
/// Halted behind the vehicle in front until its trigger lets go (Drive); after a while it sets off
/// again (TrafficStart), so two vehicles that hold each other (put on one node) part.
/// </summary>
public class FSMStateTraffic_Stop : FSMState
{
	private const float MaxStopTime = 3f;

	private City2Traffic traffic;
	private float stopTime;

	public FSMStateTraffic_Stop(City2Traffic traffic)
	{
		this.traffic = traffic;

		this.stateID = CharactorState.TrafficStop;
	}

	public override void DoBeforeEntering()
	{
		stopTime = 0;
	}

	public override void DoBeforeLeaving()
	{
	}

	public override void Reason(GameObject npc)
	{
	}

	public override void Execute(GameObject npc)
	{
		stopTime += Time.deltaTime;
		if (stopTime >= MaxStopTime)
		{
			traffic.TrafficFSMHelper.SetTransitionStateID(CharactorState.TrafficStart);
		}
	}
}
