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
	/// Takes the ends and sides of the row of tiles the bridge stands on, which runs from its first
	/// tile to its last, along x or, turned, along z.
	/// </summary>
	public void UpdateNeighborIndexs()
	{
		TileIndex first = Tiles[0].Index;
		TileIndex last = Tiles[Tiles.Length - 1].Index;
		int dx = System.Math.Sign(last.x - first.x);
		int dy = System.Math.Sign(last.y - first.y);
		List<TileIndex> sides = new List<TileIndex>();
		foreach (City2Tile tile in Tiles)
		{
			sides.Add(new TileIndex(tile.Index.x + dy, tile.Index.y + dx));
			sides.Add(new TileIndex(tile.Index.x - dy, tile.Index.y - dx));
		}
		AccessableNeighborIndexsArray = new TileIndex[] { new TileIndex(first.x - dx, first.y - dy), new TileIndex(last.x + dx, last.y + dy) };
		InaccessableNeighborIndexsArray = sides.ToArray();
	}
}
