/// <summary>
/// Finds an animal's way over the water nodes during a boat ride.
/// </summary>
public class AnimalBoatPathFindingHelper
{
	private City2Animal animal;

	public AnimalBoatPathFindingHelper(City2Animal animal)
	{
		this.animal = animal;
	}

	/// <summary>
	/// Forgets the path of the last ride.
	/// </summary>
	public void Initialize()
	{
		// TODO: Animals: the animal bar, unlocking, roaming, visiting buildings, riding buses and boats, crossing roads
	}

	/// <summary>
	/// The cheapest water path from one tile to another; false when there is none.
	/// </summary>
	public bool TrySetCheapestPath(TileIndex fromTileIndex, TileIndex toTileIndex)
	{
		// TODO: Animals: the animal bar, unlocking, roaming, visiting buildings, riding buses and boats, crossing roads
		return false;
	}

	/// <summary>
	/// The next water node of the path, or null at its end.
	/// </summary>
	public City2Node GetNextTargetInPath()
	{
		// TODO: Animals: the animal bar, unlocking, roaming, visiting buildings, riding buses and boats, crossing roads
		return null;
	}

	/// <summary>
	/// A random water node next to the animal.
	/// </summary>
	public bool TryFindPathRandomly(out City2Node node)
	{
		// TODO: Animals: the animal bar, unlocking, roaming, visiting buildings, riding buses and boats, crossing roads
		node = null;
		return false;
	}
}
