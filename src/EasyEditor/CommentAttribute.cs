using System;

namespace EasyEditor
{
	/// <summary>
	/// An attribute that attributes showing a comment.
	/// </summary>
	[AttributeUsage( AttributeTargets.Field | AttributeTargets.Method, AllowMultiple = true)]
	[Serializable]
	public class CommentAttribute : Attribute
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
		/// Initializes a new instance of the <see cref="CommentAttribute"/> class.
		/// </summary>
		/// <param name="text">Text.</param>
		public CommentAttribute( string text)
		{
			this.text = text;
		}
	}
}
