using UnityEngine;

/// <summary>
/// Halted: a bus at its stop for riders, or a car held at a zebra or behind an idle vehicle.
/// </summary>
public class FSMStateTraffic_Idle : FSMState
{
	private City2Traffic traffic;

	public FSMStateTraffic_Idle(City2Traffic traffic)
	{
		this.traffic = traffic;

		this.stateID = CharactorState.TrafficIdle;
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
