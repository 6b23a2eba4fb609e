// Stand-in for the Unity engine (UnityEngine): Camera, perspective or orthographic projection over the whole screen.

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		private float m_FieldOfView = 60f;
		private bool m_Orthographic;
		private float m_OrthographicSize = 5f;
		private float m_NearClipPlane = 0.3f;
		private float m_FarClipPlane = 1000f;
		private float m_Depth;
		private int m_CullingMask = -1;

		// The first enabled camera on an active object tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (Camera camera in FindObjectsOfType<Camera>())
				{
					if (camera.CompareTag("MainCamera"))
						return camera;
				}
				return null;
			}
		}

		// Vertical, in degrees.
		public float fieldOfView { get { return m_FieldOfView; } set { m_FieldOfView = value; } }
		public bool orthographic { get { return m_Orthographic; } set { m_Orthographic = value; } }
		// Half the vertical size of the view, in world units.
		public float orthographicSize { get { return m_OrthographicSize; } set { m_OrthographicSize = value; } }
		public float nearClipPlane { get { return m_NearClipPlane; } set { m_NearClipPlane = value; } }
		public float farClipPlane { get { return m_FarClipPlane; } set { m_FarClipPlane = value; } }
		public float depth { get { return m_Depth; } set { m_Depth = value; } }
		public int cullingMask { get { return m_CullingMask; } set { m_CullingMask = value; } }
		public float aspect { get { return (float)Screen.width / Screen.height; } }

		// Viewport: (0,0) bottom-left to (1,1) top-right; z is the distance in front of the camera.
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float halfHeight;
			if (m_Orthographic)
				halfHeight = m_OrthographicSize;
			else
				halfHeight = local.z * Mathf.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad);
			float halfWidth = halfHeight * aspect;
			return new Vector3(0.5f + 0.5f * local.x / halfWidth, 0.5f + 0.5f * local.y / halfHeight, local.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float halfHeight;
			if (m_Orthographic)
				halfHeight = m_OrthographicSize;
			else
				halfHeight = position.z * Mathf.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad);
			float halfWidth = halfHeight * aspect;
			Vector3 local = new Vector3((position.x - 0.5f) * 2f * halfWidth, (position.y - 0.5f) * 2f * halfHeight, position.z);
			return transform.position + transform.rotation * local;
		}

		// Screen: pixels from the bottom-left corner.
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 viewport = WorldToViewportPoint(position);
			return new Vector3(viewport.x * Screen.width, viewport.y * Screen.height, viewport.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return ViewportToWorldPoint(new Vector3(position.x / Screen.width, position.y / Screen.height, position.z));
		}

		// Starts on the near plane; the z of the screen point is ignored.
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 origin = ScreenToWorldPoint(new Vector3(position.x, position.y, m_NearClipPlane));
			if (m_Orthographic)
				return new Ray(origin, transform.rotation * Vector3.forward);
			return new Ray(origin, origin - transform.position);
		}
	}
}
