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

	/// <summary>
	/// A tunnel's entry node ahead leads into the tunnel (2013), a station's node into the station
	/// (2016).
	/// </summary>
	public override void Reason(GameObject npc)
	{
		City2RailNode targetNode = train.TransformHelper.TargetRailNode;
		if (targetNode == null)
		{
			return;
		}

		City2TunnelRailNode tunnelNode = targetNode as City2TunnelRailNode;
		City2Tile tile;
		if (tunnelNode != null && !tunnelNode.IsExitTunnelNode)
		{
			train.TrainFSMHelper.SetTransitionStateID(2013);
		}
		else if (City2GridManager.TryGetTile(targetNode.tileIndex, out tile) && tile.Building != null && tile.Building.Type == BuildingType.TrainStation)
		{
			train.TrainFSMHelper.SetTransitionStateID(2016);
		}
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
