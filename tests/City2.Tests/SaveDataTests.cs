using System;
using System.IO;
using SaveData;
using UnityEngine;
using Xunit;

namespace City2.Tests
{
	[Serializable]
	public class SavedThing
	{
		public int number;
		public string text;
		public int[] list;
	}

	public class SaveDataTests : IDisposable
	{
		readonly string dataPath = Path.Combine(Path.GetTempPath(), "City2SaveDataTests_" + Guid.NewGuid().ToString("N"));

		public SaveDataTests()
		{
			EngineHost.PersistentDataPath = dataPath;
		}

		public void Dispose()
		{
			if (Directory.Exists(dataPath))
			{
				Directory.Delete(dataPath, true);
			}
		}

		[Theory]
		[InlineData(DataSaveType.JSON)]
		[InlineData(DataSaveType.XML)]
		[InlineData(DataSaveType.Binary)]
		public void WritesReadsBackAndDeletes(DataSaveType type)
		{
			SaveDataManager manager = new SaveDataManager(type);
			Assert.Equal(dataPath + "/SaveData/" + type + "/", manager.RootPath);
			// The Binary writer does not create its folder.
			Directory.CreateDirectory(manager.RootPath);

			SavedThing thing = new SavedThing { number = 7, text = "town", list = new[] { 1, 2, 3 } };
			manager.WriteSaveData(thing, "thing.dat");

			SavedThing read;
			Assert.True(manager.ReadSaveData("thing.dat", out read));
			Assert.Equal(7, read.number);
			Assert.Equal("town", read.text);
			Assert.Equal(new[] { 1, 2, 3 }, read.list);

			manager.DeleteSaveData("thing.dat");
			Assert.False(File.Exists(manager.RootPath + "thing.dat"));
			Assert.False(manager.ReadSaveData("thing.dat", out read));
		}
	}
}
