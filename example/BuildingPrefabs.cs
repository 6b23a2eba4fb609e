using System.Collections.Generic;
using UnityEngine;

namespace Example
{
	/// <summary>
	/// The building prefabs of the ObjectHelper asset, one per building type the combination table
	/// builds. Road and rail pieces carry their sub-models, whose model prefabs (one per neighbour key
	/// "URDL") hold the corner nodes of right-hand traffic; their tiles' sidewalk corners are
	/// City2EdgeNodes on the piece itself. Enterable buildings are RolePlayBuildings with a bubble.
	/// </summary>
	public static class BuildingPrefabs
	{
		// A corner node stands this far from its tile's centre along x and z.
		const float corner = 4f;
		const float tileSize = TownScene.TileSize;

		static readonly NodesType[] corners = { NodesType.Left_Up, NodesType.Right_Up, NodesType.Right_Down, NodesType.Left_Down };
		static readonly Vector3[] cornerPositions = { new Vector3(-corner, 0, corner), new Vector3(corner, 0, corner), new Vector3(corner, 0, -corner), new Vector3(-corner, 0, -corner) };
		// Per side (up, right, down, left): the corner where traffic comes in from that side, and
		// the corner where it leaves towards it.
		static readonly int[] entryCorner = { 0, 1, 2, 3 };
		static readonly int[] exitCorner = { 1, 2, 3, 0 };

		public static void Fill(City2ObjectHelper helper, Transform prefabs)
		{
			Transform models = Host.Make("SubModels", prefabs).transform;
			Transform holder = Host.Make("Buildings", prefabs).transform;
			List<GameObject> buildings = new List<GameObject>();

			buildings.Add(Enterable(holder, BuildingType.House));
			buildings.Add(Enterable(holder, BuildingType.School));
			buildings.Add(Enterable(holder, BuildingType.Airport));
			buildings.Add(Water(holder, BuildingType.Pond));
			buildings.Add(Water(holder, BuildingType.Beach));
			GameObject harbour = Water(holder, BuildingType.Harbour);
			buildings.Add(harbour);

			Dictionary<string, GameObject> roadModels = PathModels(models, "Road", false, false);
			Dictionary<string, GameObject> railModels = PathModels(models, "Rail", true, false);
			buildings.Add(Road<ChangeModelBuilding>(holder, BuildingType.Road, roadModels));
			buildings.Add(Road<ChangeModelBuilding>(holder, BuildingType.BusStop, roadModels));
			GameObject decoratedRoad = Road<ChangeModelBuilding>(holder, BuildingType.DecoratedRoad, roadModels);
			SubModels(decoratedRoad.AddComponent<RandomSubModel>(), BuildingType.DecoratedRoad, new Dictionary<string, GameObject>
			{
				{ "Trees", Host.Make("Decoration_Trees", models) },
				{ "Flowers", Host.Make("Decoration_Flowers", models) }
			});
			buildings.Add(decoratedRoad);
			buildings.Add(Water(Road<ChangeModelBuilding>(holder, BuildingType.Bridge, roadModels)));
			buildings.Add(Road<ChangeModelTunnel>(holder, BuildingType.Tunnel, PathModels(models, "RoadTunnel", false, true)));
			buildings.Add(Water(Road<ChangeModelGoldenBridge>(holder, BuildingType.GoldenPandaBridge, roadModels)));

			buildings.Add(Rail<ChangeModelBuilding, RailSubModel>(holder, BuildingType.Railroad, railModels));
			buildings.Add(Rail<ChangeModelBuilding, RailSubModel>(holder, BuildingType.TrainStation, railModels));
			buildings.Add(Rail<ChangeModelTunnel, RailTunnelSubModel>(holder, BuildingType.RailTunnel, PathModels(models, "RailTunnel", true, true)));

			// The crossing's road runs across its rails: its model follows the rail pattern.
			GameObject crossing = Rail<ChangeModelBuilding, RailRoadCrossingRailSubModel>(holder, BuildingType.RailCrossing, railModels);
			crossing.AddComponent<City2RoadNodesHelper>();
			crossing.AddComponent<City2RailRoadCrossingHelper>();
			Dictionary<string, GameObject> crossingRoads = new Dictionary<string, GameObject>();
			foreach (string railKey in new[] { "0000", "1000", "0010", "1010" })
			{
				crossingRoads[railKey] = roadModels["0101"];
			}
			foreach (string railKey in new[] { "0100", "0001", "0101" })
			{
				crossingRoads[railKey] = roadModels["1010"];
			}
			SubModels(crossing.AddComponent<RailRoadCrossingRoadSubModel>(), BuildingType.Road, crossingRoads);
			buildings.Add(crossing);

			GameObject trainBridge = Building<ChangeModelGoldenBridge>(holder, BuildingType.GoldenPandaTrainBridge);
			trainBridge.AddComponent<City2RailNodesHelper>();
			RailGoldenBridgeSubModel bridgeSubModel = trainBridge.AddComponent<RailGoldenBridgeSubModel>();
			SubModels(bridgeSubModel, BuildingType.Railroad, new Dictionary<string, GameObject> { { "0000", TrainBridgeModel(models) } });
			Host.Set(bridgeSubModel, "separateBuildingType", BuildingType.GoldenPandaTrainBridge);
			Host.Set(bridgeSubModel, "replaceBuildingType", BuildingType.Railroad);
			buildings.Add(Water(trainBridge));

			BuildingGroup[] groups = (BuildingGroup[])Host.Get(helper, "buildingGroups");
			List<BuildingGroup> all = new List<BuildingGroup>(groups);
			all.Add(new BuildingGroup { groupName = "Town", prefabGroup = buildings.ToArray() });
			Host.Set(helper, "buildingGroups", all.ToArray());
		}

