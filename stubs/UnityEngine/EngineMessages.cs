// Stand-in for the Unity engine (UnityEngine): calls messages (Awake, Update, SendMessage, Invoke...) by name.
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	internal static class EngineMessages
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static Dictionary<(System.Type, string), MethodInfo[]> cache = new Dictionary<(System.Type, string), MethodInfo[]>();

		/// <summary>The methods of that name declared by the most derived class that has any, private ones too.</summary>
		static MethodInfo[] Candidates(System.Type type, string name)
		{
			MethodInfo[] found;
			if (cache.TryGetValue((type, name), out found))
			{
				return found;
			}
			found = new MethodInfo[0];
			for (System.Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				List<MethodInfo> methods = new List<MethodInfo>();
				foreach (MethodInfo method in t.GetMethods(Flags))
				{
					if (method.Name == name && !method.IsGenericMethodDefinition && method.GetParameters().Length <= 1)
					{
						methods.Add(method);
					}
				}
				if (methods.Count > 0)
				{
					found = methods.ToArray();
					break;
				}
			}
			cache[(type, name)] = found;
			return found;
		}

		internal static bool Has(System.Type type, string name)
		{
			return Candidates(type, name).Length > 0;
		}

		internal static bool Send(MonoBehaviour target, string name)
		{
			return Send(target, name, null, false);
		}

		/// <summary>Calls the method with the value when it takes one, else without; false when there is no such method.</summary>
		internal static bool Send(MonoBehaviour target, string name, object value, bool hasValue)
		{
			MethodInfo chosen = null;
			foreach (MethodInfo method in Candidates(target.GetType(), name))
			{
				ParameterInfo[] parameters = method.GetParameters();
				if (parameters.Length == 0 && chosen == null)
				{
					chosen = method;
				}
				else if (parameters.Length == 1 && hasValue && (value == null ? !parameters[0].ParameterType.IsValueType : parameters[0].ParameterType.IsInstanceOfType(value)))
				{
					chosen = method;
					break;
				}
			}
			if (chosen == null)
			{
				return false;
			}
			try
			{
				object[] arguments = chosen.GetParameters().Length == 0 ? null : new object[] { value };
				chosen.Invoke(target, arguments);
			}
			catch (TargetInvocationException e)
			{
				Report(e.InnerException);
			}
			return true;
		}

		/// <summary>Logs an exception of game code, as Unity does; rethrows it when EngineHost.ThrowOnException is set.</summary>
		internal static void Report(System.Exception e)
		{
			Debug.LogException(e);
			if (EngineHost.ThrowOnException)
			{
				ExceptionDispatchInfo.Capture(e).Throw();
			}
		}
	}
}
