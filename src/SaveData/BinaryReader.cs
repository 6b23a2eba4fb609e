using System;
using System.IO;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;

namespace SaveData
{
	/// <summary>
	/// Writes with BinaryFormatter. Reads may only create types allowed by SaveDataBinder.
	/// </summary>
	public class BinaryReader : DataReader
	{
		public override void WriteData<T>(T t, string path)
		{
			StoreObjectToFile(t, path);
		}

		public override bool ReadData<T>(string path, out T t)
		{
			return LoadObjectFromFile(path, out t);
		}

		public override void DeleteData(string path)
		{
			DeleteObjectFile(path);
		}

		void StoreObjectToFile(object objToStore, string storageLocation)
		{
			BinaryFormatter binaryFormatter = new BinaryFormatter();
			// FileMode.Create overwrites an existing file. The folder must already exist, because
			// this path does not go through CreateFile.
			using (Stream stream = new FileStream(storageLocation,
													FileMode.Create,
													FileAccess.Write))
			{
				binaryFormatter.Serialize(stream, objToStore);
				stream.Close();
				stream.Dispose();
			}
		}

		bool LoadObjectFromFile<T>(string storageLocation, out T t)
		{
			bool loaded = false;

			// Any failure (missing file, bad data, disallowed type) is logged and returns false,
			// with t left at its default.
			t = default(T);
			try
			{
				BinaryFormatter binaryFormatter = new BinaryFormatter();
				// Allowed types come from the assembly defining T and the game's own, plus the few
				// core-library and engine types that SaveDataBinder lists.
				binaryFormatter.Binder = new SaveDataBinder(typeof(T).Assembly, typeof(City2SaveData).Assembly);
				using (Stream stream = new FileStream(storageLocation,
														FileMode.Open,
														FileAccess.Read,
														FileShare.Read))
				{
					t = (T)binaryFormatter.Deserialize(stream);
					stream.Close();
					stream.Dispose();
					loaded = true;
				}
			}
			catch (System.Exception e)
			{
				Debug.LogWarning("File loading error: " + e);
			}

			return loaded;
		}

		void		DeleteObjectFile(string storageLocation)
		{
			try
			{
				// Errors are logged, not thrown.
				File.Delete(storageLocation);
			}
			catch (System.Exception e)
			{
				Debug.LogWarning("File deleting error: " + e);
			}
		}

		/// <summary>
		/// Only lets the formatter create types from the save data's own assemblies, and from the
		/// core library and the engine only the types that save data holds: primitives, strings,
		/// lists and dictionaries (with their pairs and their keys' default comparers) and Vector3.
		/// </summary>
		sealed class SaveDataBinder : SerializationBinder
		{
			static readonly Type[] allowedTypes =
			{
				typeof(List<>), typeof(Dictionary<,>), typeof(KeyValuePair<,>),
				EqualityComparer<int>.Default.GetType().GetGenericTypeDefinition(),
				EqualityComparer<DataSaveType>.Default.GetType().GetGenericTypeDefinition(),
				EqualityComparer<object>.Default.GetType().GetGenericTypeDefinition(),
				typeof(Vector3)
			};

			readonly Assembly[] allowedAssemblies;

			public SaveDataBinder(params Assembly[] assemblies)
			{
				allowedAssemblies = assemblies;
			}

			public override Type BindToType(string assemblyName, string typeName)
			{
				// Only simple names are compared, so a stored assembly name with a different
				// version still binds. The core library's types are stored under "mscorlib".
				string name = new AssemblyName(assemblyName).Name;
				Type type = Type.GetType(typeName + ", " + name);
				if (type != null && IsAllowed(type))
				{
					return type;
				}

				// The throw is caught in LoadObjectFromFile and reported as a failed load.
				throw new SerializationException("Type not allowed in save data: " + typeName);
			}

			bool IsAllowed(Type type)
			{
				if (type.IsArray)
				{
					return IsAllowed(type.GetElementType());
				}
				if (type.IsGenericType)
				{
					return Array.IndexOf(allowedTypes, type.GetGenericTypeDefinition()) >= 0 && Array.TrueForAll(type.GetGenericArguments(), IsAllowed);
				}

				// T's assembly is the core library when T is itself a list or a dictionary.
				return type.IsPrimitive || type == typeof(string) || Array.IndexOf(allowedTypes, type) >= 0
					|| (type.Assembly != typeof(object).Assembly && Array.IndexOf(allowedAssemblies, type.Assembly) >= 0);
			}
		}
	}
}
