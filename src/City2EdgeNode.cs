using System.Collections.Generic;

/// <summary>
/// Sidewalk node the animals walk on; weight makes a node more likely to be picked next.
/// </summary>
public class City2EdgeNode : City2Node
{
	public List<City2EdgeNode> ValidNeighborsInBuilding = new List<City2EdgeNode>();
	public List<City2EdgeNode> ValidNeighborsOutBuilding = new List<City2EdgeNode>();
	public int weight = 1;
}
