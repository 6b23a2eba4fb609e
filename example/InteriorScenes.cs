using System.Collections.Generic;
using UnityEngine;
using ZenvoRix;

namespace Example
{
	/// <summary>
	/// The interiors of the enterable buildings, each a scene named BuildingType.ToString(): an RPMHouse
	/// root (drag plane, camera pose, clipping references, start points, close animation), the
	/// RPMAreaChecker boxes under the floor and the props as placeholders with the game's components.
	/// Only one is loaded at a time, and each stands at the same place apart from the town (x 1000),
	/// where the camera goes to look into it, under which the map's UnderSceneCollider lies and where the
	/// town's animals' parent stands (RolePlayScene puts the build tutorial's hippo at its "Point_Animal"
	/// relative to that parent). The rooms span x and z -5..5 about their root, floor at y 0.
	/// </summary>
	public static class InteriorScenes
	{
		public static void Register()
		{
			EngineHost.RegisterScene(BuildingType.House.ToString(), BuildHouse);
			EngineHost.RegisterScene(BuildingType.School.ToString(), BuildSchool);
			EngineHost.RegisterScene(BuildingType.Airport.ToString(), BuildAirport);
		}

		/// <summary>Every sound the role-play code plays, with the looping ones marked.</summary>
		static readonly string[] sounds =
		{
			"ZoomIn", "ZoomOut", "AnimalPoof", "SwitchOutfit", "Eat", "Apple_01", "Soda_01", "ThrowTrash", "ScrewBulb", "Switch",
			"Elevator", "ElevatorDing", "VendingButton", "MicNormal", "MicAnimal", "CarDriveIn", "CarDriveOut",
			"LiftUp", "LiftDown", "PumpMove", "PumpLeave"
		};
		static readonly string[] loopingSounds = { "TVCartoon", "TVNews", "Electricity", "Pumping", "Marriage" };

		/// <summary>
		/// The map scene's RolePlaySoundHelper, with a SoundPlayer holding every role-play sound, under
		/// parent.
		/// </summary>
		public static RolePlaySoundHelper MakeRolePlaySounds(Transform parent)
		{
			GameObject go = Host.Make("RolePlaySoundHelper", parent);
			SoundPlayer player = go.AddComponent<SoundPlayer>();
			List<SoundInfo> infos = new List<SoundInfo>();
			foreach (string name in sounds)
			{
				infos.Add(new SoundInfo { name = name, clip = Host.Sound(name, 1f) });
			}
			foreach (string name in loopingSounds)
			{
				infos.Add(new SoundInfo { name = name, clip = Host.Sound(name, 1f), loop = true });
			}
			player.sounds = infos.ToArray();
			return go.AddComponent<RolePlaySoundHelper>();
		}

