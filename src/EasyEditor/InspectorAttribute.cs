using System;
using UnityEngine;
namespace EasyEditor
{
	/// <summary>
	/// An attribute that behaviour makeup inspector.
	/// </summary>
	[AttributeUsage( AttributeTargets.Field | AttributeTargets.Method, AllowMultiple = false)]
	[Serializable]
	public class InspectorAttribute : Attribute
	{
		/// <summary>
		/// The group's name.
		/// </summary>
		public string group = string.Empty;
		/// <summary>
		/// The group description.
		/// </summary>
		public string groupDescription = string.Empty;
		/// <summary>
		/// Should I display header?
		/// </summary>
		public bool displayHeader = true;
		/// <summary>
		/// Can this calss be fold?
		/// </summary>
		public bool foldable = false;
		/// <summary>
		/// The renderer.
		/// </summary>
		public string rendererType;
		/// <summary>
		/// The attribute order, use to sort.
		/// </summary>
		public int order = 100;
		/// <summary>
		/// The identifier of the attribute.
		/// </summary>
		public string id = string.Empty;
		/// <summary>
		/// Initializes a new instance of the <see cref="InspectorAttribute"/> class.
		/// </summary>
		public InspectorAttribute()
		{}
		/// <summary>
		/// Returns a new instance on every call, so a caller can change its fields without
		/// affecting anyone else. It holds the defaults: empty group and id, header shown, not
		/// foldable, order 100.
		/// </summary>
		public static InspectorAttribute DefaultInspectorAttribute
		{
			get
			{
				return new InspectorAttribute();
			}
		}
	}
}
