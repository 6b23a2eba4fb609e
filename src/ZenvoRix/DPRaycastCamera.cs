using System.Collections.Generic;
using UnityEngine;

namespace ZenvoRix
{
	/// <summary>
	/// On a Camera that shows touchable objects. A finger going down is cast from the enabled
	/// cameras in order of depth, front camera first; the first collider hit takes the touch, and
	/// its DPRaycastReceiver, if any, gets OnTouch. When that finger comes up over the same
	/// receiver, never having moved past a tap's distance from where it went down, the receiver
	/// gets OnTouchAndRelease.
	/// </summary>
	[RequireComponent(typeof(Camera))]
	public class DPRaycastCamera : MonoBehaviour
	{
		static List<DPRaycastCamera> activeCameras = new List<DPRaycastCamera>();
		static DPTouchEventSender subscribedSender;

		// A tap's distance, a fraction of the screen's height: as far as City2UITouchingButton lets a
		// held finger drift.
		const float tapDistance = 0.05f;

		Camera cam;
		Dictionary<int, DPRaycastReceiver> pending = new Dictionary<int, DPRaycastReceiver>();
		Dictionary<int, Vector2> downPositions = new Dictionary<int, Vector2>();

		void OnEnable()
		{
			cam = GetComponent<Camera>();
			if (!activeCameras.Contains(this))
			{
				activeCameras.Add(this);
			}

			DPTouchEventSender sender = DPTouchEventSender.Instance;
			if (sender != null && subscribedSender != sender)
			{
				sender.OnTouchDown += HandleOnTouchDown;
				sender.OnTouching += HandleOnTouching;
				sender.OnTouchUp += HandleOnTouchUp;
				subscribedSender = sender;
			}
		}

		void OnDisable()
		{
			activeCameras.Remove(this);
			pending.Clear();
			downPositions.Clear();

			if (activeCameras.Count == 0 && subscribedSender != null)
			{
				subscribedSender.OnTouchDown -= HandleOnTouchDown;
				subscribedSender.OnTouching -= HandleOnTouching;
				subscribedSender.OnTouchUp -= HandleOnTouchUp;
				subscribedSender = null;
			}
		}

		static void HandleOnTouchDown(DPTouch touch)
		{
			List<DPRaycastCamera> cameras = new List<DPRaycastCamera>(activeCameras);
			cameras.Sort((a, b) => b.cam.depth.CompareTo(a.cam.depth));

			foreach (DPRaycastCamera raycastCamera in cameras)
			{
				RaycastHit hit;
				if (raycastCamera.Raycast(touch, out hit))
				{
					DPRaycastReceiver receiver = hit.collider.GetComponent<DPRaycastReceiver>();
					if (receiver != null && receiver.isActiveAndEnabled)
					{
						raycastCamera.pending[touch.fingerId] = receiver;
						raycastCamera.downPositions[touch.fingerId] = touch.touchPosition;
						receiver.SendTouch(raycastCamera.MakeHit(touch, hit));
					}
					return;
				}
			}
		}

		/// <summary>A finger that moved past a tap's distance is no tap any more.</summary>
		static void HandleOnTouching(DPTouch touch)
		{
			foreach (DPRaycastCamera raycastCamera in activeCameras)
			{
				Vector2 downPosition;
				if (raycastCamera.downPositions.TryGetValue(touch.fingerId, out downPosition) && Vector2.Distance(touch.touchPosition, downPosition) / Screen.height > tapDistance)
				{
					raycastCamera.pending.Remove(touch.fingerId);
					raycastCamera.downPositions.Remove(touch.fingerId);
				}
			}
		}

		static void HandleOnTouchUp(DPTouch touch)
		{
			HandleOnTouching(touch);
			foreach (DPRaycastCamera raycastCamera in new List<DPRaycastCamera>(activeCameras))
			{
				DPRaycastReceiver receiver;
				if (raycastCamera.pending.TryGetValue(touch.fingerId, out receiver))
				{
					raycastCamera.pending.Remove(touch.fingerId);
					raycastCamera.downPositions.Remove(touch.fingerId);

					RaycastHit hit;
					if (receiver != null && raycastCamera.Raycast(touch, out hit) && hit.collider.GetComponent<DPRaycastReceiver>() == receiver)
					{
						receiver.SendTouchAndRelease(raycastCamera.MakeHit(touch, hit));
					}
				}
			}
		}

		bool Raycast(DPTouch touch, out RaycastHit hit)
		{
			Ray ray = cam.ScreenPointToRay(touch.touchPosition);
			return Physics.Raycast(ray, out hit, cam.farClipPlane, cam.cullingMask);
		}

		DPRaycastHit MakeHit(DPTouch touch, RaycastHit hit)
		{
			DPRaycastHit raycastHit = new DPRaycastHit();
			raycastHit.camera = cam;
			raycastHit.touch = touch;
			raycastHit.worldPosition = hit.point;
			return raycastHit;
		}
	}
}