		/// <summary>
		/// The house: door, TV, the power circuit (button, broken cable, bulb slots), clock, microphone,
		/// sofa, shopping cart, bin, decorations, loose items, a bathtub of water, a dark grey corner.
		/// </summary>
		static void BuildHouse()
		{
			Transform root = House("House");
			TutorialScene.AddHouseAnimation(root);
			Transform room = root.Find("Room");

			Area("Area_Water", room, new Vector3(3.5f, -0.3f, 3.5f), new Vector3(2f, 0.2f, 2f), AreaType.Water);
			Area("Area_Grey", room, new Vector3(-4f, -0.3f, 4f), new Vector3(2f, 0.2f, 2f), AreaType.Grey);

			// Door: two leaves swinging to their open poses.
			GameObject door = Prop("Door", room, new Vector3(0f, 1f, -5f), new Vector3(2f, 2f, 0.2f));
			DoorTransform left = DoorLeaf("DoorLeafLeft", door.transform, -0.5f, -90f);
			DoorTransform right = DoorLeaf("DoorLeafRight", door.transform, 0.5f, 90f);
			Host.Set(door.AddComponent<Door>(), "doors", new DoorTransform[] { left, right });

			// TV, switched on and off by its button; the screen itself starts collapsed.
			GameObject tvButton = Prop("TVButton", room, new Vector3(-3f, 0.5f, -1f), new Vector3(0.4f, 0.4f, 0.4f));
			MakeScreen("TV", room, new Vector3(-4.5f, 1.5f, 0f), tvButton);

			// The power circuit: the windmill button, the cable and two bulb slots, one holding a bulb.
			GameObject button = Prop("WindmillButton", room, new Vector3(4f, 0.5f, -3f), new Vector3(0.6f, 0.6f, 0.6f));
			button.AddComponent<AnimationEventPlaySound>();
			AnimationClip switchOn = Host.Clip("SwitchOn", 0.5f);
			switchOn.AddEvent(new AnimationEvent { time = 0.1f, functionName = "OnRPMAnimationEvent", stringParameter = "Switch" });
			AnimationClip switchOff = Host.Clip("SwitchOff", 0.5f);
			switchOff.AddEvent(new AnimationEvent { time = 0.1f, functionName = "OnRPMAnimationEvent", stringParameter = "Switch" });
			Anim(button, switchOn, switchOff);
			ElectricWindmillButton windmill = button.AddComponent<ElectricWindmillButton>();
			Host.Set(windmill, "onAnimation", switchOn);
			Host.Set(windmill, "offAnimation", switchOff);

			GameObject cable = Prop("Cable", room, new Vector3(4f, 0.2f, -1f), new Vector3(1f, 0.3f, 0.3f));
			GameObject broken = Host.Make("CableBroken", cable.transform);
			GameObject fixedCable = Host.Make("CableFixed", cable.transform);
			GameObject sparkPoint = Host.Make("SparkPoint", cable.transform, 0f, 0.2f, 0f);
			GameObject sparks = Host.Make("Sparks", room);
			GameObject sparkEffect = Host.Make("Spark", sparks.transform);
			sparkEffect.AddComponent<ParticleSystem>();
			BrokenCable brokenCable = cable.AddComponent<BrokenCable>();
			Host.Set(brokenCable, "brokenCable", broken);
			Host.Set(brokenCable, "fixedCable", fixedCable);
			Host.Set(brokenCable, "particle", sparks.AddComponent<ParticlePlayer>());
			Host.Set(brokenCable, "particlePosition", sparkPoint.transform);
			Host.Set(brokenCable, "button", windmill);
			Host.Set(brokenCable, "electricitySound", "Electricity");

			LightbulbSlot slot1 = Point<LightbulbSlot>("BulbSlot1", room, new Vector3(2f, 2.5f, 0f), AttachPointType.Bulb);
			RPMItem bulb = ItemPrefabs.Make(RPMItemType.Lightbulb_01, slot1.transform);
			Host.Set(slot1, "attachedItem", bulb);
			LightbulbSlot slot2 = Point<LightbulbSlot>("BulbSlot2", room, new Vector3(3f, 2.5f, 0f), AttachPointType.Bulb);
			Host.Set(windmill, "LightbulbSlots", new LightbulbSlot[] { slot1, slot2 });
			Host.Set(windmill, "brokenCable", brokenCable);

			Prop("Clock", room, new Vector3(0f, 2.5f, 4.8f), new Vector3(0.6f, 0.6f, 0.2f)).AddComponent<Clock>();

			AttachPoint micStand = Point<AttachPoint>("MicStand", room, new Vector3(-2f, 0.3f, 3f), AttachPointType.Stand);
			Microphone microphone = Prop("Microphone", room, new Vector3(-2f, 1.2f, 3.6f), new Vector3(0.2f, 0.8f, 0.2f)).AddComponent<Microphone>();
			Host.Set(microphone, "normalSound", "MicNormal");
			Host.Set(microphone, "animalSound", "MicAnimal");
			Host.Set(microphone, "standPoint", micStand);

			// Where animals sit and stand: the sofa, the microphone's stand (above) and a toy shopping cart.
			Point<AttachPoint>("Sofa", room, new Vector3(-2.5f, 0.3f, -3f), AttachPointType.Seat);
			Point<ShoppingCartAttachPoint>("ShoppingCart", room, new Vector3(2f, 0.3f, -2f), AttachPointType.Seat);

			// The bin keeps its collider on, so it takes one item after another.
			Host.Set(Point<DestoryItemAttachPoint>("Bin", room, new Vector3(-4f, 0.3f, -4f), AttachPointType.Trash), "disableCollider", false);

			// Two sets of decorations, one shown at random.
			GameObject decorations = Host.Make("Decorations", room, 0f, 0f, 4f);
			for (int i = 0; i < 2; i++)
			{
				GameObject set = Host.Make("Set" + i, decorations.transform, i * 2f - 1f, 0f, 0f);
				GameObject vase = Host.Make("Vase", set.transform, 0f, 0.2f, 0f);
				Host.Set(vase.AddComponent<RPMItemGenerator>(), "prefabs", new RPMItem[] { ItemPrefabs.Prefab(RPMItemType.Flower_01) });
			}
			decorations.AddComponent<DecorationSet>();

			// Loose items on the table.
			GameObject table = Host.Make("Table", room, 0f, 0.5f, 1f);
			ItemPrefabs.Make(RPMItemType.Helmet_01, table.transform, -1.5f);
			ItemPrefabs.Make(RPMItemType.Cinema3DGlasses_01, table.transform, -0.75f);
			ItemPrefabs.Make(RPMItemType.Apple_01, table.transform);
			ItemPrefabs.Make(RPMItemType.Can_01, table.transform, 0.75f);
			ItemPrefabs.Make(RPMItemType.Lightbulb_01, table.transform, 1.5f);
		}

