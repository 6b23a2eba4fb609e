using UnityEngine;

/// <summary>
/// Runs out of a rail tunnel, then on (FollowingPath).
/// </summary>
public class FSMStateTrain_TunnelExit : FSMState
{
	private City2Train train;

	public FSMStateTrain_TunnelExit(City2Train train)
	{
		this.train = train;

		this.stateID = 2015;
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
