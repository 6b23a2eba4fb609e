// Stand-in for the Unity engine (UnityEngine): Transform, the local pose of a GameObject under its parent.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform engineParent;
		internal List<Transform> engineChildren = new List<Transform>();
		internal Vector3 engineLocalPosition = Vector3.zero;
		internal Quaternion engineLocalRotation = Quaternion.identity;
		internal Vector3 engineLocalScale = Vector3.one;

		internal Transform()
		{
		}

		public Vector3 localPosition
		{
			get { return engineLocalPosition; }
			set { engineLocalPosition = value; }
		}

		public Quaternion localRotation
		{
			get { return engineLocalRotation; }
			set { engineLocalRotation = value; }
		}

		public Vector3 localScale
		{
			get { return engineLocalScale; }
			set { engineLocalScale = value; }
		}

		public Vector3 position
		{
			get { return engineParent == null ? engineLocalPosition : engineParent.TransformPoint(engineLocalPosition); }
			set { engineLocalPosition = engineParent == null ? value : engineParent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return engineParent == null ? engineLocalRotation : engineParent.rotation * engineLocalRotation; }
			set { engineLocalRotation = engineParent == null ? value : Quaternion.Inverse(engineParent.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 localEulerAngles
		{
			get { return engineLocalRotation.eulerAngles; }
			set { engineLocalRotation = Quaternion.Euler(value); }
		}

		public Vector3 lossyScale
		{
			// Multiplies the local scales component by component up the parent chain and ignores
			// every rotation. Unity's lossyScale also takes rotated, non-uniformly scaled parents
			// into account, so the two differ once a child is turned against such a parent.
			get { return engineParent == null ? engineLocalScale : Vector3.Scale(engineParent.lossyScale, engineLocalScale); }
		}

		public Vector3 forward
		{
			get { return rotation * Vector3.forward; }
			set { rotation = Quaternion.LookRotation(value); }
		}

		public Vector3 right
		{
			get { return rotation * Vector3.right; }
		}

		public Vector3 up
		{
			get { return rotation * Vector3.up; }
		}

		public Transform parent
		{
			get { return engineParent; }
			set { SetParent(value, true); }
		}

		public Transform root
		{
			get
			{
				Transform t = this;
				while (t.engineParent != null)
				{
					t = t.engineParent;
				}
				return t;
			}
		}

		public int childCount
		{
			get { return engineChildren.Count; }
		}

		public void SetParent(Transform parent)
		{
			SetParent(parent, true);
		}

		/// <summary>With worldPositionStays the world pose is kept, otherwise the local one; messages follow the new active state.</summary>
		public void SetParent(Transform parent, bool worldPositionStays)
		{
			Vector3 worldPosition = position;
			Quaternion worldRotation = rotation;
			Vector3 worldScale = lossyScale;
			EngineSetParent(parent);
			if (worldPositionStays)
			{
				rotation = worldRotation;
				position = worldPosition;
				Vector3 parentScale = parent == null ? Vector3.one : parent.lossyScale;
				engineLocalScale = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
			}
			gameObject.EngineSyncActive();
		}

		/// <summary>Moves this transform under the parent without touching the pose or sending messages.</summary>
		internal void EngineSetParent(Transform parent)
		{
			if (ReferenceEquals(parent, engineParent))
			{
				return;
			}
			if (engineParent != null)
			{
				gameObject.engineScene = root.gameObject.engineScene;
				engineParent.engineChildren.Remove(this);
			}
			engineParent = parent;
			if (parent != null)
			{
				parent.engineChildren.Add(this);
			}
		}

		static float Divide(float a, float b)
		{
			return b == 0f ? 0f : a / b;
		}

		public Vector3 TransformPoint(Vector3 position)
		{
			Vector3 inParent = engineLocalPosition + engineLocalRotation * Vector3.Scale(engineLocalScale, position);
			return engineParent == null ? inParent : engineParent.TransformPoint(inParent);
		}

		public Vector3 InverseTransformPoint(Vector3 position)
		{
			Vector3 inParent = engineParent == null ? position : engineParent.InverseTransformPoint(position);
			Vector3 local = Quaternion.Inverse(engineLocalRotation) * (inParent - engineLocalPosition);
			return new Vector3(Divide(local.x, engineLocalScale.x), Divide(local.y, engineLocalScale.y), Divide(local.z, engineLocalScale.z));
		}

		public Vector3 TransformDirection(Vector3 direction)
		{
			return rotation * direction;
		}

		public Vector3 InverseTransformDirection(Vector3 direction)
		{
			return Quaternion.Inverse(rotation) * direction;
		}

		public void LookAt(Transform target)
		{
			LookAt(target.position, Vector3.up);
		}

		public void LookAt(Vector3 worldPosition)
		{
			LookAt(worldPosition, Vector3.up);
		}

		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 direction = worldPosition - position;
			if (direction != Vector3.zero)
			{
				rotation = Quaternion.LookRotation(direction, worldUp);
			}
		}

		public void Rotate(Vector3 eulers)
		{
			Rotate(eulers, Space.Self);
		}

		public void Rotate(Vector3 eulers, Space relativeTo)
		{
			Quaternion turn = Quaternion.Euler(eulers);
			if (relativeTo == Space.Self)
			{
				engineLocalRotation = engineLocalRotation * turn;
			}
			else
			{
				rotation = turn * rotation;
			}
		}

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion turn = Quaternion.AngleAxis(angle, axis);
			position = point + turn * (position - point);
			rotation = turn * rotation;
		}

		/// <summary>A child by name or by path ("a/b"), inactive ones too.</summary>
		public Transform Find(string n)
		{
			Transform current = this;
			foreach (string part in n.Split('/'))
			{
				Transform next = null;
				foreach (Transform child in current.engineChildren)
				{
					if (child.name == part)
					{
						next = child;
						break;
					}
				}
				if (next == null)
				{
					return null;
				}
				current = next;
			}
			return current;
		}

		[System.Obsolete("FindChild has been deprecated. Use Find instead (UnityUpgradable) -> Find([mscorlib] System.String)", false)]
		public Transform FindChild(string n)
		{
			return Find(n);
		}

		public Transform GetChild(int index)
		{
			// An index outside 0 to childCount - 1 makes the list throw
			// ArgumentOutOfRangeException, where Unity throws a UnityException for a child out of
			// bounds.
			return engineChildren[index];
		}

		public bool IsChildOf(Transform parent)
		{
			for (Transform t = this; t != null; t = t.engineParent)
			{
				if (ReferenceEquals(t, parent))
				{
					return true;
				}
			}
			return false;
		}

		public IEnumerator GetEnumerator()
		{
			return engineChildren.ToArray().GetEnumerator();
		}
	}
}
