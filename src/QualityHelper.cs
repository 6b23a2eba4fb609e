public static class QualityHelper
{
	/// <summary>
	/// A desktop machine counts as a strong device.
	/// </summary>
	public static DeviceQualityMode DeviceQuality { get; } = DeviceQualityMode.High;
}
