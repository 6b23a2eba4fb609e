using System.Collections.Generic;
using Example;
using UnityEngine;
using Xunit;

namespace City2.Tests
{
	/// <summary>
	/// Issue 9, the animals: the animal bar, roaming, visiting buildings, buses and boats, zebras,
	/// the title animals and saving.
	/// </summary>
	public class Issue9AnimalTests : TestWorld
	{
		BuildLevel level;

		/// <summary>The town, its tutorials done (the animals' bubbles wait for them).</summary>
		void OpenTown()
		{
			level = OpenFinishedTown();
		}

		City2Building Build(int x, int y, params ElementType[] elements)
		{
			City2Building building = null;
			foreach (ElementType element in elements)
			{
				building = level.city2Builder.Build(Tile(x, y), element);
			}
			return building;
		}

		static City2CharactorObjectPool Pool
		{
			get { return City2CharacterManager.Instance.CharactorObjectPool; }
		}

		static int State(City2Animal animal)
		{
			return animal.AnimalFSMHelper.FsmSystem.CurrentStateID;
		}

		static bool Playing(City2Animal animal, AnimalAnimationEnum clip)
		{
			return animal.GetComponentInChildren<Animation>().IsPlaying(clip.ToString());
		}

		[Fact]
		public void BuildingUnlocksAnimalsIntoTheBarFromWhichTheyAreDraggedIntoTheTown()
		{
			StartGame();
			OpenTown();
			List<City2Animal> bar = Pool.GetAllAnimalsOnUI(false);
			Assert.Equal(6, bar.Count);
			Assert.Empty(Pool.GetAllAnimalsOnUI(true));

			// A house by a road unlocks the hippos: their copies show on the bar and their partners
			// come out of the house, celebrating the new building.
			for (int x = 5; x <= 10; x++)
			{
				Build(x, 7, ElementType.Transport);
			}
			Build(8, 8, ElementType.Civic);
			List<City2Animal> shown = Pool.GetAllAnimalsOnUI(true);
			Assert.Equal(2, shown.Count);
			Assert.All(shown, a => Assert.Equal(CharactorType.Hippo, a.Type));
			City2Animal hippo = shown[0].BoundUiOrSceneAnimal;
			Assert.True(hippo.gameObject.activeInHierarchy);
			Assert.Equal(City2ObjectAnimalState.AnimalSceneCelbrateStateID, State(hippo));
			Assert.True(Playing(hippo, AnimalAnimationEnum.Waving));

			// Dragged from the bar onto bare ground by the road, the hippo is put there and walks.
			HostCommands.Tap("AnimalTab");
			EngineHost.Run(1);
			Vector2 copy = HostCommands.ScreenPointOf(shown[0].gameObject);
			Vector3 ground = Camera.main.WorldToScreenPoint(Tile(7, 6).Position);
			HostCommands.Touch(copy.x, copy.y);
			HostCommands.Move(copy.x, copy.y + 20);
			HostCommands.Move(ground.x, ground.y);
			HostCommands.Release();
			Vector3 dropped = hippo.transform.position;
			Assert.True((dropped - Tile(7, 6).Position).magnitude < 3);
			EngineHost.Run(1);
			Assert.Equal(CharactorState.Move, State(hippo));
			Assert.True(Playing(hippo, AnimalAnimationEnum.Walk01));
			Assert.True((hippo.transform.position - dropped).magnitude > 1);

			// Released over the bar, the other one goes back.
			City2Animal other = shown[1].BoundUiOrSceneAnimal;
			copy = HostCommands.ScreenPointOf(shown[1].gameObject);
			HostCommands.Touch(copy.x, copy.y);
			HostCommands.Move(copy.x, copy.y + 20);
			HostCommands.Move(ground.x, ground.y);
			HostCommands.Move(copy.x, copy.y);
			HostCommands.Release();
			Assert.False(other.gameObject.activeSelf);
			Assert.Single(Pool.GetAllEnableAnimalsOnMapScene());

			// Dragged out again, it comes back into the town.
			HostCommands.Touch(copy.x, copy.y);
			HostCommands.Move(copy.x, copy.y + 20);
			HostCommands.Move(ground.x, ground.y);
			HostCommands.Release();
			Assert.True(other.gameObject.activeSelf);
			Assert.True((other.transform.position - Tile(7, 6).Position).magnitude < 3);
		}

