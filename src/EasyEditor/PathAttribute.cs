using UnityEngine;

namespace EasyEditor
{
	/// <summary>
	/// Path attribute.
	/// </summary>
	public class PathAttribute : PropertyAttribute
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="PathAttribute"/> class.
		/// </summary>
		public PathAttribute()
		{}
	}
}
