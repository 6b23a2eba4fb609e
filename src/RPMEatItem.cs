/// <summary>
/// Food: an animal's mouth eats it, with the effect and sound named after its type.
/// </summary>
public class RPMEatItem : RPMItem
{
	public RPMItemType Type
	{
		get
		{
			return ItemType;
		}
	}
}
