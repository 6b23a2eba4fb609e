using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A building standing on the grid. Its path helpers are optional components beside it.
/// </summary>
public class City2Building : MonoBehaviour
{
	public BuildingType Type;
	public BuildingOrientation buildingOrientation;
	public City2Tile[] Tiles = new City2Tile[0];

	[SerializeField]
	private int maxAnimalCount = 4;
	[SerializeField]
	private GameObject mapSceneModel;
	[SerializeField]
	private GameObject rpmModel;

	private List<City2Animal> animalsInBuildingList = new List<City2Animal>();

	public List<City2Animal> AnimalsInBuildingList
	{
		get { return animalsInBuildingList; }
	}

	public City2RoadNodesHelper roadNodesHelper
	{
		get { return GetComponent<City2RoadNodesHelper>(); }
	}

	public City2RailNodesHelper railNodesHelper
	{
		get { return GetComponent<City2RailNodesHelper>(); }
	}

	public City2EdgeNodesHelper edgeNodesHelper
	{
		get { return GetComponent<City2EdgeNodesHelper>(); }
	}

	public City2ZebraHelper zebraHelper
	{
		get { return GetComponent<City2ZebraHelper>(); }
	}

	public City2RailRoadCrossingHelper railRoadCrossingHelper
	{
		get { return GetComponent<City2RailRoadCrossingHelper>(); }
	}

	public City2BuildingInteractHelper buildingInteractHelper
	{
		get { return GetComponent<City2BuildingInteractHelper>(); }
	}

	public int GetSpaceLeftInBuilding()
	{
		return Mathf.Max(0, maxAnimalCount - animalsInBuildingList.Count);
	}

	public bool TryRecordAnimalInBuilding(City2Animal animal)
	{
		if (animalsInBuildingList.Contains(animal))
			return true;
		if (GetSpaceLeftInBuilding() == 0)
			return false;
		animalsInBuildingList.Add(animal);
		return true;
	}

	public bool TryRemoveAnimalInBuilding(City2Animal animal)
	{
		return animalsInBuildingList.Remove(animal);
	}

	public void ShowRPMModel()
	{
		if (mapSceneModel != null)
			mapSceneModel.SetActive(false);
		if (rpmModel != null)
			rpmModel.SetActive(true);
	}

	public void ShowMapSceneModel()
	{
		if (rpmModel != null)
			rpmModel.SetActive(false);
		if (mapSceneModel != null)
			mapSceneModel.SetActive(true);
	}

	/// <summary>
	/// Gives every node built into the building the index of the tile it stands on, and the corner
	/// it is turned to in a Vertical building, once the building is in place.
	/// </summary>
	public void UpdateNodesTileIndex()
	{
		foreach (City2Node node in GetComponentsInChildren<City2Node>(true))
		{
			node.type = (NodesType)(((int)node.type + (int)buildingOrientation) % 4);
			City2GridManager.TryGetTileIndexByPosition(node.transform.position, out node.tileIndex);
		}
	}
}
