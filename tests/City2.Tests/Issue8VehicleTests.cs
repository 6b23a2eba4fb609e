using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Example;
using Xunit;

namespace City2.Tests
{
	/// <summary>
	/// Issue 8: the state machine characters run on, and the cars, buses and trains of the town.
	/// </summary>
	public class Issue8VehicleTests : TestWorld
	{
		BuildLevel level;

		/// <summary>The town, its tutorials done (they would build and drive into role play).</summary>
		void LoadTown()
		{
			StartGame();
			level = OpenFinishedTown();
		}

		/// <summary>Drops the elements on the tile one after the other, a frame apart, as the palette does.</summary>
		void Build(int x, int y, params ElementType[] elements)
		{
			foreach (ElementType element in elements)
			{
				level.city2Builder.Build(Tile(x, y), element);
				EngineHost.Step();
			}
		}

		static void Replace(int x, int y, BuildingType type)
		{
			new BuildingModelCreater().BuildBuilding(type, new[] { Tile(x, y) }, default(BuildingOrientation), false);
			EngineHost.Step();
		}

		static List<T> Active<T>() where T : City2Charactor
		{
			return UnityEngine.Object.FindObjectsOfType<T>().Where(c => !c.IsUICopy).ToList();
		}

		/// <summary>At the corner where the eastbound lane enters the tile (x, 8), heading for its next corner.</summary>
		static void PutOnLane(City2Traffic car, int x)
		{
			City2RoadNode entry = (City2RoadNode)Tile(x, 8).Building.roadNodesHelper.Nodes.Find(n => n.type == NodesType.Left_Down);
			car.transform.position = entry.transform.position;
			car.transform.rotation = Quaternion.LookRotation(Vector3.right);
			car.TransformHelper.TargetRoadNode = car.TransformHelper.FindNextNode(entry, true);
		}

		static int State(City2Traffic traffic)
		{
			return traffic.TrafficFSMHelper.FsmSystem.CurrentStateID;
		}

		static bool RunUntil(Func<bool> done, float seconds)
		{
			for (float t = 0; t < seconds; t += Time.deltaTime)
			{
				if (done())
				{
					return true;
				}
				EngineHost.Step();
			}
			return done();
		}

		const ElementType Civic = ElementType.Civic;
		const ElementType Transport = ElementType.Transport;
		const ElementType Water = ElementType.Water;
		const ElementType Rock = ElementType.Rock;

		class ProbeCharactor : City2Charactor
		{
			public void Use(City2CharactorFSMHelper helper)
			{
				charactorFSMHelper = helper;
			}
		}

		/// <summary>Records its calls; its Reason moves on to the next id once.</summary>
		class ProbeState : FSMState
		{
			public readonly List<string> Calls;
			public int NextID;
			public City2CharactorFSMHelper Helper;

			public ProbeState(int id, List<string> calls)
			{
				stateID = id;
				Calls = calls;
			}

			public override void DoBeforeEntering()
			{
				Calls.Add("enter " + stateID);
			}

			public override void DoBeforeLeaving()
			{
				Calls.Add("leave " + stateID);
			}

			public override void Reason(GameObject npc)
			{
				Calls.Add("reason " + stateID);
				if (NextID != 0)
				{
					int next = NextID;
					NextID = 0;
					Helper.SetTransitionStateID(next);
				}
			}

			public override void Execute(GameObject npc)
			{
				Calls.Add("execute " + stateID);
			}
		}

		[Fact]
		public void StateMachineIgnoresUnknownIdsDoesNotReenterAndTicksOnlyWhileEnabled()
		{
			StartGame();
			ProbeCharactor charactor = new GameObject("Probe").AddComponent<ProbeCharactor>();
			City2CharactorFSMHelper helper = new City2CharactorFSMHelper(charactor);
			List<string> calls = new List<string>();
			ProbeState first = new ProbeState(1, calls) { Helper = helper };
			ProbeState second = new ProbeState(2, calls) { Helper = helper };
			helper.FsmSystem.AddState(first);
			helper.FsmSystem.AddState(second);
			helper.FsmSystem.AddState(new ProbeState(2, calls));
			charactor.Use(helper);
			Assert.Same(first, helper.FsmSystem.CurrentState);

			Assert.Null(helper.SetTransitionStateID(7));
			Assert.Same(first, helper.SetTransitionStateID(1));
			Assert.Empty(calls);
			Assert.Same(second, helper.SetTransitionStateID(2));
			Assert.Equal(new[] { "leave 1", "enter 2" }, calls);
			Assert.Equal(1, helper.FsmSystem.PreviousStateID);

			// Reason leaves for state 1 and the same frame executes state 1.
			calls.Clear();
			second.NextID = 1;
			EngineHost.Step();
			Assert.Equal(new[] { "reason 2", "leave 2", "enter 1", "execute 1" }, calls);

			calls.Clear();
			charactor.enabled = false;
			EngineHost.Run(0.1f);
			Assert.Empty(calls);
			charactor.enabled = true;
			EngineHost.Step();
			Assert.Equal(new[] { "reason 1", "execute 1" }, calls);
		}

