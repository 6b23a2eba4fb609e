// Stand-in for the Unity engine (UnityEngine): Collider, the base of the box and sphere colliders.

namespace UnityEngine
{
	public class Collider : Component
	{
		private bool m_Enabled = true;
		private bool m_IsTrigger;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }

		// The Rigidbody on this object or the nearest parent, as Unity attaches it.
		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }

		// The world-space axis-aligned box around the collider.
		public Bounds bounds { get { return EngineWorldBounds(); } }

		// Tests this collider only; like Unity, a ray that starts inside the collider does not hit it.
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			if (!EngineIsLive())
				return false;
			float distance;
			Vector3 normal;
			if (!EngineIntersectRay(ray, out distance, out normal) || distance > maxDistance)
				return false;
			hitInfo.m_Point = ray.GetPoint(distance);
			hitInfo.m_Normal = normal;
			hitInfo.m_Distance = distance;
			hitInfo.m_Collider = this;
			return true;
		}

		internal bool EngineIsLive()
		{
			return this != null && m_Enabled && gameObject.activeInHierarchy;
		}

		internal virtual Bounds EngineWorldBounds()
		{
			return new Bounds(transform.position, Vector3.zero);
		}

		internal virtual bool EngineIntersectRay(Ray ray, out float distance, out Vector3 normal)
		{
			distance = 0f;
			normal = Vector3.zero;
			return false;
		}
	}
}
