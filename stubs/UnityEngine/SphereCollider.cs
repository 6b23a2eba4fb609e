// Stand-in for the Unity engine (UnityEngine): SphereCollider, a sphere scaled by the largest axis scale.

namespace UnityEngine
{
	public class SphereCollider : Collider
	{
		private Vector3 m_Center = Vector3.zero;
		private float m_Radius = 0.5f;

		public Vector3 center { get { return m_Center; } set { m_Center = value; } }
		public float radius { get { return m_Radius; } set { m_Radius = value; } }

		private void GetWorldSphere(out Vector3 worldCenter, out float worldRadius)
		{
			Transform t = transform;
			worldCenter = t.TransformPoint(m_Center);
			float scaleX = (t.TransformPoint(m_Center + Vector3.right) - worldCenter).magnitude;
			float scaleY = (t.TransformPoint(m_Center + Vector3.up) - worldCenter).magnitude;
			float scaleZ = (t.TransformPoint(m_Center + Vector3.forward) - worldCenter).magnitude;
			worldRadius = Mathf.Abs(m_Radius) * Mathf.Max(scaleX, Mathf.Max(scaleY, scaleZ));
		}

		internal override Bounds EngineWorldBounds()
		{
			Vector3 worldCenter;
			float worldRadius;
			GetWorldSphere(out worldCenter, out worldRadius);
			return new Bounds(worldCenter, Vector3.one * (worldRadius * 2f));
		}

		internal override bool EngineIntersectRay(Ray ray, out float distance, out Vector3 normal)
		{
			distance = 0f;
			normal = Vector3.zero;
			Vector3 worldCenter;
			float worldRadius;
			GetWorldSphere(out worldCenter, out worldRadius);
			Vector3 m = ray.origin - worldCenter;
			float b = Vector3.Dot(m, ray.direction);
			float c = Vector3.Dot(m, m) - worldRadius * worldRadius;
			// Starting inside (c <= 0) is no hit, as in Unity.
			if (c <= 0f || b > 0f)
				return false;
			float discriminant = b * b - c;
			if (discriminant < 0f)
				return false;
			distance = -b - Mathf.Sqrt(discriminant);
			normal = (ray.GetPoint(distance) - worldCenter).normalized;
			return true;
		}
	}
}