		static GameObject Building<T>(Transform parent, BuildingType type) where T : City2Building
		{
			GameObject go = Host.Make(type.ToString(), parent);
			go.AddComponent<T>().Type = type;
			go.AddComponent<RPMHideFromCamera>();
			return go;
		}

		/// <summary>A building with an interior: its bubble (one variant) shows over it.</summary>
		static GameObject Enterable(Transform parent, BuildingType type)
		{
			GameObject go = Building<RolePlayBuilding>(parent, type);
			// Touched on its walls (a box over its tile) or on its bubble.
			BoxCollider box = go.AddComponent<BoxCollider>();
			box.center = new Vector3(0, 5, 0);
			box.size = new Vector3(10, 10, 10);
			go.AddComponent<ZenvoRix.DPRaycastReceiver>();
			GameObject bubble = Host.MakeBox("Bubble", go.transform, new Vector3(0, 12, 0), new Vector3(4, 4, 1));
			bubble.AddComponent<ZenvoRix.DPRaycastReceiver>();
			GameObject item = Host.Make("BubbleItem", bubble.transform);
			City2RPMBuildingBubbleHelper bubbleHelper = go.AddComponent<City2RPMBuildingBubbleHelper>();
			bubbleHelper.cameraFacingBillboard = bubble.AddComponent<CameraFacingBillboard>();
			Host.Set(bubbleHelper, "bubbleItems", new[] { item });
			go.AddComponent<City2BuildingInteractHelper>();
			return go;
		}

		static GameObject Water(Transform parent, BuildingType type)
		{
			return Water(Building<City2Building>(parent, type));
		}

		/// <summary>Water nodes at the corners of the building's first tile, for swimming animals.</summary>
		static GameObject Water(GameObject building)
		{
			for (int i = 0; i < 4; i++)
			{
				GameObject node = Host.Make("Water_" + corners[i], building.transform, cornerPositions[i].x, 0, cornerPositions[i].z);
				node.AddComponent<City2WaterNode>().type = corners[i];
			}
			return building;
		}

		static GameObject Road<T>(Transform parent, BuildingType type, Dictionary<string, GameObject> models) where T : ChangeModelBuilding
		{
			GameObject go = Building<T>(parent, type);
			go.AddComponent<City2RoadNodesHelper>();
			Sidewalk(go);
			RoadSubModel subModel = go.AddComponent<RoadSubModel>();
			SubModels(subModel, BuildingType.Road, models);
			Host.Set(subModel, "separateBuildingType", BuildingType.GoldenPandaBridge);
			Host.Set(subModel, "useBuildingType", BuildingType.Bridge);
			return go;
		}

		static GameObject Rail<T, S>(Transform parent, BuildingType type, Dictionary<string, GameObject> models) where T : ChangeModelBuilding where S : BuildingSubModel
		{
			GameObject go = Building<T>(parent, type);
			go.AddComponent<City2RailNodesHelper>();
			Sidewalk(go);
			S subModel = go.AddComponent<S>();
			SubModels(subModel, BuildingType.Railroad, models);
			if (subModel is RailSubModel)
			{
				Host.Set(subModel, "separateBuildingType", BuildingType.GoldenPandaTrainBridge);
				Host.Set(subModel, "useBuildingType", BuildingType.Railroad);
			}
			return go;
		}

