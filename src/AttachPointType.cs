/// <summary>
/// Kind of slot an AttachPoint offers and an item can go on.
/// </summary>
public enum AttachPointType
{
	Hat,
	Glasses,
	Mouth,
	Hand,
	Trash,
	Seat,
	Stand,
	Bulb
}
