/// <summary>
/// Animal animation clips; each value's name is the clip name.
/// </summary>
public enum AnimalAnimationEnum
{
	Walk01,
	StandIdle,
	SitIdle,
	Waving,
	HoppaHello,
	UIjump,
	Land
}
