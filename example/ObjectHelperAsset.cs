using UnityEngine;

namespace Example
{
	/// <summary>
	/// The asset "Prefabs/ObjectHelper": City2ObjectHelper with the prefabs of buildings, characters,
	/// items and attachable vehicles. Each kind is filled by its own file, which appends to the
	/// lists (empty here, as a Unity asset's are).
	/// </summary>
	public static class ObjectHelperAsset
	{
		public static void Register()
		{
			GameObject root = EngineHost.CreatePrefab("ObjectHelper");
			City2ObjectHelper helper = root.AddComponent<City2ObjectHelper>();
			Host.Set(helper, "buildingGroups", new BuildingGroup[0]);
			Host.Set(helper, "charactorGroups", new CharactorGroup[0]);
			Host.Set(helper, "itemPrefabs", new GameObject[0]);
			Host.Set(helper, "attachableVehicles", new AttachableVehicleProperty[0]);
			BuildingPrefabs.Fill(helper, root.transform);
			VehiclePrefabs.Fill(helper, root.transform);
			AnimalPrefabs.Fill(helper, root.transform);
			ItemPrefabs.Fill(helper, root.transform);
			EngineHost.RegisterAsset("Prefabs/ObjectHelper", root);
		}
	}
}
