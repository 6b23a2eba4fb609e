using UnityEngine;

namespace EasyEditor
{
	/// <summary>
	/// A attribute for showing progress bar.
	/// </summary>
	public class ProgressBarAttribute : PropertyAttribute
	{
		/// <summary>
		/// The maximum.
		/// </summary>
		public float max = 1f;

		/// <summary>
		/// Initializes a new instance of the <see cref="ProgressBarAttribute"/> class.
		/// </summary>
		public ProgressBarAttribute()
		{}

		/// <summary>
		/// Initializes a new instance of the <see cref="ProgressBarAttribute"/> class.
		/// </summary>
		/// <param name="max">Max.</param>
		public ProgressBarAttribute( float max)
		{
			// Replaces the default maximum of 1 that the parameterless constructor keeps.
			this.max = max;
		}
	}
}
