using UnityEngine;

/// <summary>
/// Inside a rail tunnel: comes out at the exit node of another tunnel (or the same one).
/// </summary>
public class FSMStateTrain_TunnelIn : FSMState
{
	private City2Train train;

	public FSMStateTrain_TunnelIn(City2Train train)
	{
		this.train = train;

		this.stateID = 2014;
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
		// TODO: Vehicles: cars, buses and trains on the town's roads and rails, the state machine they run on
	}
}
