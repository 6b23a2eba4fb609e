// Stand-in for the Unity engine (UnityEngine): Rigidbody, a holder of velocity moved on each fixed step (no gravity, no collisions, mass 1).

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		private Vector3 m_Velocity;
		private Vector3 m_AngularVelocity;
		private bool m_UseGravity = true;
		private bool m_Sleeping;

		// Setting a velocity wakes the body, as in Unity.
		public Vector3 velocity
		{
			get { return m_Velocity; }
			set
			{
				m_Velocity = value;
				m_Sleeping = false;
			}
		}

		public Vector3 angularVelocity { get { return m_AngularVelocity; } set { m_AngularVelocity = value; } }
		public bool useGravity { get { return m_UseGravity; } set { m_UseGravity = value; } }

		public bool IsSleeping()
		{
			return m_Sleeping;
		}

		// Sleeping stops the body, as PhysX does.
		public void Sleep()
		{
			m_Sleeping = true;
			m_Velocity = Vector3.zero;
			m_AngularVelocity = Vector3.zero;
		}

		public void AddForce(Vector3 force, ForceMode mode)
		{
			m_Sleeping = false;
			if (mode == ForceMode.VelocityChange || mode == ForceMode.Impulse)
				m_Velocity += force;
			else
				m_Velocity += force * Time.fixedDeltaTime;
		}

		internal void EngineIntegrate(float dt)
		{
			if (!m_Sleeping)
				transform.position += m_Velocity * dt;
		}
	}
}
