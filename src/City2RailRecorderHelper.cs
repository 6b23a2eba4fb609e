/*
 * Groups enabled rail buildings into connected clusters by flooding across tile neighbours, and
 * keeps only clusters of at least minConnectedCount rails. GetConnectedRailBoundleList rebuilds
 * connectedRailBoundelList from scratch on each call. TryUpdateBoundleBoundingTrain checks a
 * train's tile against that stored result, so it reflects the most recent rebuild.
 */
using System.Collections.Generic;
using UnityEngine;

public class ConnectedRailBoundle
{
    public List<City2Building> railsList = new List<City2Building>();
}

public class City2RailRecorderHelper
{
    private City2ObjectUnlockHelper unlockHelper;
    private int minConnectedCount = 3;
    /// <summary>
    /// Pool of rails not yet assigned to a cluster; each rebuild empties it.
    /// </summary>
    private List<City2Building> allRailList = new List<City2Building>();
    public List<ConnectedRailBoundle> connectedRailBoundelList = new List<ConnectedRailBoundle>();

    public City2RailRecorderHelper(City2ObjectUnlockHelper unlockHelper)
    {
        this.unlockHelper = unlockHelper;
    }

    public int MinConnectedCount { get { return minConnectedCount; } }

    /// <summary>
    /// Rail types come from unlockHelper.RailsBuildingTypeList. Each TryGetRailBoundle removes at
    /// least one rail from the pool, so the loop ends, and clusters below the minimum are dropped.
    /// Example: A-B-C connected plus a lone D yields one bundle of three, and D is discarded.
    /// </summary>
    public List<ConnectedRailBoundle> GetConnectedRailBoundleList(Dictionary<BuildingType, List<City2Building>> enabledBuildingsDictionary)
    {
        allRailList.Clear();

        for (int i = 0; i < unlockHelper.RailsBuildingTypeList.Count; i++)
        {
            if (enabledBuildingsDictionary.ContainsKey(unlockHelper.RailsBuildingTypeList[i]))
            {
                allRailList.AddRange((enabledBuildingsDictionary[unlockHelper.RailsBuildingTypeList[i]]));
            }
        }

        connectedRailBoundelList.Clear();

        while (allRailList.Count > 0)
        {
            ConnectedRailBoundle boundle = new ConnectedRailBoundle();

            if (TryGetRailBoundle(out boundle))
            {
                connectedRailBoundelList.Add(boundle);
            }

        }

        return connectedRailBoundelList;
    }

   
    /// <summary>
    /// Only neighbours still in the pool qualify, so rails already taken into a cluster are not
    /// added again.
    /// </summary>
    private List<City2Building> GetValidNeighbouringRail(City2Building currBuilding)
    {
        List<City2Building> railsList = new List<City2Building>();
        List<City2Building> neighbourBuildings = TileTypeChecker.GetNeighbourBuildings(currBuilding);

        for (int i = 0; i < neighbourBuildings.Count; i++)
        {
            if (allRailList.Contains(neighbourBuildings[i]))
            {
                railsList.Add(neighbourBuildings[i]);
            }
        }
        return railsList;
    }

    /// <summary>
    /// Works breadth-first: i walks railList as it grows, and each found rail leaves the pool at
    /// once, so a rail reachable from two queued rails joins only from the first. The seed rail is
    /// always removed, even when the cluster turns out too small.
    /// </summary>
    private bool TryGetRailBoundle(out ConnectedRailBoundle boundle)
    {
        int i = -1;
        boundle = new ConnectedRailBoundle();

        List<City2Building> railList = new List<City2Building>();
        List<City2Building> neighbouringRailList = new List<City2Building>();

        if (allRailList.Count > 0)
        {
            railList.Add(allRailList[0]);
            allRailList.Remove(allRailList[0]);
            i = 0;

            while (railList.Count > i)
            {
                neighbouringRailList.Clear();
                neighbouringRailList.AddRange(GetValidNeighbouringRail(railList[i]));
                for (int j = 0; j < neighbouringRailList.Count; j++)
                {
                    railList.Add(neighbouringRailList[j]);
                    allRailList.Remove(neighbouringRailList[j]);
                }
                i++;
            }
            if (railList.Count >= minConnectedCount)
            {
                boundle.railsList.AddRange(railList);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Uses the tile of the train's target rail node when it has one, otherwise the tile under its
    /// position. Returns true when that tile's building is in any stored cluster; a tile without a
    /// building yields false.
    /// </summary>
    public bool TryUpdateBoundleBoundingTrain(City2Train train)
    {
        City2Tile tile = null;
        if (train.TransformHelper.TargetRailNode != null)
        {
            City2GridManager.TryGetTile(train.TransformHelper.TargetRailNode.tileIndex, out tile);
        }
        else
        {
            City2GridManager.TryGetTileByPosition(train.transform.position, out tile);
        }

        if (tile != null && tile.Building != null)
        {
            for (int i = connectedRailBoundelList.Count - 1; i >= 0; i--)
            {
                if (connectedRailBoundelList[i].railsList.Contains(tile.Building))
                {
                    return true;
                }
            }
        }
        return false;
    }

}
