/*
 * Drives the game's title screen through the test host and checks the title, the map selection,
 * loading into a town and back, adding and removing saved towns, and the music and sound players.
 * Each test first calls StartTitle, which writes tutorial progress and any towns into the save
 * folder before StartGame, so the title opens on that data. The other helpers read results back:
 * world heights, the active scene, the playing audio source and the saved selection. ProbeLevel's
 * static counters carry over between tests and StartTitle sets them to zero, so a test that reads
 * them must start through it.
 */
using System.Collections.Generic;
using System.IO;
using Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using ZenvoRix;

namespace City2.Tests
{
	/// <summary>A level in place of the town's: counts how the loader starts it.</summary>
	public class ProbeLevel : GameLevel
	{
		/// <summary>
		/// Counts calls to InitializeLevel. It is static so the test can read it without a
		/// reference to the level object the loader creates.
		/// </summary>
		public static int initialized;
		public static int started;

		protected override void InitializeLevel()
		{
			initialized++;
		}

		/// <summary>
		/// Counted apart from initialization, so a test can tell that each step ran once rather
		/// than one step running twice.
		/// </summary>
		protected override void StartLevel()
		{
			started++;
		}
	}

	public class Issue5StartTests : TestWorld
	{
		/// <summary>
		/// Set by StartTitle; Selection reads through it, so it needs StartTitle to have run first.
		/// </summary>
		SaveData.SaveDataManager saves;

		/// <summary>The title with the tutorials' progress and that many saved towns; with probe, "BuildLevel" holds only a ProbeLevel.</summary>
		void StartTitle(bool tutorialsFinished, int towns = 0, float intro = 1.5f, bool probe = false)
		{
			// Set before the manager is created and before StartGame, so the files written here
			// and the ones the game writes share the folder the tests check through
			// saves.RootPath.
			EngineHost.PersistentDataPath = dataPath;
			saves = new SaveData.SaveDataManager(SaveData.DataSaveType.JSON);
			// Both tutorials get the same state. False is what makes Start go straight to a first
			// town in the loading test.
			TutorialState state = tutorialsFinished ? TutorialState.finish : TutorialState.none;
			saves.WriteSaveData(new TutorialSaveData { BMState = state, AnimalState = state }, "Tutorial.json");
			if (towns > 0)
			{
				// lastMapID is the highest index. For example, towns = 11 gives Map0 to Map10 and
				// lastMapID 10, and the test with eleven towns later expects the next town to be
				// Map11.
				MapSelectionSaveData selection = new MapSelectionSaveData { arMapID = new string[towns], lastMapID = towns - 1 };
				for (int i = 0; i < towns; i++)
				{
					selection.arMapID[i] = "Map" + i;
					City2SaveData town = City2DataManager.GetDefaultData();
					town.mapInfo = new City2MapInfo { ID = "Map" + i };
					// Each seeded town unlocks only the Empty building type.
					town.listUnlockBuilding = new List<BuildingType> { BuildingType.Empty };
					// Each town's file name is its ID, the same name the tests later check with
					// File.Exists.
					saves.WriteSaveData(town, town.mapInfo.ID);
				}
				saves.WriteSaveData(selection, "MapSelectionSaveData");
			}
			// Cleared before StartGame, so counts left by an earlier test are not mixed in.
			ProbeLevel.initialized = 0;
			ProbeLevel.started = 0;
			StartGame();
			if (probe)
			{
				// Registered after StartGame and before the wait, so a later load of BuildLevel
				// makes an object holding only a ProbeLevel instead of the town.
				EngineHost.RegisterScene("BuildLevel", () => Host.Make("Level").AddComponent<ProbeLevel>());
			}
			// intro is how long the title runs before the test acts; the tween test passes 0.9 s
			// so that its first tap lands earlier.
			HostCommands.Wait(intro);
		}

		void OpenSelection()
		{
			HostCommands.Tap("BtnStart");
			// 2.5 s covers the pan to the selection, where UICamera ends at y 20.
			HostCommands.Wait(2.5f);
		}

		static float Y(string name)
		{
			return HostCommands.Find(name).transform.position.y;
		}

		static string ActiveScene()
		{
			return SceneManager.GetActiveScene().name;
		}

		/// <summary>
		/// Returns the first playing source under the player, or null when none plays. The tests
		/// treat null as silence.
		/// </summary>
		static AudioSource Playing(SoundPlayer player)
		{
			foreach (AudioSource source in player.GetComponentsInChildren<AudioSource>())
			{
				if (source.isPlaying)
				{
					return source;
				}
			}
			return null;
		}

