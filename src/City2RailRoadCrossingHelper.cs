using UnityEngine;

/// <summary>
/// The barriers of a rail-road crossing. They are part of the crossing's model, which the sub-model
/// has just swapped, so there is nothing more to refresh.
/// </summary>
public class City2RailRoadCrossingHelper : MonoBehaviour
{
	/// <summary>
	/// Called after the crossing's rail model has been replaced.
	/// </summary>
	public void UpdateRailRoadCrossingHelper()
	{
	}
}
