/*
 * Road form of City2NodesHelper: gathers City2RoadNode components, hidden ones included, and
 * relinks through a neighbour building's roadNodesHelper.
 */
using UnityEngine;

public class City2RoadNodesHelper : City2NodesHelper
{
	protected override City2Node[] FindNodesInChildren(Transform root)
	{
		return root.GetComponentsInChildren<City2RoadNode>(true);
	}

	protected override City2NodesHelper GetHelperOf(City2Building building)
	{
		return building.roadNodesHelper;
	}
}
