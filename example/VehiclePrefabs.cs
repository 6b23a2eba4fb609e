using System.Collections.Generic;
using UnityEngine;

namespace Example
{
	/// <summary>
	/// The vehicles of "Prefabs/ObjectHelper": car, police car, bus and train in a group of their own
	/// (the animal groups stop at their first non-animal), with their counts, and the bus and train
	/// that role play attaches. A road vehicle holds a body trigger on the Character layer and, behind
	/// it, the queue zone whose entrants stop; the bus adds the stop trigger with its wait and exit
	/// points. The train's head pulls a carriage that sits on the anchor behind it. The straight road
	/// models get their zebra crossing, switched off until a Road's zebra helper rolls it on, and the
	/// corners of road and rail junctions their switch, so vehicles take the ways on in turn.
	/// </summary>
	public static class VehiclePrefabs
	{
		static readonly Vector3 bodySize = new Vector3(2, 1.5f, 3);

		public static void Fill(City2ObjectHelper helper, Transform prefabs)
		{
			CharactorGroup group = new CharactorGroup();
			group.groupName = "Vehicles";
			group.propertise = new CharactorProperty[]
			{
				Property(RoadVehicle<City2Traffic>("Car", CharactorType.Car), 10),
				Property(RoadVehicle<City2Traffic>("PoliceCar", CharactorType.PoliceCar), 2),
				Property(Bus(), 3),
				Property(Train(), 3)
			};
			List<CharactorGroup> groups = new List<CharactorGroup>((CharactorGroup[])Host.Get(helper, "charactorGroups"));
			groups.Add(group);
			Host.Set(helper, "charactorGroups", groups.ToArray());

			List<AttachableVehicleProperty> attachables = new List<AttachableVehicleProperty>((AttachableVehicleProperty[])Host.Get(helper, "attachableVehicles"));
			attachables.Add(Attachable(CharactorType.Bus));
			attachables.Add(Attachable(CharactorType.Train));
			Host.Set(helper, "attachableVehicles", attachables.ToArray());

			Zebras(helper);
			Switches(helper);
		}

		static CharactorProperty Property(City2Charactor prefab, int maxCount)
		{
			CharactorProperty property = new CharactorProperty();
			property.prefabCharactor = new City2Charactor[] { prefab };
			property.MaxCount = maxCount;
			return property;
		}

		static AttachableVehicleProperty Attachable(CharactorType type)
		{
			AttachableVehicleProperty property = new AttachableVehicleProperty();
			property.vehicleType = type;
			property.vehicleObject = EngineHost.CreatePrefab("RPM" + type);
			return property;
		}

		static T RoadVehicle<T>(string name, CharactorType type) where T : City2Traffic
		{
			GameObject root = EngineHost.CreatePrefab(name);
			GameObject body = Trigger("Body", root.transform, new Vector3(0, bodySize.y / 2, 0), bodySize, "Character");
			body.AddComponent<City2CharactorTriggerHelper>();
			Trigger("QueueTrigger", root.transform, new Vector3(0, bodySize.y / 2, -bodySize.z - 0.5f), bodySize, "Trigger").AddComponent<City2TriggerTraffic>();
			root.AddComponent<Rigidbody>().useGravity = false;
			root.AddComponent<City2TrafficTransformHelper>();
			T traffic = root.AddComponent<T>();
			Host.Set(traffic, "type", type);
			return traffic;
		}

		/// <summary>Animals queueing at the stop's corner, under the bus or beside it, get on at its middle and off at its right.</summary>
		static City2Traffic_Bus Bus()
		{
			City2Traffic_Bus bus = RoadVehicle<City2Traffic_Bus>("Bus", CharactorType.Bus);
			GameObject stop = Trigger("BusTrigger", bus.transform, new Vector3(0, 0.75f, 0), new Vector3(6, 1.5f, 6), "Trigger");
			Host.Make("BusWaitPoint", stop.transform, 0, -0.75f, 0);
			Host.Make("BusExitPoint", stop.transform, 2, -0.75f, 0);
			City2TriggerTrain trigger = stop.AddComponent<City2TriggerTrain>();
			trigger.BusWaitPoint = stop.transform.Find("BusWaitPoint");
			trigger.BusExitPoint = stop.transform.Find("BusExitPoint");
			return bus;
		}

