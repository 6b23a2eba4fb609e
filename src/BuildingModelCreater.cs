using System;
using UnityEngine;

/// <summary>
/// Puts buildings on the grid.
/// </summary>
public class BuildingModelCreater
{
	/// <summary>
	/// Raised after a building is built or replaced: its type, its transform, whether it comes from
	/// the save, and whether its type had been built before.
	/// </summary>
	public static Action<BuildingType, Transform, bool, bool> OnFinshReplaceAndBuildBuilding;

	/// <summary>
	/// Puts a building of newType on the tiles of oldBuilding, in its place and pose, and refreshes
	/// the road and rail pieces around it.
	/// </summary>
	public void ReplaceBuildings(City2Building oldBuilding, BuildingType newType)
	{
		GameObject newObject;
		if (!City2ObjectHelper.TryGetMapSceneBuildingByType(newType, out newObject))
			return;

		City2Building newBuilding = newObject.GetComponent<City2Building>();
		newObject.transform.parent = oldBuilding.transform.parent;
		newObject.transform.position = oldBuilding.transform.position;
		newObject.transform.rotation = oldBuilding.transform.rotation;
		newBuilding.Tiles = oldBuilding.Tiles;
		newBuilding.buildingOrientation = oldBuilding.buildingOrientation;
		foreach (City2Tile tile in newBuilding.Tiles)
		{
			tile.Building = newBuilding;
		}
		newBuilding.UpdateNodesTileIndex();

		bool wasUnlocked = City2DataManager.IsBuildingUnlocked(newType);
		City2DataManager.BuildingRecorder.TryRemoveActiveBuilding(oldBuilding);
		UnityEngine.Object.Destroy(oldBuilding.gameObject);
		City2DataManager.BuildingRecorder.TryAddActiveBuilding(newBuilding);

		ChangeModelBuilding changeModelBuilding = newBuilding as ChangeModelBuilding;
		if (changeModelBuilding != null)
		{
			foreach (BuildingSubModel subModel in changeModelBuilding.GetComponents<BuildingSubModel>())
			{
				subModel.UpdateBuildingAndNeighbours(changeModelBuilding);
			}
		}

		if (OnFinshReplaceAndBuildBuilding != null)
			OnFinshReplaceAndBuildBuilding(newType, newObject.transform, false, wasUnlocked);
	}
}
