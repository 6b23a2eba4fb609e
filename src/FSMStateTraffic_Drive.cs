using UnityEngine;

/// <summary>
/// Drives from road node to road node. Reaching a bus stop other than the last one raises the
/// transform helper's OnArrivedDiffStation; reaching a tunnel's entry node comes out at the exit
/// node of another tunnel (or of the same one).
/// </summary>
public class FSMStateTraffic_Drive : FSMState
{
	protected City2Traffic traffic;

	private City2Building lastStation;

	public FSMStateTraffic_Drive(City2Traffic traffic)
	{
		this.traffic = traffic;

		this.stateID = CharactorState.Drive;
	}

	/// <summary>
	/// A stop's trigger takes its riders before the bus reaches the stop's node, so a bus going on
	/// has reached the stop its target node is on, or else the one that node leads into.
	/// </summary>
	public override void DoBeforeEntering()
	{
		City2TrafficTransformHelper transformHelper = traffic.TransformHelper;
		City2RoadNode target = transformHelper.TargetRoadNode;

		if (target != null)
		{
			if (target.ValidNeighborsOutBuilding.Count > 0 && target.ValidNeighborsOutBuilding[0] != null)
			{
				CheckArrivedStation(transformHelper, target.ValidNeighborsOutBuilding[0].tileIndex);
			}
			CheckArrivedStation(transformHelper, target.tileIndex);
		}
	}

	public override void DoBeforeLeaving()
	{
	}

	public override void Reason(GameObject npc)
	{
	}

	public override void Execute(GameObject npc)
	{
		City2TrafficTransformHelper transformHelper = traffic.TransformHelper;

		if (transformHelper.TryMoveToNextRoadNode(transformHelper.TargetRoadNode, transformHelper.TrafficMoveSpeed, BuildingType.Road, Time.deltaTime))
		{
			CheckArrivedStation(transformHelper, transformHelper.TargetRoadNode.tileIndex);
			if (!TryDriveThroughTunnel(transformHelper))
			{
				transformHelper.TargetRoadNode = transformHelper.FindNextNode(transformHelper.TargetRoadNode, false);
			}
		}
	}

	/// <summary>
	/// With no tunnel to come out of, the vehicle comes out on a random road.
	/// </summary>
	private bool TryDriveThroughTunnel(City2TrafficTransformHelper transformHelper)
	{
		City2TunnelRoadNode entryNode = transformHelper.TargetRoadNode as City2TunnelRoadNode;
		City2Tile tile;
		if (entryNode == null || entryNode.IsExitTunnelNode || !City2GridManager.TryGetTile(entryNode.tileIndex, out tile))
		{
			return false;
		}

		traffic.BoundBuilding = tile.Building;

		ChangeModelTunnel tunnel;
		City2TunnelRoadNode exitNode;
		ChangeModelBuilding road;
		City2RoadNode roadNode;
		if (transformHelper.TryFindValidTunnel(traffic, out tunnel) && transformHelper.TryFindExitNodeInTunnel(tunnel, out exitNode))
		{
			traffic.BoundBuilding = tunnel;
			transformHelper.TargetRoadNode = exitNode;
		}
		else if (transformHelper.TryFindValidRoad(traffic, out road) && transformHelper.TryFindNodeInRoad(road, out roadNode))
		{
			traffic.BoundBuilding = null;
			transformHelper.TargetRoadNode = roadNode;
		}
		else
		{
			return false;
		}

		traffic.transform.position = transformHelper.TargetRoadNode.transform.position;
		return true;
	}

	private void CheckArrivedStation(City2TrafficTransformHelper transformHelper, TileIndex tileIndex)
	{
		City2Tile tile;

		if (City2GridManager.TryGetTile(tileIndex, out tile)
			&& tile.Building != null && tile.Building.Type == BuildingType.BusStop && tile.Building != lastStation)
		{
			lastStation = tile.Building;

			if (transformHelper.OnArrivedDiffStation != null)
			{
				transformHelper.OnArrivedDiffStation();
			}
		}
	}
}
