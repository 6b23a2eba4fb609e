/// <summary>
/// Animal state ids as the role-play scene names them, cast to int (same numbers as
/// CharactorState).
/// </summary>
public enum Animal_State
{
	Idle = CharactorState.RPMIdle,
	EnterRPM = 1015
}
