/// <summary>
/// Identity of a role-play item prefab; saved with the animal that wears it.
/// </summary>
public enum RPMItemType
{
	Helmet_01,
	Cinema3DGlasses_01
}
