using System.Collections.Generic;
using UnityEngine;

namespace ZenvoRix
{
	/// <summary>
	/// The touches of this frame, read once per frame from Input. Without touches, the left mouse
	/// button acts as finger 0.
	/// </summary>
	public static class DPInput
	{
		static int snapshotFrame = -1;
		static DPTouch[] touches = new DPTouch[0];
		static Dictionary<int, DPTouch> lastKnown = new Dictionary<int, DPTouch>();
		static Vector2 lastMousePosition;

		public static int TouchCount
		{
			get { return Touches.Length; }
		}

		public static DPTouch[] Touches
		{
			get
			{
				if (snapshotFrame != Time.frameCount)
				{
					snapshotFrame = Time.frameCount;
					touches = ReadTouches();
					foreach (DPTouch touch in touches)
					{
						lastKnown[touch.fingerId] = touch;
					}
				}
				return touches;
			}
		}

		/// <summary>
		/// Looks the touch up by finger id. A finger no longer down gives its last known state,
		/// an unknown one a touch with only that id.
		/// </summary>
		public static DPTouch GetTouch(int fingerId)
		{
			foreach (DPTouch touch in Touches)
			{
				if (touch.fingerId == fingerId)
				{
					return touch;
				}
			}

			DPTouch known;
			if (lastKnown.TryGetValue(fingerId, out known))
			{
				return known;
			}

			DPTouch unknown = new DPTouch();
			unknown.fingerId = fingerId;
			return unknown;
		}

		static DPTouch[] ReadTouches()
		{
			if (Input.touchCount > 0)
			{
				DPTouch[] result = new DPTouch[Input.touchCount];
				for (int i = 0; i < result.Length; i++)
				{
					Touch touch = Input.GetTouch(i);
					result[i].fingerId = touch.fingerId;
					result[i].touchPosition = touch.position;
					result[i].deltaPosition = touch.deltaPosition;
					result[i].phase = touch.phase;
				}
				return result;
			}

			Vector2 mousePosition = Input.mousePosition;
			DPTouch mouse = new DPTouch();
			mouse.fingerId = 0;
			mouse.touchPosition = mousePosition;

			if (Input.GetMouseButtonDown(0))
			{
				mouse.phase = TouchPhase.Began;
			}
			else if (Input.GetMouseButtonUp(0))
			{
				mouse.phase = TouchPhase.Ended;
				mouse.deltaPosition = mousePosition - lastMousePosition;
			}
			else if (Input.GetMouseButton(0))
			{
				mouse.deltaPosition = mousePosition - lastMousePosition;
				mouse.phase = mouse.deltaPosition == Vector2.zero ? TouchPhase.Stationary : TouchPhase.Moved;
			}
			else
			{
				lastMousePosition = mousePosition;
				return new DPTouch[0];
			}

			lastMousePosition = mousePosition;
			return new DPTouch[] { mouse };
		}
	}
}