		[Fact]
		public void PandasComingOutOfTheSchoolWalkToTheRoadBesideIt()
		{
			StartGame();
			OpenTown();
			for (int x = 3; x <= 12; x++)
			{
				Build(x, 7, ElementType.Transport);
			}
			Build(4, 8, ElementType.Civic);
			Build(5, 8, ElementType.Civic);
			Build(4, 9, ElementType.Civic);
			City2Building school = Build(5, 9, ElementType.Civic, ElementType.Civic);
			Assert.Equal(BuildingType.School, school.Type);
			List<City2Animal> pandas = Pool.GetAllEnableAnimalsOnMapScene().FindAll(a => a.Type == CharactorType.Panda);
			Assert.Equal(2, pandas.Count);

			// They appear at its centre, two tiles from the road, and set off for the nearest corner.
			EngineHost.Run(3);
			Assert.All(pandas, panda => Assert.NotNull(panda.TransformHelper.TargetEdgeNode));
			Assert.All(pandas, panda => Assert.True((panda.transform.position - school.transform.position).magnitude > 2));
		}

		[Fact]
		public void AnAnimalInTheTownShowsNoSleepMask()
		{
			StartGame();
			OpenTown();
			City2Animal hippo = BuildRoadWithHippos()[0];
			EngineHost.Run(5);
			Assert.Equal(CharactorState.Move, State(hippo));
			Assert.Equal(Vector3.zero, hippo.transform.Find("AnimalModel/SleepMask").localScale);
		}

		[Fact]
		public void AnimalsRoamTheSidewalksScaledByTheZoomWithBubblesComingAndGoing()
		{
			StartGame();
			OpenTown();
			// The house stands off the road's corner, where the hippos step onto its sidewalk but
			// never visit it.
			for (int x = 3; x <= 10; x++)
			{
				Build(x, 7, ElementType.Transport);
			}
			Build(2, 8, ElementType.Civic);
			List<City2Animal> hippos = Pool.GetAllEnableAnimalsOnMapScene();
			Assert.Equal(2, hippos.Count);
			EngineHost.Step();
			Assert.Equal(1 + (140f - 45) * 4 / 105, hippos[0].transform.localScale.x, 2);

			// Each walks on along the sidewalks, and a bubble shows over one of them, then goes.
			List<TileIndex>[] tiles = { new List<TileIndex>(), new List<TileIndex>() };
			int bubbleOver = -1;
			bool bubbleGone = false;
			for (int second = 0; second < 40; second++)
			{
				EngineHost.Run(1);
				for (int i = 0; i < 2; i++)
				{
					City2EdgeNode node = hippos[i].TransformHelper.TargetEdgeNode;
					if (node != null && !tiles[i].Contains(node.tileIndex))
					{
						tiles[i].Add(node.tileIndex);
					}
					bool bubble = hippos[i].AnimalSpeechBubble.cameraFacingBillboard.gameObject.activeSelf;
					bubbleGone |= bubbleOver == i && !bubble;
					bubbleOver = bubbleOver < 0 && bubble ? i : bubbleOver;
				}
			}
			Assert.True(tiles[0].Count >= 4 && tiles[1].Count >= 4);
			Assert.True(bubbleGone);

			HostCommands.Pinch(2);
			float distance = Camera.main.GetComponent<City2CameraController>().GetDistanceFromCameraToGround();
			Assert.True(distance < 140);
			Assert.Equal(Mathf.Clamp(1 + (distance - 45) * 4 / 105, 1, 5), hippos[0].transform.localScale.x, 2);
		}

		/// <summary>Runs frames until the animal is in that state (at most three minutes).</summary>
		static void WaitFor(City2Animal animal, int state)
		{
			for (int frame = 0; frame < 9000 && State(animal) != state; frame++)
			{
				EngineHost.Step();
			}
			Assert.Equal(state, State(animal));
		}

		static void WaitWhile(City2Animal animal, int state)
		{
			for (int frame = 0; frame < 3000 && State(animal) == state; frame++)
			{
				EngineHost.Step();
			}
			Assert.NotEqual(state, State(animal));
		}

