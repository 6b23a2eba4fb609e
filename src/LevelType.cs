/// <summary>
/// City2Loader turns a value into its scene name: the name plus "Level" (SplashScreen gives the
/// title scene "SplashScreenLevel", Build gives "BuildLevel"); ParentsPage is the SDK's
/// "CsParentsPageLandscape".
/// </summary>
public enum LevelType
{
	SplashScreen,
	Build,
	ParentsPage
}
