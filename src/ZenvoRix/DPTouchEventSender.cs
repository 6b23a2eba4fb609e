using UnityEngine;

namespace ZenvoRix
{
	/// <summary>
	/// Created on first access to Instance (again once destroyed) and kept across scene loads. Every
	/// frame it raises, for each touch of DPInput, OnTouchDown when it begins, OnTouching while it is
	/// held (moving or not) and OnTouchUp when it ends.
	/// </summary>
	public class DPTouchEventSender : MonoBehaviour
	{
		public delegate void DPTouchHandler(DPTouch touch);

		public event DPTouchHandler OnTouchDown;
		public event DPTouchHandler OnTouching;
		public event DPTouchHandler OnTouchUp;

		private static DPTouchEventSender instance = null;

		public static DPTouchEventSender Instance
		{
			get
			{
				if (instance == null)
				{
					GameObject senderObject = new GameObject("DPTouchEventSender");
					DontDestroyOnLoad(senderObject);
					instance = senderObject.AddComponent<DPTouchEventSender>();
				}
				return instance;
			}
		}

		private void Update()
		{
			foreach (DPTouch touch in DPInput.Touches)
			{
				switch (touch.phase)
				{
					case TouchPhase.Began:
						if (OnTouchDown != null)
						{
							OnTouchDown(touch);
						}
						break;
					case TouchPhase.Moved:
					case TouchPhase.Stationary:
						if (OnTouching != null)
						{
							OnTouching(touch);
						}
						break;
					case TouchPhase.Ended:
					case TouchPhase.Canceled:
						if (OnTouchUp != null)
						{
							OnTouchUp(touch);
						}
						break;
				}
			}
		}
	}
}
