// Stand-in for the Unity engine (UnityEngine.Events): UnityEvent and UnityAction, listeners added at run time.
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
