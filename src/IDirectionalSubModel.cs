/// <summary>
/// A sub-model that, when a neighbour changes, reloads itself and refreshes its own neighbours.
/// </summary>
public interface IDirectionalSubModel
{
	void UpdateDirectionalNeighboringSubModel(BuildingType type, City2Tile tile);
}
