// Stand-in for the Unity engine (UnityEngine): Component, the base of everything attached to a GameObject.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Component : Object
	{
		static Dictionary<System.Type, PropertyInfo> enabledProperties = new Dictionary<System.Type, PropertyInfo>();

		internal GameObject engineGameObject;

		/// <summary>
		/// A destroyed component still returns its old GameObject here, while Unity throws a
		/// MissingReferenceException.
		/// </summary>
		public GameObject gameObject
		{
			get { return engineGameObject; }
		}

		public Transform transform
		{
			get { return engineGameObject.transform; }
		}

		public string tag
		{
			get { return engineGameObject.tag; }
			set { engineGameObject.tag = value; }
		}

		public override string name
		{
			get { return engineGameObject.name; }
			set { engineGameObject.name = value; }
		}

		public bool CompareTag(string tag)
		{
			return engineGameObject.CompareTag(tag);
		}

		public T GetComponent<T>()
		{
			return engineGameObject.GetComponent<T>();
		}

		public Component GetComponent(System.Type type)
		{
			return engineGameObject.GetComponent(type);
		}

		public T[] GetComponents<T>()
		{
			return engineGameObject.GetComponents<T>();
		}

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			return engineGameObject.GetComponentInChildren<T>(includeInactive);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			return engineGameObject.GetComponentsInChildren<T>(includeInactive);
		}

		public T GetComponentInParent<T>()
		{
			return engineGameObject.GetComponentInParent<T>();
		}

		public void SendMessage(string methodName)
		{
			engineGameObject.SendMessage(methodName);
		}

		public void SendMessage(string methodName, object value)
		{
			engineGameObject.SendMessage(methodName, value);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			engineGameObject.SendMessage(methodName, value, options);
		}

		public void BroadcastMessage(string methodName)
		{
			engineGameObject.BroadcastMessage(methodName);
		}

		public void BroadcastMessage(string methodName, object parameter)
		{
			engineGameObject.BroadcastMessage(methodName, parameter);
		}

		/// <summary>Called once a frame after Update, coroutines and Invokes, while live and enabled (see ENGINE_CONTRACT).</summary>
		internal virtual void EngineFrameUpdate()
		{
		}

		/// <summary>False only for a component with a bool "enabled" property set to false (Behaviour, Collider, Renderer).</summary>
		internal bool EngineIsEnabled()
		{
			System.Type type = GetType();
			PropertyInfo property;
			if (!enabledProperties.TryGetValue(type, out property))
			{
				property = type.GetProperty("enabled", BindingFlags.Instance | BindingFlags.Public);
				if (property != null && property.PropertyType != typeof(bool))
				{
					property = null;
				}
				enabledProperties[type] = property;
			}
			return property == null || (bool)property.GetValue(this);
		}

		internal virtual void EngineMarkDestroyed()
		{
			engineDestroyed = true;
		}
	}
}
