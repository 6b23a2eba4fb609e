/// <summary>
/// Animal state ids as the elevator names them (same numbers as CharactorState).
/// </summary>
public static class StateID
{
	public const int Walking = CharactorState.Move;
}
