/// <summary>
/// The game's side of the SDK's main-screen overlay: the sound and music settings it starts with,
/// and the event that turns on the test tools.
/// </summary>
public class City2Connector
{
	public event System.Action OnEnableTestMode;

	public bool GetSoundEnabled()
	{
		return true;
	}

	public bool GetMusicEnabled()
	{
		return true;
	}
}