		[Fact]
		public void CarsFillTheSlotsDriveThroughTunnelsAndJunctionsAndAreTrimmed()
		{
			LoadTown();
			// A road between tunnels at (3, 8) and (10, 8), a side road down from (7, 8), six houses.
			for (int x = 3; x <= 10; x++)
			{
				Build(x, 8, Transport);
			}
			Build(3, 8, Rock);
			Build(10, 8, Rock);
			Build(7, 7, Transport);
			for (int x = 4; x <= 9; x++)
			{
				Build(x, 9, Civic);
			}
			// Nine roads give floor(9^0.88) = 6 slots; six houses fill them.
			List<City2Traffic> cars = Active<City2Traffic>();
			Assert.Equal(6, cars.Count);

			Dictionary<City2Traffic, Vector3> last = cars.ToDictionary(c => c, c => c.transform.position);
			Dictionary<City2Traffic, City2RoadNode> target = cars.ToDictionary(c => c, c => c.TransformHelper.TargetRoadNode);
			HashSet<TileIndex> leftJunctionTo = new HashSet<TileIndex>();
			bool throughTunnel = false;
			TileIndex junction = new TileIndex(7, 8);
			for (float t = 0; t < 40; t += Time.deltaTime)
			{
				EngineHost.Step();
				foreach (City2Traffic car in cars)
				{
					if (Vector3.Distance(car.transform.position, last[car]) > 20)
					{
						throughTunnel |= car.BoundBuilding is ChangeModelTunnel && car.BoundBuilding.Tiles[0].Index != target[car].tileIndex;
					}
					City2RoadNode next = car.TransformHelper.TargetRoadNode;
					if (next != target[car] && target[car] != null && next != null && target[car].tileIndex == junction && next.tileIndex != junction)
					{
						leftJunctionTo.Add(next.tileIndex);
					}
					last[car] = car.transform.position;
					target[car] = next;
				}
			}
			Assert.True(throughTunnel);
			Assert.Contains(new TileIndex(7, 7), leftJunctionTo);
			Assert.True(leftJunctionTo.Count >= 2);

			// Eight roads keep 6 slots; seven leave 5.
			Replace(7, 7, BuildingType.Pond);
			Assert.Equal(6, Active<City2Traffic>().Count);
			Replace(10, 8, BuildingType.Pond);
			Assert.Equal(5, Active<City2Traffic>().Count);
			EngineHost.Run(5);
			Assert.All(Active<City2Traffic>(), car => Assert.NotNull(car.TransformHelper.TargetRoadNode));
		}

		/// <summary>Eight roads along row 8 give 6 slots; five houses beside them, five cars.</summary>
		void BuildRoadWithFiveCars(BuildingType special, CharactorType secondVehicle)
		{
			LoadTown();
			UnityEngine.Object.FindObjectOfType<City2ObjectUnlockHelper>().UnlockVehicleInfoDictionary[special].Add(new UnlockedCharactorInfo { type = secondVehicle });
			for (int x = 2; x <= 9; x++)
			{
				Build(x, 8, Transport);
			}
			for (int x = 3; x <= 7; x++)
			{
				Build(x, 9, Civic);
			}
			Assert.Equal(5, Active<City2Traffic>().Count);
		}

		[Fact]
		public void ASpecialBuildingWithTwoVehiclesKeepsTrafficToTheRoadSlots()
		{
			// An airport with a bus besides its police car: the police car takes the free slot, the bus a car's.
			BuildRoadWithFiveCars(BuildingType.Airport, CharactorType.Bus);
			new BuildingModelCreater().BuildBuilding(BuildingType.Airport, new[] { Tile(3, 10), Tile(4, 10), Tile(5, 10), Tile(3, 11), Tile(4, 11), Tile(5, 11) }, default(BuildingOrientation), false);
			EngineHost.Step();
			Assert.Equal(6, Active<City2Traffic>().Count);
			Assert.Equal(4, Active<City2Traffic>().Count(c => c.Type == CharactorType.Car));
		}

