/// <summary>
/// What an RPMAreaChecker collider marks out below it.
/// </summary>
public enum AreaType
{
	None,
	House,
	InHouseBlock,
	Water,
	WaterBlock,
	Grey
}
