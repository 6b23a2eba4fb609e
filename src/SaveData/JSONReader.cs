/*
 * Saves objects as indented JSON text through JsonUtility and loads them back. ReadData returns
 * false, leaving default(T), only when the file is missing.
 */
using UnityEngine;

namespace SaveData
{
	public class JSONReader : DataReader
	{
		public override void WriteData<T>(T t, string path)
		{
			string json = JsonUtility.ToJson(t, true);

			CreateFile(json, path);
		}

		public override bool ReadData<T>(string path, out T t)
		{
			t = default(T);
			string json;
			if (LoadFile(path, out json))
			{
				t = JsonUtility.FromJson<T>(json);
			}
			return json != null;
		}

		public override void DeleteData(string path)
		{
			DeleteFile(path);
		}
	}
}
