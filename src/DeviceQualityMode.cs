/// <summary>
/// Used as a number from 0 to 2 where car counts are scaled.
/// </summary>
public enum DeviceQualityMode
{
	Low,
	Medium,
	High
}
