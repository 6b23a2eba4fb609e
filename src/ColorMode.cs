/// <summary>
/// Colour modes, numbered 0 to 2 in declared order: Normal, InHouse, Grey.
/// </summary>
public enum ColorMode
{
	Normal,
	InHouse,
	Grey
}
