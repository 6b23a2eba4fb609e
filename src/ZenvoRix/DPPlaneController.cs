using System.Collections.Generic;
using UnityEngine;

namespace ZenvoRix
{
	/// <summary>
	/// The floor that DPDragOnPlane objects are dragged over: the plane through `plane`'s position
	/// facing its up, bounded in x/z by its Collider (or Renderer) when it has one. Read live, so the
	/// floor can be moved at any time. An associated object is dragged on a parallel plane at the
	/// height it had above the floor when touched.
	/// </summary>
	public class DPPlaneController : MonoBehaviour
	{
		public GameObject plane;

		const float surfaceTolerance = 0.05f;

		Dictionary<DPDragOnPlane, float> associatedOffsets = new Dictionary<DPDragOnPlane, float>();

		public void SetupDPPlaneController()
		{
			plane = gameObject;
			Init();
		}

		public void Init()
		{
			Refresh();
		}

		public void Refresh()
		{
			if (plane == null)
			{
				plane = gameObject;
			}
		}

		public Vector3? RaycastTouchPointOnSurface(Vector2 screenPos, Camera cam, DPDragOnPlane drag, bool checkOnlyIntoPlaneBounds)
		{
			Ray ray = cam.ScreenPointToRay(screenPos);
			float enter;
			if (!GetSurface(drag).Raycast(ray, out enter))
			{
				return null;
			}

			Vector3 point = ray.GetPoint(enter);
			if (checkOnlyIntoPlaneBounds && !CheckPointIntoPlaneBounds(point, drag))
			{
				return null;
			}
			return point;
		}

		public bool InSurface(Vector3 pos, DPDragOnPlane drag)
		{
			return Mathf.Abs(DistanceToSurface(pos, drag)) < surfaceTolerance && CheckPointIntoPlaneBounds(pos, drag);
		}

		public bool CheckPointIntoPlaneBounds(Vector3 pos, DPDragOnPlane drag)
		{
			Bounds bounds;
			if (!TryGetBounds(out bounds))
			{
				return true;
			}
			return pos.x >= bounds.min.x && pos.x <= bounds.max.x && pos.z >= bounds.min.z && pos.z <= bounds.max.z;
		}

		public Vector3 SetIntoBounds(Vector3 pos, DPDragOnPlane drag)
		{
			Bounds bounds;
			if (TryGetBounds(out bounds))
			{
				pos.x = Mathf.Clamp(pos.x, bounds.min.x, bounds.max.x);
				pos.z = Mathf.Clamp(pos.z, bounds.min.z, bounds.max.z);
			}
			return pos;
		}

		public void AssociateDraggedObjectWithSurface(DPDragOnPlane drag)
		{
			if (!associatedOffsets.ContainsKey(drag))
			{
				associatedOffsets[drag] = 0f;
				RefreshDraggedObjectOffsetPlane(drag);
			}
		}

		public void DisassociateDraggedObjectFromSurface(DPDragOnPlane drag)
		{
			associatedOffsets.Remove(drag);
		}

		/// <summary>
		/// Takes the object's present height above the floor as its drag plane. Objects that are not
		/// associated keep the floor itself.
		/// </summary>
		public void RefreshDraggedObjectOffsetPlane(DPDragOnPlane drag)
		{
			if (associatedOffsets.ContainsKey(drag))
			{
				associatedOffsets[drag] = DistanceToSurface(drag.transform.position, null);
			}
		}

		Plane GetSurface(DPDragOnPlane drag)
		{
			Refresh();
			Vector3 up = plane.transform.up;
			return new Plane(up, plane.transform.position + up * GetOffset(drag));
		}

		float DistanceToSurface(Vector3 pos, DPDragOnPlane drag)
		{
			Refresh();
			Vector3 up = plane.transform.up;
			return Vector3.Dot(up, pos - plane.transform.position) - GetOffset(drag);
		}

		float GetOffset(DPDragOnPlane drag)
		{
			float offset;
			if (drag != null && associatedOffsets.TryGetValue(drag, out offset))
			{
				return offset;
			}
			return 0f;
		}

		bool TryGetBounds(out Bounds bounds)
		{
			Refresh();
			Collider planeCollider = plane.GetComponent<Collider>();
			if (planeCollider != null)
			{
				bounds = planeCollider.bounds;
				return true;
			}

			Renderer planeRenderer = plane.GetComponent<Renderer>();
			if (planeRenderer != null)
			{
				bounds = planeRenderer.bounds;
				return true;
			}

			bounds = new Bounds();
			return false;
		}
	}
}