		/// <summary>
		/// The school: its garage (red car, lift lever, gas pump), the 3D cinema, marriage hall, piano,
		/// toy car and swing.
		/// </summary>
		static void BuildSchool()
		{
			Transform root = House("School");
			Transform room = root.Find("Room");

			// Garage: the car drives in onto the lift; the lever moves the lift, the pump fills the car.
			GameObject car = Prop("RedCar", room, new Vector3(-3f, 0.5f, -4f), new Vector3(1.5f, 1f, 0.8f));
			Host.Make("CarBody", car.transform).AddComponent<MeshRenderer>();
			AnimationClip driveIn = Host.Clip("DriveIn", 1f);
			AnimationClip driveOut = Host.Clip("DriveOut", 1f);
			Anim(car, driveIn, driveOut);
			GameObject lever = Prop("LiftLever", room, new Vector3(-1.5f, 0.5f, -2f), new Vector3(0.3f, 0.8f, 0.3f));
			AnimationClip leverUp = Host.Clip("LeverUp", 0.5f);
			AnimationClip leverDown = Host.Clip("LeverDown", 0.5f);
			Animation leverAnimation = Anim(lever, leverUp, leverDown);
			GameObject lift = Host.Make("Lift", room, -3f, 0f, -2f);
			AnimationClip liftUp = Host.Clip("LiftUp", 1f);
			AnimationClip liftDown = Host.Clip("LiftDown", 1f);
			Animation liftAnimation = Anim(lift, liftUp, liftDown);
			GameObject carPoint = Host.Make("CarPoint", lift.transform, 0f, 0.5f, 0f);
			GameObject pump = Prop("GasPump", room, new Vector3(-4.5f, 0.5f, -3f), new Vector3(0.4f, 1f, 0.4f));
			AnimationClip pumpIn = Host.Clip("PumpIn", 0.5f);
			AnimationClip pumpOut = Host.Clip("PumpOut", 0.5f);
			Animation pumpAnimation = Anim(pump, pumpIn, pumpOut);

			RedCar redCar = car.AddComponent<RedCar>();
			CarLiftLever carLift = lever.AddComponent<CarLiftLever>();
			GasPump gasPump = pump.AddComponent<GasPump>();
			Host.Set(redCar, "carLift", carLift);
			Host.Set(redCar, "gasPump", gasPump);
			Host.Set(redCar, "car", car.GetComponent<Animation>());
			Host.Set(redCar, "driveInAnimation", driveIn);
			Host.Set(redCar, "driveOutAnimation", driveOut);
			Host.Set(redCar, "driveInSound", "CarDriveIn");
			Host.Set(redCar, "driveOutSound", "CarDriveOut");
			Host.Set(carLift, "redCar", redCar);
			Host.Set(carLift, "leverAnimation", leverAnimation);
			Host.Set(carLift, "liftAnimation", liftAnimation);
			Host.Set(carLift, "leverMoveUpAnimation", leverUp);
			Host.Set(carLift, "leverMoveDownAnimation", leverDown);
			Host.Set(carLift, "liftMoveUpAnimation", liftUp);
			Host.Set(carLift, "liftMoveDownAnimation", liftDown);
			Host.Set(carLift, "carAttachPoint", carPoint.transform);
			Host.Set(carLift, "liftUpSound", "LiftUp");
			Host.Set(carLift, "liftDownSound", "LiftDown");
			Host.Set(gasPump, "redCar", redCar);
			Host.Set(gasPump, "gasPumpAnimation", pumpAnimation);
			Host.Set(gasPump, "goInCarAnimation", pumpIn);
			Host.Set(gasPump, "goOutCarAnimation", pumpOut);
			Host.Set(gasPump, "movingInCarSound", "PumpMove");
			Host.Set(gasPump, "inCarSound", "Pumping");
			Host.Set(gasPump, "leaveCarSound", "PumpLeave");

			// The 3D cinema: its screen, two seats and the movie shown while every seated animal wears 3D glasses.
			GameObject screenButton = Prop("CinemaScreenButton", room, new Vector3(0f, 0.5f, 3f), new Vector3(0.4f, 0.4f, 0.4f));
			RPMScreen cinemaScreen = MakeScreen("CinemaScreen", room, new Vector3(0f, 2f, 4.8f), screenButton);
			CinemaSeat seat1 = Point<CinemaSeat>("CinemaSeat1", room, new Vector3(-0.75f, 0.3f, 2f), AttachPointType.Seat);
			CinemaSeat seat2 = Point<CinemaSeat>("CinemaSeat2", room, new Vector3(0.75f, 0.3f, 2f), AttachPointType.Seat);
			GameObject player = Host.Make("MoviePlayer", room, 0f, 2f, 4.7f);
			GameObject movie = Host.Make("Movie3D", player.transform);
			movie.SetActive(false);
			Host.Set(movie.AddComponent<Cinema3DMovie>(), "type", MovieType.Cartoon);
			Cinema3DMoviePlayer moviePlayer = player.AddComponent<Cinema3DMoviePlayer>();
			Host.Set(moviePlayer, "movies", new Cinema3DMovie[] { movie.GetComponent<Cinema3DMovie>() });
			Cinema3DScreen cinema = Host.Make("Cinema", room).AddComponent<Cinema3DScreen>();
			Host.Set(cinema, "seats", new CinemaSeat[] { seat1, seat2 });
			Host.Set(cinema, "screen", cinemaScreen);
			Host.Set(cinema, "moviePlayer", moviePlayer);
			Host.Set(cinema, "movie", MovieType.Cartoon);
			ItemPrefabs.Make(RPMItemType.Cinema3DGlasses_01, room, -2f, 0.5f, 2f);
			ItemPrefabs.Make(RPMItemType.Cinema3DGlasses_01, room, 2f, 0.5f, 2f);

			// The marriage hall: the sound plays once both spots hold someone.
			AttachPoint bride = Point<AttachPoint>("BrideSpot", room, new Vector3(-4f, 0.3f, 1f), AttachPointType.Stand);
			AttachPoint groom = Point<AttachPoint>("GroomSpot", room, new Vector3(-3f, 0.3f, 1f), AttachPointType.Stand);
			Host.Set(Host.Make("Altar", room, -3.5f, 0f, 2f).AddComponent<Marriage>(), "standPoints", new AttachPoint[] { bride, groom });

			// Seats of other kinds.
			Point<InstrumentAttachPoint>("Piano", room, new Vector3(-1.5f, 0.3f, 0f), AttachPointType.Seat);
			Point<RPMVehicleSeatAttachPoint>("ToyCar", room, new Vector3(1.5f, 0.3f, 0f), AttachPointType.Seat);
			Point<AttachPoint>("Swing", room, new Vector3(3f, 0.3f, 1.5f), AttachPointType.Seat).gameObject.AddComponent<AttachHideHandObjects>();
		}

