/*
 * Tests SaveDataManager against a temporary folder that each test owns. The constructor points
 * EngineHost.PersistentDataPath at a new Guid-named path, and Dispose removes that path
 * afterwards. The theory writes one small object in each of the JSON, XML and Binary formats,
 * reads it back and deletes it. The fact checks which types the Binary reader accepts: the game's
 * own save classes, and List or Dictionary of them, but not a Queue.
 */
using System;
using System.Collections.Generic;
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
		/// <summary>
		/// Format "N" writes the Guid as 32 hex digits without hyphens, so each instance gets a
		/// folder name of its own under the system temp path.
		/// </summary>
		readonly string dataPath = Path.Combine(Path.GetTempPath(), "City2SaveDataTests_" + Guid.NewGuid().ToString("N"));

		public SaveDataTests()
		{
			// xUnit builds a new instance for each test, so every test points the engine's data
			// path at its own folder before it creates a manager.
			EngineHost.PersistentDataPath = dataPath;
		}

		public void Dispose()
		{
			// Directory.Delete throws on a missing folder, and this folder exists only if a test
			// created it.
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
			// RootPath joins the data path, "SaveData" and the format's enum name with forward
			// slashes, so for JSON it ends in "/SaveData/JSON/".
			Assert.Equal(dataPath + "/SaveData/" + type + "/", manager.RootPath);
			// The Binary writer does not create its folder.
			Directory.CreateDirectory(manager.RootPath);

			SavedThing thing = new SavedThing { number = 7, text = "town", list = new[] { 1, 2, 3 } };
			manager.WriteSaveData(thing, "thing.dat");

			SavedThing read;
			// ReadSaveData reports success through its return value and hands the object back
			// through the out parameter.
			Assert.True(manager.ReadSaveData("thing.dat", out read));
			Assert.Equal(7, read.number);
			Assert.Equal("town", read.text);
			Assert.Equal(new[] { 1, 2, 3 }, read.list);

			manager.DeleteSaveData("thing.dat");
			Assert.False(File.Exists(manager.RootPath + "thing.dat"));
			// Once the file is deleted, a read reports false instead of throwing.
			Assert.False(manager.ReadSaveData("thing.dat", out read));
		}

		[Fact]
		public void Binary_ReadsATownAndListsOrDictionariesOfGameClasses_NoOtherCoreLibraryTypes()
		{
			SaveDataManager manager = new SaveDataManager(DataSaveType.Binary);
			Directory.CreateDirectory(manager.RootPath);

			// A town as BuildLevel saves it: a list of unlocked buildings, an animal at its place.
			City2SaveData town = City2DataManager.GetDefaultData();
			town.mapInfo = new City2MapInfo { ID = "Map0" };
			town.buildingDatas = new[] { new BuildingData { buildingType = BuildingType.House, tiles = new[] { new TileIndex(8, 8) } } };
			town.characterDatas = new[] { new CharacterData { charactorType = CharactorType.Hippo, AttachPointTypes = new AnimalAttachPointType[0], ItemTypes = new RPMItemType[0], Pos = new Vector3(85, 0, 85) } };
			town.listUnlockBuilding = new List<BuildingType> { BuildingType.House };
			manager.WriteSaveData(town, "Map0");
			City2SaveData readTown;
			Assert.True(manager.ReadSaveData("Map0", out readTown));
			Assert.Equal(BuildingType.House, Assert.Single(readTown.listUnlockBuilding));
			Assert.Equal(new Vector3(85, 0, 85), Assert.Single(readTown.characterDatas).Pos);

			manager.WriteSaveData(new List<City2MapInfo> { new City2MapInfo { ID = "Map1" } }, "list.dat");
			List<City2MapInfo> list;
			Assert.True(manager.ReadSaveData("list.dat", out list));
			Assert.Equal("Map1", Assert.Single(list).ID);

			manager.WriteSaveData(new Dictionary<string, City2MapInfo> { { "a", new City2MapInfo { ID = "Map2" } } }, "dictionary.dat");
			Dictionary<string, City2MapInfo> dictionary;
			Assert.True(manager.ReadSaveData("dictionary.dat", out dictionary));
			Assert.Equal("Map2", dictionary["a"].ID);

			// Other core-library types stay out, collections too.
			manager.WriteSaveData(new Queue<City2MapInfo>(list), "queue.dat");
			Queue<City2MapInfo> queue;
			// The Queue of the same game class was written without error, but reading it back
			// reports false.
			Assert.False(manager.ReadSaveData("queue.dat", out queue));
		}
	}
}
