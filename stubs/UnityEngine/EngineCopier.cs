// Stand-in for the Unity engine (UnityEngine): the deep copy behind Object.Instantiate.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	/// <summary>
	/// Copies a GameObject with its children and components: fields copied, references into the copied
	/// hierarchy pointed at the copies, arrays, lists, dictionaries and [Serializable] objects copied,
	/// delegates and other objects left as the copy's own initializers made them. Awake/OnEnable come last.
	/// </summary>
	internal static class EngineCopier
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly object Keep = new object();

		internal static Object Instantiate(Object original, Transform parent, bool worldPose, Vector3 position, Quaternion rotation)
		{
			if (original == null)
			{
				throw new System.ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject source = original as GameObject;
			if (source == null && original is Component)
			{
				source = ((Component)original).gameObject;
			}
			if (source == null)
			{
				Object clone = original.EngineClone();
				clone.name = original.name + "(Clone)";
				return clone;
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CopyTree(source, map);
			foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
			{
				if (pair.Key is Component && !(pair.Key is Transform))
				{
					CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map);
				}
			}
			copy.name = source.name + "(Clone)";
			copy.engineScene = SceneManager.EngineTargetScene;
			if (parent != null)
			{
				copy.transform.EngineSetParent(parent);
			}
			if (worldPose)
			{
				copy.transform.position = position;
				copy.transform.rotation = rotation;
			}
			copy.EngineSyncActive();
			return (Object)map[original];
		}

		static GameObject CopyTree(GameObject source, Dictionary<object, object> map)
		{
			GameObject copy = new GameObject(source.name);
			copy.tag = source.tag;
			copy.layer = source.layer;
			copy.EngineSetActiveSelf(source.activeSelf);
			map[source] = copy;
			Transform from = source.transform;
			Transform to = copy.transform;
			map[from] = to;
			to.engineLocalPosition = from.engineLocalPosition;
			to.engineLocalRotation = from.engineLocalRotation;
			to.engineLocalScale = from.engineLocalScale;
			foreach (Component component in source.components)
			{
				if (component is Transform)
				{
					continue;
				}
				Component attached = copy.EngineAttach(component.GetType());
				if (component is Behaviour)
				{
					((Behaviour)attached).engineEnabled = ((Behaviour)component).engineEnabled;
				}
				map[component] = attached;
			}
			foreach (Transform child in from.engineChildren)
			{
				CopyTree(child.gameObject, map).transform.EngineSetParent(to);
			}
			return copy;
		}

		/// <summary>
		/// Copies the fields declared from type up to the engine's own base classes: all of them in the
		/// stand-in's own classes, and in the game's classes those Unity serializes (public or [SerializeField]).
		/// </summary>
		static void CopyFields(object from, object to, System.Type type, Dictionary<object, object> map)
		{
			for (System.Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				bool engineType = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo field in t.GetFields(Flags))
				{
					if ((field.Attributes & FieldAttributes.NotSerialized) != 0 || typeof(System.Delegate).IsAssignableFrom(field.FieldType))
					{
						continue;
					}
					if (!engineType && (field.IsInitOnly || !(field.IsPublic || field.IsDefined(typeof(SerializeField), true))))
					{
						continue;
					}
					object value = CopyValue(field.GetValue(from), map, false);
					if (value != Keep)
					{
						field.SetValue(to, value);
					}
				}
			}
		}

		/// <summary>The value for the copy; Keep (in a field) for objects that are not copied.</summary>
		static object CopyValue(object value, Dictionary<object, object> map, bool inCollection)
		{
			// A null field stays null in the copy, while Unity's serializer gives a null field of
			// a [Serializable] class type a new instance.
			if (value == null || value is string || value.GetType().IsValueType)
			{
				return value;
			}
			object copied;
			if (map.TryGetValue(value, out copied))
			{
				return copied;
			}
			if (value is Object)
			{
				return value;
			}
			System.Type type = value.GetType();
			if (value is System.Array && type.GetArrayRank() == 1)
			{
				System.Array source = (System.Array)value;
				System.Array array = System.Array.CreateInstance(type.GetElementType(), source.Length);
				map[value] = array;
				for (int i = 0; i < source.Length; i++)
				{
					array.SetValue(CopyValue(source.GetValue(i), map, true), i);
				}
				return array;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)System.Activator.CreateInstance(type);
				map[value] = list;
				foreach (object item in (IList)value)
				{
					list.Add(CopyValue(item, map, true));
				}
				return list;
			}
			// Unity does not serialize Dictionary fields, so in Unity the copy keeps its own
			// initializer value; this stub copies the entries.
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>))
			{
				IDictionary dictionary = (IDictionary)System.Activator.CreateInstance(type);
				map[value] = dictionary;
				foreach (DictionaryEntry entry in (IDictionary)value)
				{
					dictionary.Add(CopyValue(entry.Key, map, true), CopyValue(entry.Value, map, true));
				}
				return dictionary;
			}
			if (type.IsDefined(typeof(System.SerializableAttribute), false) && !(value is System.Delegate) && (type.Namespace == null || !type.Namespace.StartsWith("System")))
			{
				object copy = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null) != null
					? System.Activator.CreateInstance(type, true)
					: RuntimeHelpers.GetUninitializedObject(type);
				// Through the map, several fields that point at one [Serializable] object share
				// one copy, while Unity, without SerializeReference, gives each field its own
				// copy.
				map[value] = copy;
				CopyFields(value, copy, type, map);
				return copy;
			}
			return inCollection ? value : Keep;
		}
	}
}
