using UnityEngine;

namespace ZenvoRix
{
	/// <summary>
	/// One finger (or the mouse as finger 0) in screen pixels, origin bottom-left.
	/// </summary>
	public struct DPTouch
	{
		public int fingerId;
		public Vector2 touchPosition;
		/// <summary>
		/// Pixel movement since the previous frame.
		/// </summary>
		public Vector2 deltaPosition;
		public TouchPhase phase;
	}
}
