using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Finds an animal's way over the water nodes during a boat ride.
/// </summary>
public class AnimalBoatPathFindingHelper
{
	private City2Animal animal;
	private Queue<City2Node> path = new Queue<City2Node>();

	public AnimalBoatPathFindingHelper(City2Animal animal)
	{
		this.animal = animal;
	}

	/// <summary>
	/// Forgets the path of the last ride.
	/// </summary>
	public void Initialize()
	{
		path.Clear();
	}

	/// <summary>
	/// The cheapest water path, by distance, from the water node of fromTileIndex nearest to the
	/// animal to any water node of toTileIndex; false when there is none.
	/// </summary>
	public bool TrySetCheapestPath(TileIndex fromTileIndex, TileIndex toTileIndex)
	{
		path.Clear();

		City2WaterNode start = FindNearestWaterNode(fromTileIndex);

		if (start == null)
		{
			return false;
		}

		Dictionary<City2Node, float> costs = new Dictionary<City2Node, float>();
		Dictionary<City2Node, City2Node> previous = new Dictionary<City2Node, City2Node>();
		List<City2Node> open = new List<City2Node>();
		costs[start] = 0f;
		open.Add(start);

		while (open.Count > 0)
		{
			City2Node node = open[0];

			for (int i = 1; i < open.Count; i++)
			{
				if (costs[open[i]] < costs[node])
				{
					node = open[i];
				}
			}

			open.Remove(node);

			if (node.tileIndex == toTileIndex)
			{
				List<City2Node> nodes = new List<City2Node>();

				for (City2Node step = node; step != null; step = previous.ContainsKey(step) ? previous[step] : null)
				{
					nodes.Insert(0, step);
				}

				for (int i = 0; i < nodes.Count; i++)
				{
					path.Enqueue(nodes[i]);
				}

				return true;
			}

			City2WaterNode waterNode = (City2WaterNode)node;
			waterNode.AddValidNeighboringWaterNodesToBeach();

			foreach (City2Node neighbour in waterNode.ValidNeighboringNodes)
			{
				float cost = costs[node] + Vector3.Distance(node.transform.position, neighbour.transform.position);

				if (!costs.ContainsKey(neighbour) || cost < costs[neighbour])
				{
					if (!costs.ContainsKey(neighbour))
					{
						open.Add(neighbour);
					}

					costs[neighbour] = cost;
					previous[neighbour] = node;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// The next water node of the path, or null at its end.
	/// </summary>
	public City2Node GetNextTargetInPath()
	{
		return path.Count > 0 ? path.Dequeue() : null;
	}

	/// <summary>
	/// A random water node next to the one the animal is heading for, or, with none, the water node
	/// of its tile nearest to it.
	/// </summary>
	public bool TryFindPathRandomly(out City2Node node)
	{
		City2WaterNode current = animal.TransformHelper.TargetWaterNode;
		TileIndex tileIndex;

		if (current != null)
		{
			node = animal.TransformHelper.TryFindNextWaterNode(current, false);
		}
		else if (City2GridManager.TryGetTileIndexByPosition(animal.transform.position, out tileIndex))
		{
			node = FindNearestWaterNode(tileIndex);
		}
		else
		{
			node = null;
		}

		return node != null;
	}

	private City2WaterNode FindNearestWaterNode(TileIndex tileIndex)
	{
		City2Tile tile;
		City2WaterNode nearest = null;

		if (City2GridManager.TryGetTile(tileIndex, out tile) && tile.Building != null)
		{
			foreach (City2WaterNode node in tile.Building.GetComponentsInChildren<City2WaterNode>())
			{
				if (node.tileIndex == tileIndex && (nearest == null
					|| (node.transform.position - animal.transform.position).sqrMagnitude < (nearest.transform.position - animal.transform.position).sqrMagnitude))
				{
					nearest = node;
				}
			}
		}

		return nearest;
	}
}
