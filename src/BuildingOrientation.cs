/// <summary>
/// Which way a building's block of tiles runs: its width along x, or turned a quarter turn so that
/// its width runs along z. Saved with each building.
/// </summary>
public enum BuildingOrientation
{
	Horizontal,
	Vertical
}
