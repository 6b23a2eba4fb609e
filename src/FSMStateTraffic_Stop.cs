using UnityEngine;

/// <summary>
/// Halted behind the vehicle in front until its trigger lets go (Drive).
/// </summary>
public class FSMStateTraffic_Stop : FSMState
{
	private City2Traffic traffic;

	public FSMStateTraffic_Stop(City2Traffic traffic)
	{
		this.traffic = traffic;

		this.stateID = CharactorState.TrafficStop;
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
	}
}
