using System.Collections.Generic;

/// <summary>
/// What the running town shares: which town it is, its building registry, and the building types
/// built in it so far.
/// </summary>
public static class City2DataManager
{
	public static City2MapInfo CurrentMapInfo { get; set; }

	/// <summary>
	/// Made anew by each level load.
	/// </summary>
	public static City2BuildingRecorder BuildingRecorder { get; set; }

	/// <summary>
	/// The loaded town's saved list, so building a new type also marks it in the save.
	/// </summary>
	public static List<BuildingType> UnlockBuildings { get; set; }

	/// <summary>
	/// A fresh, empty town; the unlock list is left null for the caller to seed.
	/// </summary>
	public static City2SaveData GetDefaultData()
	{
		return new City2SaveData()
		{
			buildingDatas = new BuildingData[0],
			characterDatas = new CharacterData[0],
			environmentData = new EnvironmentData(),
			cameraData = new CameraData()
		};
	}

	public static void AddUnlockBuilding(BuildingType type)
	{
		if (UnlockBuildings == null)
			UnlockBuildings = new List<BuildingType>();
		if (!UnlockBuildings.Contains(type))
			UnlockBuildings.Add(type);
	}

	public static bool IsBuildingUnlocked(BuildingType type)
	{
		return UnlockBuildings != null && UnlockBuildings.Contains(type);
	}
}
