/*
 * Chooses a DataReader for the format and places files in a folder named after that format under
 * the persistent data path. JSON files, for example, go under persistentDataPath/SaveData/JSON/.
 * Every read, write and delete passes the joined path to that reader.
 */
using UnityEngine;

namespace SaveData
{
	public class SaveDataManager
	{
		DataSaveType dataType;

		DataReader dataReader;
		string rootPath;

		public string RootPath{
			get{
				return rootPath;
			}
		}
		public SaveDataManager(DataSaveType type = DataSaveType.JSON)
		{
			dataType = type;
			// The format name is part of the folder, so each format keeps its own files.
			rootPath = Application.persistentDataPath + "/SaveData/" + dataType + "/";
			InitilaizeReader();
		}

		void InitilaizeReader()
		{
			switch(dataType)
			{
				case DataSaveType.Binary:
					dataReader = new BinaryReader();
					break;
				case DataSaveType.JSON:
					dataReader = new JSONReader();
					break;
				case DataSaveType.XML:
					dataReader = new XMLReader();
					break;
				// A type not listed here leaves dataReader null, so every later read, write or
				// delete throws NullReferenceException.
				default:
					break;
			}
		}

		/// <summary>
		/// Writes the save data.
		/// </summary>
		/// <param name="t">T.</param>
		public void WriteSaveData<T>(T t, string fileName)
		{
			dataReader.WriteData(t, rootPath + fileName);
		}

		/// <summary>
		/// Reads the save data.
		/// </summary>
		/// <returns>The save data.</returns>
		public bool ReadSaveData<T>(string fileName, out T t)
		{
			return dataReader.ReadData(rootPath + fileName, out t);
		}

		/// <summary>
		/// Deletes the save data.
		/// </summary>
		public void DeleteSaveData(string fileName)
		{
			dataReader.DeleteData(rootPath + fileName);
		}
	}
}