		/// <summary>
		/// The airport: escalator, elevator, vending machine and luggage belt.
		/// </summary>
		static void BuildAirport()
		{
			Transform root = House("Airport");
			Transform room = root.Find("Room");

			// Elevator: closes on a touch, takes its riders away and opens with new ones.
			GameObject elevator = Prop("Elevator", room, new Vector3(4.5f, 1f, 4.5f), new Vector3(0.2f, 2f, 1f));
			AnimationClip close = Host.Clip("ElevatorClose", 1f);
			AnimationClip open = Host.Clip("ElevatorOpen", 1f);
			Anim(elevator, close, open);
			AttachPoint ride = Point<AttachPoint>("ElevatorSpot", room, new Vector3(3.5f, 0.3f, 4.5f), AttachPointType.Stand);
			Elevator elevatorProp = elevator.AddComponent<Elevator>();
			Host.Set(elevatorProp, "touchAnimation", close);
			Host.Set(elevatorProp, "additionalAnimation", open);
			Host.Set(elevatorProp, "touchSound", "ElevatorDing");
			Host.Set(elevatorProp, "elevatorAttachPoints", new AttachPoint[] { ride });

			// Escalator: an animal put on it rides up to the trigger at the top.
			GameObject escalator = Prop("Escalator", room, new Vector3(4f, 0.3f, -4f), new Vector3(1f, 0.4f, 1f));
			Host.Set(escalator.AddComponent<AttachPoint>(), "attachPointType", AttachPointType.Stand);
			AnimationClip escalatorOn = Host.Clip("EscalatorOn", 0.5f);
			AnimationClip escalatorOff = Host.Clip("EscalatorOff", 0.5f);
			Anim(escalator, escalatorOn, escalatorOff);
			GameObject top = Host.Make("EscalatorTop", room, 4f, 3f, -1f);
			GameObject topTrigger = Host.MakeBox("EscalatorTopTrigger", room, new Vector3(4f, 3f, -1f), new Vector3(1f, 1f, 1f));
			topTrigger.GetComponent<BoxCollider>().isTrigger = true;
			AirportEscalator airportEscalator = escalator.AddComponent<AirportEscalator>();
			Host.Set(airportEscalator, "onAnimation", escalatorOn);
			Host.Set(airportEscalator, "offAnimation", escalatorOff);
			Host.Set(airportEscalator, "targetMovePosition", top.transform);
			Host.Set(airportEscalator, "disableAnimalCollider", topTrigger.AddComponent<AirportEscalatorDisableCollider>());

			// The vending machine: two slots on show, each from its own generator, dropping items below.
			GameObject machine = Prop("VendingMachine", room, new Vector3(2f, 1f, -4.5f), new Vector3(1f, 2f, 0.6f));
			Anim(machine, Host.Clip("VendingPush", 0.5f));
			GameObject hint = Host.Make("EmptyHint", machine.transform, 0f, 1.2f, 0f);
			Transform[] showSlots = { Host.Make("Slot1", machine.transform, -0.25f, 0.5f, 0.3f).transform, Host.Make("Slot2", machine.transform, 0.25f, 0.5f, 0.3f).transform };
			Transform[] outlets = { Host.Make("Outlet1", room, 1.75f, 0.3f, -3.8f).transform, Host.Make("Outlet2", room, 2.25f, 0.3f, -3.8f).transform };
			List<RPMItemGenerator> generators = new List<RPMItemGenerator>();
			foreach (RPMItemType type in new RPMItemType[] { RPMItemType.Soda_01, RPMItemType.Apple_01 })
			{
				RPMItemGenerator generator = Host.Make("Generator_" + type, machine.transform).AddComponent<RPMItemGenerator>();
				Host.Set(generator, "prefabs", new RPMItem[] { ItemPrefabs.Prefab(type) });
				generators.Add(generator);
			}
			VendingMachine vending = machine.AddComponent<VendingMachine>();
			Host.Set(vending, "touchAnimation", machine.GetComponent<Animation>().GetClip("VendingPush"));
			Host.Set(vending, "touchSound", "VendingButton");
			Host.Set(vending, "slots", showSlots);
			Host.Set(vending, "spawnPositions", outlets);
			Host.Set(vending, "generators", generators);
			Host.Set(vending, "emptyHintTransform", hint.transform);

			// The luggage belt hands out suitcases up to its limit.
			Host.Set(Host.Make("LuggageBelt", room, -4.5f, 0.5f, -0.5f).AddComponent<AirportItemGenerator>(), "prefabs", new RPMItem[] { ItemPrefabs.Prefab(RPMItemType.Can_01) });
		}

