/// <summary>
/// Animal state ids as role-play props name them (same numbers as CharactorState).
/// </summary>
public static class City2AnimalState
{
	public const int Idle = CharactorState.RPMIdle;
}
