using UnityEngine;

/// <summary>
/// Runs from rail node to rail node.
/// </summary>
public class FSMStateTrain_FollowingPath : FSMState
{
	private City2Train train;

	public FSMStateTrain_FollowingPath(City2Train train)
	{
		this.train = train;

		this.stateID = 2011;
	}

	public override void DoBeforeEntering()
	{
	}

	public override void DoBeforeLeaving()
	{
	}

	public override void Reason(GameObject npc)
	{
		// TODO: Vehicles: cars, buses and trains on the town's roads and rails, the state machine they run on
		// (go to the tunnel (2013) or station (2016) states when the next node's building is one)
	}

	public override void Execute(GameObject npc)
	{
		City2TrainTransformHelper transformHelper = train.TransformHelper;

		if (transformHelper.TryMoveToNextRoadNode(transformHelper.TargetRailNode, transformHelper.TrafficMoveSpeed, BuildingType.Railroad, Time.deltaTime))
		{
			transformHelper.TargetRailNode = transformHelper.FindNextNode(transformHelper.TargetRailNode, false);
		}
	}
}