		[Fact]
		public void AnimalsVisitBuildingsAndSailBetweenHarbours()
		{
			StartGame();
			OpenTown();
			for (int x = 2; x <= 9; x++)
			{
				Build(x, 7, ElementType.Transport);
			}
			City2Building house = Build(3, 8, ElementType.Civic);
			City2Animal hippo = Pool.GetAllEnableAnimalsOnMapScene()[0];
			Build(5, 8, ElementType.Water, ElementType.Water, ElementType.Civic);
			Build(6, 8, ElementType.Water);
			Build(7, 8, ElementType.Water);
			Build(8, 8, ElementType.Water, ElementType.Water, ElementType.Civic);
			City2Animal penguin = Pool.GetAllEnableAnimalsOnMapScene().Find(a => a.Type == CharactorType.Penguin);

			// The hippo goes into the house, plays there and comes out onto the sidewalk.
			WaitFor(hippo, 1017);
			Assert.Same(house, hippo.BoundBuilding);
			Assert.Contains(hippo, house.AnimalsInBuildingList);
			WaitFor(hippo, 1020);
			WaitFor(hippo, 1019);
			WaitFor(hippo, CharactorState.Move);
			Assert.Null(hippo.BoundBuilding);
			Assert.DoesNotContain(hippo, house.AnimalsInBuildingList);

			// The penguin takes a boat from one harbour and lands at the other.
			WaitFor(penguin, 1029);
			City2Building from = penguin.BoundBuilding;
			Assert.Equal(BuildingType.Harbour, from.Type);
			EngineHost.Run(1);
			Assert.Equal(Vector3.one, penguin.AnimalBoatObjectHelper.transform.GetChild(0).localScale);
			WaitWhile(penguin, 1029);
			Vector3 landed = penguin.transform.position;
			City2Tile to;
			Assert.True(City2GridManager.TryGetTileByPosition(landed, out to));
			Assert.Equal(BuildingType.Harbour, to.Building.Type);
			Assert.NotSame(from, to.Building);
			EngineHost.Run(1);
			Assert.Equal(CharactorState.Move, State(penguin));
			Assert.DoesNotContain(penguin, from.AnimalsInBuildingList);
			Assert.Equal(Vector3.zero, penguin.AnimalBoatObjectHelper.transform.GetChild(0).localScale);
		}

		[Fact]
		public void AHippoOutOfTheHouseWalksAtTheTownsScale()
		{
			StartGame();
			OpenTown();
			City2Animal hippo = BuildRoadWithHippos()[0];
			Build(5, 8, ElementType.Civic);

			WaitFor(hippo, 1019);
			WaitFor(hippo, CharactorState.Move);
			float distance = Camera.main.GetComponent<City2CameraController>().GetDistanceFromCameraToGround();
			Assert.Equal(1 + (distance - 45) * 4 / 105, hippo.transform.localScale.x, 2);
		}

		[Fact]
		public void AnAnimalTakenOutOfItsPlayKeepsTheStateItWasPutIn()
		{
			StartGame();
			OpenTown();
			City2Animal hippo = BuildRoadWithHippos()[0];
			Build(5, 8, ElementType.Civic);

			// Taken into a room while it plays, as the bar's drag does, before the play's time is up.
			WaitFor(hippo, 1020);
			hippo.AnimalFSMHelper.SetTransitionStateID(CharactorState.RPMIdle);
			EngineHost.Run(3);
			Assert.Equal(CharactorState.RPMIdle, State(hippo));
		}

		[Fact]
		public void AnimalsRideTheBusFromStopToStop()
		{
			StartGame();
			OpenTown();
			List<City2Animal> hippos = BuildRoadWithHippos();
			BuildBusStops();

			// One queues at a stop, a bus takes it in and lets it off at a stop.
			City2Animal hippo = WaitForAny(hippos, 1026);
			City2Traffic bus = (City2Traffic)hippo.BoundCharactor;
			Assert.Equal(Vector3.zero, hippo.transform.localScale);
			Assert.Equal(CharactorState.Drive, bus.TrafficFSMHelper.FsmSystem.CurrentStateID);
			WaitFor(hippo, 1025);
			Assert.Equal(CharactorState.TrafficIdle, bus.TrafficFSMHelper.FsmSystem.CurrentStateID);
			City2Tile tile;
			Assert.True(City2GridManager.TryGetTileByPosition(bus.transform.position, out tile));
			Assert.Equal(BuildingType.BusStop, tile.Building.Type);
			WaitFor(hippo, CharactorState.Move);
			Assert.Null(hippo.BoundCharactor);
			Assert.True(hippo.transform.localScale.x > 1);
		}

		[Fact]
		public void ABusRiderGetsOffAtAnotherStopThanTheOneItBoardedAt()
		{
			StartGame();
			OpenTown();
			List<City2Animal> hippos = BuildRoadWithHippos();
			BuildBusStops();

			// The second rider boards at the stop on (7, 7) while the bus is still on (6, 7).
			for (int ride = 0; ride < 2; ride++)
			{
				City2Animal hippo = WaitForAny(hippos, 1024);
				TileIndex boardedAt, leftAt;
				Assert.True(City2GridManager.TryGetTileIndexByPosition(hippo.transform.position, out boardedAt));
				WaitFor(hippo, 1025);
				Assert.True(City2GridManager.TryGetTileIndexByPosition(hippo.transform.position, out leftAt));
				Assert.Equal(BuildingType.BusStop, Tile(leftAt.x, leftAt.y).Building.Type);
				Assert.NotEqual(boardedAt, leftAt);
			}
		}

