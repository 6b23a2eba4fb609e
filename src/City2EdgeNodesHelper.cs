using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The sidewalk nodes built into a building, one per corner of its tile.
/// </summary>
public class City2EdgeNodesHelper : MonoBehaviour
{
	private List<City2EdgeNode> nodes = new List<City2EdgeNode>();

	public List<City2EdgeNode> Nodes
	{
		get { return nodes; }
	}

	void Awake()
	{
		nodes.AddRange(GetComponentsInChildren<City2EdgeNode>(true));
		// TODO: The town: grid, building with elements, roads and rails that connect, the building registry, saving the town
		// (link the sidewalk nodes across neighbouring tiles through ValidNeighborsOutBuilding)
	}

	public City2EdgeNode FindCorrectNodeByType(NodesType type)
	{
		return nodes.Find(node => node.type == type);
	}
}
