// Stand-in for the Unity engine (UnityEngine): GameObject, a named, tagged holder of components in a scene.
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		/// <summary>Every GameObject not yet destroyed (prefab assets too), in creation order.</summary>
		internal static List<GameObject> all = new List<GameObject>();

		internal List<Component> components = new List<Component>();
		/// <summary>The scene of a root object; children belong to their root's scene.</summary>
		internal SceneData engineScene;
		bool activeSelfValue = true;
		string tagValue = "Untagged";
		Transform transformValue;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			engineScene = SceneManager.EngineTargetScene;
			transformValue = new Transform();
			transformValue.engineGameObject = this;
			components.Add(transformValue);
			all.Add(this);
		}

		public Transform transform
		{
			get { return transformValue; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public string tag
		{
			get { return tagValue; }
			// Any string is stored here, while Unity throws a UnityException when the tag is not
			// defined in the Tag Manager.
			set { tagValue = value; }
		}

		/// <summary>
		/// Any int is kept here, while Unity accepts only layers 0 to 31 and logs an error for
		/// others.
		/// </summary>
		public int layer { get; set; }

		public bool activeSelf
		{
			get { return activeSelfValue; }
		}

		public bool activeInHierarchy
		{
			get
			{
				// A destroyed object reads as inactive here, where Unity throws a
				// MissingReferenceException.
				if (engineDestroyed || !activeSelfValue)
				{
					return false;
				}
				Transform parent = transformValue.engineParent;
				return parent == null || parent.gameObject.activeInHierarchy;
			}
		}

		[System.Obsolete("GameObject.active is obsolete. Use GameObject.SetActive(), GameObject.activeSelf or GameObject.activeInHierarchy.")]
		public bool active
		{
			get { return activeInHierarchy; }
			set { SetActive(value); }
		}

		public Scene scene
		{
			get
			{
				SceneData data = transformValue.root.gameObject.engineScene;
				return data == SceneManager.assetStore ? default(Scene) : new Scene(data);
			}
		}

		/// <summary>Active in a loaded scene (not a prefab asset, not a scene still being built): gets messages and frames.</summary>
		internal bool EngineLive
		{
			get
			{
				if (engineDestroyed || !activeSelfValue)
				{
					return false;
				}
				Transform parent = transformValue.engineParent;
				if (parent != null)
				{
					return parent.gameObject.EngineLive;
				}
				return engineScene != null && engineScene.IsLive;
			}
		}

		public void SetActive(bool value)
		{
			// SetActive on a destroyed object does nothing here; Unity throws a
			// MissingReferenceException.
			if (activeSelfValue == value || engineDestroyed)
			{
				return;
			}
			activeSelfValue = value;
			EngineSyncActive();
		}

		/// <summary>Sends Awake/OnEnable/OnDisable to this object and its children as their live state now asks.</summary>
		internal void EngineSyncActive()
		{
			foreach (Component c in components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null)
				{
					mb.EngineSync();
				}
			}
			foreach (Transform child in transformValue.engineChildren.ToArray())
			{
				child.gameObject.EngineSyncActive();
			}
		}

		internal void EngineSetActiveSelf(bool value)
		{
			activeSelfValue = value;
		}

		public bool CompareTag(string tag)
		{
			return tagValue == tag;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		/// <summary>Adds the [RequireComponent] types first; Awake and OnEnable run inside the call when the object is live.</summary>
		public Component AddComponent(System.Type componentType)
		{
			foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				foreach (System.Type required in new System.Type[] { require.m_Type0, require.m_Type1, require.m_Type2 })
				{
					if (required != null && GetComponent(required) == null)
					{
						AddComponent(required);
					}
				}
			}
			Component component = EngineAttach(componentType);
			MonoBehaviour mb = component as MonoBehaviour;
			if (mb != null)
			{
				mb.EngineSync();
			}
			return component;
		}

		/// <summary>Creates and attaches a component without sending any message.</summary>
		internal Component EngineAttach(System.Type componentType)
		{
			Component component = (Component)System.Activator.CreateInstance(componentType, true);
			component.engineGameObject = this;
			components.Add(component);
			MonoBehaviour mb = component as MonoBehaviour;
			if (mb != null)
			{
				MonoBehaviour.all.Add(mb);
			}
			return component;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
			{
				if (c is T)
				{
					return (T)(object)c;
				}
			}
			return default(T);
		}

		public Component GetComponent(System.Type type)
		{
			foreach (Component c in components)
			{
				if (type.IsInstanceOfType(c))
				{
					return c;
				}
			}
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> result = new List<T>();
			foreach (Component c in components)
			{
				if (c is T)
				{
					result.Add((T)(object)c);
				}
			}
			return result.ToArray();
		}

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			T[] found = GetComponentsInChildren<T>(includeInactive);
			return found.Length > 0 ? found[0] : default(T);
		}

		/// <summary>Depth first, this object first; inactive objects only with includeInactive.</summary>
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> result = new List<T>();
			CollectInChildren(this, includeInactive, result);
			return result.ToArray();
		}

		static void CollectInChildren<T>(GameObject go, bool includeInactive, List<T> result)
		{
			if (!includeInactive && !go.activeInHierarchy)
			{
				return;
			}
			foreach (Component c in go.components)
			{
				if (c is T)
				{
					result.Add((T)(object)c);
				}
			}
			foreach (Transform child in go.transformValue.engineChildren)
			{
				CollectInChildren(child.gameObject, includeInactive, result);
			}
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = transformValue; t != null; t = t.engineParent)
			{
				if (!t.gameObject.activeInHierarchy)
				{
					continue;
				}
				T found = t.gameObject.GetComponent<T>();
				if (found != null)
				{
					return found;
				}
			}
			return default(T);
		}

		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null, false, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value)
		{
			SendMessage(methodName, value, true, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			SendMessage(methodName, null, false, options);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			SendMessage(methodName, value, true, options);
		}

		public void BroadcastMessage(string methodName)
		{
			BroadcastMessage(methodName, null, false, SendMessageOptions.RequireReceiver);
		}

		public void BroadcastMessage(string methodName, object parameter)
		{
			BroadcastMessage(methodName, parameter, true, SendMessageOptions.RequireReceiver);
		}

		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			BroadcastMessage(methodName, parameter, true, options);
		}

		void BroadcastMessage(string methodName, object value, bool hasValue, SendMessageOptions options)
		{
			bool received = false;
			foreach (MonoBehaviour mb in GetComponentsInChildren<MonoBehaviour>())
			{
				received |= EngineMessages.Send(mb, methodName, value, hasValue);
			}
			ReportNoReceiver(received, methodName, options);
		}

		void SendMessage(string methodName, object value, bool hasValue, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb.engineDestroyed)
				{
					received |= EngineMessages.Send(mb, methodName, value, hasValue);
				}
			}
			ReportNoReceiver(received, methodName, options);
		}

		void ReportNoReceiver(bool received, string methodName, SendMessageOptions options)
		{
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		/// <summary>An active object by name, or by path ("a/b", "/root/child").</summary>
		public static GameObject Find(string name)
		{
			bool rootOnly = name.StartsWith("/");
			string path = rootOnly ? name.Substring(1) : name;
			int slash = path.IndexOf('/');
			string first = slash < 0 ? path : path.Substring(0, slash);
			foreach (GameObject go in all.ToArray())
			{
				if (!go.EngineLive || go.name != first || (rootOnly && go.transformValue.engineParent != null))
				{
					continue;
				}
				if (slash < 0)
				{
					return go;
				}
				Transform found = go.transformValue.Find(path.Substring(slash + 1));
				if (found != null && found.gameObject.EngineLive)
				{
					return found.gameObject;
				}
			}
			return null;
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			GameObject[] found = FindGameObjectsWithTag(tag);
			return found.Length > 0 ? found[0] : null;
		}

		/// <summary>
		/// A tag that is not defined gives an empty array here, and so null from
		/// FindGameObjectWithTag, while Unity throws a UnityException.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> result = new List<GameObject>();
			foreach (GameObject go in all)
			{
				if (go.EngineLive && go.tagValue == tag)
				{
					result.Add(go);
				}
			}
			return result.ToArray();
		}

		/// <summary>OnDisable and OnDestroy for this object and its children, then removes them all.</summary>
		internal void EngineDestroy()
		{
			if (engineDestroyed)
			{
				return;
			}
			foreach (Component c in components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null)
				{
					mb.EngineSendDestroy();
				}
			}
			foreach (Transform child in transformValue.engineChildren.ToArray())
			{
				child.gameObject.EngineDestroy();
			}
			if (transformValue.engineParent != null)
			{
				transformValue.engineParent.engineChildren.Remove(transformValue);
				transformValue.engineParent = null;
			}
			foreach (Component c in components)
			{
				c.EngineMarkDestroyed();
			}
			all.Remove(this);
			engineDestroyed = true;
		}

		internal void EngineRemoveComponent(Component component)
		{
			MonoBehaviour mb = component as MonoBehaviour;
			if (mb != null)
			{
				mb.EngineSendDestroy();
			}
			components.Remove(component);
			component.EngineMarkDestroyed();
		}
	}
}
