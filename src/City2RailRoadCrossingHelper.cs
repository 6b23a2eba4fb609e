using UnityEngine;

/// <summary>
/// The barriers of a rail-road crossing.
/// </summary>
public class City2RailRoadCrossingHelper : MonoBehaviour
{
	/// <summary>
	/// Called after the crossing's rail model has been replaced.
	/// </summary>
	public void UpdateRailRoadCrossingHelper()
	{
		// TODO: Vehicles: cars, buses and trains on the town's roads and rails, the state machine they run on
	}
}
