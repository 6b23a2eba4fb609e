/// <summary>
/// Adds nothing to ChangeModelBuilding, so it keeps one model per sub-model and tile as that class
/// does.
/// </summary>
public class ChangeModelTunnel : ChangeModelBuilding
{
}