		static City2Train Train()
		{
			GameObject root = EngineHost.CreatePrefab("Train");
			GameObject head = Host.Make("Head", root.transform);
			GameObject anchor = Host.Make("Anchor", head.transform, 0, 0, -2);
			GameObject carriage = Host.Make("Carriage", root.transform, 0, 0, -2);
			City2TrainTransformHelper helper = head.AddComponent<City2TrainTransformHelper>();
			Host.Set(helper, "carriageTrans", carriage.transform);
			Host.Set(helper, "anchorTrans", anchor.transform);
			City2Train train = root.AddComponent<City2Train>();
			Host.Set(train, "type", CharactorType.Train);
			return train;
		}

		/// <summary>
		/// Across the middle of the straight road models, from kerb to kerb; only Road carries the
		/// zebra helper, so bus stops and bridges built on the same models have none.
		/// </summary>
		static void Zebras(City2ObjectHelper helper)
		{
			foreach (BuildingGroup group in (BuildingGroup[])Host.Get(helper, "buildingGroups"))
			{
				foreach (GameObject prefab in group.prefabGroup)
				{
					RoadSubModel roads = prefab.GetComponent<RoadSubModel>();
					if (roads == null || prefab.GetComponent<City2Building>().Type != BuildingType.Road)
					{
						continue;
					}
					prefab.AddComponent<City2ZebraHelper>();
					foreach (BuildingSubModel.SubModelPrefab model in (List<BuildingSubModel.SubModelPrefab>)Host.Get(roads, "subModelPrefabs"))
					{
						if (model.ID == "1010")
						{
							Zebra(model.Model.transform, new Vector3(1, 0, 0));
						}
						else if (model.ID == "0101")
						{
							Zebra(model.Model.transform, new Vector3(0, 0, 1));
						}
					}
				}
			}
		}

		static void Zebra(Transform model, Vector3 across)
		{
			Vector3 size = across * TownScene.TileSize + (Vector3.one - across) * 2;
			size.y = 1.5f;
			GameObject zebra = Trigger("Zebra", model, new Vector3(0, 0.75f, 0), size, "Trigger");
			Transform near = Host.Make("ZebraPoint0", zebra.transform).transform;
			Transform far = Host.Make("ZebraPoint1", zebra.transform).transform;
			near.position = model.position - across * 5;
			far.position = model.position + across * 5;
			City2TriggerZebra trigger = zebra.AddComponent<City2TriggerZebra>();
			trigger.EnableChance = 50;
			trigger.ZebraPointsArray = new Transform[] { near, far };
			zebra.SetActive(false);
		}

		/// <summary>
		/// In a model of three or four connected sides, a corner with an inner way to another corner
		/// switches between it and its way out.
		/// </summary>
		static void Switches(City2ObjectHelper helper)
		{
			foreach (BuildingGroup group in (BuildingGroup[])Host.Get(helper, "buildingGroups"))
			{
				foreach (GameObject prefab in group.prefabGroup)
				{
					foreach (BuildingSubModel subModel in prefab.GetComponents<BuildingSubModel>())
					{
						foreach (BuildingSubModel.SubModelPrefab model in (List<BuildingSubModel.SubModelPrefab>)Host.Get(subModel, "subModelPrefabs"))
						{
							if (model.ID.Split('1').Length - 1 < 3)
							{
								continue;
							}
							foreach (City2PathNode node in model.Model.GetComponentsInChildren<City2PathNode>(true))
							{
								node.HasSwitch = node.ValidNeighborsInBuilding.Exists(other => other != node);
							}
						}
					}
				}
			}
		}

		static GameObject Trigger(string name, Transform parent, Vector3 localPosition, Vector3 size, string layer)
		{
			GameObject go = Host.MakeBox(name, parent, localPosition, size, layer);
			go.GetComponent<BoxCollider>().isTrigger = true;
			return go;
		}
	}
}
