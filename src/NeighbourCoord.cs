/// <summary>
/// Sides of a tile, in the order of the characters of a neighbour information string.
/// </summary>
public enum NeighbourCoord
{
	Up = 0,
	Right = 1,
	Down = 2,
	Left = 3
}
