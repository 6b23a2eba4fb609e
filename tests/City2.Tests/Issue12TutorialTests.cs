/*
 * Drives the game from its title through taps, drags and waits, and checks the build, animal and
 * element tutorials against the scene, the UI and the progress saved in "Tutorial.json". Several
 * tests write tutorial states, and a first town, before starting, so that only the tutorial under
 * test runs. Assertions read the save files back through a fresh SaveDataManager. WaitUntil polls
 * in 0.1-second steps and fails the test once its time runs out.
 */
using Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace City2.Tests
{
	/// <summary>Issue 12, the tutorials: the first building, the first animal, the element palette, their progress.</summary>
	public class Issue12TutorialTests : TestWorld
	{
		/// <summary>
		/// Builds a new JSON manager on each access. It points EngineHost.PersistentDataPath at
		/// dataPath first, so reads and writes land where the game under test keeps its saves.
		/// </summary>
		SaveData.SaveDataManager Saves
		{
			get
			{
				EngineHost.PersistentDataPath = dataPath;
				return new SaveData.SaveDataManager(SaveData.DataSaveType.JSON);
			}
		}

		/// <summary>
		/// Fails the test if "Tutorial.json" cannot be read; otherwise returns the saved states.
		/// </summary>
		TutorialSaveData Saved()
		{
			TutorialSaveData data;
			Assert.True(Saves.ReadSaveData("Tutorial.json", out data));
			return data;
		}

		/// <summary>
		/// Overwrites all three states at once. Tests use it to mark tutorials as done, or not yet
		/// begun, before the game reads them.
		/// </summary>
		void SaveProgress(TutorialState bm, TutorialState animal, TutorialState element)
		{
			Saves.WriteSaveData(new TutorialSaveData { BMState = bm, AnimalState = animal, ElementState = element }, "Tutorial.json");
		}

		/// <summary>Runs frames until the condition holds, at most seconds long.</summary>
		static void WaitUntil(System.Func<bool> condition, float seconds)
		{
			// The condition is checked before each 0.1-second wait, so a condition that already
			// holds costs no frames. With seconds = 2, about twenty waits pass before the assert
			// fails.
			for (float t = 0; !condition(); t += 0.1f)
			{
				Assert.True(t < seconds, "timed out");
				HostCommands.Wait(0.1f);
			}
		}

		/// <summary>
		/// True when the UI button of that type is on screen.
		/// </summary>
		static bool Shown(UIButtonType type)
		{
			return City2UI.Instance.GetButton(type).InScreen;
		}

		/// <summary>
		/// The tutorial's mask. Its active state marks the steps in which the tests expect input,
		/// the camera and element drops to be blocked.
		/// </summary>
		static GameObject Mask
		{
			get { return TutorialPanel.Instance.rpmMask; }
		}

		/// <summary>
		/// Maps tile (x, y) to screen pixels through the main camera at ground height. For example,
		/// (8, 6) becomes world (8·TileSize + 5, 0, 6·TileSize + 5).
		/// </summary>
		static Vector2 TileOnScreen(int x, int y)
		{
			return Camera.main.WorldToScreenPoint(new Vector3(x * TownScene.TileSize + 5, 0, y * TownScene.TileSize + 5));
		}

		[Fact]
		public void Job1_BuildTutorial_FirstBuildingHippoInWithHatOutThroughTheDoor_SavedAndFinished()
		{
			// Starts with no saves, so the build tutorial begins once the title's start button is
			// tapped. It has begun when RolePlayScene.CurrentHouse is set.
			StartGame();
			HostCommands.Wait(1.5f);
			HostCommands.Tap("BtnStart");
			WaitUntil(() => RolePlayScene.CurrentHouse != null, 20);

			// The tutorial places exactly one building, a house, and hides the rotate and time
			// buttons.
			City2Building house = Assert.Single(City2DataManager.BuildingRecorder.GetBuildings());
			Assert.Equal(BuildingType.House, house.Type);
			Assert.False(Shown(UIButtonType.LeftRotate) || Shown(UIButtonType.RightRotate) || Shown(UIButtonType.Time));
			// The hippo is the pooled animal whose component is disabled while the tutorial moves
			// it. It must already be inside the house and receive its hat within 2 s.
			City2Animal hippo = City2CharacterManager.Instance.CharactorObjectPool.GetAllEnableAnimalsOnMapScene().Find(animal => !animal.enabled);
			Assert.Equal(CharactorType.Hippo, hippo.Type);
			Assert.Contains(hippo, house.AnimalsInBuildingList);
			WaitUntil(() => hippo.GetComponentInChildren<RPMHatItem>() != null, 2);

			// Walking out: input and camera locked, the hippo held by the house's hello animation, the door opening.
			WaitUntil(() => Mask.activeSelf, 5);
			// One more frame after the mask appears, so the camera lock and the reparenting have
			// taken place.
			HostCommands.Wait(0.1f);
			Assert.False(Camera.main.GetComponent<City2CameraController>().enabled);
			Assert.Equal("Point_Animal", hippo.transform.parent.name);
			Assert.True(HostCommands.Find("House@HoppaHello").GetComponent<Animation>().IsPlaying("HoppaHello"));
			Transform door = HostCommands.Find("DoorLeafLeft").transform;
			// The door's rotation is kept so the test can show it has moved 5.5 s later.
			Quaternion closed = door.localRotation;
			HostCommands.Wait(5.5f);
			Assert.NotEqual(closed, door.localRotation);
			Assert.False(TutorialManager.IsBMFinished);

			// At the end, the finished state is saved and the role-play mode is left. The hippo is
			// back under "Animals", enabled and still wearing its hat. The buttons and the camera
			// controller return, and "Map0" holds the single house.
			WaitUntil(() => TutorialManager.IsBMFinished, 15);
			Assert.Equal(TutorialState.finish, Saved().BMState);
			Assert.False(RolePlayScene.IsGameInRPM);
			Assert.Equal("Animals", hippo.transform.parent.name);
			Assert.True(hippo.enabled);
			Assert.NotNull(hippo.GetComponentInChildren<RPMHatItem>());
			Assert.True(Shown(UIButtonType.LeftRotate) && Shown(UIButtonType.RightRotate) && Shown(UIButtonType.Time));
			Assert.True(Camera.main.GetComponent<City2CameraController>().enabled);
			City2SaveData town;
			Assert.True(Saves.ReadSaveData("Map0", out town));
			Assert.Equal(BuildingType.House, Assert.Single(town.buildingDatas).buildingType);
		}

		/// <summary>The first town, built and saved with its house and a hippo, as the build tutorial leaves it.</summary>
		void SaveFirstTown()
		{
			// Starts from the default data and overrides only the map ID, the buildings, the
			// characters and the unlock list.
			City2SaveData town = City2DataManager.GetDefaultData();
			town.mapInfo = new City2MapInfo { ID = "Map0" };
			town.buildingDatas = new[] { new BuildingData { buildingType = BuildingType.House, tiles = new[] { new TileIndex(8, 8) } } };
			// The hippo is saved with empty attach-point and item arrays, so it carries nothing.
			town.characterDatas = new[] { new CharacterData { charactorType = CharactorType.Hippo, AttachPointTypes = new AnimalAttachPointType[0], ItemTypes = new RPMItemType[0], Pos = new Vector3(85, 0, 85) } };
			town.listUnlockBuilding = new System.Collections.Generic.List<BuildingType> { BuildingType.House };
			Saves.WriteSaveData(town, "Map0");
			// Registers "Map0" as the only town and the last one chosen, so the title's start
			// button goes to it.
			Saves.WriteSaveData(new MapSelectionSaveData { arMapID = new[] { "Map0" }, lastMapID = 0 }, "MapSelectionSaveData");
		}

		[Fact]
		public void Job2_AnimalTutorial_SavedFirstThenTheHippoJumpsFromTheBarIntoTheTownAndWalks()
		{
			// The build and element tutorials are marked finished, so only the animal tutorial
			// should run on the saved town.
			SaveProgress(TutorialState.finish, TutorialState.none, TutorialState.finish);
			SaveFirstTown();
			StartGame();
			HostCommands.Wait(1.5f);
			HostCommands.Tap("BtnStart");
			// TutorialPanel.Instance is checked first because Mask dereferences it.
			WaitUntil(() => TutorialPanel.Instance != null && Mask.activeSelf, 15);
			// The animal tutorial's state is already saved as finished while its mask is still up.
			Assert.Equal(TutorialState.finish, Saved().AnimalState);

			// The hippo stands in for its copy on the bar; the mask keeps an element dropped on the town from building.
			HostCommands.Wait(0.6f);
			City2Animal hippo = City2CharacterManager.Instance.CharactorObjectPool.GetAllEnableAnimalsOnMapScene().Find(animal => !animal.enabled);
			Assert.Equal(CharactorType.Hippo, hippo.Type);
			Assert.False(hippo.BoundUiOrSceneAnimal.transform.Find("AnimalModel").gameObject.activeSelf);
			Assert.Equal(hippo.BoundUiOrSceneAnimal.transform.parent, hippo.transform.parent);
			// A Civic drop on tile (8, 6) while the mask is active must leave the town's single
			// house alone.
			Vector2 tile = TileOnScreen(8, 6);
			HostCommands.Drag("Element_Civic", tile.x, tile.y);
			Assert.Single(City2DataManager.BuildingRecorder.GetBuildings());

			// When the mask clears, the hippo has landed. It is on a tile at height 0, under
			// "Animals", enabled, in the Move state and playing Walk01.
			WaitUntil(() => !Mask.activeSelf, 6);
			Assert.True(hippo.BoundUiOrSceneAnimal.transform.Find("AnimalModel").gameObject.activeSelf);
			Assert.Equal("Animals", hippo.transform.parent.name);
			Assert.True(City2GridManager.TryGetTileByPosition(hippo.transform.position, out City2Tile landed));
			Assert.Equal(0, hippo.transform.position.y, 0);
			Assert.True(hippo.enabled);
			Assert.Equal(CharactorState.Move, hippo.AnimalFSMHelper.FsmSystem.CurrentStateID);
			Assert.True(hippo.GetComponentInChildren<Animation>().IsPlaying(AnimalAnimationEnum.Walk01.ToString()));
		}

		[Fact]
		public void AnAnimalTutorialWithNoHippoInTheTown_LeavesTheTownFreeAndGoesOnToTheElements()
		{
			// No "Map0" is written here, so the town has no hippo for the animal tutorial to use.
			// The element tutorial is still open.
			SaveProgress(TutorialState.finish, TutorialState.none, TutorialState.none);
			StartGame();
			HostCommands.Wait(1.5f);
			HostCommands.Tap("BtnStart");
			// The tutorial manager's own data is watched, since nothing is guaranteed to be saved
			// when the animal step is skipped.
			WaitUntil(() => TutorialManager.Instance != null && TutorialManager.Instance.tutorialSaveData.AnimalState == TutorialState.finish, 15);
			HostCommands.Wait(0.5f);

			Assert.False(Mask.activeSelf);
			// Water hidden shows that the element tutorial's first step is now active, and the
			// Civic drop on (8, 8) builds.
			Assert.False(HostCommands.Find("Element_Water").activeSelf);
			Vector2 tile = TileOnScreen(8, 8);
			HostCommands.Drag("Element_Civic", tile.x, tile.y);
			Assert.Single(City2DataManager.BuildingRecorder.GetBuildings());
		}

		[Fact]
		public void Job3_ElementTutorial_PulsesTheElementsToTry_EndsAfterTheStepsBuilds_Saved()
		{
			StartGame();
			// The progress is written after StartGame and before "BuildLevel" is loaded directly.
			// The title is skipped, and only the element tutorial is left open.
			SaveProgress(TutorialState.finish, TutorialState.finish, TutorialState.none);
			City2DataManager.CurrentMapInfo = new City2MapInfo { ID = "Map0" };
			SceneManager.LoadScene("BuildLevel");
			HostCommands.Wait(1f);

			// The first step shows houses and roads only, both pulsing, each with its sparkle.
			GameObject civic = HostCommands.Find("Element_Civic");
			GameObject transport = HostCommands.Find("Element_Transport");
			GameObject water = HostCommands.Find("Element_Water");
			Assert.False(water.activeSelf);
			Assert.NotNull(civic.GetComponent<TutorialElementPulse>());
			Assert.NotNull(transport.GetComponent<TutorialElementPulse>());
			Assert.NotNull(civic.transform.Find("TutorialSparkle(Clone)"));
			HostCommands.Wait(0.25f);
			// After 0.25 s, a Civic scale other than one shows that the pulse is animating.
			Assert.NotEqual(Vector3.one, civic.transform.localScale);

			// A house built: Civic is tried and still again; Transport goes on pulsing.
			Vector2 tile = TileOnScreen(8, 8);
			HostCommands.Drag("Element_Civic", tile.x, tile.y);
			HostCommands.Wait(0.1f);
			Assert.Null(civic.GetComponent<TutorialElementPulse>());
			Assert.Equal(Vector3.one, civic.transform.localScale);
			Assert.NotNull(transport.GetComponent<TutorialElementPulse>());
			tile = TileOnScreen(7, 8);
			HostCommands.Drag("Element_Transport", tile.x, tile.y);
			// After two builds, Water is still hidden.
			Assert.True(transport.activeSelf && !water.activeSelf);

			// Third build: the second step shows every element, the new ones pulsing; Rock on bare ground builds nothing and does not count.
			tile = TileOnScreen(9, 8);
			HostCommands.Drag("Element_Civic", tile.x, tile.y);
			HostCommands.Wait(0.1f);
			Assert.True(water.activeSelf);
			Assert.NotNull(water.GetComponent<TutorialElementPulse>());
			Assert.Null(transport.GetComponent<TutorialElementPulse>());
			tile = TileOnScreen(8, 9);
			// The Rock drop on bare tile (8, 9) builds nothing. The Water drop there does build,
			// making four buildings: house, transport, house and water. The tutorial is still not
			// finished.
			HostCommands.Drag("Element_Rock", tile.x, tile.y);
			HostCommands.Drag("Element_Water", tile.x, tile.y);
			HostCommands.Wait(0.1f);
			Assert.False(TutorialManager.IsElementFinished);

			tile = TileOnScreen(8, 10);
			// The second Water build makes five buildings and ends the tutorial. Its state is
			// saved, and every pulse is removed.
			HostCommands.Drag("Element_Water", tile.x, tile.y);
			HostCommands.Wait(0.1f);
			Assert.Equal(5, City2DataManager.BuildingRecorder.GetBuildings().Length);
			Assert.True(TutorialManager.IsElementFinished);
			Assert.Equal(TutorialState.finish, Saved().ElementState);
			Assert.Empty(Object.FindObjectsOfType<TutorialElementPulse>());
		}

		[Fact]
		public void Job4_FinishedTutorialsDoNotStartAgain_TitleStartGoesToTheTownSelection()
		{
			StartGame();
			// With all three tutorials saved as finished, the start button should open the town
			// selection instead of a town.
			SaveProgress(TutorialState.finish, TutorialState.finish, TutorialState.finish);
			HostCommands.Wait(1.5f);
			HostCommands.Tap("BtnStart");
			HostCommands.Wait(2.5f);
			// The town selection is recognised by the UI camera at height 20, within two decimal
			// places, and by the absence of BuildLevel.
			Assert.Equal(20f, HostCommands.Find("UICamera").transform.position.y, 2);
			Assert.Null(Object.FindObjectOfType<BuildLevel>());

			// A new town opens without any tutorial. It has no buildings and no mask, the rotate
			// and time buttons show, Water is available at once, and nothing pulses.
			HostCommands.Tap("BtnAdd");
			HostCommands.Wait(8f);
			Assert.NotNull(Object.FindObjectOfType<BuildLevel>());
			Assert.Empty(City2DataManager.BuildingRecorder.GetBuildings());
			Assert.False(RolePlayScene.IsGameInRPM || Mask.activeSelf);
			Assert.True(Shown(UIButtonType.LeftRotate) && Shown(UIButtonType.Time));
			Assert.True(HostCommands.Find("Element_Water").activeSelf);
			Assert.Empty(Object.FindObjectsOfType<TutorialElementPulse>());
		}

		[Fact]
		public void AnInterruptedBuildTutorialIsNotSavedAndRunsAgainOnTheNextStart()
		{
			StartGame();
			HostCommands.Wait(1.5f);
			HostCommands.Tap("BtnStart");
			WaitUntil(() => RolePlayScene.CurrentHouse != null, 20);
			Assert.False(TutorialManager.IsBMFinished);

			// The program ends inside the tutorial and starts again: the title goes straight to the first town, where it runs again.
			StartGame();
			Assert.False(TutorialManager.IsBMFinished);
			// Passes when "Tutorial.json" is missing or its BMState is still none.
			Assert.False(Saves.ReadSaveData("Tutorial.json", out TutorialSaveData saved) && saved.BMState != TutorialState.none);
			HostCommands.Wait(1.5f);
			HostCommands.Tap("BtnStart");
			WaitUntil(() => RolePlayScene.CurrentHouse != null, 20);
			// The rerun builds its own single house, not a second one.
			Assert.Equal(BuildingType.House, Assert.Single(City2DataManager.BuildingRecorder.GetBuildings()).Type);
		}

		[Fact]
		public void ABuildTutorialLeftByHome_RunsAgainOnItsSavedHouseAndFinishes()
		{
			StartGame();
			HostCommands.Wait(1.5f);
			HostCommands.Tap("BtnStart");
			HostCommands.Wait(2.5f);
			// Home is tapped 2.5 s into the tutorial, before it finishes.
			HostCommands.Tap("Home");
			HostCommands.Wait(3f);

			HostCommands.Tap("BtnStart");
			// Restarting finishes the tutorial within 30 s. Only the one house exists, so the
			// tutorial used the house it had already saved.
			WaitUntil(() => TutorialManager.IsBMFinished, 30);
			Assert.Equal(TutorialState.finish, Saved().BMState);
			Assert.Equal(BuildingType.House, Assert.Single(City2DataManager.BuildingRecorder.GetBuildings()).Type);
		}
	}
}
