using System.Collections.Generic;

/// <summary>
/// Reads the grid around a tile. A neighbour information string has one character per side, in
/// NeighbourCoord order (up, right, down, left): '1' where the neighbour connects, '0' elsewhere.
/// </summary>
public static class TileTypeChecker
{
	private static readonly int[] sideX = { 0, 1, 0, -1 };
	private static readonly int[] sideY = { 1, 0, -1, 0 };

	/// <summary>
	/// A side connects when the building there has a sub-model of subType. Between two different
	/// buildings, a golden bridge connects only through the tiles at its ends.
	/// </summary>
	public static string GetNeighbourInformation(TileIndex index, BuildingType subType, NeighbourCheckType checkType)
	{
		City2Tile tile;
		City2GridManager.TryGetTile(index, out tile);
		City2Building self = tile != null ? tile.Building : null;

		char[] info = new char[4];
		for (int side = 0; side < 4; side++)
		{
			info[side] = '0';
			TileIndex nbIndex = new TileIndex(index.x + sideX[side], index.y + sideY[side]);
			City2Tile nbTile;
			if (!City2GridManager.TryGetTile(nbIndex, out nbTile))
				continue;
			ChangeModelBuilding nbBuilding = nbTile.Building as ChangeModelBuilding;
			List<BuildingSubModel> subModels;
			if (nbBuilding == null || !nbBuilding.TryGetSubModel(subType, out subModels))
				continue;
			if (nbBuilding != self && (!IsAccessibleFrom(nbBuilding, index) || !IsAccessibleFrom(self, nbIndex)))
				continue;
			info[side] = '1';
		}
		return new string(info);
	}

	private static bool IsAccessibleFrom(City2Building building, TileIndex index)
	{
		ChangeModelGoldenBridge bridge = building as ChangeModelGoldenBridge;
		return bridge == null || System.Array.IndexOf(bridge.AccessableNeighborIndexsArray, index) >= 0;
	}

	/// <summary>
	/// The existing tiles on the sides marked '1'.
	/// </summary>
	public static City2Tile[] GetNeighbourTiles(TileIndex index, string info)
	{
		List<City2Tile> tiles = new List<City2Tile>();
		for (int side = 0; side < 4 && side < info.Length; side++)
		{
			City2Tile tile;
			if (info[side] == '1' && City2GridManager.TryGetTile(new TileIndex(index.x + sideX[side], index.y + sideY[side]), out tile))
				tiles.Add(tile);
		}
		return tiles.ToArray();
	}

	/// <summary>
	/// The other buildings next to any tile of the building, each once.
	/// </summary>
	public static List<City2Building> GetNeighbourBuildings(City2Building building)
	{
		List<City2Building> buildings = new List<City2Building>();
		foreach (City2Tile tile in building.Tiles)
		{
			foreach (City2Tile nbTile in GetNeighbourTiles(tile.Index, "1111"))
			{
				if (nbTile.Building != null && nbTile.Building != building && !buildings.Contains(nbTile.Building))
					buildings.Add(nbTile.Building);
			}
		}
		return buildings;
	}
}
