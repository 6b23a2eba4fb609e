/// <summary>
/// Vehicle state ids set when a role-play vehicle is handed back to the map (same table as
/// CharactorState).
/// </summary>
public static class StateEvent
{
	public const int PlaySmallRodeSmoke = 2007;
	public const int NoEnergy = 2008;
	public const int TrainDestroy = 2009;
	public const int TrainEnableInUI = 2010;
}
