using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace City2.Tests
{
	/// <summary>
	/// One engine world per test, as a fresh start of the program: the host's scenes registered, a save
	/// folder of its own, the title scene loaded. Tests run one at a time: the engine is one world.
	/// </summary>
	public abstract class TestWorld : IDisposable
	{
		protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "City2Tests_" + Guid.NewGuid().ToString("N"));

		protected TestWorld()
		{
			Directory.CreateDirectory(dataPath);
			ResetGameStatics();
			EngineHost.ThrowOnException = true;
		}

		static Dictionary<FieldInfo, object> initialStatics;

		/// <summary>
		/// The game's static flags, counters and names (value types and strings) back to what a new
		/// process starts with; they are read once, before any test runs the game.
		/// </summary>
		static void ResetGameStatics()
		{
			if (initialStatics == null)
			{
				initialStatics = new Dictionary<FieldInfo, object>();
				foreach (Type type in typeof(GameLevel).Assembly.GetTypes())
				{
					if (type.IsGenericTypeDefinition)
					{
						continue;
					}
					foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (!field.IsLiteral && !field.IsInitOnly && (field.FieldType.IsValueType || field.FieldType == typeof(string)))
						{
							initialStatics[field] = field.GetValue(null);
						}
					}
				}
			}
			foreach (KeyValuePair<FieldInfo, object> pair in initialStatics)
			{
				pair.Key.SetValue(null, pair.Value);
			}
		}

		/// <summary>The tutorials' progress saved as finished, so that a town opens without them.</summary>
		protected static void SaveTutorialsFinished()
		{
			new SaveData.SaveDataManager(SaveData.DataSaveType.JSON).WriteSaveData(new TutorialSaveData { BMState = TutorialState.finish, AnimalState = TutorialState.finish, ElementState = TutorialState.finish }, "Tutorial.json");
		}

		/// <summary>Town Map0 opened with the tutorials saved as finished, a second run in.</summary>
		protected static BuildLevel OpenFinishedTown()
		{
			SaveTutorialsFinished();
			City2DataManager.CurrentMapInfo = new City2MapInfo { ID = "Map0" };
			SceneManager.LoadScene("BuildLevel");
			EngineHost.Run(1);
			return UnityEngine.Object.FindObjectOfType<BuildLevel>();
		}

		protected static City2Tile Tile(int x, int y)
		{
			City2Tile tile;
			Assert.True(City2GridManager.TryGetTile(new TileIndex(x, y), out tile));
			return tile;
		}

		/// <summary>The program's start: the title scene.</summary>
		protected void StartGame()
		{
			Host.Start(dataPath);
		}

		public void Dispose()
		{
			EngineHost.Reset();
			EngineHost.ThrowOnException = false;
			if (Directory.Exists(dataPath))
			{
				Directory.Delete(dataPath, true);
			}
		}
	}
}
