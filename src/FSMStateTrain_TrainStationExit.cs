using UnityEngine;

/// <summary>
/// Stops at the first node of a train station, leaves it, then runs on (FollowingPath).
/// </summary>
public class FSMStateTrain_TrainStationExit : FSMState
{
	private const float StopTime = 2f;

	private City2Train train;
	private City2Building station;
	private bool hasStopped;
	private float stopTimer;

	public FSMStateTrain_TrainStationExit(City2Train train)
	{
		this.train = train;

		this.stateID = 2016;
	}

	public override void DoBeforeEntering()
	{
		// Read on entry; a target node with no tile gives null.
		station = GetBuildingOf(train.TransformHelper.TargetRailNode);
		hasStopped = false;
		stopTimer = 0;
	}

	public override void DoBeforeLeaving()
	{
	}

	public override void Reason(GameObject npc)
	{
	}

	public override void Execute(GameObject npc)
	{
		if (stopTimer > 0)
		{
			stopTimer -= Time.deltaTime;
			return;
		}

		City2TrainTransformHelper transformHelper = train.TransformHelper;

		if (transformHelper.TryMoveToNextRoadNode(transformHelper.TargetRailNode, transformHelper.TrafficMoveSpeed, BuildingType.TrainStation, Time.deltaTime))
		{
			if (!hasStopped)
			{
				hasStopped = true;
				// The first node reached is the halt: the train waits StopTime (2 s) before
				// heading on.
				stopTimer = StopTime;
				return;
			}

			transformHelper.TargetRailNode = transformHelper.FindNextNode(transformHelper.TargetRailNode, false);
			// Leaves for 2011 once the next node belongs to another building or none, or at once
			// without a station.
			if (station == null || GetBuildingOf(transformHelper.TargetRailNode) != station)
			{
				train.TrainFSMHelper.SetTransitionStateID(2011);
			}
		}
	}

	private City2Building GetBuildingOf(City2RailNode node)
	{
		City2Tile tile;
		if (node != null && City2GridManager.TryGetTile(node.tileIndex, out tile))
		{
			return tile.Building;
		}

		return null;
	}
}
