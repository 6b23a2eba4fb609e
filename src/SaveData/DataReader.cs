/*
 * Base class for the save-file formats. Subclasses implement write, read and delete for a path.
 * They can use the helpers here to write text to a file (creating its folder and replacing any
 * existing file), read a whole file as text, or delete a file if it exists.
 */
using System.IO;

namespace SaveData
{
	public abstract class DataReader
	{
		public abstract void WriteData<T>(T t, string path);
		public abstract bool ReadData<T>(string path, out T t);
		public abstract void DeleteData(string path);

		protected void CreateFile(string data, string path)
		{
			TryCreateFolder(path);

			StreamWriter writer;
			FileInfo fileInfo = new FileInfo(path);
			if (fileInfo.Exists)
			{
				fileInfo.Delete();
			}
			writer = fileInfo.CreateText();
			writer.Write(data);
			writer.Close();
		}

		void TryCreateFolder(string path)
		{
			// The path must contain '/', since Remove(-1) throws. The folder is everything before
			// the last slash: ".../SaveData/JSON/city.json" gives ".../SaveData/JSON".
			int index = path.LastIndexOf('/');
			string folderPath = path.Remove(index);

			if (!Directory.Exists(folderPath))
			{
				Directory.CreateDirectory(folderPath);
			}
		}

		protected bool LoadFile(string path, out string data)
		{
			data = null;
			if (File.Exists(path))
			{
				StreamReader reader = File.OpenText(path);
				
				data = reader.ReadToEnd();
				reader.Close();
			}

			// Null means the file was missing; an empty file yields "" and returns true.
			return data != null;
		}

		protected void DeleteFile(string path)
		{
			FileInfo info = new FileInfo(path);

			if (info.Exists)
			{
				info.Delete();
			}
		}
	}
}
