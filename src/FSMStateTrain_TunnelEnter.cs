using UnityEngine;

/// <summary>
/// Runs into a rail tunnel.
/// </summary>
public class FSMStateTrain_TunnelEnter : FSMState
{
	private City2Train train;

	public FSMStateTrain_TunnelEnter(City2Train train)
	{
		this.train = train;

		this.stateID = 2013;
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
			// Hands over to 2014 on reaching the target node, leaving TargetRailNode as it is,
			// unlike TunnelExit.
			train.TrainFSMHelper.SetTransitionStateID(2014);
		}
	}
}
