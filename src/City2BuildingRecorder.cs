/*
 * Keeps a per-type registry of placed buildings plus a separate list of visible ones. Adding a
 * building stores it under its type, raises OnUpdateAddActiveBuilding and records the type through
 * City2DataManager.AddUnlockBuilding. Removing a building raises OnUpdateRemoveActiveBuilding.
 * Counts, copies and flat arrays are rebuilt from the registry on each call. The rail helper
 * created in the constructor reads the same dictionary through EnabledBuildingsDictionary.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class City2BuildingRecorder
{
    public Action<BuildingType, Transform> OnUpdateAddActiveBuilding;
    public Action<BuildingType, Transform> OnUpdateRemoveActiveBuilding;

    /// <summary>
    /// Lists are never removed, so a type whose buildings were all removed keeps its key with an
    /// empty list.
    /// </summary>
    private Dictionary<BuildingType, List<City2Building>> enabledBuildingsDictionary;
    public City2RailRecorderHelper RailRecorderHelper;
    /// <summary>
    /// Independent of the enabled registry; it holds no duplicates and never a C1_None building.
    /// </summary>
    private List<City2Building> visibleBuildings = new List<City2Building>();
    public City2BuildingRecorder(City2ObjectUnlockHelper unlockHelper)
    {
        enabledBuildingsDictionary = new Dictionary<BuildingType, List<City2Building>>();
        RailRecorderHelper = new City2RailRecorderHelper(unlockHelper);
    }

    public Dictionary<BuildingType, List<City2Building>> EnabledBuildingsDictionary {
        get
        {
            return enabledBuildingsDictionary;
        }
    }

    /// <summary>
    /// There is no duplicate check, so adding the same building twice stores it twice and counts it
    /// twice. The list is updated before the event fires, so handlers already see the new count.
    /// </summary>
    public void TryAddActiveBuilding(City2Building building)
    {
        if (enabledBuildingsDictionary.ContainsKey(building.Type))
        {
            enabledBuildingsDictionary[building.Type].Add(building);
        }
        else
        {
            enabledBuildingsDictionary.Add(building.Type, new List<City2Building>());
            enabledBuildingsDictionary[building.Type].Add(building);
        }

        OnUpdateAddActiveBuilding?.Invoke(building.Type, building.transform);

        City2DataManager.AddUnlockBuilding(building.Type);
    }

    /// <summary>
    /// The remove event fires even when the building was never recorded.
    /// </summary>
    public void TryRemoveActiveBuilding(City2Building building)
    {

        if (enabledBuildingsDictionary.ContainsKey(building.Type))
        {
            if (enabledBuildingsDictionary[building.Type].Contains(building))
                enabledBuildingsDictionary[building.Type].Remove(building);
        }

        OnUpdateRemoveActiveBuilding?.Invoke(building.Type, building.transform);
    }

    public int GetBuildingCount(BuildingType type)
    {
        if (enabledBuildingsDictionary.ContainsKey(type))
        {
            return enabledBuildingsDictionary[type].Count;
        }
        return 0;
    }

    /// <summary>
    /// Thirteen terrain, road, rail and placeholder types are excluded; every other type counts as
    /// a normal building.
    /// </summary>
    public bool IsNormalBuildingTypes(BuildingType type)
    {
        if (type == BuildingType.None ||
            type == BuildingType.C1_None ||
            type == BuildingType.Beach ||
            type == BuildingType.Pond ||
            type == BuildingType.Road ||
            type == BuildingType.DecoratedRoad ||
            type == BuildingType.Tunnel ||
            type == BuildingType.Bridge ||
            type == BuildingType.GoldenPandaBridge ||
            type == BuildingType.Railroad ||
            type == BuildingType.RailTunnel || 
            type == BuildingType.GoldenPandaTrainBridge ||
            type == BuildingType.RailCrossing)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Example: 3 Road and 2 buildings of a normal type give 2, since IsNormalBuildingTypes
    /// excludes Road.
    /// </summary>
    public int GetAllBuildingCount()
    {
        int count = 0;

        foreach (var entry in enabledBuildingsDictionary)
        {
            if (IsNormalBuildingTypes(entry.Key))
                count += entry.Value.Count;
        }
        return count;
    }

    /// <summary>
    /// Returns a fresh copy, so the caller can change it freely. The result is true for a known
    /// type even when its list is empty.
    /// </summary>
    public bool TryGetActiveBuilding(BuildingType type, out List<City2Building> buildingsList)
    {
        buildingsList = new List<City2Building>();
        if (enabledBuildingsDictionary.ContainsKey(type))
        {
            buildingsList.AddRange(enabledBuildingsDictionary[type]);
            return true;
        }
        return false;
    }

    public City2Building[] GetBuildings()
    {
        List<City2Building> buildingList = new List<City2Building>();
        foreach (var buildingsOfType in enabledBuildingsDictionary.Values)
        {
            buildingList.AddRange(buildingsOfType);
        }
        return buildingList.ToArray();
    }

    public void AddVisibleBuilding(City2Building building)
    {
        if (!visibleBuildings.Contains(building) && building.Type != BuildingType.C1_None)
        {
            visibleBuildings.Add(building);
        }
    }

    public void RemoveVisibleBuilding(City2Building building)
    {
        if (visibleBuildings.Contains(building))
        {
            visibleBuildings.Remove(building);
        }
    }

    /// <summary>
    /// Destroyed objects (Unity null) and disabled ones are left out of the result, but they stay
    /// in visibleBuildings until RemoveVisibleBuilding is called.
    /// </summary>
    public List<City2Building> GetVisibleBuildings()
    {
        List<City2Building> activeBuildings = new List<City2Building>();
        for (int i = 0; i < visibleBuildings.Count; i++)
        {
            if (visibleBuildings[i] != null && visibleBuildings[i].isActiveAndEnabled)
                activeBuildings.Add(visibleBuildings[i]);
        }

        return activeBuildings;
    }
}
