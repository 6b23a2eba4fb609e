using System.Collections.Generic;

/// <summary>
/// A bridge that is entered only from the tiles at its ends; the tiles along its sides may not hold
/// another bridge's way in.
/// </summary>
public class ChangeModelGoldenBridge : ChangeModelBuilding
{
	public TileIndex[] AccessableNeighborIndexsArray = new TileIndex[0];
	public TileIndex[] InaccessableNeighborIndexsArray = new TileIndex[0];

	/// <summary>
	/// Takes the ends and sides of the row of tiles the bridge stands on, which runs along x.
	/// </summary>
	public void UpdateNeighborIndexs()
	{
		int minX = int.MaxValue;
		int maxX = int.MinValue;
		List<TileIndex> sides = new List<TileIndex>();
		foreach (City2Tile tile in Tiles)
		{
			minX = System.Math.Min(minX, tile.Index.x);
			maxX = System.Math.Max(maxX, tile.Index.x);
			sides.Add(new TileIndex(tile.Index.x, tile.Index.y + 1));
			sides.Add(new TileIndex(tile.Index.x, tile.Index.y - 1));
		}
		int y = Tiles[0].Index.y;
		AccessableNeighborIndexsArray = new TileIndex[] { new TileIndex(minX - 1, y), new TileIndex(maxX + 1, y) };
		InaccessableNeighborIndexsArray = sides.ToArray();
	}
}