		[Fact]
		public void ABusRiderThatGotOffWalksOnBeforeItQueuesAgain()
		{
			StartGame();
			OpenTown();
			List<City2Animal> hippos = BuildRoadWithHippos();
			BuildBusStops();

			City2Animal hippo = WaitForAny(hippos, 1025);
			WaitFor(hippo, CharactorState.Move);
			Vector3 off = hippo.transform.position;
			float offAt = Time.realtimeSinceStartup;
			while (Time.realtimeSinceStartup - offAt < hippo.AnimalFSMHelper.EnterBuildingGapTime)
			{
				EngineHost.Step();
				Assert.NotEqual(CharactorState.TrainStationQueueing, State(hippo));
			}
			Assert.True(Vector3.Distance(off, hippo.transform.position) > 1);
		}

		/// <summary>Bus stops on (4, 7) and (7, 7) of that road.</summary>
		void BuildBusStops()
		{
			Build(4, 7, ElementType.Civic);
			Build(7, 7, ElementType.Civic);
		}

		/// <summary>A road from x 3 to 8 on row 7 and a house off its corner, whose hippos walk it.</summary>
		List<City2Animal> BuildRoadWithHippos()
		{
			for (int x = 3; x <= 8; x++)
			{
				Build(x, 7, ElementType.Transport);
			}
			Build(2, 8, ElementType.Civic);
			return Pool.GetAllEnableAnimalsOnMapScene();
		}

		[Fact]
		public void AnimalsWaitAtAnActiveZebraAndCrossInTheirPhase()
		{
			StartGame();
			OpenTown();
			List<City2Animal> hippos = BuildRoadWithHippos();
			Tile(6, 7).Building.zebraHelper.UpdateZebraActiveState(true);

			City2Animal hippo = WaitForAny(hippos, CharactorState.WaitZebra);
			bool upperSide = hippo.transform.position.z > Tile(6, 7).Position.z;
			WaitFor(hippo, CharactorState.RunZebra);
			WaitFor(hippo, CharactorState.AboveZebra);
			WaitFor(hippo, CharactorState.Move);
			Assert.NotEqual(upperSide, hippo.transform.position.z > Tile(6, 7).Position.z);
		}

		[Fact]
		public void AnAnimalTheZebraLetsGoOfCrossesAndWalksOn()
		{
			StartGame();
			OpenTown();
			List<City2Animal> hippos = BuildRoadWithHippos();
			Tile(6, 7).Building.zebraHelper.UpdateZebraActiveState(true);

			// Set off the crossing's trigger at its near end, it is no longer held there.
			City2Animal hippo = WaitForAny(hippos, CharactorState.RunZebra);
			Vector3 near = hippo.TransformHelper.EnterTrans.position;
			bool upperSide = near.z > Tile(6, 7).Position.z;
			hippo.transform.position = near + (near - hippo.TransformHelper.ExitTrans.position).normalized * 5;
			WaitFor(hippo, CharactorState.Move);
			Assert.NotEqual(upperSide, hippo.transform.position.z > Tile(6, 7).Position.z);
		}

		/// <summary>Runs frames until one of the animals is in that state (at most three minutes).</summary>
		static City2Animal WaitForAny(List<City2Animal> animals, int state)
		{
			City2Animal found = null;
			for (int frame = 0; frame < 9000 && found == null; frame++)
			{
				EngineHost.Step();
				found = animals.Find(a => State(a) == state);
			}
			Assert.NotNull(found);
			return found;
		}

		[Fact]
		public void ALostBuildingOrBusResetsTheAnimal()
		{
			StartGame();
			OpenTown();
			List<City2Animal> hippos = BuildRoadWithHippos();

			// Four houses make a school in the place of the one it is in.
			Build(5, 8, ElementType.Civic);
			City2Animal hippo = WaitForAny(hippos, 1020);
			Build(6, 8, ElementType.Civic);
			Build(5, 9, ElementType.Civic);
			Build(6, 9, ElementType.Civic, ElementType.Civic);
			EngineHost.Run(0.1f);
			Assert.Equal(CharactorState.Move, State(hippo));
			Assert.True(hippo.BoundBuilding == null);
			Assert.False(hippo.IgnoreCameraDistanceScaling);

			// The bus it rides leaves the town: it is back on its feet.
			BuildBusStops();
			hippo = WaitForAny(hippos, 1026);
			Pool.DisableCharactor(CharactorType.Bus, (City2Traffic)hippo.BoundCharactor);
			EngineHost.Run(0.1f);
			Assert.Equal(CharactorState.Move, State(hippo));
			Assert.Null(hippo.BoundCharactor);
			Assert.True(hippo.transform.localScale.x > 1);
		}

