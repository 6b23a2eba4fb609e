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
	}

	public City2EdgeNode FindCorrectNodeByType(NodesType type)
	{
		return nodes.Find(node => node.type == type);
	}

	/// <summary>
	/// Links each corner to the corners that touch it on the two tiles beside it, where those have
	/// sidewalk nodes: Left_Up to the left tile's Right_Up and the upper tile's Left_Down, and so
	/// on round the tile.
	/// </summary>
	public void UpdateNodesOutBuilding()
	{
		foreach (City2EdgeNode node in nodes)
		{
			node.ValidNeighborsOutBuilding.Clear();
			if (node.tileIndex == null)
				continue;
			switch (node.type)
			{
				case NodesType.Left_Up:
					AddNodeOutBuilding(node, -1, 0, NodesType.Right_Up);
					AddNodeOutBuilding(node, 0, 1, NodesType.Left_Down);
					break;
				case NodesType.Right_Up:
					AddNodeOutBuilding(node, 1, 0, NodesType.Left_Up);
					AddNodeOutBuilding(node, 0, 1, NodesType.Right_Down);
					break;
				case NodesType.Right_Down:
					AddNodeOutBuilding(node, 1, 0, NodesType.Left_Down);
					AddNodeOutBuilding(node, 0, -1, NodesType.Right_Up);
					break;
				case NodesType.Left_Down:
					AddNodeOutBuilding(node, -1, 0, NodesType.Right_Down);
					AddNodeOutBuilding(node, 0, -1, NodesType.Left_Up);
					break;
			}
		}
	}

	private void AddNodeOutBuilding(City2EdgeNode node, int dx, int dy, NodesType type)
	{
		City2Tile tile;
		if (City2GridManager.TryGetTile(new TileIndex(node.tileIndex.x + dx, node.tileIndex.y + dy), out tile)
			&& tile.Building != null && tile.Building.edgeNodesHelper != null)
		{
			City2EdgeNode other = tile.Building.edgeNodesHelper.FindCorrectNodeByType(type);
			if (other != null)
				node.ValidNeighborsOutBuilding.Add(other);
		}
	}
}
