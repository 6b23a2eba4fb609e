/// <summary>
/// Shape of a combination: how many tiles (width x height) of the building to check make the result.
/// </summary>
public enum CombinationType
{
	Combine2x1,
	Combine2x2,
	Combine3x1,
	Combine3x2
}
