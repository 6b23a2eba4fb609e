/// <summary>
/// Which part of a car a CarPart marks; no part is named by the code yet.
/// </summary>
public enum CarPartType
{
}
