// Stand-in for the Unity engine (UnityEngine): Object, the base of every engine object, with Unity's null rules.
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public class Object
	{
		static int lastInstanceId;

		internal int engineInstanceId = ++lastInstanceId;
		internal bool engineDestroyed;
		internal bool engineDestroyPending;
		string objectName = string.Empty;

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		public int GetInstanceID()
		{
			return engineInstanceId;
		}

		internal Object EngineClone()
		{
			Object clone = (Object)MemberwiseClone();
			clone.engineInstanceId = ++lastInstanceId;
			clone.engineDestroyed = false;
			clone.engineDestroyPending = false;
			return clone;
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.engineDestroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = IsNull(a);
			bool bNull = IsNull(b);
			if (aNull || bNull)
			{
				return aNull && bNull;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return !IsNull(o);
		}

		public override bool Equals(object other)
		{
			if (other != null && !(other is Object))
			{
				return false;
			}
			return this == (Object)other;
		}

		public override int GetHashCode()
		{
			return engineInstanceId;
		}

		/// <summary>
		/// Unity also has Instantiate overloads that take a parent together with
		/// instantiateInWorldSpace, or a position, a rotation and a parent; this stub has none of
		/// them.
		/// </summary>
		public static Object Instantiate(Object original)
		{
			return EngineCopier.Instantiate(original, null, false, Vector3.zero, Quaternion.identity);
		}

		public static Object Instantiate(Object original, Transform parent)
		{
			return EngineCopier.Instantiate(original, parent, false, Vector3.zero, Quaternion.identity);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return EngineCopier.Instantiate(original, null, true, position, rotation);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Instantiate((Object)original);
		}

		public static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			return (T)Instantiate((Object)original, parent);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)Instantiate((Object)original, position, rotation);
		}

		/// <summary>Marks the object; it is destroyed at the end of the frame.</summary>
		public static void Destroy(Object obj)
		{
			// Unity also has Destroy(obj, t) with a delay in seconds; this stub has no such
			// overload.
			if (IsNull(obj) || obj.engineDestroyPending)
			{
				return;
			}
			obj.engineDestroyPending = true;
			EngineHost.pendingDestroy.Add(obj);
		}

		[System.Obsolete("use Object.Destroy instead.")]
		public static void DestroyObject(Object obj)
		{
			Destroy(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (go == null && target is Component)
			{
				go = ((Component)target).gameObject;
			}
			if (go == null)
			{
				return;
			}
			if (go.transform.parent != null)
			{
				Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
				return;
			}
			SceneManager.MoveToScene(go, SceneManager.dontDestroyOnLoadScene);
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		public static Object FindObjectOfType(System.Type type)
		{
			Object[] found = FindObjectsOfType(type);
			return found.Length > 0 ? found[0] : null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			Object[] found = FindObjectsOfType(typeof(T));
			T[] result = new T[found.Length];
			System.Array.Copy(found, result, found.Length);
			return result;
		}

		/// <summary>Components on active objects (enabled ones where they can be disabled) or active GameObjects; prefab assets are not searched.</summary>
		public static Object[] FindObjectsOfType(System.Type type)
		{
			List<Object> result = new List<Object>();
			foreach (GameObject go in GameObject.all)
			{
				if (!go.activeInHierarchy || go.engineDestroyed || go.transform.root.gameObject.engineScene == SceneManager.assetStore)
				{
					continue;
				}
				if (type.IsInstanceOfType(go))
				{
					result.Add(go);
				}
				foreach (Component c in go.components)
				{
					if (type.IsInstanceOfType(c) && !c.engineDestroyed && c.EngineIsEnabled())
					{
						result.Add(c);
					}
				}
			}
			return result.ToArray();
		}
	}
}
