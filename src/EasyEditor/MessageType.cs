namespace EasyEditor
{
	/// <summary>
	/// The kind of a message shown by MessageAttribute.
	/// </summary>
	public enum MessageType
	{
		None,
		Info,
		Warning,
		Error
	}
}
