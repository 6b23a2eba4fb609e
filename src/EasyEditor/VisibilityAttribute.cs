using System;
namespace EasyEditor
{
	/// <summary>
	/// An attribut show or hide class,field,property or method in the inspecto.
	/// </summary>
	[AttributeUsage( AttributeTargets.Field | AttributeTargets.Method, AllowMultiple = false)]
	[Serializable]
	public class VisibilityAttribute : Attribute
	{

		/// <summary>
		/// The value binding to the id.
		/// </summary>
		public object value;
		/// <summary>
		/// The id binding to the value.
		/// </summary>
		public string id = string.Empty;
		/// <summary>
		/// The method.
		/// </summary>
		public string method = string.Empty;
		/// <summary>
		/// Initializes a new instance of the <see cref="VisibilityAttribute"/> class.
		/// </summary>
		/// <param name="id">Id.</param>
		/// <param name="value">Value.</param>
		public VisibilityAttribute( string id, object value)
		{
			// This is the id/value form. The method stays empty.
			this.id = id;
			this.value = value;
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="VisibilityAttribute"/> class.
		/// </summary>
		/// <param name="method">Method.</param>
		public VisibilityAttribute( string method)
		{
			// This is the method form. The id stays empty and the value stays null, so only one of
			// the two forms is filled in.
			this.method = method;
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="VisibilityAttribute"/> class.
		/// </summary>
		public VisibilityAttribute()
		{}
	}
}
