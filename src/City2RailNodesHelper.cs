/*
 * Rail form of City2NodesHelper: gathers City2RailNode components, hidden ones included, and
 * relinks through a neighbour building's railNodesHelper.
 */
using UnityEngine;

public class City2RailNodesHelper : City2NodesHelper
{
	protected override City2Node[] FindNodesInChildren(Transform root)
	{
		return root.GetComponentsInChildren<City2RailNode>(true);
	}

	protected override City2NodesHelper GetHelperOf(City2Building building)
	{
		return building.railNodesHelper;
	}
}
