/*
 * Shows a randomly chosen prefab on a building's first tile, set only during initialization and
 * never from neighbour info.
 */
using System.Collections.Generic;

public class RandomSubModel : BuildingSubModel
{
    #region Update Method
    public override void UpdateBuildingAndNeighbours(ChangeModelBuilding building, bool isInitializingSubModel = true)
    {
        if (isInitializingSubModel)
            UpdateModel(string.Empty, building, building.Tiles[0]);
    }

    protected override string GetPrefabIDByInfo(string info)
    {
        TryInitializeSubModelDictionary();

        //** In RandomSubModel mode, ID is defined here.
        List<string> subModelName = new List<string>();
        foreach (string id in subModelDictionary.Keys)
        {
            subModelName.Add(id);
        }

        // Integer Range excludes its upper bound, so every key can be picked.
        return subModelName[UnityEngine.Random.Range(0, subModelName.Count)];
    }
    #endregion
}
