/// <summary>
/// The day and night button.
/// </summary>
public class UITimeButton : City2UIButton
{
	public void SwitchTime(bool day, float duration)
	{
		// TODO: The town's UI and camera: element palette, buttons, day and night, Home, the camera
		// (turn the icon to day or night over duration).
	}
}
