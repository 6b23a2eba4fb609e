using UnityEngine;

/// <summary>
/// One square of the town's grid and the building standing on it.
/// </summary>
public class City2Tile
{
	public City2Building Building;

	public City2Tile(TileIndex index, Vector3 position)
	{
		Index = index;
		Position = position;
	}

	public TileIndex Index { get; private set; }

	/// <summary>
	/// World position of the tile's centre.
	/// </summary>
	public Vector3 Position { get; private set; }
}
