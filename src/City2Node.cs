using UnityEngine;

/// <summary>
/// A point of a path graph, at one corner of a tile.
/// </summary>
public class City2Node : MonoBehaviour
{
	public TileIndex tileIndex;
	public NodesType type;
}
