using UnityEngine;

/// <summary>
/// Halted behind the vehicle in front until its trigger lets go (Drive); after a while, drawn for
/// each stop so that one goes first, it sets off again (TrafficStart): two vehicles that hold each
/// other (put on one node) part.
/// </summary>
public class FSMStateTraffic_Stop : FSMState
{
	private City2Traffic traffic;
	private float stopTime;
	private float maxStopTime;

	public FSMStateTraffic_Stop(City2Traffic traffic)
	{
		this.traffic = traffic;

		this.stateID = CharactorState.TrafficStop;
	}

	public override void DoBeforeEntering()
	{
		stopTime = 0;
		maxStopTime = Random.Range(2f, 4f);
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
		if (stopTime >= maxStopTime)
		{
			traffic.TrafficFSMHelper.SetTransitionStateID(CharactorState.TrafficStart);
		}
	}
}
