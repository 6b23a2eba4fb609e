using UnityEngine;

/// <summary>
/// Leaves a train station, then runs on (FollowingPath).
/// </summary>
public class FSMStateTrain_TrainStationExit : FSMState
{
	private City2Train train;

	public FSMStateTrain_TrainStationExit(City2Train train)
	{
		this.train = train;

		this.stateID = 2016;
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
