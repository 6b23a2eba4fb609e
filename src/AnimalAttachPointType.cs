/// <summary>
/// Where on an animal an AnimalAttachPoint sits; saved with the animal's items.
/// </summary>
public enum AnimalAttachPointType
{
	Head,
	Hat,
	Eye,
	Hand
}
