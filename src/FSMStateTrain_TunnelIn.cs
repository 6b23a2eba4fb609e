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

	/// <summary>
	/// With no tunnel to come out of, the train comes out on a random rail, or else is put back on
	/// the rails (2012).
	/// </summary>
	public override void Execute(GameObject npc)
	{
		City2TrainTransformHelper transformHelper = train.TransformHelper;
		City2Tile tile;
		if (transformHelper.TargetRailNode != null && City2GridManager.TryGetTile(transformHelper.TargetRailNode.tileIndex, out tile))
		{
			train.BoundBuilding = tile.Building;
		}

		ChangeModelTunnel tunnel;
		City2TunnelRailNode exitNode;
		ChangeModelBuilding rail;
		City2RailNode railNode;
		if (transformHelper.TryFindValidTunnel(train, out tunnel) && transformHelper.TryFindExitNodeInTunnel(tunnel, out exitNode))
		{
			train.BoundBuilding = tunnel;
			transformHelper.TargetRailNode = exitNode;
			transformHelper.ResetTrafficPosition();
			train.TrainFSMHelper.SetTransitionStateID(2015);
		}
		else if (transformHelper.TryFindValidRoad(train, out rail) && transformHelper.TryFindNodeInRoad(rail, out railNode))
		{
			train.BoundBuilding = null;
			transformHelper.TargetRailNode = railNode;
			transformHelper.ResetTrafficPosition();
			train.TrainFSMHelper.SetTransitionStateID(2011);
		}
		else
		{
			train.TrainFSMHelper.SetTransitionStateID(2012);
		}
	}
}
