using System;
using System.Collections.Generic;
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
	/// Puts a one-tile building of newType on each tile of oldBuilding, in its place.
	/// </summary>
	public void ReplaceBuildings(City2Building oldBuilding, BuildingType newType)
	{
		foreach (City2Tile tile in oldBuilding.Tiles)
		{
			BuildBuilding(newType, new City2Tile[] { tile }, default(BuildingOrientation), false);
		}
	}

	/// <summary>
	/// Takes the buildings standing on the tiles away and puts one building of newType on all of
	/// them, at their centre, turned a quarter turn when Vertical. The road and rail pieces around
	/// take their new shapes, and the sidewalks relink. Returns null, changing nothing, when the
	/// type has no prefab.
	/// </summary>
	public City2Building BuildBuilding(BuildingType newType, City2Tile[] tiles, BuildingOrientation orientation, bool isFromSaveData)
	{
		GameObject newObject;
		if (!City2ObjectHelper.TryGetMapSceneBuildingByType(newType, out newObject))
			return null;

		List<City2Building> oldBuildings = new List<City2Building>();
		Vector3 centre = Vector3.zero;
		foreach (City2Tile tile in tiles)
		{
			if (tile.Building != null && !oldBuildings.Contains(tile.Building))
				oldBuildings.Add(tile.Building);
			centre += tile.Position / tiles.Length;
		}

		City2Building newBuilding = newObject.GetComponent<City2Building>();
		newObject.transform.parent = City2GridManager.Root;
		newObject.transform.position = centre;
		newObject.transform.Rotate(Vector3.up * 90f * (int)orientation);
		newBuilding.Tiles = tiles;
		newBuilding.buildingOrientation = orientation;
		foreach (City2Tile tile in tiles)
		{
			tile.Building = newBuilding;
		}
		newBuilding.UpdateNodesTileIndex();

		bool wasUnlocked = City2DataManager.IsBuildingUnlocked(newType);
		foreach (City2Building oldBuilding in oldBuildings)
		{
			City2DataManager.BuildingRecorder.TryRemoveActiveBuilding(oldBuilding);
			UnityEngine.Object.Destroy(oldBuilding.gameObject);
		}

		ChangeModelGoldenBridge bridge = newBuilding as ChangeModelGoldenBridge;
		if (bridge != null)
			bridge.UpdateNeighborIndexs();
		ChangeModelBuilding changeModelBuilding = newBuilding as ChangeModelBuilding;
		if (changeModelBuilding != null)
		{
			foreach (BuildingSubModel subModel in changeModelBuilding.GetComponents<BuildingSubModel>())
			{
				subModel.UpdateBuildingAndNeighbours(changeModelBuilding);
			}
		}

		List<City2Building> neighbours = TileTypeChecker.GetNeighbourBuildings(newBuilding);
		UpdateNeighboursThatLostConnection(oldBuildings, newBuilding, neighbours);
		neighbours.Add(newBuilding);
		foreach (City2Building building in neighbours)
		{
			if (building.edgeNodesHelper != null)
				building.edgeNodesHelper.UpdateNodesOutBuilding();
		}

		City2DataManager.BuildingRecorder.TryAddActiveBuilding(newBuilding);

		if (OnFinshReplaceAndBuildBuilding != null)
			OnFinshReplaceAndBuildBuilding(newType, newObject.transform, isFromSaveData, wasUnlocked);
		return newBuilding;
	}

	/// <summary>
	/// A piece next to a removed road or rail that the new building does not continue takes the
	/// shape without it. A golden bridge continues only the pieces at its ends.
	/// </summary>
	private void UpdateNeighboursThatLostConnection(List<City2Building> oldBuildings, City2Building newBuilding, List<City2Building> neighbours)
	{
		List<BuildingSubModel> unused;
		foreach (City2Building neighbour in neighbours)
		{
			ChangeModelBuilding changeModelNeighbour = neighbour as ChangeModelBuilding;
			if (changeModelNeighbour == null)
				continue;
			foreach (BuildingSubModel subModel in changeModelNeighbour.GetComponents<BuildingSubModel>())
			{
				ChangeModelBuilding changeModelNew = newBuilding as ChangeModelBuilding;
				if (changeModelNew != null && !(changeModelNew is ChangeModelGoldenBridge) && changeModelNew.TryGetSubModel(subModel.SubType, out unused))
					continue;
				foreach (City2Building oldBuilding in oldBuildings)
				{
					ChangeModelBuilding changeModelOld = oldBuilding as ChangeModelBuilding;
					if (changeModelOld != null && changeModelOld.TryGetSubModel(subModel.SubType, out unused))
					{
						subModel.UpdateBuildingTile(changeModelNeighbour);
						subModel.UpdateEdgeNodesForAllUpdatingTiles();
						break;
					}
				}
			}
		}
	}
}
