using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A part of a ChangeModelBuilding (road, rail, tunnel...) whose model on each tile is chosen by
/// which neighbours connect to it. The key of a model is the neighbour information string itself
/// (one '0' or '1' per side: up, right, down, left); "0000" is the piece on its own and the
/// fallback for any key without a model.
/// </summary>
public abstract class BuildingSubModel : MonoBehaviour
{
	[Serializable]
	public class SubModelPrefab
	{
		public string ID;
		public GameObject Model;
		public Vector3 EularAngle;
	}

	[SerializeField]
	private BuildingType subType;
	[SerializeField]
	protected NeighbourCheckType checkType;
	[SerializeField]
	private List<SubModelPrefab> subModelPrefabs = new List<SubModelPrefab>();

	protected Dictionary<City2Tile, string> tilesToUpdateNode = new Dictionary<City2Tile, string>();
	protected Dictionary<BuildingSubModel, City2Tile> directionalSubModels = new Dictionary<BuildingSubModel, City2Tile>();
	protected Dictionary<string, SubModel> subModelDictionary;

	public BuildingType SubType
	{
		get { return subType; }
	}

	protected void TryInitializeSubModelDictionary()
	{
		if (subModelDictionary != null)
			return;
		subModelDictionary = new Dictionary<string, SubModel>();
		foreach (SubModelPrefab prefab in subModelPrefabs)
		{
			subModelDictionary[prefab.ID] = new SubModel(prefab.Model, prefab.EularAngle, null);
		}
	}

	/// <summary>
	/// Reloads this building's models (when initializing), refreshes the neighbours that connect to
	/// it, then the queued directional neighbours, then relinks the nodes.
	/// </summary>
	public virtual void UpdateBuildingAndNeighbours(ChangeModelBuilding building, bool isInitializingSubModel = true)
	{
		tilesToUpdateNode.Clear();
		directionalSubModels.Clear();
		if (isInitializingSubModel)
			UpdateBuildingTile(building);
		for (int i = 0; i < building.Tiles.Length; i++)
		{
			string info = TileTypeChecker.GetNeighbourInformation(building.Tiles[i].Index, SubType, checkType);
			UpdateNeighbourTiles(building.Tiles[i].Index, info, isInitializingSubModel);
		}
		UpdateDirectionalSubModels();
		UpdateEdgeNodesForAllUpdatingTiles();
	}

	/// <summary>
	/// Loads the model that fits each tile's neighbours and queues the tile for relinking. Returns
	/// the information of the last tile.
	/// </summary>
	public virtual string UpdateBuildingTile(ChangeModelBuilding building)
	{
		string info = string.Empty;
		for (int i = 0; i < building.Tiles.Length; i++)
		{
			info = TileTypeChecker.GetNeighbourInformation(building.Tiles[i].Index, SubType, checkType);
			UpdateModel(info, building, building.Tiles[i]);
			if (!tilesToUpdateNode.ContainsKey(building.Tiles[i]))
				tilesToUpdateNode.Add(building.Tiles[i], info);
		}
		return info;
	}

	public virtual void UpdateEdgeNodesForAllUpdatingTiles()
	{
		tilesToUpdateNode.Clear();
	}

	protected virtual void UpdateNeighbourTiles(TileIndex index, string info, bool canDoSpecialLogic)
	{
	}

	protected virtual void UpdateModel(string info, City2Building building, City2Tile tile)
	{
		SubModel subModel;
		if (TryGetSubModelByInfo(GetPrefabIDByInfo(info), tile, out subModel))
			((ChangeModelBuilding)building).UpdateSubModel(this, subModel, false);
	}

	/// <summary>
	/// The information is its own key, so applying this twice gives the same key.
	/// </summary>
	protected virtual string GetPrefabIDByInfo(string info)
	{
		TryInitializeSubModelDictionary();
		return subModelDictionary.ContainsKey(info) ? info : "0000";
	}

	protected bool TryGetSubModelByInfo(string id, City2Tile tile, out SubModel model)
	{
		TryInitializeSubModelDictionary();
		SubModel prefab;
		if (!subModelDictionary.TryGetValue(id, out prefab))
		{
			model = null;
			return false;
		}
		model = new SubModel(UnityEngine.Object.Instantiate(prefab.Model), prefab.EularAngle, tile);
		return true;
	}

	protected void UpdateDirectionalSubModels()
	{
		// A copy, because a directional sub-model of this same building clears the queue.
		foreach (KeyValuePair<BuildingSubModel, City2Tile> entry in new List<KeyValuePair<BuildingSubModel, City2Tile>>(directionalSubModels))
		{
			((IDirectionalSubModel)entry.Key).UpdateDirectionalNeighboringSubModel(SubType, entry.Value);
		}
	}
}
