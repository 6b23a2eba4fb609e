/// <summary>
/// City2MusicPlayer plays the title music "BGM_SplashScreen" for None, so SplashScreen is the same
/// value: the title asks for SplashScreen and gets its music from the start.
/// </summary>
public enum MusicType
{
	None = 0,
	SplashScreen = None,
	BuildMode,
	RolePlayMode
}
