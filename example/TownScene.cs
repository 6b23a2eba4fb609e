using System.Collections.Generic;
using UnityEngine;
using ZenvoRix;

namespace Example
{
	/// <summary>
	/// The town scene "BuildLevel": the level, its 16 x 16 grid of 10-unit tiles, the camera looking
	/// down at the grid's middle tile, the character manager with its helpers and the parents of
	/// animals and traffic, the unlock tables, the drag plane over the grid, the role-play scene
	/// with its sounds, the environment with the shared materials, and the tutorials' manager.
	/// </summary>
	public static class TownScene
	{
		public const int GridSize = 16;
		public const float TileSize = 10f;

		public static void Register()
		{
			EngineHost.RegisterScene("BuildLevel", Build);
		}

		static void Build()
		{
			GameObject grid = Host.Make("Grid");
			City2GridManager gridManager = grid.AddComponent<City2GridManager>();
			Host.Set(gridManager, "width", GridSize);
			Host.Set(gridManager, "height", GridSize);
			Host.Set(gridManager, "tileSize", TileSize);

			// Its view's centre falls on the middle of tile (8, 8), where the first tutorial builds.
			GameObject cameraObject = Host.Make("Main Camera");
			cameraObject.tag = "MainCamera";
			cameraObject.transform.rotation = Quaternion.Euler(60, 0, 0);
			cameraObject.transform.position = new Vector3(85, 0, 85) - cameraObject.transform.forward * 140f;
			Camera camera = cameraObject.AddComponent<Camera>();
			camera.fieldOfView = 60;
			// Touches reach the buildings and the props of an interior; the animals' triggers and the
			// interiors' area boxes are left out.
			camera.cullingMask = ~((1 << 8) | (1 << 12));
			cameraObject.AddComponent<DPRaycastCamera>();
			City2CameraController cameraController = cameraObject.AddComponent<City2CameraController>();
			cameraObject.AddComponent<CameraClippingPlanesHelper>();

			GameObject dragPlane = Host.MakeBox("DragPlane", null, new Vector3(GridSize * TileSize / 2, 0, GridSize * TileSize / 2), new Vector3(GridSize * TileSize, 0.1f, GridSize * TileSize), "Map");
			dragPlane.AddComponent<DPPlaneController>().plane = dragPlane;

			GameObject unlock = Host.Make("ObjectUnlockHelper");
			City2ObjectUnlockHelper unlockHelper = unlock.AddComponent<City2ObjectUnlockHelper>();
			Host.Set(unlockHelper, "unlockAnimalInfos", new List<UnlockInfo>
			{
				Unlock(BuildingType.House, CharactorType.Hippo),
				Unlock(BuildingType.School, CharactorType.Panda),
				Unlock(BuildingType.Harbour, CharactorType.Penguin)
			});
			Host.Set(unlockHelper, "unlockVehicleInfos", new List<UnlockInfo>
			{
				Unlock(BuildingType.BusStop, CharactorType.Bus),
				Unlock(BuildingType.TrainStation, CharactorType.Train),
				Unlock(BuildingType.Airport, CharactorType.PoliceCar)
			});
			unlockHelper.RoadsBuildingTypeList = new List<BuildingType>
			{
				BuildingType.Road, BuildingType.DecoratedRoad, BuildingType.BusStop, BuildingType.Tunnel,
				BuildingType.Bridge, BuildingType.GoldenPandaBridge, BuildingType.RailCrossing
			};
			unlockHelper.RailsBuildingTypeList = new List<BuildingType>
			{
				BuildingType.Railroad, BuildingType.TrainStation, BuildingType.RailTunnel,
				BuildingType.GoldenPandaTrainBridge, BuildingType.RailCrossing
			};

			GameObject characters = Host.Make("CharacterManager");
			City2CharacterManager characterManager = characters.AddComponent<City2CharacterManager>();
			// The animals' parent stands where the interiors do (see InteriorScenes); animals are placed in world coordinates.
			Host.Set(characterManager, "animalsParent", Host.Make("Animals", characters.transform, 1000f, 0f, 0f).transform);
			Host.Set(characterManager, "trafficsParent", Host.Make("Traffics", characters.transform).transform);
			characters.AddComponent<City2RoadVehicleHelper>();
			characters.AddComponent<City2RailVehicleHelper>();
			Host.Set(characters.AddComponent<City2AnimalManageHelper>(), "planeController", dragPlane.GetComponent<DPPlaneController>());
			characters.AddComponent<City2AnimalBubbleHelper>();

			// The role-play scene, its sounds, and the trigger that catches what falls out of the
			// interiors (they stand at x 1000).
			GameObject rolePlay = Host.Make("RolePlayScene");
			RolePlayScene rolePlayScene = rolePlay.AddComponent<RolePlayScene>();
			GameObject underScene = Host.MakeBox("UnderSceneCollider", rolePlay.transform, new Vector3(1000, -20, 0), new Vector3(100, 1, 100));
			underScene.GetComponent<BoxCollider>().isTrigger = true;
			Host.Set(rolePlayScene, "underSceneCollider", underScene.AddComponent<UnderSceneCollider>());
			InteriorScenes.MakeRolePlaySounds(rolePlay.transform);

			// The rain, the poof of an animal sent back to the bar, and the shared materials.
			GameObject environment = Host.Make("Environment");
			GameObject poof = EngineHost.CreatePrefab("AnimalPoof");
			poof.AddComponent<ParticleSystem>();
			City2EnvironmentManager environmentManager = environment.AddComponent<City2EnvironmentManager>();
			Host.Set(environmentManager, "rain", Host.Make("Rain", environment.transform));
			Host.Set(environmentManager, "particlePrefabs", new[] { poof });
			City2MaterialManager materials = environment.AddComponent<City2MaterialManager>();
			Host.Set(materials, "inHouseModel", new Material(Shader.Find("InHouseModel")));
			Host.Set(materials, "normalTile", new Material(Shader.Find("NormalTile")));
			Host.Set(materials, "itemInHouse", new Material(Shader.Find("ItemInHouse")));
			Host.Set(materials, "itemOutside", new Material(Shader.Find("ItemOutside")));

			TutorialManager tutorialManager = TutorialScene.AddTo(cameraController, rolePlayScene);

			// Made last, so the objects it starts have all woken when its Awake builds the town.
			GameObject level = Host.Make("BuildLevel");
			BuildLevel buildLevel = level.AddComponent<BuildLevel>();
			Host.Set(buildLevel, "gridManager", gridManager);
			Host.Set(buildLevel, "unlockHelper", unlockHelper);
			Host.Set(buildLevel, "characterManager", characterManager);
			Host.Set(buildLevel, "cameraController", cameraController);
			Host.Set(buildLevel, "rolePlayScene", rolePlayScene);
			tutorialManager.mapScene = buildLevel;
		}

		static UnlockInfo Unlock(BuildingType building, CharactorType charactor)
		{
			return new UnlockInfo
			{
				buildingName = building.ToString(),
				type = building,
				unlockedCharactors = new List<UnlockedCharactorInfo> { new UnlockedCharactorInfo { type = charactor } }
			};
		}
	}
}
