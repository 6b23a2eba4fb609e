// Stand-in for the Unity engine (UnityEngine): BoxCollider, an oriented box in the object's local space.

namespace UnityEngine
{
	public class BoxCollider : Collider
	{
		private Vector3 m_Center = Vector3.zero;
		private Vector3 m_Size = Vector3.one;

		public Vector3 center { get { return m_Center; } set { m_Center = value; } }
		public Vector3 size { get { return m_Size; } set { m_Size = value; } }

		// World centre and the three world half-axes (rotation and scale of the whole hierarchy applied).
		private void GetWorldBox(out Vector3 worldCenter, out Vector3[] halfAxes)
		{
			Transform t = transform;
			worldCenter = t.TransformPoint(m_Center);
			halfAxes = new Vector3[3];
			halfAxes[0] = t.TransformPoint(m_Center + new Vector3(m_Size.x * 0.5f, 0f, 0f)) - worldCenter;
			halfAxes[1] = t.TransformPoint(m_Center + new Vector3(0f, m_Size.y * 0.5f, 0f)) - worldCenter;
			halfAxes[2] = t.TransformPoint(m_Center + new Vector3(0f, 0f, m_Size.z * 0.5f)) - worldCenter;
		}

		internal override Bounds EngineWorldBounds()
		{
			Vector3 worldCenter;
			Vector3[] halfAxes;
			GetWorldBox(out worldCenter, out halfAxes);
			Vector3 extents = Vector3.zero;
			foreach (Vector3 axis in halfAxes)
				extents += new Vector3(Mathf.Abs(axis.x), Mathf.Abs(axis.y), Mathf.Abs(axis.z));
			return new Bounds(worldCenter, extents * 2f);
		}

		// Slab test against the oriented box.
		internal override bool EngineIntersectRay(Ray ray, out float distance, out Vector3 normal)
		{
			distance = 0f;
			normal = Vector3.zero;
			Vector3 worldCenter;
			Vector3[] halfAxes;
			GetWorldBox(out worldCenter, out halfAxes);

			Vector3[] units = new Vector3[3];
			float[] halfLengths = new float[3];
			int flatAxis = -1;
			for (int i = 0; i < 3; i++)
			{
				halfLengths[i] = halfAxes[i].magnitude;
				if (halfLengths[i] > 1e-7f)
					units[i] = halfAxes[i] / halfLengths[i];
				else if (flatAxis == -1)
					flatAxis = i;
				else
					return false;
			}
			// A box of zero thickness on one axis is still hit on its face.
			if (flatAxis != -1)
			{
				units[flatAxis] = Vector3.Cross(units[(flatAxis + 1) % 3], units[(flatAxis + 2) % 3]).normalized;
				halfLengths[flatAxis] = 0f;
			}

			Vector3 toCenter = worldCenter - ray.origin;
			float tEnter = float.NegativeInfinity;
			float tExit = float.PositiveInfinity;
			Vector3 enterNormal = Vector3.zero;
			for (int i = 0; i < 3; i++)
			{
				float e = Vector3.Dot(units[i], toCenter);
				float f = Vector3.Dot(units[i], ray.direction);
				if (Mathf.Abs(f) > 1e-9f)
				{
					float t1 = (e - halfLengths[i]) / f;
					float t2 = (e + halfLengths[i]) / f;
					if (t1 > t2)
					{
						float swap = t1;
						t1 = t2;
						t2 = swap;
					}
					if (t1 > tEnter)
					{
						tEnter = t1;
						enterNormal = f > 0f ? -units[i] : units[i];
					}
					if (t2 < tExit)
						tExit = t2;
					if (tEnter > tExit)
						return false;
				}
				else if (e - halfLengths[i] > 0f || e + halfLengths[i] < 0f)
				{
					return false;
				}
			}
			if (tEnter < 0f)
				return false;
			distance = tEnter;
			normal = enterNormal;
			return true;
		}
	}
}