		/// <summary>
		/// The root of an interior at x 1000: RPMHouse, its drag plane on the floor, the camera pose looking
		/// down into the room, clipping references, start points, a close animation, the floor's House
		/// area (beyond it is outside). Props go under "Room".
		/// </summary>
		static Transform House(string name)
		{
			const float x = 1000f;
			GameObject root = Host.Make(name, null, x, 0f, 0f);
			GameObject model = Host.Make("HouseModel", root.transform);
			AnimationClip closeHouse = Host.Clip("CloseHouse", 0.5f);
			Anim(model, closeHouse);
			GameObject plane = Host.Make("DragPlane", root.transform);
			Host.Make("Room", root.transform);
			Area("Area_House", root.transform, new Vector3(0f, -0.5f, 0f), new Vector3(10f, 0.2f, 10f), AreaType.House);
			Transform[] starts = { Host.Make("StartPoint1", root.transform, -1f, 0f, -3f).transform, Host.Make("StartPoint2", root.transform, 1f, 0f, -3f).transform };

			RPMHouse house = root.AddComponent<RPMHouse>();
			Host.Set(house, "draggingPlane", plane.AddComponent<DPPlaneController>());
			Host.Set(house, "rpmCameraSettings", new CameraSettings { position = new Vector3(x, 9f, -9f), rotation = new Vector3(45f, 0f, 0f) });
			Host.Set(house, "upperClippingReference", new Vector3(x, 4f, 0f));
			Host.Set(house, "lowerClippingReference", new Vector3(x, -1f, 0f));
			Host.Set(house, "startPoints", starts);
			Host.Set(house, "houseAnimation", model.GetComponent<Animation>());
			Host.Set(house, "closeHouseAnimation", closeHouse);
			return root.transform;
		}

