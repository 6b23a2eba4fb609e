using UnityEngine;

namespace EasyEditor
{
	/// <summary>
	/// An attribute make member become read only when inspecting it.
	/// </summary>
	public class ReadOnlyAttribute : PropertyAttribute
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ReadOnlyAttribute"/> class.
		/// </summary>
		public ReadOnlyAttribute()
		{}
	}
}
