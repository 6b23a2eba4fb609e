using UnityEngine;

/// <summary>
/// Drives from road node to road node. Reaching a bus stop other than the last one raises the
/// transform helper's OnArrivedDiffStation.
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

	public override void DoBeforeEntering()
	{
	}

	public override void DoBeforeLeaving()
	{
	}

	public override void Reason(GameObject npc)
	{
		// TODO: Vehicles: cars, buses and trains on the town's roads and rails, the state machine they run on
		// (drive through tunnels)
	}

	public override void Execute(GameObject npc)
	{
		City2TrafficTransformHelper transformHelper = traffic.TransformHelper;

		if (transformHelper.TryMoveToNextRoadNode(transformHelper.TargetRoadNode, transformHelper.TrafficMoveSpeed, BuildingType.Road, Time.deltaTime))
		{
			CheckArrivedStation(transformHelper);
			transformHelper.TargetRoadNode = transformHelper.FindNextNode(transformHelper.TargetRoadNode, false);
		}
	}

	private void CheckArrivedStation(City2TrafficTransformHelper transformHelper)
	{
		City2Tile tile;

		if (City2GridManager.TryGetTile(transformHelper.TargetRoadNode.tileIndex, out tile)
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
