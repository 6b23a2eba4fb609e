/// <summary>
/// Three static read-only tag names, each string equal to its field name.
/// </summary>
public class City2Tag
{
	public static readonly string IgnoreChangeColor = "IgnoreChangeColor";
	public static readonly string ChangeColorOnce = "ChangeColorOnce";
	public static readonly string ChangeColorAlways = "ChangeColorAlways";
}
