using System.Collections.Generic;

/// <summary>
/// Node a swimming animal moves between. The neighbour list is refilled before each draw, because
/// the drawing empties it.
/// </summary>
public class City2WaterNode : City2Node
{
	public List<City2Node> ValidNeighboringNodes = new List<City2Node>();

	/// <summary>
	/// Water nodes of this tile and the four next to it, leaving out those on a beach.
	/// </summary>
	public void AddValidNeighboringWaterNodes()
	{
		FillNeighboringWaterNodes(false);
	}

	/// <summary>
	/// Water nodes of this tile and the four next to it, beach ones included, for an animal that
	/// swims toward a target.
	/// </summary>
	public void AddValidNeighboringWaterNodesToBeach()
	{
		FillNeighboringWaterNodes(true);
	}

	private void FillNeighboringWaterNodes(bool includeBeach)
	{
		ValidNeighboringNodes.Clear();
		if (tileIndex == null)
			return;

		List<City2Building> buildings = new List<City2Building>();
		int[,] offsets = { { 0, 0 }, { 0, 1 }, { 1, 0 }, { 0, -1 }, { -1, 0 } };
		for (int i = 0; i < offsets.GetLength(0); i++)
		{
			City2Tile tile;
			if (City2GridManager.TryGetTile(new TileIndex(tileIndex.x + offsets[i, 0], tileIndex.y + offsets[i, 1]), out tile)
				&& tile.Building != null
				&& !buildings.Contains(tile.Building)
				&& (includeBeach || tile.Building.Type != BuildingType.Beach))
			{
				buildings.Add(tile.Building);
			}
		}

		foreach (City2Building building in buildings)
		{
			foreach (City2WaterNode node in building.GetComponentsInChildren<City2WaterNode>())
			{
				if (node != this && node.tileIndex != null
					&& System.Math.Abs(node.tileIndex.x - tileIndex.x) + System.Math.Abs(node.tileIndex.y - tileIndex.y) <= 1)
				{
					ValidNeighboringNodes.Add(node);
				}
			}
		}
	}
}
