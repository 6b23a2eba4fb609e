/*
 * Role play inside building interiors is exercised through xUnit tests that drive the game with
 * HostCommands input and then read scene objects and private fields. Tests reach an interior in
 * one of two ways. Enter loads an interior scene directly and fills the house and sounds fields,
 * which Animal, DragToRoom and Playing depend on. OpenTownWithHouse builds a town, and EnterHouse
 * taps into the house; after that, RoomPoint, Music and InScreen read only static or global state.
 * Enter must run before Animal, DragToRoom or Playing is used.
 */
using System.Linq;
using Example;
using ZenvoRix;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace City2.Tests
{
	/// <summary>
	/// Role play inside the interiors: items and slots, the props, the areas. Each test loads an
	/// interior as RolePlayScene leaves it (its house current and initialised, the camera at the
	/// house's pose, the map's sound helper) and places animals in it as the map sends them in.
	/// </summary>
	public class Issue10RolePlayTests : TestWorld
	{
		/// <summary>
		/// Set only by Enter. Animal and DragToRoom convert room coordinates through its transform,
		/// so both need Enter to have run first.
		/// </summary>
		RPMHouse house;
		/// <summary>
		/// Its child AudioSources are what Playing scans. It is null in tests that enter through
		/// the town.
		/// </summary>
		RolePlaySoundHelper sounds;

		void Enter(BuildingType type)
		{
			// The game is started before the interior scene loads, so the interior sits on top of
			// a running game.
			StartGame();
			// The scene name is the enum member's name: BuildingType.School loads the scene
			// "School".
			SceneManager.LoadScene(type.ToString());
			// One frame lets the loaded scene's objects exist before FindObjectOfType looks for
			// the house.
			EngineHost.Step();
			house = Object.FindObjectOfType<RPMHouse>();
			// Sets the static CurrentHouse property by reflection; the null target works because
			// the property is static. RoomPoint and the game's own code then see this house.
			typeof(RolePlayScene).GetProperty("CurrentHouse").SetValue(null, house);
			house.Initilaize(null);

			GameObject camera = new GameObject("Main Camera");
			// The tag makes Camera.main return this camera, which DragToRoom and the screen-point
			// helpers use.
			camera.tag = "MainCamera";
			// The pose is copied from the house's RPMCameraSettings, so screen points match the
			// interior's view.
			camera.transform.position = house.RPMCameraSettings.position;
			camera.transform.eulerAngles = house.RPMCameraSettings.rotation;
			// The map camera does not touch the animals' triggers or the areas under the floor.
			camera.AddComponent<Camera>().cullingMask = ~((1 << 8) | (1 << 12));
			camera.AddComponent<ZenvoRix.DPRaycastCamera>();
			sounds = InteriorScenes.MakeRolePlaySounds(null);
			// One more frame, so the new camera and sound components are in place before the test
			// acts.
			EngineHost.Step();
		}

		City2Animal Animal(string name, float x, float z)
		{
			// Every animal is a panda copy, whatever name the test gives it.
			City2Animal animal = Object.Instantiate(AnimalPrefabs.MakeAnimal(CharactorType.Panda, null));
			// Tests drag it by this name, for example DragTo("Panda", ...), so names must be
			// unique within a test.
			animal.name = name;
			// Sets the private attachPointTypes field to Seat and Stand. Without it, the sofa, mic
			// stand, cart, escalator and cinema seats would have nothing to match.
			Host.Set(animal.RpmAnimal, "attachPointTypes", new[] { AttachPointType.Seat, AttachPointType.Stand });
			// Room coordinates are in house-local space. (0, -2) is two local units along the
			// house's negative z axis from its origin, then turned into a world position.
			animal.transform.position = house.transform.TransformPoint(new Vector3(x, 0, z));
			// The drag uses the house's plane, so dragging moves the animal across the room floor.
			animal.DpDrag.planeController = house.DraggingPlane;
			animal.InitializeAnimalInRPM();
			EngineHost.Step();
			return animal;
		}

		static GameObject Find(string name)
		{
			return HostCommands.Find(name);
		}

		/// <summary>
		/// Resolves the target to a screen point first, then drags the named object to that point
		/// in one HostCommands.Drag call.
		/// </summary>
		static void DragTo(string name, GameObject target)
		{
			Vector2 point = HostCommands.ScreenPointOf(target);
			HostCommands.Drag(name, point.x, point.y);
		}

		/// <summary>Drags the object to a point of the room and holds it there until it has caught up.</summary>
		void DragToRoom(string name, float x, float z)
		{
			// The start point comes from the object itself; the end point is projected through
			// Camera.main from the house-local point (x, 0, z).
			Vector2 start = HostCommands.ScreenPointOf(Find(name));
			Vector3 point = Camera.main.WorldToScreenPoint(house.transform.TransformPoint(new Vector3(x, 0, z)));
			HostCommands.Touch(start.x, start.y);
			HostCommands.Move(point.x, point.y);
			// The half-second hold before Release is what gives the dragged object time to catch
			// up with the finger.
			HostCommands.Wait(0.5f);
			HostCommands.Release();
		}

		bool Playing(string sound)
		{
			// Sources with no clip are skipped, so an idle source cannot match. The comparison is
			// by clip name, such as "ThrowTrash".
			return sounds.GetComponentsInChildren<AudioSource>().Any(s => s.isPlaying && s.clip != null && s.clip.name == sound);
		}

		static T Get<T>(object target, string field)
		{
			// Reads a private field through Host.Get. The cast throws InvalidCastException if the
			// field holds another type.
			return (T)Host.Get(target, field);
		}

		/// <summary>
		/// The town with its tutorials done, a road and a house by it; the hippos the house unlocks
		/// walk the road.
		/// </summary>
		RolePlayBuilding OpenTownWithHouse()
		{
			StartGame();
			BuildLevel level = OpenFinishedTown();
			// Seven road tiles, x = 5 through 11, along row 7, so the road runs past the building
			// at (8, 8).
			for (int x = 5; x <= 11; x++)
			{
				level.city2Builder.Build(Tile(x, 7), ElementType.Transport);
			}
			// The cast throws unless the builder returns a RolePlayBuilding for a civic drop at
			// (8, 8).
			RolePlayBuilding building = (RolePlayBuilding)level.city2Builder.Build(Tile(8, 8), ElementType.Civic);
			HostCommands.Wait(4);
			return building;
		}

		/// <summary>The hippos visit the house too; one of them is to be walking.</summary>
		static void WaitForAWalkingAnimal()
		{
			// Polls at most 40 times at 0.5 s, about 20 s in all. If no animal ever moves it
			// returns quietly, and the caller goes on anyway.
			for (int i = 0; i < 40 && !City2CharacterManager.Instance.CharactorObjectPool.GetAllEnableAnimalsOnMapScene().Any(a => a.AnimalFSMHelper.FsmSystem.CurrentStateID == CharactorState.Move); i++)
			{
				HostCommands.Wait(0.5f);
			}
		}

		/// <summary>A harbour in the town, which brings two penguins.</summary>
		static void BuildHarbour()
		{
			// Three drops on the same tile (3, 3), in this order; each drop changes what the tile
			// holds.
			foreach (ElementType element in new[] { ElementType.Water, ElementType.Water, ElementType.Civic })
			{
				Object.FindObjectOfType<BuildLevel>().city2Builder.Build(Tile(3, 3), element);
			}
		}

		/// <summary>The house of that town entered through its bubble, with the walking animal nearest to it.</summary>
		static City2Animal EnterHouse(RolePlayBuilding building)
		{
			WaitForAWalkingAnimal();
			HostCommands.Tap(building.name);
			HostCommands.Wait(0.2f);
			// The first tap only shows the bubble; the second tap, 0.2 s later, goes to the bubble
			// child.
			HostCommands.Tap(building.name + "/Bubble");
			HostCommands.Wait(1.1f);
			// The entering animal is read from RolePlayScene's private "animal" field after the
			// 1.1 s transition.
			return Get<City2Animal>(Object.FindObjectOfType<RolePlayScene>(), "animal");
		}

		/// <summary>The animal's copy pulled from the bar to the screen point, held there, then let go (back over the bar, if so).</summary>
		static void DragFromBar(City2Animal animal, Vector2 point, bool backOverBar = false)
		{
			// The drag starts on the animal's bound UI or scene copy, not on the animal itself.
			Vector2 bar = HostCommands.ScreenPointOf(animal.BoundUiOrSceneAnimal.gameObject);
			HostCommands.Touch(bar.x, bar.y);
			HostCommands.Move(point.x, point.y);
			HostCommands.Wait(0.5f);
			// Moving back over the bar before release gives the drop-over-the-bar case.
			if (backOverBar)
			{
				HostCommands.Move(bar.x, bar.y);
			}
			HostCommands.Release();
			HostCommands.Wait(0.5f);
		}

		static Vector2 RoomPoint(float x, float z)
		{
			// Uses the static CurrentHouse rather than the house field, so it also works after
			// entering through the town, where Enter never ran.
			return Camera.main.WorldToScreenPoint(RolePlayScene.CurrentHouse.transform.TransformPoint(new Vector3(x, 0, z)));
		}

		static bool Music(string track)
		{
			return City2MusicPlayer.Instance.GetComponentsInChildren<AudioSource>().Any(s => s.isPlaying && s.clip.name == track);
		}

		static bool InScreen(string button)
		{
			// Reads the button component's InScreen flag on the object found by name.
			return Find(button).GetComponent<City2UIButton>().InScreen;
		}

		[Fact]
		public void Job1_EnterAndLeaveTwice()
		{
			RolePlayBuilding building = OpenTownWithHouse();
			Transform camera = Camera.main.transform;
			Vector3 mapCamera = camera.position;
			// Found before entering, so its active state can be compared once role play has
			// started and again after it ends.
			GameObject traffics = Find("CharacterManager/Traffics");

			// The first tap opens the bubble only; a tap on the bubble takes the nearest walking hippo in.
			WaitForAWalkingAnimal();
			HostCommands.Tap(building.name);
			// After the first tap only the bubble is shown; the game is not yet in role play.
			Assert.True(building.transform.Find("Bubble").gameObject.activeSelf);
			Assert.False(RolePlayScene.IsGameInRPM);
			HostCommands.Wait(0.2f);
			HostCommands.Tap(building.name + "/Bubble");
			// Read right after the bubble tap, before the 1.1 s transition. The traffic root and
			// the Home button are already hidden at that point.
			City2Animal hippo = Get<City2Animal>(Object.FindObjectOfType<RolePlayScene>(), "animal");
			Assert.Equal(CharactorType.Hippo, hippo.Type);
			Assert.False(traffics.activeSelf);
			Assert.False(InScreen("Home"));
			HostCommands.Wait(1.1f);
			Assert.NotNull(RolePlayScene.CurrentHouse);
			Assert.Equal(RolePlayScene.CurrentHouse.RPMCameraSettings.position, camera.position);
			Assert.Equal(CharactorState.RPMIdle, hippo.AnimalFSMHelper.FsmSystem.CurrentStateID);
			Assert.InRange(hippo.transform.position.x, 999f, 1001f);
			Assert.True(Music("BGM_RPM_Day"));
			Assert.True(InScreen("Back"));

			// Meanwhile the other hippo went into the house on the map: both are handed back.
			City2Animal other = City2CharacterManager.Instance.CharactorObjectPool.GetAllEnableAnimalsOnMapScene().First(a => a != hippo);
			// Binds a second hippo to the building and puts it first in the building's list.
			// Leaving role play should clear both.
			other.BoundBuilding = building;
			building.AnimalsInBuildingList.Insert(0, other);

			HostCommands.Tap("Back");
			HostCommands.Wait(1.1f);
			Assert.False(RolePlayScene.IsGameInRPM);
			Assert.Equal(-1, SceneManager.GetSceneByName("House").buildIndex);
			Assert.Equal(mapCamera, camera.position);
			Assert.True(Music("BGM_BM_Day"));
			Assert.True(traffics.activeSelf);
			Assert.False(InScreen("Back"));
			Assert.True(InScreen("Home"));
			// The hippo that came back stands within 5 units of the building and walks again.
			Assert.True(Vector3.Distance(building.transform.position, hippo.transform.position) < 5);
			Assert.Equal(CharactorState.Move, hippo.AnimalFSMHelper.FsmSystem.CurrentStateID);
			Assert.Null(other.BoundBuilding);
			Assert.Empty(building.AnimalsInBuildingList);

			// A second visit is taken as well.
			WaitForAWalkingAnimal();
			// This entry taps the building name twice, 0.2 s apart, instead of tapping the bubble
			// child.
			HostCommands.Tap(building.name);
			HostCommands.Wait(0.2f);
			HostCommands.Tap(building.name);
			HostCommands.Wait(1.1f);
			Assert.NotNull(RolePlayScene.CurrentHouse);
			HostCommands.Tap("Back");
			HostCommands.Wait(1.1f);
			Assert.False(RolePlayScene.IsGameInRPM);
		}

		[Fact]
		public void Job2_ItemsGoOnTheirSlotsAndAnimalsOnSeats()
		{
			Enter(BuildingType.House);
			City2Animal animal = Animal("Panda", 0, -2);

			DragTo("Helmet_01", animal.gameObject);
			HostCommands.Wait(0.4f);
			// Dropping the helmet on the panda fills its Hat point, and the body material's
			// _AddOnTex switches to "Panda_Helmet_01".
			Assert.Equal(RPMItemType.Helmet_01, animal.GetAttachedItem()[AnimalAttachPointType.Hat]);
			Assert.Equal("Panda_Helmet_01", animal.transform.Find("AnimalModel/Body").GetComponent<Renderer>().material.GetTexture("_AddOnTex").name);

			// The reference is taken before the drop so the glasses' local position can be checked
			// once they are worn.
			GameObject glasses = Find("Cinema3DGlasses_01");
			DragTo("Cinema3DGlasses_01", animal.gameObject);
			HostCommands.Wait(0.4f);
			Assert.Equal(RPMItemType.Cinema3DGlasses_01, animal.GetAttachedItem()[AnimalAttachPointType.Eye]);
			// Put on, the glasses stay on the eyes: the drop's glide ends there.
			HostCommands.Wait(1);
			Assert.True(glasses.transform.localPosition.magnitude < 0.01f);

			// Kept so the test can see it gone: after being eaten it compares equal to null, as
			// destroyed Unity objects do.
			GameObject apple = Find("Apple_01");
			DragTo("Apple_01", animal.gameObject);
			HostCommands.Wait(0.4f);
			Assert.True(Playing("Apple_01"));
			HostCommands.Wait(0.4f);
			Assert.True(apple == null);

			DragTo("Can_01", Find("Bin"));
			HostCommands.Wait(0.4f);
			Assert.True(Playing("ThrowTrash"));

			// The bulb slot refuses a helmet; the loose bulb screws in.
			LightbulbSlot slot = Find("BulbSlot2").GetComponent<LightbulbSlot>();
			// A helmet offered straight to the bulb slot is refused, so TryAttach returns false.
			Assert.False(slot.TryAttach(Object.Instantiate(ItemPrefabs.Prefab(RPMItemType.Helmet_01)), Vector3.zero));
			// The path "Table/Lightbulb_01" picks the loose bulb on the table, not the one already
			// in BulbSlot1.
			DragTo("Table/Lightbulb_01", slot.gameObject);
			HostCommands.Wait(0.4f);
			Assert.True(slot.AttachedObject is Lightbulb);
			Assert.True(Playing("ScrewBulb"));

			// The animal sits, stands, then rides the cart, leaving each place as it goes.
			AttachPoint sofa = Find("Sofa").GetComponent<AttachPoint>();
			DragTo("Panda", sofa.gameObject);
			HostCommands.Wait(0.4f);
			// The sofa holds the animal's RpmAnimal, not the City2Animal itself.
			Assert.Same(animal.RpmAnimal, sofa.AttachedObject);
			AttachPoint stand = Find("MicStand").GetComponent<AttachPoint>();
			DragTo("Panda", stand.gameObject);
			HostCommands.Wait(0.4f);
			// Moving the panda to the mic stand empties the sofa first.
			Assert.Null(sofa.AttachedObject);
			Assert.Same(animal.RpmAnimal, stand.AttachedObject);
			DragTo("Panda", Find("ShoppingCart"));
			HostCommands.Wait(0.4f);
			Assert.Same(animal.RpmAnimal, Find("ShoppingCart").GetComponent<AttachPoint>().AttachedObject);
		}

		[Fact]
		public void Job3_HouseProps()
		{
			Enter(BuildingType.House);

			Transform leaf = Find("DoorLeafLeft").transform;
			HostCommands.Tap("Door");
			HostCommands.Wait(1.1f);
			// One tap swings the leaf to 270 degrees about local y; the comparison is rounded to
			// one decimal place.
			Assert.Equal(270f, leaf.localEulerAngles.y, 1);
			HostCommands.Tap("Door");
			HostCommands.Wait(1.1f);
			Assert.Equal(0f, leaf.localEulerAngles.y, 1);

			Renderer tv = Find("TV").GetComponent<Renderer>();
			HostCommands.Tap("TVButton");
			HostCommands.Wait(0.2f);
			// One TV frame is captured 0.2 s after switching on. The texture is compared again
			// 0.15 s later to show that frames advance.
			Texture frame = tv.material.mainTexture;
			HostCommands.Wait(0.15f);
			Assert.Equal(Vector3.one, tv.transform.localScale);
			Assert.NotSame(frame, tv.material.mainTexture);
			Assert.True(Playing("TVCartoon") || Playing("TVNews"));
			HostCommands.Tap("TVButton");
			HostCommands.Wait(0.2f);
			Assert.False(Playing("TVCartoon") || Playing("TVNews"));

			// Power: the switch on with the cable broken sparks; mended, the bulbs light; off, they go dark.
			GameObject light = Find("BulbSlot1/Lightbulb_01/Light");
			HostCommands.Tap("WindmillButton");
			HostCommands.Wait(0.2f);
			Assert.True(Playing("Switch"));
			Assert.False(light.activeSelf);
			Assert.True(Playing("Electricity"));
			HostCommands.Wait(0.5f);
			HostCommands.Tap("Cable");
			// No wait after tapping the cable: the light comes on in the same step as the tap.
			Assert.True(light.activeSelf);
			Assert.False(Playing("Electricity"));
			HostCommands.Tap("WindmillButton");
			Assert.False(light.activeSelf);
		}

		[Fact]
		public void Job3_SchoolProps()
		{
			Enter(BuildingType.School);
			RedCar car = Find("RedCar").GetComponent<RedCar>();
			CarLiftLever lever = Find("LiftLever").GetComponent<CarLiftLever>();
			GasPump pump = Find("GasPump").GetComponent<GasPump>();

			// The car drives onto the lift; the pump then stays; the lift goes up and keeps the car in.
			HostCommands.Tap("RedCar");
			HostCommands.Wait(1.1f);
			Assert.False(car.IsOutside);
			Assert.Same(Find("CarPoint").transform, car.transform.parent);
			HostCommands.Tap("GasPump");
			// The lever is tapped straight after the pump tap, with no wait between them.
			HostCommands.Tap("LiftLever");
			HostCommands.Wait(1.1f);
			Assert.False(lever.LiftIsDown);
			Assert.False(pump.IsInCar);
			// While the lift is up, tapping the car does not set it moving.
			HostCommands.Tap("RedCar");
			Assert.False(car.IsMoving);
			HostCommands.Tap("LiftLever");
			HostCommands.Wait(1.1f);
			HostCommands.Tap("RedCar");
			HostCommands.Wait(1.1f);
			Assert.True(car.IsOutside);
			HostCommands.Tap("GasPump");
			// Only once the car is back outside does a pump tap put the pump in it and start the
			// "Pumping" sound.
			HostCommands.Wait(0.6f);
			Assert.True(pump.IsInCar);
			Assert.True(Playing("Pumping"));
			// While it is being pumped, the car refuses to move.
			HostCommands.Tap("RedCar");
			Assert.False(car.IsMoving);

			// The 3D movie plays only while the screen is on and every seated animal wears 3D glasses.
			GameObject movie = Find("Movie3D");
			City2Animal first = Animal("First", -1, -2);
			City2Animal second = Animal("Second", 1, -2);
			HostCommands.Tap("CinemaScreenButton");
			DragTo("First", Find("CinemaSeat1"));
			HostCommands.Wait(0.4f);
			Assert.False(movie.activeSelf);
			// The glasses go straight onto First's eye point, with no drag, and the movie starts
			// at once.
			first.AnimalAttachPoints.First(p => p.Type == AnimalAttachPointType.Eye).TryAttachImmediatly(Object.Instantiate(ItemPrefabs.Prefab(RPMItemType.Cinema3DGlasses_01)));
			Assert.True(movie.activeSelf);
			// A second seated animal without glasses stops the movie until it leaves the seat.
			DragTo("Second", Find("CinemaSeat2"));
			HostCommands.Wait(0.4f);
			Assert.False(movie.activeSelf);
			DragTo("Second", Find("BrideSpot"));
			HostCommands.Wait(0.4f);
			Assert.True(movie.activeSelf);
			HostCommands.Tap("CinemaScreenButton");
			Assert.False(movie.activeSelf);
		}

		[Fact]
		public void Job3_AirportProps()
		{
			Enter(BuildingType.Airport);

			// The vending machine gives an item while stocked, then shakes its hint.
			Host.Set(Find("VendingMachine").GetComponent<VendingMachine>(), "totalAmount", 1);
			int items = Object.FindObjectsOfType<RPMItem>().Length;
			HostCommands.Tap("VendingMachine");
			Assert.True(Playing("VendingButton"));
			HostCommands.Wait(1.6f);
			Assert.Equal(items + 1, Object.FindObjectsOfType<RPMItem>().Length);
			HostCommands.Tap("VendingMachine");
			// Checked 0.04 s after the tap, while the hint is still shaking away from its rest
			// position. The item count has not grown.
			HostCommands.Wait(0.04f);
			Assert.True(Find("EmptyHint").transform.localPosition.x > 0);
			Assert.Equal(items + 1, Object.FindObjectsOfType<RPMItem>().Length);

			// The escalator carries an animal up and lets it go at the top.
			City2Animal animal = Animal("Panda", 0, -3);
			AttachPoint escalator = Find("Escalator").GetComponent<AttachPoint>();
			DragTo("Panda", escalator.gameObject);
			HostCommands.Wait(0.4f);
			Assert.Same(animal.RpmAnimal, escalator.AttachedObject);
			// After 2.2 s on the escalator the animal is released higher than y = 2 and is idle
			// again.
			HostCommands.Wait(2.2f);
			Assert.Null(escalator.AttachedObject);
			Assert.True(animal.transform.position.y > 2f);
			Assert.Equal(CharactorState.RPMIdle, animal.AnimalFSMHelper.FsmSystem.CurrentStateID);

			// The elevator closes and takes its rider away.
			AttachPoint spot = Find("ElevatorSpot").GetComponent<AttachPoint>();
			DragTo("Panda", spot.gameObject);
			HostCommands.Wait(0.4f);
			Assert.Same(animal.RpmAnimal, spot.AttachedObject);
			HostCommands.Tap("Elevator");
			HostCommands.Wait(1.1f);
			Assert.True(Playing("Elevator"));
			Assert.Null(spot.AttachedObject);
			// The elevator ride ends with the animal at exactly y = -1000.
			Assert.Equal(-1000f, animal.transform.position.y);
		}

		[Fact]
		public void Fault_AnEscalatorRiderRidesOnWhenTheOneBeforeItIsPulledFromTheBar()
		{
			Enter(BuildingType.Airport);
			City2Animal first = Animal("First", 0, -3);
			City2Animal second = Animal("Second", -1, -3);
			AttachPoint escalator = Find("Escalator").GetComponent<AttachPoint>();
			DragTo("First", escalator.gameObject);
			// The first ride is left to finish (2.6 s), so the escalator is empty before the
			// second animal boards.
			HostCommands.Wait(2.6f);
			Assert.Null(escalator.AttachedObject);

			// The second boards; then the first one's copy is pulled from the bar, which tells it so.
			DragTo("Second", escalator.gameObject);
			HostCommands.Wait(0.4f);
			// Raises the first animal's OnDragAnimalFromUI event directly. The null-conditional
			// call does nothing if no handler is attached.
			first.OnDragAnimalFromUI?.Invoke();
			HostCommands.Wait(2.2f);
			Assert.Null(escalator.AttachedObject);
			// The second animal still finishes its ride: it is released and ends above y = 2.
			Assert.True(second.transform.position.y > 2f);
		}

		[Fact]
		public void Fault_TheElevatorTakesRidersAgainOnceItHasOpened()
		{
			OpenTownWithHouse();
			BuildLevel level = Object.FindObjectOfType<BuildLevel>();
			// Six civic drops on (5..7, 8..9) before a transport drop on (5, 8). The cast on the
			// next line throws unless that drop yields a RolePlayBuilding.
			for (int x = 5; x <= 7; x++)
			{
				level.city2Builder.Build(Tile(x, 8), ElementType.Civic);
				level.city2Builder.Build(Tile(x, 9), ElementType.Civic);
			}
			City2Animal entered = EnterHouse((RolePlayBuilding)level.city2Builder.Build(Tile(5, 8), ElementType.Transport));
			AttachPoint spot = Find("ElevatorSpot").GetComponent<AttachPoint>();

			// It closes, takes no one away, and opens again; then the animal steps in.
			HostCommands.Tap("Elevator");
			// Five seconds cover the elevator closing and reopening with nobody on it.
			HostCommands.Wait(5);
			Vector2 from = HostCommands.ScreenPointOf(entered.gameObject);
			Vector2 to = HostCommands.ScreenPointOf(spot.gameObject);
			// A direct touch, move and release with no hold; the drop must still land on the spot.
			HostCommands.Touch(from.x, from.y);
			HostCommands.Move(to.x, to.y);
			HostCommands.Release();
			HostCommands.Wait(0.4f);
			Assert.Same(entered.RpmAnimal, spot.AttachedObject);
		}

		[Fact]
		public void Job4_AreasDecideWhereADroppedItemStays()
		{
			Enter(BuildingType.House);
			GameObject materials = new GameObject("MaterialManager");
			// The object stays inactive while the component is added, so its Awake waits until the
			// two materials are set below.
			materials.SetActive(false);
			City2MaterialManager manager = materials.AddComponent<City2MaterialManager>();
			Host.Set(manager, "itemInHouse", new Material(Shader.Find("InHouse")));
			Host.Set(manager, "itemOutside", new Material(Shader.Find("Outside")));
			materials.SetActive(true);

			GameObject apple = Find("Apple_01");
			DragToRoom("Apple_01", 3.5f, 3.5f);
			// An apple dropped at (3.5, 3.5) settles at y = -0.2 (two decimals) and takes the
			// in-house material.
			Assert.Equal(-0.2f, apple.transform.position.y, 2);
			Assert.Same(City2MaterialManager.ItemInHouse, apple.GetComponent<Renderer>().sharedMaterial);

			GameObject can = Find("Can_01");
			Vector3 start = can.transform.position;
			DragToRoom("Can_01", -4f, 4f);
			// The can dropped at (-4, 4) ends up back within 0.01 of where it started.
			Assert.True(Vector3.Distance(start, can.transform.position) < 0.01f);

			GameObject helmet = Find("Helmet_01");
			DragToRoom("Helmet_01", 0f, -7f);
			// A helmet dropped at (0, -7) takes the outside material.
			Assert.Same(City2MaterialManager.ItemOutside, helmet.GetComponent<Renderer>().sharedMaterial);
		}

		[Fact]
		public void Fault_AFullBuildingGreysTheBarAndHandsEveryAnimalBack()
		{
			RolePlayBuilding building = OpenTownWithHouse();
			BuildHarbour();
			// The house here takes three animals.
			Host.Set(building, "maxAnimalCount", 3);
			City2Animal entered = EnterHouse(building);
			// Every enabled map animal except the one that entered. Three are expected here.
			City2Animal[] others = City2CharacterManager.Instance.CharactorObjectPool.GetAllEnableAnimalsOnMapScene().Where(a => a != entered).ToArray();
			Assert.Equal(3, others.Length);

			DragFromBar(others[0], RoomPoint(-2, 0));
			DragFromBar(others[1], RoomPoint(2, 0));
			// After two drops the building has no space left.
			Assert.Equal(0, building.GetSpaceLeftInBuilding());
			DragFromBar(others[2], RoomPoint(0, 2));
			// The third animal, dropped once the house is full, is not put under the house.
			Assert.NotSame(RolePlayScene.CurrentHouse.transform, others[2].transform.parent);

			HostCommands.Tap("Back");
			HostCommands.Wait(1.1f);
			// After leaving, all four animals, including the one that entered, are back under a
			// parent named "Animals".
			Assert.All(others.Append(entered), a => Assert.Equal("Animals", a.transform.parent.name));
		}

		[Fact]
		public void Fault_AnAnimalLetGoOverTheBarInsideGoesBackToTheTown()
		{
			RolePlayBuilding building = OpenTownWithHouse();
			City2Animal entered = EnterHouse(building);
			City2Animal other = City2CharacterManager.Instance.CharactorObjectPool.GetAllEnableAnimalsOnMapScene().First(a => a != entered);

			// Let go over the bar, the animal is deactivated rather than placed in the room.
			DragFromBar(other, RoomPoint(0, 0), true);
			Assert.False(other.gameObject.activeSelf);
			HostCommands.Tap("Back");
			HostCommands.Wait(1.1f);
			HostCommands.Tap("AnimalTab");
			HostCommands.Wait(1);
			// Back in the town, the same animal is dragged from the animal tab to the screen
			// centre (for example 960, 540 on a 1920x1080 screen) and becomes active again.
			DragFromBar(other, new Vector2(Screen.width / 2, Screen.height / 2));
			Assert.True(other != null && other.gameObject.activeSelf);
		}

		[Fact]
		public void Fault_AnAnimalFromTheBarTakesTheRoomsSize()
		{
			RolePlayBuilding building = OpenTownWithHouse();
			BuildHarbour();
			// The town is pinched before entering, so map animals no longer have unit scale.
			HostCommands.Pinch(1.2f);
			City2Animal entered = EnterHouse(building);
			City2Animal other = City2CharacterManager.Instance.CharactorObjectPool.GetAllEnableAnimalsOnMapScene().Last(a => a != entered && a.Type == CharactorType.Penguin);
			Assert.NotEqual(Vector3.one, other.transform.localScale);

			DragFromBar(other, RoomPoint(0, 0));
			// Dropped in the room, the penguin is parented to the house and scaled uniformly to
			// the house's ItemScale.
			Assert.Same(RolePlayScene.CurrentHouse.transform, other.transform.parent);
			Assert.Equal(Vector3.one * RolePlayScene.CurrentHouse.ItemScale, other.transform.localScale);
		}

		[Fact]
		public void Fault_ABuildingOnTheTownsCornerTileStaysOutOfTheRoom()
		{
			RolePlayBuilding building = OpenTownWithHouse();
			// A civic building on the town's corner tile (0, 0), before the house is entered.
			Object.FindObjectOfType<BuildLevel>().city2Builder.Build(Tile(0, 0), ElementType.Civic);
			EnterHouse(building);
			GameObject apple = Find("Apple_01");
			Vector3 start = apple.transform.position;
			Vector2 from = HostCommands.ScreenPointOf(apple);
			Vector2 to = RoomPoint(3, 3);
			HostCommands.Touch(from.x, from.y);
			HostCommands.Move(to.x, to.y);
			HostCommands.Wait(0.5f);
			HostCommands.Release();
			// The apple has moved more than one unit, so the drop into the room took effect.
			Assert.True(Vector3.Distance(start, apple.transform.position) > 1);
		}

		[Fact]
		public void Fault_TheBuildTutorialsHippoStandsInTheHousesRoom()
		{
			StartGame();
			HostCommands.Wait(1.5f);
			HostCommands.Tap("BtnStart");
			// Polls up to 200 times at 0.1 s, about 20 s, until the tutorial's house is current.
			for (int i = 0; i < 200 && RolePlayScene.CurrentHouse == null; i++)
			{
				HostCommands.Wait(0.1f);
			}
			HostCommands.Wait(0.5f);
			City2Animal hippo = Get<City2Animal>(Object.FindObjectOfType<RolePlayScene>(), "animal");
			// The tutorial hippo stands within 0.01 of the room's Point_Animal object.
			Assert.True(Vector3.Distance(Find("Point_Animal").transform.position, hippo.transform.position) < 0.01f);
			Vector3 seen = Camera.main.WorldToViewportPoint(hippo.transform.position);
			// A viewport point with z > 0 and x, y strictly between 0 and 1 lies in front of the
			// camera and inside the view.
			Assert.True(seen.z > 0 && seen.x > 0 && seen.x < 1 && seen.y > 0 && seen.y < 1);
		}

		[Fact]
		public void Faults_EmptySeatsAndRefusedDrops()
		{
			Enter(BuildingType.School);

			// An empty cinema seat lets anything "leave" without an error.
			Assert.True(Find("CinemaSeat1").GetComponent<CinemaSeat>().TryLeave(Find("Cinema3DGlasses_01").GetComponent<RPMItem>()));

			// Glasses dropped on a seat stay where they fall; the seat stays free.
			DragTo("Cinema3DGlasses_01", Find("CinemaSeat2"));
			HostCommands.Wait(0.4f);
			// The glasses dropped on the seat are not attached to it.
			Assert.Null(Find("CinemaSeat2").GetComponent<AttachPoint>().AttachedObject);
		}
	}
}
