using System;

/// <summary>
/// Position of a tile on the grid: x grows to the right, y grows up. Two indices are equal when
/// their coordinates are; null compares equal only to null.
/// </summary>
[Serializable]
public class TileIndex
{
	public int x;
	public int y;

	public TileIndex()
	{
	}

	public TileIndex(int x, int y)
	{
		this.x = x;
		this.y = y;
	}

	public static bool operator ==(TileIndex a, TileIndex b)
	{
		if (ReferenceEquals(a, b))
			return true;
		if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
			return false;
		return a.x == b.x && a.y == b.y;
	}

	public static bool operator !=(TileIndex a, TileIndex b)
	{
		return !(a == b);
	}

	public override bool Equals(object obj)
	{
		return this == (obj as TileIndex);
	}

	public override int GetHashCode()
	{
		return HashCode.Combine(x, y);
	}
}
