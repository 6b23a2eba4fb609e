/// <summary>
/// Identity of a role-play item prefab; saved with the animal that wears it.
/// </summary>
public enum RPMItemType
{
	Helmet_01,
	Cinema3DGlasses_01,
	Apple_01,
	Soda_01,
	Can_01,
	Lightbulb_01,
	Flower_01
}
