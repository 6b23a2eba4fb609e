// Stand-in for the Unity engine (UnityEngine): Input, touches, mouse and keys as the host sets them for each frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase
	{
		Began = 0,
		Moved = 1,
		Stationary = 2,
		Ended = 3,
		Canceled = 4
	}

	/// <summary>
	/// Only fingerId, position, deltaPosition and phase exist here; Unity's Touch also has fields
	/// such as tapCount, deltaTime, pressure and type.
	/// </summary>
	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
	}

	/// <summary>
	/// Only two key codes exist here, while Unity's KeyCode lists every keyboard, mouse and
	/// joystick button.
	/// </summary>
	public enum KeyCode
	{
		None = 0,
		Escape = 27
	}

	/// <summary>
	/// A frame sees what the host set before it. Touches set once carry on: on later frames a Began or Moved
	/// touch is Stationary (no delta) and an Ended or Canceled one is gone.
	/// </summary>
	public static class Input
	{
		static Touch[] touchesNow = new Touch[0];
		static Touch[] touchesNext;
		static Vector3 mouseNow;
		static Vector3 mouseNext;
		static bool buttonNow;
		static bool buttonBefore;
		static bool buttonNext;
		static HashSet<KeyCode> keysNow = new HashSet<KeyCode>();
		static HashSet<KeyCode> keysBefore = new HashSet<KeyCode>();
		static HashSet<KeyCode> keysNext = new HashSet<KeyCode>();

		public static int touchCount
		{
			get { return touchesNow.Length; }
		}

		public static Touch[] touches
		{
			get { return (Touch[])touchesNow.Clone(); }
		}

		public static Touch GetTouch(int index)
		{
			return touchesNow[index];
		}

		public static Vector3 mousePosition
		{
			get { return mouseNow; }
		}

		public static bool GetMouseButton(int button)
		{
			// Any button other than 0 always reads as up in this stub, while Unity also tracks 1
			// (right) and 2 (middle).
			return button == 0 && buttonNow;
		}

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && buttonNow && !buttonBefore;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && !buttonNow && buttonBefore;
		}

		public static bool GetKey(KeyCode key)
		{
			return keysNow.Contains(key);
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return keysNow.Contains(key) && !keysBefore.Contains(key);
		}

		public static bool GetKeyUp(KeyCode key)
		{
			return !keysNow.Contains(key) && keysBefore.Contains(key);
		}

		internal static void EngineSetTouches(Touch[] touches)
		{
			touchesNext = (Touch[])touches.Clone();
		}

		internal static void EngineSetMouse(Vector2 position, bool button0Down)
		{
			mouseNext = position;
			buttonNext = button0Down;
		}

		internal static void EngineSetKey(KeyCode key, bool down)
		{
			if (down)
			{
				keysNext.Add(key);
			}
			else
			{
				keysNext.Remove(key);
			}
		}

		internal static void EngineBeginFrame()
		{
			if (touchesNext != null)
			{
				touchesNow = touchesNext;
				touchesNext = null;
			}
			else
			{
				List<Touch> carried = new List<Touch>();
				foreach (Touch touch in touchesNow)
				{
					if (touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled)
					{
						Touch still = touch;
						still.phase = TouchPhase.Stationary;
						still.deltaPosition = Vector2.zero;
						carried.Add(still);
					}
				}
				touchesNow = carried.ToArray();
			}
			mouseNow = mouseNext;
			buttonBefore = buttonNow;
			buttonNow = buttonNext;
			keysBefore = new HashSet<KeyCode>(keysNow);
			keysNow = new HashSet<KeyCode>(keysNext);
		}

		internal static void EngineReset()
		{
			touchesNow = new Touch[0];
			touchesNext = null;
			mouseNow = Vector3.zero;
			mouseNext = Vector3.zero;
			buttonNow = false;
			buttonBefore = false;
			buttonNext = false;
			keysNow.Clear();
			keysBefore.Clear();
			keysNext.Clear();
		}
	}
}