		static void Area(string name, Transform parent, Vector3 position, Vector3 size, AreaType type)
		{
			Host.Set(Host.MakeBox(name, parent, position, size, "AreaChecker").AddComponent<RPMAreaChecker>(), "type", type);
		}

		/// <summary>A touchable prop: a box with a DPRaycastReceiver.</summary>
		static GameObject Prop(string name, Transform parent, Vector3 position, Vector3 size)
		{
			GameObject go = Host.MakeBox(name, parent, position, size);
			go.AddComponent<DPRaycastReceiver>();
			return go;
		}

		static T Point<T>(string name, Transform parent, Vector3 position, AttachPointType type) where T : AttachPoint
		{
			T point = Host.MakeBox(name, parent, position, new Vector3(0.6f, 0.6f, 0.6f)).AddComponent<T>();
			Host.Set(point, "attachPointType", type);
			return point;
		}

		static Animation Anim(GameObject go, params AnimationClip[] clips)
		{
			Animation animation = go.AddComponent<Animation>();
			animation.playAutomatically = false;
			foreach (AnimationClip clip in clips)
			{
				animation.AddClip(clip, clip.name);
			}
			return animation;
		}

		static DoorTransform DoorLeaf(string name, Transform door, float x, float openAngle)
		{
			GameObject leaf = Host.Make(name, door, x);
			GameObject open = Host.Make(name + "Open", door, x);
			open.transform.localEulerAngles = new Vector3(0f, openAngle, 0f);
			return Host.Set(leaf.AddComponent<DoorTransform>(), "openReference", open.transform);
		}

		/// <summary>A screen with two frame groups and their sounds, touched through button.</summary>
		static RPMScreen MakeScreen(string name, Transform parent, Vector3 position, GameObject button)
		{
			GameObject go = Host.Make(name, parent, position.x, position.y, position.z);
			go.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Standard"));
			List<ScreenFrameGroup> groups = new List<ScreenFrameGroup>();
			foreach (string show in new string[] { "TVCartoon", "TVNews" })
			{
				GameObject group = Host.Make(show, go.transform);
				Texture2D[] frames = new Texture2D[3];
				for (int i = 0; i < frames.Length; i++)
				{
					frames[i] = new Texture2D(4, 4);
					frames[i].name = show + "_" + i;
				}
				ScreenFrameGroup frameGroup = group.AddComponent<ScreenFrameGroup>();
				Host.Set(frameGroup, "frames", frames);
				Host.Set(frameGroup, "sound", show);
				groups.Add(frameGroup);
			}
			RPMScreen screen = go.AddComponent<RPMScreen>();
			Host.Set(screen, "groups", groups.ToArray());
			Host.Set(screen, "touchReceiver", button.GetComponent<DPRaycastReceiver>());
			return screen;
		}
	}
}
