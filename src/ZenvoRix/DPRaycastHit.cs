/*
 * Passed to DPRaycastReceiver handlers: the camera, touch and world point of a hit.
 */
using UnityEngine;

namespace ZenvoRix
{
	public struct DPRaycastHit
	{
		public Camera camera;
		public DPTouch touch;
		public Vector3 worldPosition;
	}
}
