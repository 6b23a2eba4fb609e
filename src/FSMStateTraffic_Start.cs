using UnityEngine;

/// <summary>
/// Sets off again.
/// </summary>
public class FSMStateTraffic_Start : FSMState
{
	private City2Traffic traffic;

	public FSMStateTraffic_Start(City2Traffic traffic)
	{
		this.traffic = traffic;

		this.stateID = CharactorState.TrafficStart;
	}

	public override void DoBeforeEntering()
	{
	}

	public override void DoBeforeLeaving()
	{
	}

	public override void Reason(GameObject npc)
	{
	}

	public override void Execute(GameObject npc)
	{
		// Requests Drive on every Execute; this state itself moves nothing and waits for nothing.
		traffic.TrafficFSMHelper.SetTransitionStateID(CharactorState.Drive);
	}
}