		MapSelectionSaveData Selection()
		{
			MapSelectionSaveData selection;
			saves.ReadSaveData("MapSelectionSaveData", out selection);
			return selection;
		}

		[Fact]
		public void TitleShowsThenStartPansToSelectionBackAndEscapeReturn()
		{
			StartTitle(true);
			Assert.True(HostCommands.Find("Logo").activeInHierarchy);
			Assert.True(HostCommands.Find("English/LOGO_2").activeInHierarchy);
			Assert.Equal(Vector3.one, HostCommands.Find("English/LOGO_2").transform.localScale);
			Assert.Equal(2f, Y("Logo"), 2);
			Assert.Equal(-2.5f, Y("BtnStart"), 2);

			OpenSelection();
			// The selection view lifts both cameras by 20 from their title heights of 0 and 10.
			Assert.Equal(20f, Y("UICamera"), 2);
			Assert.Equal(30f, Y("Main Camera"), 2);
			Assert.False(HostCommands.Find("Logo").activeInHierarchy);

			HostCommands.Tap("BtnBack");
			HostCommands.Wait(3f);
			Assert.Equal(0f, Y("UICamera"), 2);
			Assert.Equal(10f, Y("Main Camera"), 2);
			Assert.True(HostCommands.Find("Logo").activeInHierarchy);

			OpenSelection();
			// On the selection, Escape acts like Back and does not quit; only a second Escape on
			// the title requests quit.
			HostCommands.Key(KeyCode.Escape);
			HostCommands.Wait(3f);
			Assert.Equal(0f, Y("UICamera"), 2);
			Assert.False(EngineHost.QuitRequested);

			HostCommands.Key(KeyCode.Escape);
			Assert.True(EngineHost.QuitRequested);
		}

		[Fact]
		public void InputWaitsWhileATweenRuns()
		{
			StartTitle(true, 0, 0.9f);
			HostCommands.Tap("BtnStart");
			HostCommands.Wait(2f);
			// The first tap came during the intro and was dropped, so the camera has not moved.
			Assert.Equal(0f, Y("UICamera"), 2);

			HostCommands.Tap("BtnStart");
			HostCommands.Wait(1.3f);
			// Escape 1.3 s after the second tap falls inside that pan, so it is ignored and the
			// camera still ends on the selection at 20.
			HostCommands.Key(KeyCode.Escape);
			HostCommands.Wait(1.5f);
			Assert.Equal(20f, Y("UICamera"), 2);
			Assert.False(EngineHost.QuitRequested);
		}

		[Fact]
		public void StartWithUnfinishedTutorialsLoadsTheFirstTownThroughTheLoadingScreen()
		{
			StartTitle(false, probe: true);
			HostCommands.Tap("BtnStart");
			HostCommands.Wait(0.5f);
			Assert.True(SceneManager.GetSceneByName("City2Loader").isLoaded);
			Assert.True(City2Loader.IsLoading);
			// A second request while a load runs does not change the target: the loading scene
			// stays BuildLevel.
			City2Loader.LoadLevel("SplashScreenLevel");
			Assert.Equal("BuildLevel", Loader.GetLoadingScene());
			Assert.NotNull(Object.FindObjectOfType<LoadingScreenBuilding>());

			HostCommands.Wait(4f);
			Assert.Equal("BuildLevel", ActiveScene());
			// GetSceneByName gives buildIndex -1 for a scene that is not loaded, so the title
			// scene is gone.
			Assert.Equal(-1, SceneManager.GetSceneByName(Host.TitleSceneName).buildIndex);
			Assert.Null(Object.FindObjectOfType<Loader>());
			Assert.False(City2Loader.IsLoading);
			Assert.Equal(1, ProbeLevel.initialized);
			Assert.Equal(1, ProbeLevel.started);
			Assert.Equal("Map0", City2DataManager.CurrentMapInfo.ID);
			// Start with unfinished tutorials creates Map0, writes its file and records it as the
			// only town.
			Assert.True(File.Exists(saves.RootPath + "Map0"));
			Assert.Equal(new[] { "Map0" }, Selection().arMapID);
		}

