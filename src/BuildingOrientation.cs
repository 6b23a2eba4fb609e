/// <summary>
/// Saved with each building. No value is read anywhere yet, so none is named.
/// </summary>
public enum BuildingOrientation
{
}
