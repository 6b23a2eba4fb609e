/// <summary>
/// Buttons City2UI.ShowButton can show again; the tutorials bring back the rotate pair and Time.
/// </summary>
public enum UIButtonType
{
	Back,
	Home,
	LeftRotate,
	RightRotate,
	Time,
	Encyclopedia
}