		[Fact]
		public void EachLoadRaisesTheLoadingScreenEventsAsOftenAsTheFirst()
		{
			StartTitle(true, 1);
			int raised = 0;
			// Counts every raise of the static OnLoadingAnimationIn event across all four loads.
			City2Loader.City2LoaderHandler count = () => raised++;
			City2Loader.OnLoadingAnimationIn += count;
			try
			{
				// The town, the title, the town, the title.
				int[] raisedPerLoad = new int[4];
				for (int i = 0; i < raisedPerLoad.Length; i++)
				{
					int before = raised;
					// Even passes enter the town from the first slot of the selection; odd passes
					// go back to the title with Home.
					if (i % 2 == 0)
					{
						OpenSelection();
						HostCommands.Tap("Slot0/MapItem(Clone)");
						HostCommands.Wait(4f);
						Assert.NotNull(Object.FindObjectOfType<BuildLevel>());
					}
					else
					{
						HostCommands.Tap("Home");
						HostCommands.Wait(5f);
						Assert.Equal(Host.TitleSceneName, ActiveScene());
					}
					raisedPerLoad[i] = raised - before;
				}
				// Every load must raise the event as often as the first one did, so a count that
				// grows from one load to the next fails here.
				Assert.Equal(new[] { raisedPerLoad[0], raisedPerLoad[0], raisedPerLoad[0], raisedPerLoad[0] }, raisedPerLoad);
			}
			finally
			{
				// Removed in finally so the static event keeps no handler from this test, even
				// when an assertion fails.
				City2Loader.OnLoadingAnimationIn -= count;
			}
		}

		[Fact]
		public void AddATownWritesItsFilesAndOpensIt()
		{
			StartTitle(true);
			OpenSelection();
			HostCommands.Tap("BtnAdd");
			HostCommands.Wait(4f);
			Assert.True(File.Exists(saves.RootPath + "Map0"));
			Assert.Equal(new[] { "Map0" }, Selection().arMapID);
			Assert.Equal("Map0", Selection().lastChooseMapID);
			Assert.NotNull(Object.FindObjectOfType<BuildLevel>());
		}

		[Fact]
		public void TownIdsOnlyGrowAndTheTwelfthTownIsRefused()
		{
			// Eleven towns already exist (Map0 to Map10), so adding a twelfth writes no file and
			// starts no load.
			StartTitle(true, 11);
			OpenSelection();
			HostCommands.Tap("BtnAdd");
			HostCommands.Wait(1f);
			Assert.False(File.Exists(saves.RootPath + "Map11"));
			Assert.False(City2Loader.IsLoading);

			// Slot10 is on the second page, so the view moves right before remove mode.
			HostCommands.Tap("ArrowRight");
			HostCommands.Wait(0.6f);
			HostCommands.Tap("BtnRemoveMode");
			HostCommands.Tap("Slot10/MapItem(Clone)/RemoveGroup/BtnReady");
			HostCommands.Tap("Slot10/MapItem(Clone)/RemoveGroup/BtnRemove");
			HostCommands.Wait(0.6f);
			HostCommands.Tap("BtnAdd");
			HostCommands.Wait(4f);
			Assert.True(File.Exists(saves.RootPath + "Map11"));
			// With Map10 removed, the new town takes Map11 instead of reusing the freed ID.
			Assert.False(File.Exists(saves.RootPath + "Map10"));
			Assert.Equal("Map11", City2DataManager.CurrentMapInfo.ID);
		}

