/// <summary>
/// Progress of one tutorial. The first value is the default of fresh save data: not started.
/// </summary>
public enum TutorialState
{
	none,
	start,
	finish
}
