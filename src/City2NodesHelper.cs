using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the road or rail nodes of a building: those of its current sub-model models (one per
/// tile, or one for a whole bridge), or, for a building without sub-models, those built into it.
/// </summary>
public abstract class City2NodesHelper : MonoBehaviour
{
	private List<City2Node> nodes = new List<City2Node>();
	private City2Node[] newNodes = new City2Node[0];

	public List<City2Node> Nodes
	{
		get { return nodes; }
	}

	protected abstract City2Node[] FindNodesInChildren(Transform root);

	protected abstract City2NodesHelper GetHelperOf(City2Building building);

	void Awake()
	{
		GetNodesInChildren(transform);
	}

	/// <summary>
	/// Takes in the nodes of a model just put under the building, in place of those of the model
	/// it replaced, which has already left the building.
	/// </summary>
	public void GetNodesInChildren(Transform root)
	{
		nodes.RemoveAll(node => node == null || !node.transform.IsChildOf(transform));
		newNodes = FindNodesInChildren(root);
		foreach (City2Node node in newNodes)
		{
			if (!nodes.Contains(node))
				nodes.Add(node);
		}
	}

	/// <summary>
	/// Drops nodes destroyed with a replaced model.
	/// </summary>
	public void Initialize()
	{
		nodes.RemoveAll(node => node == null);
	}

	/// <summary>
	/// Turns the corner of each node of the model just taken in by the model's rotation (a quarter
	/// turn moves it one corner clockwise) and gives it the index of the tile it stands on.
	/// </summary>
	public void ResetBuildingNodes(Vector3 eularAngle)
	{
		int quarterTurns = ((Mathf.RoundToInt(eularAngle.y / 90f) % 4) + 4) % 4;
		foreach (City2Node node in newNodes)
		{
			node.type = (NodesType)(((int)node.type + quarterTurns) % 4);
			City2GridManager.TryGetTileIndexByPosition(node.transform.position, out node.tileIndex);
		}
	}

	/// <summary>
	/// Links the node's way out to the node of the given corner on the tile (dx, dy) away, or to
	/// null when there is none.
	/// </summary>
	public void AddValidNeighborsOutBuilding(City2Node node, int dx, int dy, NodesType type)
	{
		City2PathNode pathNode = (City2PathNode)node;
		pathNode.ValidNeighborsOutBuilding[0] = null;

		TileIndex index = new TileIndex(node.tileIndex.x + dx, node.tileIndex.y + dy);
		City2Tile tile;
		if (!City2GridManager.TryGetTile(index, out tile) || tile.Building == null)
			return;

		City2NodesHelper helper = GetHelperOf(tile.Building);
		if (helper == null)
			return;

		foreach (City2Node other in helper.Nodes)
		{
			if (other != null && other.tileIndex == index && other.type == type)
			{
				pathNode.ValidNeighborsOutBuilding[0] = other;
				return;
			}
		}
	}
}
