using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The town's grid of width x height square tiles. Tile (0, 0) has its lower left corner at this
/// object's position; x runs along the world x axis and y along the world z axis.
/// </summary>
public class City2GridManager : MonoBehaviour
{
	private static City2GridManager instance;

	[SerializeField]
	private int width = 16;
	[SerializeField]
	private int height = 16;
	[SerializeField]
	private float tileSize = 10f;

	private Dictionary<TileIndex, City2Tile> tiles = new Dictionary<TileIndex, City2Tile>();

	/// <summary>
	/// Makes the tiles; the level calls this before anything is built.
	/// </summary>
	public void Initialize()
	{
		instance = this;
		tiles.Clear();
		for (int x = 0; x < width; x++)
		{
			for (int y = 0; y < height; y++)
			{
				Vector3 position = transform.position + new Vector3((x + 0.5f) * tileSize, 0f, (y + 0.5f) * tileSize);
				tiles.Add(new TileIndex(x, y), new City2Tile(new TileIndex(x, y), position));
			}
		}
	}

	void OnDestroy()
	{
		if (instance == this)
			instance = null;
	}

	/// <summary>
	/// The grid's object: the buildings stand under it, and its height is the ground's.
	/// </summary>
	public static Transform Root
	{
		get { return instance != null ? instance.transform : null; }
	}

	public static bool TryGetTile(TileIndex index, out City2Tile tile)
	{
		tile = null;
		return instance != null && index != null && instance.tiles.TryGetValue(index, out tile);
	}

	public static bool TryGetTileIndexByPosition(Vector3 position, out TileIndex index)
	{
		index = null;
		if (instance == null)
			return false;
		Vector3 local = position - instance.transform.position;
		int x = Mathf.FloorToInt(local.x / instance.tileSize);
		int y = Mathf.FloorToInt(local.z / instance.tileSize);
		if (x < 0 || y < 0 || x >= instance.width || y >= instance.height)
			return false;
		index = new TileIndex(x, y);
		return true;
	}

	public static bool TryGetTileByPosition(Vector3 position, out City2Tile tile)
	{
		TileIndex index;
		tile = null;
		return TryGetTileIndexByPosition(position, out index) && TryGetTile(index, out tile);
	}
}
