/// <summary>
/// Which 3D movie a Cinema3DMovie holds.
/// </summary>
public enum MovieType
{
	Cartoon
}
