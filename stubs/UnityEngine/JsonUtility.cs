// Stand-in for the Unity engine (UnityEngine): JsonUtility, Newtonsoft.Json with Unity's rule for what is written.
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
	/// <summary>
	/// Public fields and [SerializeField] fields, no properties; nested classes only when [Serializable];
	/// enums as numbers. A null string is written as "", a null list or array as [], a null nested class
	/// as an object with its defaults, as Unity does.
	/// </summary>
	public static class JsonUtility
	{
		static JsonSerializer serializer = JsonSerializer.Create(new JsonSerializerSettings
		{
			ContractResolver = new UnityFieldResolver(),
			ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
			ObjectCreationHandling = ObjectCreationHandling.Replace
		});

		public static string ToJson(object obj)
		{
			return ToJson(obj, false);
		}

		public static string ToJson(object obj, bool prettyPrint)
		{
			if (obj == null)
			{
				return string.Empty;
			}
			StringWriter text = new StringWriter();
			using (JsonTextWriter writer = new JsonTextWriter(text))
			{
				writer.Formatting = prettyPrint ? Formatting.Indented : Formatting.None;
				writer.Indentation = 4;
				serializer.Serialize(writer, obj);
			}
			return text.ToString();
		}

		public static T FromJson<T>(string json)
		{
			// This stub does not check T, while Unity throws an ArgumentException when T is a
			// MonoBehaviour or ScriptableObject, which must go through FromJsonOverwrite instead.
			using (JsonTextReader reader = new JsonTextReader(new StringReader(json)))
			{
				return serializer.Deserialize<T>(reader);
			}
		}

		class UnityFieldResolver : DefaultContractResolver
		{
			protected override List<MemberInfo> GetSerializableMembers(System.Type objectType)
			{
				List<MemberInfo> members = new List<MemberInfo>();
				List<System.Type> chain = new List<System.Type>();
				for (System.Type t = objectType; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					chain.Insert(0, t);
				}
				foreach (System.Type t in chain)
				{
					foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						bool marked = field.IsPublic || field.IsDefined(typeof(SerializeField), true);
						if (marked && (field.Attributes & FieldAttributes.NotSerialized) == 0 && !field.IsInitOnly && Writable(field.FieldType))
						{
							members.Add(field);
						}
					}
				}
				return members;
			}

			protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
			{
				JsonProperty property = base.CreateProperty(member, memberSerialization);
				property.Readable = true;
				property.Writable = true;
				property.ValueProvider = new DefaultingValueProvider(property.ValueProvider, property.PropertyType);
				return property;
			}

			static bool Writable(System.Type type)
			{
				if (type.IsPrimitive || type.IsEnum || type == typeof(string))
				{
					return true;
				}
				if (type.IsArray)
				{
					return type.GetArrayRank() == 1 && Element(type.GetElementType());
				}
				if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
				{
					return Element(type.GetGenericArguments()[0]);
				}
				return Element(type);
			}

			static bool Element(System.Type type)
			{
				if (type.IsPrimitive || type.IsEnum || type == typeof(string))
				{
					return true;
				}
				// Fields that hold engine objects are left out entirely, while Unity writes them
				// as an instanceID reference.
				if (typeof(Object).IsAssignableFrom(type) || typeof(System.Delegate).IsAssignableFrom(type) || type.IsArray || type.IsGenericType || type.IsAbstract)
				{
					return false;
				}
				return (type.IsValueType && type.Namespace == "UnityEngine") || type.IsDefined(typeof(System.SerializableAttribute), false);
			}
		}

		/// <summary>Writes "" for a null string, [] for a null array or list, defaults for a null nested class.</summary>
		class DefaultingValueProvider : IValueProvider
		{
			IValueProvider inner;
			System.Type type;

			public DefaultingValueProvider(IValueProvider inner, System.Type type)
			{
				this.inner = inner;
				this.type = type;
			}

			public object GetValue(object target)
			{
				object value = inner.GetValue(target);
				if (value != null || type.IsValueType)
				{
					return value;
				}
				if (type == typeof(string))
				{
					return string.Empty;
				}
				if (type.IsArray)
				{
					return System.Array.CreateInstance(type.GetElementType(), 0);
				}
				return System.Activator.CreateInstance(type, true);
			}

			public void SetValue(object target, object value)
			{
				inner.SetValue(target, value);
			}
		}
	}
}
