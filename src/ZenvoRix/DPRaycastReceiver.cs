using UnityEngine;

namespace ZenvoRix
{
	/// <summary>
	/// Sits next to a Collider; DPRaycastCamera tells it when a finger goes down on the collider
	/// (OnTouch) and when the same finger comes up over it again (OnTouchAndRelease: a tap).
	/// </summary>
	public class DPRaycastReceiver : MonoBehaviour
	{
		public delegate void DPRaycastHandler(DPRaycastHit hit);

		public event DPRaycastHandler OnTouch;
		public event DPRaycastHandler OnTouchAndRelease;

		public void SendTouch(DPRaycastHit hit)
		{
			if (OnTouch != null)
			{
				OnTouch(hit);
			}
		}

		public void SendTouchAndRelease(DPRaycastHit hit)
		{
			if (OnTouchAndRelease != null)
			{
				OnTouchAndRelease(hit);
			}
		}
	}
}
