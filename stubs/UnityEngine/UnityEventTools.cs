// Stand-in for the Unity editor (UnityEditor.Events): UnityEventTools, how the inspector wires a persistent call into a UnityEvent.
using UnityEngine;
using UnityEngine.Events;

namespace UnityEditor.Events
{
	public static class UnityEventTools
	{
		/// <summary>The call's target must be a UnityEngine.Object; its method is kept by name, as in a scene file.</summary>
		public static void AddPersistentListener(UnityEvent unityEvent, UnityAction call)
		{
			unityEvent.EngineAddPersistentListener((Object)call.Target, call.Method.Name);
		}
	}
}
