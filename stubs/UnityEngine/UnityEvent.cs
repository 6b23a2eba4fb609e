// Stand-in for the Unity engine (UnityEngine.Events): UnityEvent and UnityAction, listeners added at run time and persistent calls (target and method name, copied with the object as Unity's serialized ones).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	[Serializable]
	public class UnityEvent
	{
		[NonSerialized]
		List<UnityAction> listeners;
		[SerializeField]
		List<Object> persistentTargets = new List<Object>();
		[SerializeField]
		List<string> persistentMethods = new List<string>();

		internal void EngineAddPersistentListener(Object target, string methodName)
		{
			persistentTargets.Add(target);
			persistentMethods.Add(methodName);
		}

		public void AddListener(UnityAction call)
		{
			if (listeners == null)
			{
				listeners = new List<UnityAction>();
			}
			listeners.Add(call);
		}

		public void RemoveListener(UnityAction call)
		{
			if (listeners != null)
			{
				listeners.Remove(call);
			}
		}

		public void RemoveAllListeners()
		{
			listeners = null;
		}

		public void Invoke()
		{
			for (int i = 0; i < persistentTargets.Count; i++)
			{
				if (persistentTargets[i] != null)
				{
					((UnityAction)Delegate.CreateDelegate(typeof(UnityAction), persistentTargets[i], persistentMethods[i]))();
				}
			}
			if (listeners == null)
			{
				return;
			}
			foreach (UnityAction call in listeners.ToArray())
			{
				call();
			}
		}
	}
}
