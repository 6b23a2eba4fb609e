using System.Collections.Generic;
using UnityEngine;

namespace ZenvoRix
{
	/// <summary>
	/// The colliders a DPDragOnColliders object slides over. A touch is cast onto the nearest of
	/// them; OnPointedObjectChanged is raised when the touch moves onto another collider.
	/// </summary>
	public class DPColliderSurfaceController : MonoBehaviour
	{
		public event System.Action OnPointedObjectChanged;

		List<Collider> colliders = new List<Collider>();
		Collider pointedCollider;
		bool inSurface;

		public void Init(DPDragOnColliders owner)
		{
			pointedCollider = null;
			inSurface = false;
		}

		public void RegisterCollider(Collider aCollider)
		{
			if (!colliders.Contains(aCollider))
			{
				colliders.Add(aCollider);
			}
		}

		public void UnRegisterCollider(Collider aCollider)
		{
			colliders.Remove(aCollider);
		}

		/// <summary>
		/// True while the last cast hit one of the registered colliders.
		/// </summary>
		public bool InSurface()
		{
			return inSurface;
		}

		/// <summary>
		/// Casts the screen point onto the nearest registered collider that is not part of self. On
		/// a hit, fills the point and its normal and returns true; on a miss, leaves them as they
		/// are.
		/// </summary>
		public bool RaycastTouchPointOnColliders(Vector2 screenPos, Camera cam, GameObject self, ref Vector3? targetPos, ref Vector3? normal)
		{
			Ray ray = cam.ScreenPointToRay(screenPos);
			RaycastHit nearest = new RaycastHit();
			Collider nearestCollider = null;
			float nearestDistance = 0f;

			foreach (Collider surface in colliders)
			{
				RaycastHit hit;
				if (surface == null || IsPartOf(surface.transform, self.transform))
				{
					continue;
				}
				if (surface.Raycast(ray, out hit, cam.farClipPlane))
				{
					float distance = Vector3.Distance(ray.origin, hit.point);
					if (nearestCollider == null || distance < nearestDistance)
					{
						nearest = hit;
						nearestCollider = surface;
						nearestDistance = distance;
					}
				}
			}

			inSurface = nearestCollider != null;
			if (!inSurface)
			{
				return false;
			}

			targetPos = nearest.point;
			normal = nearest.normal;

			if (nearestCollider != pointedCollider)
			{
				pointedCollider = nearestCollider;
				if (OnPointedObjectChanged != null)
				{
					OnPointedObjectChanged();
				}
			}
			return true;
		}

		static bool IsPartOf(Transform target, Transform root)
		{
			for (Transform t = target; t != null; t = t.parent)
			{
				if (t == root)
				{
					return true;
				}
			}
			return false;
		}
	}
}
