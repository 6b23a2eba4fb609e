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
		City2TrainTransformHelper transformHelper = train.TransformHelper;

		if (transformHelper.TryMoveToNextRoadNode(transformHelper.TargetRailNode, transformHelper.TrafficMoveSpeed, BuildingType.RailTunnel, Time.deltaTime))
		{
			// Takes the next node as target before handing over, so 2011 does not start on the
			// node just reached.
			transformHelper.TargetRailNode = transformHelper.FindNextNode(transformHelper.TargetRailNode, false);
			train.TrainFSMHelper.SetTransitionStateID(2011);
		}
	}
}
