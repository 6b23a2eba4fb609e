using System;

namespace EasyEditor
{
	/// <summary>
	/// An attribute that attributes showing message.
	/// </summary>
	[AttributeUsage( AttributeTargets.Field | AttributeTargets.Method, AllowMultiple = true)]
	[Serializable]
	public class MessageAttribute : Attribute
	{
		/// <summary>
		/// The text value.
		/// </summary>
		public string text = string.Empty;
		/// <summary>
		/// The type.
		/// </summary>
		public MessageType messageType;
		/// <summary>
		/// The method.
		/// </summary>
		public string method = string.Empty;
		/// <summary>
		/// The value.
		/// </summary>
		public object value;
		/// <summary>
		/// The identifier of the attribute.
		/// </summary>
		public string id = string.Empty;
		/// <summary>
		/// Initializes a new instance of the <see cref="MessageAttribute"/> class.
		/// </summary>
		/// <param name="text">Text.</param>
		public MessageAttribute( string text)
		{
			// Only the text is set here. The type, method, value and id keep their defaults.
			// Several messages can be stacked on one member.
			this.text = text;
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="MessageAttribute"/> class.
		/// </summary>
		public MessageAttribute()
		{}
	}
}
