/// <summary>
/// The elements of the palette. ToString() names the element's sound.
/// </summary>
public enum ElementType
{
	None,
	Civic,
	Transport,
	Water,
	Rock
}
