/// <summary>
/// Which 3D movie a Cinema3DMovie holds; no movie is named by the code yet.
/// </summary>
public enum MovieType
{
}