		/// <summary>The four sidewalk corners of the piece's tile.</summary>
		static void Sidewalk(GameObject building)
		{
			for (int i = 0; i < 4; i++)
			{
				GameObject node = Host.Make("Edge_" + corners[i], building.transform, cornerPositions[i].x, 0, cornerPositions[i].z);
				node.AddComponent<City2EdgeNode>().type = corners[i];
			}
			building.AddComponent<City2EdgeNodesHelper>();
		}

		static void SubModels(BuildingSubModel subModel, BuildingType subType, Dictionary<string, GameObject> models)
		{
			List<BuildingSubModel.SubModelPrefab> list = new List<BuildingSubModel.SubModelPrefab>();
			foreach (KeyValuePair<string, GameObject> model in models)
			{
				list.Add(new BuildingSubModel.SubModelPrefab { ID = model.Key, Model = model.Value, EularAngle = Vector3.zero });
			}
			Host.Set(subModel, "subType", subType);
			Host.Set(subModel, "subModelPrefabs", list);
		}

		/// <summary>
		/// One model per key of four '0'/'1' (up, right, down, left): isolated, end, straight, curve,
		/// T and cross. Traffic coming in from a connected side goes on to every other connected side,
		/// or turns back at a dead end. In a tunnel nothing goes through: the corners where traffic
		/// leaves are its exits, and it comes out of another tunnel.
		/// </summary>
		static Dictionary<string, GameObject> PathModels(Transform parent, string name, bool rail, bool tunnel)
		{
			Dictionary<string, GameObject> models = new Dictionary<string, GameObject>();
			for (int bits = 0; bits < 16; bits++)
			{
				string key = "";
				for (int side = 0; side < 4; side++)
				{
					key += (bits >> (3 - side) & 1) == 1 ? "1" : "0";
				}
				GameObject model = Host.Make(name + "_" + key, parent);
				AddPathNodes(model.transform, Vector3.zero, key, rail, tunnel);
				models[key] = model;
			}
			return models;
		}

		static void AddPathNodes(Transform model, Vector3 centre, string key, bool rail, bool tunnel)
		{
			City2PathNode[] nodes = new City2PathNode[4];
			for (int i = 0; i < 4; i++)
			{
				GameObject go = Host.Make((rail ? "Rail_" : "Road_") + corners[i], model, centre.x + cornerPositions[i].x, 0, centre.z + cornerPositions[i].z);
				nodes[i] = tunnel
					? (rail ? (City2PathNode)go.AddComponent<City2TunnelRailNode>() : go.AddComponent<City2TunnelRoadNode>())
					: (rail ? (City2PathNode)go.AddComponent<City2RailNode>() : go.AddComponent<City2RoadNode>());
				nodes[i].type = corners[i];
				nodes[i].ValidNeighborsOutBuilding.Add(null);
			}

			int connected = key.Split('1').Length - 1;
			for (int from = 0; from < 4; from++)
			{
				if (key[from] != '1')
					continue;
				for (int to = 0; to < 4; to++)
				{
					if (key[to] == '1' && (to != from || connected == 1) && !tunnel)
						nodes[entryCorner[from]].ValidNeighborsInBuilding.Add(nodes[exitCorner[to]]);
				}
			}

			if (tunnel)
			{
				for (int side = 0; side < 4; side++)
				{
					int exit = exitCorner[side];
					int entrySide = System.Array.IndexOf(entryCorner, exit);
					bool isExit = key[side] == '1' && key[entrySide] != '1';
					if (rail)
						((City2TunnelRailNode)nodes[exit]).IsExitTunnelNode = isExit;
					else
						((City2TunnelRoadNode)nodes[exit]).IsExitTunnelNode = isExit;
				}
			}
		}

		/// <summary>The whole train bridge: three straight rail tiles in a row, the middle one at its origin.</summary>
		static GameObject TrainBridgeModel(Transform parent)
		{
			GameObject model = Host.Make("TrainBridge_0000", parent);
			for (int i = -1; i <= 1; i++)
			{
				AddPathNodes(model.transform, new Vector3(i * tileSize, 0, 0), "0101", true, false);
			}
			return model;
		}
	}
}
