using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A building whose look is chosen by its sub-models (road, rail, tunnel, crossing, bridge pieces),
/// one model per sub-model and tile.
/// </summary>
public class ChangeModelBuilding : City2Building
{
	private Dictionary<(BuildingSubModel, City2Tile), GameObject> currentModels = new Dictionary<(BuildingSubModel, City2Tile), GameObject>();

	public bool TryGetSubModel(BuildingType subType, out List<BuildingSubModel> subModels)
	{
		subModels = new List<BuildingSubModel>();
		foreach (BuildingSubModel subModel in GetComponents<BuildingSubModel>())
		{
			if (subModel.SubType == subType)
				subModels.Add(subModel);
		}
		return subModels.Count > 0;
	}

	/// <summary>
	/// Puts the new model in place of the owner's previous one on that tile, and tells whether there
	/// was a previous one. A model for the whole building (a bridge) stands at the building's origin,
	/// any other on its tile; each at its world angle, the one its nodes are turned by.
	/// </summary>
	public bool UpdateSubModel(BuildingSubModel owner, SubModel subModel, bool isWholeBuildingModel)
	{
		bool hadModel = false;
		GameObject previous;
		if (currentModels.TryGetValue((owner, subModel.Tile), out previous) && previous != null)
		{
			hadModel = true;
			// Taken out at once, so the new model's nodes and crossing are the only ones found
			// under the building before the end of the frame.
			previous.SetActive(false);
			previous.transform.parent = null;
			Destroy(previous);
		}

		Transform model = subModel.Model.transform;
		model.parent = transform;
		if (isWholeBuildingModel)
		{
			model.position = transform.position;
			model.rotation = Quaternion.Euler(subModel.EularAngle);
		}
		else
		{
			model.position = subModel.Tile.Position;
			model.rotation = Quaternion.Euler(subModel.EularAngle);
		}

		currentModels[(owner, subModel.Tile)] = subModel.Model;
		return hadModel;
	}
}
