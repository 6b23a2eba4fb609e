/*
 * Looks up building combinations in a single static table of CombinationTerm entries, read once
 * from the Core table by CombinationTableReader. The table is loaded when the first instance is
 * constructed or when either static finder runs. After that, it is shared by all instances and
 * never reloaded. A term matches an existing building type plus an added element type to a
 * CombineResult. The finders search the table by a result's building fields.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CombinationManager
{
    /// <summary>
    /// Shared across instances and loaded lazily. The instance lookup relies on the constructor
    /// having loaded it.
    /// </summary>
    private static List<CombinationTerm> combinationTables;

    public CombinationManager()
    {
        if (combinationTables == null)
        {
            InitilaizeCombinationTableList();
        }
    }

    private static void InitilaizeCombinationTableList()
    {
        combinationTables = new List<CombinationTerm>();
        CombinationTableReader tableReader = new CombinationTableReader();
        CombinationTerm[] defaultTables = tableReader.ReadCombinationTable(CombinationTableType.Core).Table;
        combinationTables.AddRange(defaultTables);
    }

    /// <summary>
    /// Collects every matching term's result in table order, and the results list is never null.
    /// Returns false, with an empty list, when nothing matches.
    /// </summary>
    public bool TryFindCombinationResults(BuildingType buildingType, ElementType elementType, out List<CombineResult> results)
    {
        bool foundResults = false;
        results = new List<CombineResult>();
        foreach (CombinationTerm term in combinationTables)
        {
            if (term.OriginalBuildingType == buildingType && term.NewElementType == elementType)
            {
                foundResults = true;
                results.Add(term.Result);
            }
        }
        return foundResults;
    }

    /// <summary>
    /// Returns the first term whose result produces the given building, or null if none does.
    /// </summary>
    public static CombinationTerm FindCombinationTermByResultBuilding(BuildingType resultBuildingType)
    {
        if (combinationTables == null)
        {
            InitilaizeCombinationTableList();
        }
        for (int i = 0; i < combinationTables.Count; i++)
        {
            if (combinationTables[i].Result.resultBuilding == resultBuildingType)
            {
                return combinationTables[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the first term whose result checks the given building, or null if none does.
    /// </summary>
    public static CombinationTerm FindCombinationTermByCheckBuilding(BuildingType checkBuildingType)
    {
        if (combinationTables == null)
        {
            InitilaizeCombinationTableList();
        }
        for (int i = 0; i < combinationTables.Count; i++)
        {
            if (combinationTables[i].Result.buildingToCheck == checkBuildingType)
            {
                return combinationTables[i];
            }
        }
        return null;
    }
}

[Serializable]
public class CombineResult
{
    public CombinationType combinationType;
    public BuildingType buildingToCheck;
    public BuildingType resultBuilding;

    public CombineResult()
    {
    }

    public CombineResult(CombinationType combinationType, BuildingType buildingToCheck, BuildingType resultType)
    {
        this.combinationType = combinationType;
        this.buildingToCheck = buildingToCheck;
        this.resultBuilding = resultType;
    }
}

public class CombinationTerm
{
    public BuildingType OriginalBuildingType;
    public ElementType NewElementType;
    public CombineResult Result;

    public CombinationTerm()
    {
    }

    public CombinationTerm(BuildingType originalBuildingType, ElementType elementType, CombineResult combineResult)
    {
        this.OriginalBuildingType = originalBuildingType;
        this.NewElementType = elementType;
        this.Result = combineResult;
    }
}

/// <summary>
/// Holds the terms read for one CombinationTableType. Only the Core table is loaded by the manager.
/// </summary>
public class CombinationTable
{
    public CombinationTableType Type;
    public CombinationTerm[] Table;
}
