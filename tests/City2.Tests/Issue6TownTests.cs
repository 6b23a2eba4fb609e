/*
 * Opens the BuildLevel scene directly with Map0 as the current map and drives its builder by
 * dropping elements onto tiles. Each test then checks what the tiles hold: building types, merges
 * over several tiles, road and rail model codes, traffic nodes and their links, the building
 * recorder and unlocks, and saving and reloading. Drop projects a tile's world position through
 * the main camera, the same screen-space path the palette uses. Model and Node read back a tile's
 * active model code and its road or rail nodes. Every test calls StartGame before OpenTown.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace City2.Tests
{
	/// <summary>
	/// Issue 6, the town: building with elements, roads and rails that connect, the registry and
	/// unlocks, saving. Elements are dropped at a tile's screen point, as the palette does.
	/// </summary>
	public class Issue6TownTests : TestWorld
	{
		/// <summary>
		/// Set by OpenTown; Drop builds through its city2Builder.
		/// </summary>
		BuildLevel level;

		void OpenTown()
		{
			// The current map is set before the load, so the level opens Map0 and saves under that
			// name.
			City2DataManager.CurrentMapInfo = new City2MapInfo { ID = "Map0" };
			SceneManager.LoadScene("BuildLevel");
			// One frame is stepped so the loaded scene's objects exist before they are searched
			// for.
			EngineHost.Step();
			level = Object.FindObjectOfType<BuildLevel>();
		}

		City2Building Drop(int x, int y, ElementType element)
		{
			// Returns the builder's result, which the tests expect to be null when nothing is
			// built.
			return level.city2Builder.Build(Camera.main.WorldToScreenPoint(Tile(x, y).Position), element);
		}

		/// <summary>
		/// Returns the four characters after "kind_" in the name of the first active child placed
		/// exactly on the tile, or null if there is none. Going by the assertions, the digits mark
		/// arms in the order +y, +x, -y, -x. For example, the T at (3,2) with pieces west, east and
		/// at (3,3) reads "1101".
		/// </summary>
		static string Model(int x, int y, string kind)
		{
			foreach (Transform child in Tile(x, y).Building.transform)
			{
				// The exact position check skips pieces of the same building that sit on its other
				// tiles.
				if (child.name.StartsWith(kind + "_") && child.gameObject.activeSelf && child.position == Tile(x, y).Position)
					return child.name.Substring(kind.Length + 1, 4);
			}
			return null;
		}

		static City2Node Node(int x, int y, NodesType type, bool rail = false)
		{
			City2Building building = Tile(x, y).Building;
			// rail picks the rail node helper, otherwise the road one. The result is null if the
			// tile has no node of that type.
			City2NodesHelper helper = rail ? (City2NodesHelper)building.railNodesHelper : building.roadNodesHelper;
			return helper.Nodes.Find(n => n.tileIndex == new TileIndex(x, y) && n.type == type);
		}

		[Fact]
		public void ElementsBuildReplaceAndMergeByTheTable()
		{
			StartGame();
			OpenTown();

			// The screen centre lands on tile (8,8), which is where the house ends up.
			City2Building house = level.city2Builder.TutorialBuild(new Vector3(Screen.width / 2, Screen.height / 2, 0), ElementType.Civic);
			Assert.Equal(BuildingType.House, house.Type);
			Assert.Same(house, Tile(8, 8).Building);

			City2Building road = Drop(2, 2, ElementType.Transport);
			// A civic drop on a road gives a bus stop in its place. The old road only counts as
			// destroyed after a frame, which is what Unity's overloaded == null tests.
			City2Building busStop = Drop(2, 2, ElementType.Civic);
			Assert.Equal(BuildingType.BusStop, busStop.Type);
			Assert.Same(busStop, Tile(2, 2).Building);
			EngineHost.Step();
			Assert.True(road == null);

			Drop(9, 8, ElementType.Civic);
			Drop(8, 9, ElementType.Civic);
			Drop(9, 9, ElementType.Civic);
			// With houses on all four tiles of the 2x2 block, one more civic drop merges them into
			// a school centred at (90,0,90). No house is left in the count.
			City2Building school = Drop(9, 9, ElementType.Civic);
			Assert.Equal(BuildingType.School, school.Type);
			Assert.Equal(4, school.Tiles.Length);
			Assert.Same(school, Tile(8, 8).Building);
			Assert.Equal(new Vector3(90, 0, 90), school.transform.position);
			Assert.Equal(0, City2DataManager.BuildingRecorder.GetBuildingCount(BuildingType.House));

			// No recipe, no block of three rails, or a point off the grid: nothing changes.
			Assert.Null(Drop(5, 5, ElementType.Rock));
			Assert.Null(Drop(9, 9, ElementType.Civic));
			// Two transport drops on one tile make a single railroad.
			Drop(5, 5, ElementType.Transport);
			Drop(5, 5, ElementType.Transport);
			Assert.Null(Drop(5, 5, ElementType.Water));
			Assert.Equal(BuildingType.Railroad, Tile(5, 5).Building.Type);
			// The top pixel row misses the grid, so nothing is built.
			Assert.Null(level.city2Builder.Build(new Vector3(Screen.width / 2, Screen.height - 1, 0), ElementType.Civic));
		}

		[Fact]
		public void RoadPiecesTakeTheirNeighboursShapeAndLinkForRightHandTraffic()
		{
			StartGame();
			OpenTown();
			Drop(2, 2, ElementType.Transport);
			Drop(3, 2, ElementType.Transport);
			Drop(4, 2, ElementType.Transport);
			Drop(3, 3, ElementType.Transport);

			Assert.Equal("0100", Model(2, 2, "Road"));
			Assert.Equal("1101", Model(3, 2, "Road"));
			Assert.Equal("0001", Model(4, 2, "Road"));
			Assert.Equal("0010", Model(3, 3, "Road"));
			// Right-hand traffic: (2,2)'s Right_Down node leads into (3,2)'s Left_Down, and the
			// reverse lane runs Left_Up to Right_Up. (2,2) has no western neighbour, so Left_Up
			// links nothing.
			City2RoadNode leaving = (City2RoadNode)Node(2, 2, NodesType.Right_Down);
			Assert.Same(Node(3, 2, NodesType.Left_Down), leaving.ValidNeighborsOutBuilding[0]);
			Assert.Same(Node(2, 2, NodesType.Right_Up), ((City2RoadNode)Node(3, 2, NodesType.Left_Up)).ValidNeighborsOutBuilding[0]);
			Assert.Null(((City2RoadNode)Node(2, 2, NodesType.Left_Up)).ValidNeighborsOutBuilding[0]);
			// Sidewalk edge nodes on facing sides link to each other as well.
			City2EdgeNode sidewalk = Tile(2, 2).Building.edgeNodesHelper.FindCorrectNodeByType(NodesType.Right_Up);
			Assert.Contains(Tile(3, 2).Building.edgeNodesHelper.FindCorrectNodeByType(NodesType.Left_Up), sidewalk.ValidNeighborsOutBuilding);

			// A rail in the road's place: the T loses its upper arm; a crossing gives it back,
			// its road running across the rail.
			Drop(3, 3, ElementType.Transport);
			// A rail at (3,3) takes away the T's +y arm, 1101 becoming 0101. The lone rail itself
			// shows no arms.
			Assert.Equal("0101", Model(3, 2, "Road"));
			Assert.Equal("0000", Model(3, 3, "Rail"));
			// A further transport drop turns the rail into a crossing. Its road runs along x, so
			// (3,2) gets its arm back and links into it.
			Drop(3, 3, ElementType.Transport);
			Assert.Equal(BuildingType.RailCrossing, Tile(3, 3).Building.Type);
			Assert.Equal("1101", Model(3, 2, "Road"));
			Assert.Equal("0101", Model(3, 3, "Road"));
			Assert.Same(Node(3, 3, NodesType.Right_Down), ((City2RoadNode)Node(3, 2, NodesType.Right_Up)).ValidNeighborsOutBuilding[0]);

			// Rock on the road end gives a tunnel. Its Left_Up node is the exit and Left_Down the
			// entrance, which (3,2)'s Right_Down leads into.
			City2Building tunnel = Drop(4, 2, ElementType.Rock);
			Assert.IsType<ChangeModelTunnel>(tunnel);
			Assert.True(((City2TunnelRoadNode)Node(4, 2, NodesType.Left_Up)).IsExitTunnelNode);
			Assert.False(((City2TunnelRoadNode)Node(4, 2, NodesType.Left_Down)).IsExitTunnelNode);
			Assert.Same(Node(4, 2, NodesType.Left_Down), ((City2RoadNode)Node(3, 2, NodesType.Right_Down)).ValidNeighborsOutBuilding[0]);
		}

		[Fact]
		public void GoldenBridgesConnectOnlyAtTheirEndsAndGiveWayToARoadAtTheirSide()
		{
			StartGame();
			OpenTown();
			for (int x = 3; x <= 5; x++)
			{
				// Water and then transport on each tile of (3..5, 5) lays the pieces that the next
				// transport drop joins into a golden bridge.
				Drop(x, 5, ElementType.Water);
				Drop(x, 5, ElementType.Transport);
			}
			City2Building bridge = Drop(4, 5, ElementType.Transport);
			Assert.Equal(BuildingType.GoldenPandaBridge, bridge.Type);
			Drop(6, 5, ElementType.Transport);
			// A road at (6,5) joins at the bridge's end: (6,5) shows only its -x arm.
			Assert.Equal("0101", Model(5, 5, "Road"));
			Assert.Equal("0001", Model(6, 5, "Road"));

			// A road beside the middle of the bridge splits it. After a frame, (4,5) is a
			// single-tile bridge with an arm toward (4,6), and the golden bridge is gone.
			Drop(4, 6, ElementType.Transport);
			EngineHost.Step();
			Assert.Equal(BuildingType.Bridge, Tile(4, 5).Building.Type);
			Assert.Single(Tile(4, 5).Building.Tiles);
			Assert.Equal("1101", Model(4, 5, "Road"));
			Assert.True(bridge == null);
			// One more transport drop on the middle tile joins it back into a golden bridge.
			Assert.Equal(BuildingType.GoldenPandaBridge, Drop(4, 5, ElementType.Transport).Type);
		}

		[Fact]
		public void ARailRowAlongZCombinesIntoATurnedTrainBridge()
		{
			StartGame();
			OpenTown();
			for (int y = 8; y <= 11; y++)
			{
				Drop(13, y, ElementType.Transport);
				Drop(13, y, ElementType.Transport);
			}
			// Water on a row of four rails along z makes a golden train bridge covering (13,9) to
			// (13,11).
			City2Building bridge = Drop(13, 10, ElementType.Water);
			Assert.Equal(BuildingType.GoldenPandaTrainBridge, bridge.Type);
			Assert.Same(bridge, Tile(13, 9).Building);
			Assert.Same(bridge, Tile(13, 11).Building);
			Assert.NotNull(Node(13, 9, NodesType.Left_Down, true));
			// The rail before the bridge at (13,8) keeps its +y arm into the bridge's end.
			Assert.Equal("1000", Model(13, 8, "Rail"));
		}

		[Fact]
		public void APieceAtAGoldenBridgesSideLosesItsWayIntoIt()
		{
			StartGame();
			OpenTown();
			foreach (int[] xy in new[] { new[] { 12, 14 }, new[] { 13, 14 }, new[] { 14, 14 }, new[] { 13, 13 } })
			{
				Drop(xy[0], xy[1], ElementType.Transport);
				Drop(xy[0], xy[1], ElementType.Transport);
			}
			// Before the bridge, (13,13) has an arm to (13,14). Once that tile becomes the middle
			// of a golden bridge, the arm is gone.
			Assert.Equal("1000", Model(13, 13, "Rail"));
			Drop(13, 14, ElementType.Water);
			Assert.Equal("0000", Model(13, 13, "Rail"));
		}

		[Fact]
		public void ABridgeWithoutRailNodesLeavesNoModelAboutWhenARailIsLaidBesideIt()
		{
			StartGame();
			OpenTown();
			for (int x = 12; x <= 14; x++)
			{
				Drop(x, 14, ElementType.Transport);
				Drop(x, 14, ElementType.Transport);
			}
			City2Building bridge = Drop(13, 14, ElementType.Water);
			// The bridge's rail node helper is destroyed, and a frame is stepped so the Destroy
			// takes effect before a rail is laid beside it.
			Object.Destroy(bridge.railNodesHelper);
			EngineHost.Step();
			Drop(11, 14, ElementType.Transport);
			Drop(11, 14, ElementType.Transport);
			// No TrainBridge_ model may be left at the scene root.
			Assert.DoesNotContain(Object.FindObjectsOfType<Transform>(), t => t.parent == null && t.name.StartsWith("TrainBridge_"));
		}

		[Fact]
		public void RegistryCountsUnlocksAndRailBundles()
		{
			StartGame();
			OpenTown();
			City2ObjectUnlockHelper unlock = Object.FindObjectOfType<City2ObjectUnlockHelper>();
			Assert.False(unlock.IsUnlockedTypeOfAnimal(CharactorType.Hippo));

			Drop(8, 8, ElementType.Civic);
			Drop(1, 1, ElementType.Transport);
			Drop(2, 1, ElementType.Transport);
			City2BuildingRecorder recorder = City2DataManager.BuildingRecorder;
			Assert.Equal(1, recorder.GetBuildingCount(BuildingType.House));
			Assert.Equal(2, recorder.GetBuildingCount(BuildingType.Road));
			// Roads are counted under their own type, but the total is 1, the house alone.
			Assert.Equal(1, recorder.GetAllBuildingCount());
			Assert.True(City2DataManager.IsBuildingUnlocked(BuildingType.House));
			Assert.False(City2DataManager.IsBuildingUnlocked(BuildingType.School));
			// The house unlocks the Hippo but not the Panda; BusStop unlocks the Bus but not the
			// Train.
			Assert.True(unlock.IsUnlockedTypeOfAnimal(CharactorType.Hippo));
			Assert.False(unlock.IsUnlockedTypeOfAnimal(CharactorType.Panda));
			unlock.UnlockSpecificVehicleTypeByBuildingType(BuildingType.BusStop);
			Assert.True(unlock.IsUnlockedTypeOfVehicle(CharactorType.Bus));
			Assert.False(unlock.IsUnlockedTypeOfVehicle(CharactorType.Train));

			// Rails at x 1, 2 and 3 touch each other, while x 6 stands alone. The single bundle
			// holds exactly the three that touch.
			foreach (int x in new[] { 6, 1, 2, 3 })
			{
				Drop(x, 4, ElementType.Transport);
				Drop(x, 4, ElementType.Transport);
			}
			List<ConnectedRailBoundle> bundles = recorder.RailRecorderHelper.GetConnectedRailBoundleList(recorder.EnabledBuildingsDictionary);
			Assert.Single(bundles);
			Assert.Equal(3, bundles[0].railsList.Count);
		}

		[Fact]
		public void ASavedTownOpensWithItsBuildingsUnlocksAndScreenshot()
		{
			StartGame();
			OpenTown();
			Drop(8, 8, ElementType.Civic);
			Drop(9, 8, ElementType.Civic);
			Drop(8, 9, ElementType.Civic);
			Drop(9, 9, ElementType.Civic);
			Drop(9, 9, ElementType.Civic);
			Drop(2, 2, ElementType.Transport);
			Drop(3, 2, ElementType.Transport);
			// Saving with true also leaves a screen-wide Map0_Screenshot.png next to the town
			// file.
			level.SaveData(true);

			string root = new global::SaveData.SaveDataManager().RootPath;
			Texture2D screenshot = new Texture2D(1, 1);
			Assert.True(screenshot.LoadImage(File.ReadAllBytes(root + "Map0_Screenshot.png")));
			Assert.Equal(Screen.width, screenshot.width);

			// Reopening loads Map0 again, and a frame is stepped before the rebuilt tiles are
			// read.
			OpenTown();
			EngineHost.Step();
			Assert.Equal(BuildingType.School, Tile(8, 8).Building.Type);
			Assert.Same(Tile(8, 8).Building, Tile(9, 9).Building);
			Assert.Equal("0100", Model(2, 2, "Road"));
			// Three buildings are expected: the school and the two roads.
			Assert.Equal(3, City2DataManager.BuildingRecorder.GetBuildings().Length);
			Assert.True(City2DataManager.IsBuildingUnlocked(BuildingType.House));
			Assert.True(City2DataManager.IsBuildingUnlocked(BuildingType.School));
		}

		[Fact]
		public void ATownIsWrittenAndReadBackAsXml()
		{
			StartGame();
			OpenTown();
			Drop(2, 2, ElementType.Transport);
			level.SaveData(false);
			City2SaveData town;
			Assert.True(new global::SaveData.SaveDataManager().ReadSaveData("Map0", out town));

			// The JSON-saved town is written and read back as XML, and the single road must keep
			// its tile.
			global::SaveData.SaveDataManager xml = new global::SaveData.SaveDataManager(global::SaveData.DataSaveType.XML);
			xml.WriteSaveData(town, "Map0");
			Assert.True(xml.ReadSaveData("Map0", out town));
			Assert.Equal(new TileIndex(2, 2), Assert.Single(town.buildingDatas).tiles[0]);
		}

		[Fact]
		public void AttachableVehicleLookupLoadsTheHelperWhenFirst()
		{
			StartGame();
			// Clears the private static instance by reflection, so the lookup starts with no
			// helper loaded.
			typeof(City2ObjectHelper).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
			GameObject vehicle;
			bool found = City2ObjectHelper.TryGetAttachableVehicleByType(CharactorType.Panda, out vehicle);
			// The result must agree with the out value: true only with a vehicle.
			Assert.Equal(found, vehicle != null);
		}
	}
}
