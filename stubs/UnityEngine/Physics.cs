// Stand-in for the Unity engine (UnityEngine): Physics, raycasts against the colliders and trigger messages.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static class Physics
	{
		// Every layer but "Ignore Raycast".
		public const int DefaultRaycastLayers = ~(1 << 2);

		// Trigger pairs that overlapped on the last fixed step.
		private static HashSet<ColliderPair> overlappingPairs = new HashSet<ColliderPair>();

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
		}

		// The nearest hit; trigger colliders are hit too (Unity's default queriesHitTriggers).
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit[] hits = RaycastAll(ray, maxDistance, layerMask);
			if (hits.Length == 0)
			{
				hitInfo = new RaycastHit();
				return false;
			}
			hitInfo = hits[0];
			return true;
		}

		// Every hit, nearest first.
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider collider in Object.FindObjectsOfType<Collider>())
			{
				if ((layerMask & (1 << collider.gameObject.layer)) == 0)
					continue;
				RaycastHit hit;
				if (collider.Raycast(ray, out hit, maxDistance))
					hits.Add(hit);
			}
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits.ToArray();
		}

		// Called by the frame loop after each FixedUpdate round: moves the rigidbodies, then sends
		// OnTriggerEnter/Stay/Exit to both objects of each pair of overlapping colliders where one is a
		// trigger and one has a Rigidbody. As in Unity, a collider that is disabled, deactivated or
		// destroyed while overlapping sends no OnTriggerExit.
		internal static void EngineFixedStep()
		{
			foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
				body.EngineIntegrate(Time.fixedDeltaTime);

			List<Collider> colliders = new List<Collider>();
			foreach (Collider collider in Object.FindObjectsOfType<Collider>())
			{
				if (collider.EngineIsLive())
					colliders.Add(collider);
			}
			List<Rigidbody> bodies = new List<Rigidbody>();
			List<Bounds> bounds = new List<Bounds>();
			foreach (Collider collider in colliders)
			{
				bodies.Add(collider.attachedRigidbody);
				bounds.Add(collider.bounds);
			}

			HashSet<ColliderPair> current = new HashSet<ColliderPair>();
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					if (!colliders[i].isTrigger && !colliders[j].isTrigger)
						continue;
					if (bodies[i] == null && bodies[j] == null)
						continue;
					// Colliders of one Rigidbody are one body and do not trigger each other.
					if (bodies[i] != null && ReferenceEquals(bodies[i], bodies[j]))
						continue;
					if (!bounds[i].Intersects(bounds[j]))
						continue;
					current.Add(new ColliderPair(colliders[i], colliders[j]));
				}
			}

			HashSet<ColliderPair> previous = overlappingPairs;
			overlappingPairs = current;

			foreach (ColliderPair pair in previous)
			{
				if (!current.Contains(pair) && pair.a.EngineIsLive() && pair.b.EngineIsLive())
					Send(pair.a, pair.b, "OnTriggerExit");
			}
			foreach (ColliderPair pair in current)
				Send(pair.a, pair.b, previous.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter");
		}

		internal static void EngineReset()
		{
			overlappingPairs = new HashSet<ColliderPair>();
		}

		private static void Send(Collider a, Collider b, string message)
		{
			if (a != null && b != null)
				a.gameObject.SendMessage(message, b, SendMessageOptions.DontRequireReceiver);
			if (a != null && b != null)
				b.gameObject.SendMessage(message, a, SendMessageOptions.DontRequireReceiver);
		}

		// Unordered pair of colliders compared by reference.
		private struct ColliderPair : System.IEquatable<ColliderPair>
		{
			public readonly Collider a;
			public readonly Collider b;

			public ColliderPair(Collider a, Collider b)
			{
				this.a = a;
				this.b = b;
			}

			public bool Equals(ColliderPair other)
			{
				return (ReferenceEquals(a, other.a) && ReferenceEquals(b, other.b)) || (ReferenceEquals(a, other.b) && ReferenceEquals(b, other.a));
			}

			public override bool Equals(object obj)
			{
				return obj is ColliderPair && Equals((ColliderPair)obj);
			}

			public override int GetHashCode()
			{
				return RuntimeHelpers.GetHashCode(a) ^ RuntimeHelpers.GetHashCode(b);
			}
		}
	}
}
