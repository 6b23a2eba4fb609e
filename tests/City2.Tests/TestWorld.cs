using System;
using System.IO;
using System.Reflection;
using Example;
using UnityEngine;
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
			// A new process starts with the game's gesture singleton not made yet.
			typeof(ZenvoRix.DPGestureReceiver).GetField("initialized", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
			EngineHost.ThrowOnException = true;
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