		[Fact]
		public void ARemovedBusStopWithTwoVehiclesTakesOffOnlyTheCarOverTheSlots()
		{
			BuildRoadWithFiveCars(BuildingType.BusStop, CharactorType.PoliceCar);
			Build(8, 8, Civic);
			Assert.Equal(6, Active<City2Traffic>().Count);
			Assert.Equal(4, Active<City2Traffic>().Count(c => c.Type == CharactorType.Car));

			// Seven roads give 5 slots: one car over them is taken off, with the stop's bus and police car.
			Replace(8, 8, BuildingType.Pond);
			Assert.Equal(3, Active<City2Traffic>().Count);
		}

		[Fact]
		public void CarsQueueBehindAHaltedCarWaitAtACrossingWhileAnAnimalCrossesAndRolePlayReleasesThem()
		{
			LoadTown();
			// A decorated road (no crossings) from (2, 8) to (9, 8), two houses: two cars.
			for (int x = 2; x <= 9; x++)
			{
				Build(x, 8, Transport, Water);
			}
			Build(4, 9, Civic);
			Build(6, 9, Civic);
			List<City2Traffic> cars = Active<City2Traffic>();
			Assert.Equal(2, cars.Count);
			City2Traffic front = cars[0];
			City2Traffic behind = cars[1];

			// On the eastbound lane: the front one halted on (6, 8) as at a stop, the other from (3, 8).
			PutOnLane(front, 6);
			front.TrafficFSMHelper.SetTransitionStateID(CharactorState.TrafficIdle);
			PutOnLane(behind, 3);
			behind.TrafficFSMHelper.SetTransitionStateID(CharactorState.Drive);
			Assert.True(RunUntil(() => State(behind) == CharactorState.TrafficStop || State(behind) == CharactorState.TrafficIdle, 20), "never queued");
			Vector3 held = behind.transform.position;
			EngineHost.Run(1);
			Assert.Equal(held, behind.transform.position);
			front.TrafficFSMHelper.SetTransitionStateID(CharactorState.Drive);
			Assert.True(RunUntil(() => State(behind) == CharactorState.Drive, 5));
			EngineHost.Run(1);
			Assert.NotEqual(held, behind.transform.position);

			// A road piece in the middle, laid again until its crossing rolls on (every miss raises the chance).
			City2TriggerZebra zebra = null;
			for (int i = 0; i < 5 && zebra == null; i++)
			{
				Replace(5, 8, BuildingType.Road);
				zebra = Tile(5, 8).Building.GetComponentInChildren<City2TriggerZebra>();
			}
			Assert.NotNull(zebra);

			// An animal walking onto the crossing (from away, and not just out of a building) waits at
			// its near end, then crosses while cars wait.
			City2Animal animal = null;
			Assert.True(RunUntil(() => Host.Get(zebra, "zebraState").ToString() == "OnlyTafficsCross"
				&& (animal = Active<City2Animal>().FirstOrDefault(a => a.AnimalFSMHelper.FsmSystem.CurrentStateID == CharactorState.Move
				&& Time.realtimeSinceStartup - a.AnimalFSMHelper.EnterBuildingLastTime > a.AnimalFSMHelper.EnterBuildingGapTime
				&& Vector3.Distance(a.transform.position, zebra.transform.position) > 8)) != null, 30), "no animal free to cross");
			animal.transform.position = zebra.transform.position + new Vector3(0, 0, -3);
			List<string> phases = new List<string> { Host.Get(zebra, "zebraState").ToString() };
			Assert.True(RunUntil(() =>
			{
				string phase = Host.Get(zebra, "zebraState").ToString();
				if (phase != phases[phases.Count - 1])
				{
					phases.Add(phase);
				}
				return phase == "OnlyAnimalsCross";
			}, 20));
			Assert.Equal(new[] { "OnlyTafficsCross", "AllWaiting", "OnlyAnimalsCross" }, phases);

			// A car driving onto the crossing now waits (the other car taken off the road).
			City2CharacterManager.Instance.CharactorObjectPool.DisableCharactor(CharactorType.Car, behind);
			front.transform.position = zebra.transform.position + new Vector3(0, 0, 4);
			EngineHost.Run(0.1f);
			Assert.Equal(CharactorState.TrafficIdle, State(front));

			// Role play releases the crossing: the car drives on.
			FieldInfo currentBuilding = typeof(RolePlayScene).GetField("currentBuilding", BindingFlags.NonPublic | BindingFlags.Static);
			currentBuilding.SetValue(null, Tile(4, 9).Building);
			EngineHost.Step();
			Assert.Equal(CharactorState.Drive, State(front));
			Assert.Equal("OnlyTafficsCross", Host.Get(zebra, "zebraState").ToString());
			currentBuilding.SetValue(null, null);
		}

