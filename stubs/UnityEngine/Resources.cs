// Stand-in for the Unity engine (UnityEngine): Resources, the assets the host registered by path.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Resources
	{
		internal static Dictionary<string, Object> assets = new Dictionary<string, Object>();
		static Dictionary<string, Object> builtins = new Dictionary<string, Object>();

		public static Object Load(string path)
		{
			Object asset;
			assets.TryGetValue(path, out asset);
			return asset;
		}

		/// <summary>The asset, or for a component type that component of the registered GameObject.</summary>
		public static Object Load(string path, System.Type systemTypeInstance)
		{
			Object asset = Load(path);
			if (asset == null || systemTypeInstance.IsInstanceOfType(asset))
			{
				return asset;
			}
			GameObject go = asset as GameObject;
			if (go != null && typeof(Component).IsAssignableFrom(systemTypeInstance))
			{
				return go.GetComponent(systemTypeInstance);
			}
			return null;
		}

		public static T Load<T>(string path) where T : Object
		{
			return (T)Load(path, typeof(T));
		}

		/// <summary>A blank object of that type, the same one for each type and path.</summary>
		public static Object GetBuiltinResource(System.Type type, string path)
		{
			string key = type.FullName + ":" + path;
			Object builtin;
			if (!builtins.TryGetValue(key, out builtin))
			{
				builtin = (Object)System.Activator.CreateInstance(type, true);
				builtin.name = path;
				builtins[key] = builtin;
			}
			return builtin;
		}

		internal static void EngineReset()
		{
			assets.Clear();
			builtins.Clear();
		}
	}
}
