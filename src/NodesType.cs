/// <summary>
/// Corners of a tile, clockwise from the top left, so a quarter turn of a model moves each corner
/// one value on.
/// </summary>
public enum NodesType
{
	Left_Up,
	Right_Up,
	Right_Down,
	Left_Down
}