		[Fact]
		public void ASavedTownGetsItsAnimalsBackWithTheirItems()
		{
			StartGame();
			OpenTown();
			List<City2Animal> hippos = BuildRoadWithHippos();
			EngineHost.Run(5);
			hippos.Sort((a, b) => a.IndexOfCurrentType.CompareTo(b.IndexOfCurrentType));
			GameObject hat;
			Assert.True(City2ObjectHelper.TryGetMapSceneRPMItemByType(RPMItemType.Helmet_01, out hat));
			hippos[1].GetComponentInChildren<AnimalHeadAttachPoint>().TryAttachImmediatly(hat.GetComponent<RPMItem>());
			Vector3[] places = { hippos[0].transform.position, hippos[1].transform.position };
			level.SaveData(false);

			OpenTown();
			List<City2Animal> back = Pool.GetAllEnableAnimalsOnMapScene();
			Assert.Equal(2, back.Count);
			back.Sort((a, b) => a.IndexOfCurrentType.CompareTo(b.IndexOfCurrentType));
			for (int i = 0; i < 2; i++)
			{
				Assert.True((back[i].transform.position - places[i]).magnitude < 5);
			}
			Assert.Empty(back[0].GetAttachedItem());
			Assert.Equal(RPMItemType.Helmet_01, back[1].GetAttachedItem()[AnimalAttachPointType.Hat]);
			Assert.Equal(CharactorState.Move, State(back[1]));
		}

		[Fact]
		public void AClipPlayedAtRandomRunsOnBeforeItReturnsToTheDefaultClip()
		{
			StartGame();
			GameObject prop = new GameObject("Prop");
			prop.SetActive(false);
			Animation animation = prop.AddComponent<Animation>();
			AnimationClip wave = Host.Clip("Wave", 1f);
			AnimationClip jump = Host.Clip("Jump", 1f);
			animation.AddClip(wave, "Wave");
			animation.AddClip(jump, "Jump");
			PlayAnimationRandomly random = prop.AddComponent<PlayAnimationRandomly>();
			Host.Set(random, "animationClips", new[] { wave, jump });
			Host.Set(random, "returnToDefaultClip", true);
			Host.Set(random, "minRandomTime", 0.1f);
			Host.Set(random, "maxRandomTime", 0.1f);
			prop.SetActive(true);

			// Drawn after 0.1 s, the first clip plays on; the next one waits for the default clip's return.
			EngineHost.Run(0.6f);
			Assert.True(animation["Wave"].time > 0.3f);
		}

		[Fact]
		public void TitleAnimalsWalkTheirPathsAndHoppaInItsHatWavesWhenMeeting()
		{
			StartGame();
			SplashScreenAnimal title = Object.FindObjectOfType<SplashScreenAnimal>();
			EngineHost.Run(0.1f);
			City2Animal hoppa = (City2Animal)Host.Get(title, "hoppaAnimal");
			Assert.Equal(CharactorType.Hippo, hoppa.Type);
			AttachPoint head = hoppa.GetComponentInChildren<AnimalHeadAttachPoint>();
			Assert.Equal(RPMItemType.Helmet_01, ((RPMItem)head.AttachedObject).ItemType);
			Assert.True(Playing(hoppa, AnimalAnimationEnum.Waving));

			// Hoppa and the panda walk their hello paths towards each other until they meet.
			EngineHost.Run(3);
			Vector3 walked = hoppa.transform.position;
			EngineHost.Run(1);
			Assert.True(hoppa.transform.position.x > walked.x + 0.5f);
			int frames = 0;
			while (!(bool)Host.Get(title, "isMeeting") && frames++ < 500)
			{
				EngineHost.Step();
			}
			Assert.True((bool)Host.Get(title, "isMeeting"));
			Assert.True(Playing(hoppa, AnimalAnimationEnum.Waving));
			Vector3 met = hoppa.transform.position;
			EngineHost.Run(1);
			Assert.Equal(met, hoppa.transform.position);
			EngineHost.Run(2);
			Assert.True(hoppa.transform.position.x > met.x + 0.5f);
		}
	}
}
