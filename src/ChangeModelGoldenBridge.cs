/// <summary>
/// A bridge that is entered only from the tiles at its ends; the tiles along its sides may not hold
/// another bridge's way in.
/// </summary>
public class ChangeModelGoldenBridge : ChangeModelBuilding
{
	public TileIndex[] AccessableNeighborIndexsArray = new TileIndex[0];
	public TileIndex[] InaccessableNeighborIndexsArray = new TileIndex[0];
}