		[Fact]
		public void ABusStopGetsABusThatArrivesAtAnotherStopHaltsAndDrivesOn()
		{
			LoadTown();
			// A decorated road from (2, 8) to (9, 8) with bus stops at (3, 8) and (8, 8).
			for (int x = 2; x <= 9; x++)
			{
				Build(x, 8, x == 3 || x == 8 ? new[] { Transport, Civic } : new[] { Transport, Water });
			}
			List<City2Traffic_Bus> buses = Active<City2Traffic_Bus>();
			Assert.Equal(2, buses.Count);
			City2Traffic_Bus bus = buses[0];

			int arrivals = 0;
			bus.TransformHelper.OnArrivedDiffStation += () => arrivals++;
			Assert.True(RunUntil(() => arrivals == 2, 60));
			City2Tile stop;
			Assert.True(City2GridManager.TryGetTile(bus.TransformHelper.PreviousRoadNode.tileIndex, out stop));
			Assert.Equal(BuildingType.BusStop, stop.Building.Type);

			// Riders halt it (2001) and send it on (2002).
			bus.TrafficFSMHelper.SetTransitionStateID(2001);
			Vector3 halted = bus.transform.position;
			EngineHost.Run(1);
			Assert.Equal(halted, bus.transform.position);
			bus.TrafficFSMHelper.SetTransitionStateID(2002);
			EngineHost.Run(1);
			Assert.NotEqual(halted, bus.transform.position);
		}

		[Fact]
		public void RailBundlesGetTrainsThatRunThroughTunnelsAndStationsUntilTheBundleBreaks()
		{
			LoadTown();
			// Eight rails from (3, 8) to (10, 8): two trains' worth, but one without a station.
			for (int x = 3; x <= 10; x++)
			{
				Build(x, 8, Transport, Transport);
			}
			Assert.Single(Active<City2Train>());
			Build(6, 8, Civic);
			Build(3, 8, Rock);
			EngineHost.Step();
			List<City2Train> trains = Active<City2Train>();
			Assert.Equal(2, trains.Count);
			Assert.All(trains, train => Assert.Equal("Traffics", train.transform.parent.name));
			// Grown to full size, the carriage sits on the anchor behind the head at every step it runs.
			EngineHost.Run(4);

			HashSet<int> states = new HashSet<int>();
			for (float t = 0; t < 40; t += Time.deltaTime)
			{
				EngineHost.Step();
				foreach (City2Train train in trains)
				{
					states.Add(train.TrainFSMHelper.FsmSystem.CurrentStateID);
					Assert.True(Vector3.Distance(train.TransformHelper.AnchorTrans.position, train.TransformHelper.CarriageTrans.position) < 0.01f);
				}
			}
			// Following the rails, into, through and out of the tunnel, and through the station.
			Assert.Subset(states, new HashSet<int> { 2011, 2013, 2015, 2016 });

			// Rails cut into twos: no bundle of three is left.
			Replace(5, 8, BuildingType.Pond);
			Replace(8, 8, BuildingType.Pond);
			Assert.Empty(Active<City2Train>());
		}

		[Fact]
		public void ATrainHandedBackFromRolePlayRunsTheWayItFaces()
		{
			LoadTown();
			for (int x = 4; x <= 6; x++)
			{
				Build(x, 8, Transport, Transport);
			}
			EngineHost.Step();
			City2CharactorObjectPool pool = City2CharacterManager.Instance.CharactorObjectPool;
			Transform carriage = new GameObject("RPMCarriage").transform;
			carriage.position = new Vector3(54, 0, 81);

			carriage.eulerAngles = new Vector3(0, 90, 0);
			pool.ReplaceRPMTrainWithTrain(carriage, carriage.position, carriage.localEulerAngles);
			City2Train train = Active<City2Train>().Single();
			Assert.True(train.TransformHelper.TargetRailNode.transform.position.x > 54);
			// The hand-back asks for ids the train has no state for: the previous state is the one it was in.
			Assert.Equal(2011, train.TrainFSMHelper.FsmSystem.PreviousStateID);

			carriage.eulerAngles = new Vector3(0, -90, 0);
			pool.ReplaceRPMTrainWithTrain(carriage, carriage.position, carriage.localEulerAngles);
			Assert.True(train.TransformHelper.TargetRailNode.transform.position.x < 54);
		}
	}
}