		[Fact]
		public void SelectionPagesSwipesRemovesAndSelects()
		{
			StartTitle(true, 7);
			OpenSelection();
			SpriteRenderer dot1 = HostCommands.Find("Dot1").GetComponent<SpriteRenderer>();
			Assert.True(dot1.gameObject.activeInHierarchy);
			Assert.False(HostCommands.Find("ArrowLeft").activeInHierarchy);

			HostCommands.Tap("ArrowRight");
			HostCommands.Wait(0.6f);
			Assert.Equal(0f, HostCommands.Find("Page1").transform.position.x, 2);
			Assert.Equal(Color.white, dot1.color);
			HostCommands.Tap("ArrowLeft");
			HostCommands.Wait(0.6f);
			Assert.Equal(0f, HostCommands.Find("Page0").transform.position.x, 2);
			Vector2 centre = HostCommands.ScreenPointOf(HostCommands.Find("Swipe"));
			// A 400-pixel drag to the left turns the page just as ArrowRight does; the drag back
			// returns to page 0.
			HostCommands.Drag("Swipe", centre.x - 400, centre.y);
			HostCommands.Wait(0.6f);
			Assert.Equal(0f, HostCommands.Find("Page1").transform.position.x, 2);
			Assert.Equal(Color.white, dot1.color);
			HostCommands.Drag("Swipe", centre.x + 400, centre.y);
			HostCommands.Wait(0.6f);
			Assert.Equal(0f, HostCommands.Find("Page0").transform.position.x, 2);

			// Removing takes two taps. After BtnReady the file is still there; only BtnRemove
			// deletes it.
			HostCommands.Tap("BtnRemoveMode");
			HostCommands.Tap("Slot1/MapItem(Clone)/RemoveGroup/BtnReady");
			Assert.True(File.Exists(saves.RootPath + "Map1"));
			HostCommands.Tap("Slot1/MapItem(Clone)/RemoveGroup/BtnRemove");
			HostCommands.Wait(0.6f);
			Assert.False(File.Exists(saves.RootPath + "Map1"));
			// Later towns close up the gap in both the saved list and the slots: Map2 moves to
			// Slot1 and Slot6 is left empty.
			Assert.Equal(new[] { "Map0", "Map2", "Map3", "Map4", "Map5", "Map6" }, Selection().arMapID);
			Assert.Equal("Map2", HostCommands.Find("Slot1").GetComponentInChildren<MapSelectionItem>().mapID);
			Assert.Equal("Map6", HostCommands.Find("Slot5").GetComponentInChildren<MapSelectionItem>().mapID);
			Assert.Null(HostCommands.Find("Slot6").GetComponentInChildren<MapSelectionItem>());

			// Swipe is tapped before the slot. The slot then opens Map2, which now sits in Slot1
			// and becomes the last chosen town.
			HostCommands.Tap("Swipe");
			HostCommands.Tap("Slot1/MapItem(Clone)");
			HostCommands.Wait(4f);
			Assert.Equal("Map2", Selection().lastChooseMapID);
			Assert.Equal("Map2", City2DataManager.CurrentMapInfo.ID);
			Assert.NotNull(Object.FindObjectOfType<BuildLevel>());
		}

		[Fact]
		public void MusicCarriesItsPositionAndMutingHoldsForLaterSounds()
		{
			StartTitle(true);
			SoundPlayer music = City2MusicPlayer.Instance;
			Assert.Equal("BGM_SplashScreen", Playing(music).clip.name);
			try
			{
				// After 2 s of build music, switching to night and then changing mode swaps the
				// clip but keeps its play position near 2 s.
				City2MusicPlayer.PlayMusic(MusicType.BuildMode);
				HostCommands.Wait(2f);
				City2MusicPlayer.ToggleDayNight(false);
				Assert.Equal("BGM_BM_Night", Playing(music).clip.name);
				Assert.Equal(2f, Playing(music).time, 1);
				City2MusicPlayer.PlayMusic(MusicType.RolePlayMode);
				Assert.Equal("BGM_RPM_Night", Playing(music).clip.name);
				Assert.Equal(2f, Playing(music).time, 1);

				// Both mute flags are static. They hold for a clip started after muting and for
				// the title's sound player.
				SoundPlayer.ToggleMusicMute(true);
				SoundPlayer.ToggleSoundsMute(true);
				Assert.True(Playing(music).mute);
				City2MusicPlayer.ToggleDayNight(true);
				Assert.Equal("BGM_RPM_Day", Playing(music).clip.name);
				Assert.True(Playing(music).mute);
				HostCommands.Tap("BtnStart");
				Assert.True(Playing(HostCommands.Find("TitleSounds").GetComponent<SoundPlayer>()).mute);
			}
			finally
			{
				// Restores the static mute and day states, since they would otherwise carry into
				// the next test.
				SoundPlayer.ToggleMusicMute(false);
				SoundPlayer.ToggleSoundsMute(false);
				City2MusicPlayer.ToggleDayNight(true);
			}
		}

		[Fact]
		public void SoundPlayerIgnoresUnknownNamesAndIdsAndRecyclesEndedSounds()
		{
			StartTitle(true);
			SoundPlayer sounds = HostCommands.Find("TitleSounds").GetComponent<SoundPlayer>();
			// An unknown name plays nothing and returns -1; stopping an unknown id returns 0.
			Assert.Equal(-1, sounds.Play("NoSuchSound"));
			Assert.Null(Playing(sounds));
			Assert.Equal(0f, sounds.Stop(12345));

			int id = sounds.Play("Play");
			AudioSource source;
			Assert.True(sounds.TryGetAudioSource(id, out source));
			HostCommands.Wait(0.6f);
			// Once the short sound has ended, its id no longer maps to a source.
			Assert.False(sounds.TryGetAudioSource(id, out source));
			Assert.Null(Playing(sounds));
		}
	}
}
