// Stand-in for the maker's main-screen overlay (parents' button, settings, cross-promotion): shows nothing and never covers the screen.
public static class CsMainScreenOverlay
{
	/// <summary>connector is the game's City2Connector, which the stand-ins cannot name.</summary>
	public static void Initialize(object connector)
	{
	}

	public static bool IsScreenCovering()
	{
		return false;
	}

	public static void AnimateInOverlay()
	{
	}

	public static void AnimateOutOverlay()
	{
	}
}
