/// <summary>
/// Passed to TileTypeChecker.GetNeighbourInformation as the kind of neighbour check; FourSides is
/// its only value.
/// </summary>
public enum NeighbourCheckType
{
	FourSides
}
