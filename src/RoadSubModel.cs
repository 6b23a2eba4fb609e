/*
 * Keeps a road piece and its pathing nodes matched to the tiles around it. A tile change reaches
 * UpdateNeighbourTiles, which refreshes same-SubType road submodels next to it, defers directional
 * ones into directionalSubModels and may replace blocking neighbour buildings. UpdateModel swaps
 * the prefab, then gathers road nodes, decides the crossing state and re-orients the nodes, in
 * that order. UpdateEdgeNodesForAllUpdatingTiles takes the queued tiles plus their neighbours into
 * roadDictionary and rebuilds both edge and road node links for them.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System;

public class RoadSubModel : BuildingSubModel
{
    /// <summary>
    /// Neighbour building type that SeparateSpecificBuilding replaces; serialized for the
    /// inspector.
    /// </summary>
    [SerializeField]
    protected BuildingType separateBuildingType;
    /// <summary>
    /// Replacement type used for each such neighbour.
    /// </summary>
    [SerializeField]
    protected BuildingType useBuildingType;
    /// <summary>
    /// Created on the first replacement, then reused.
    /// </summary>
    protected BuildingModelCreater creater;

    public Action OnFinishUpdateRoadNodes;

    /// <summary>
    /// Set by UpdateModel from UpdateSubModel; TryUpdateZebraState branches on it.
    /// </summary>
    private bool hasSubModel = false;

    /// <summary>
    /// Working set of tiles and their side info, cleared at the start of each flush.
    /// </summary>
    private Dictionary<City2Tile, string> roadDictionary = new Dictionary<City2Tile, string>();

    /// <summary>
    /// For each neighbour selected by info that is a ChangeModelBuilding with submodels of this
    /// SubType, plain submodels are updated and flushed right away, while directional ones are
    /// recorded once each with their tile. Separation of blocking buildings follows only when
    /// canDoSpecialLogic is true.
    /// </summary>
    protected override void UpdateNeighbourTiles(TileIndex index, string info, bool canDoSpecialLogic)
    {
        City2Tile[] neighbourTiles = TileTypeChecker.GetNeighbourTiles(index, info);
        foreach (City2Tile tile in neighbourTiles)
        {
            ChangeModelBuilding building = tile.Building as ChangeModelBuilding;
            if (building != null)
            {
                List<BuildingSubModel> subModels;
                if (building.TryGetSubModel(SubType, out subModels))
                {
                    for (int i = 0; i < subModels.Count; ++i)
                    {
                        IDirectionalSubModel part = subModels[i] as IDirectionalSubModel;
                        if (part != null)
                        {
                            // 電源箱(IDirectionalSubModel)會直接透過 UpdateDirectionalNeighboringSubModel(BuildingType type, City2Tile tile) 更新周圍
                            // 包括電源箱外的其它model(EX:道路、鐵路……等)
                            // 如果是電源箱，就只能更新電源箱本身其它model
                            if (directionalSubModels.ContainsKey(subModels[i]) == false)
                                directionalSubModels.Add(subModels[i], tile);
                        }
                        else
                        {
                            subModels[i].UpdateBuildingTile(building);
                            subModels[i].UpdateEdgeNodesForAllUpdatingTiles();
                        }
                    }
                }
            }
        }
        if (canDoSpecialLogic)
        {
            SeparateSpecificBuilding(index, separateBuildingType);
        }
    }

    /// <summary>
    /// If no prefab is found for info, the building is untouched and hasSubModel keeps its old
    /// value. Order matters: hasSubModel is written before TryUpdateZebraState reads it, and nodes
    /// are gathered before being re-oriented by the model's rotation.
    /// </summary>
    protected override void UpdateModel(string info, City2Building building, City2Tile tile)
    {
        SubModel baseModel;
        if (TryGetSubModelByInfo(GetPrefabIDByInfo(info), tile, out baseModel))
        {
            hasSubModel = ((ChangeModelBuilding)building).UpdateSubModel(this, baseModel, false);

            //** Part of path logic. Need to update RoadNodes before next process.
            building.roadNodesHelper.GetNodesInChildren(baseModel.Model.transform);

            TryUpdateZebraState(building);

            building.roadNodesHelper.ResetBuildingNodes(baseModel.EularAngle);
        }
    }

    /// <summary>
    /// Each queued tile enters roadDictionary with its queued info, then its neighbours with newly
    /// read four-side info; a tile already present keeps its first info. Every tile in the set gets
    /// its edge and road links rebuilt, and the queue is then emptied so the next call does not
    /// redo it. Example: queue {A} with neighbours B and D relinks A, B and D.
    /// </summary>
    public override void UpdateEdgeNodesForAllUpdatingTiles()
    {
        roadDictionary.Clear();
        foreach (KeyValuePair<City2Tile, string> tile in tilesToUpdateNode)
        {
            if (roadDictionary.ContainsKey(tile.Key) == false)
                roadDictionary.Add(tile.Key, tile.Value);
            AddNeighborNeighborRoad(tile.Key.Index, tile.Value);
        }
        foreach (KeyValuePair<City2Tile, string> tile in roadDictionary)
        {
            ResetEdgeNodeNeighboursInTile(tile.Key, tile.Value);
            ResetRoadNodesNeighbours(tile.Key, tile.Value);
        }
        tilesToUpdateNode.Clear();
    }

    /// <summary>
    /// Only tiles not yet in roadDictionary are added, so each tile is processed once per flush.
    /// </summary>
    private void AddNeighborNeighborRoad(TileIndex nbIndex, string nbInfo)
    {
        City2Tile[] nbNeighborTiles = TileTypeChecker.GetNeighbourTiles(nbIndex, nbInfo);
        foreach (City2Tile tile in nbNeighborTiles)
        {
            if (roadDictionary.ContainsKey(tile) == false)
            {
                string info = TileTypeChecker.GetNeighbourInformation(tile.Index, SubType, NeighbourCheckType.FourSides);
                roadDictionary.Add(tile, info);
            }
        }
    }

    /// <summary>
    /// Re-initializes road nodes. For each node on this tile with an outside slot, a '1' in its
    /// side character sends it to AddValidNeighborsOutBuilding with a one-tile offset and partner
    /// corner; anything else nulls slot 0 without shrinking the list. Side characters: Left_Up
    /// reads index 3, Right_Up 0, Right_Down 1, Left_Down 2. Example: Right_Down with "0100" gets
    /// offset (1, 0) and partner Left_Down.
    /// </summary>
    private void ResetRoadNodesNeighbours(City2Tile tile, string info)
    {
        char[] arrInfo = info.ToCharArray();
        if (tile.Building.roadNodesHelper != null)
            tile.Building.roadNodesHelper.Initialize();
        else
            return;
        foreach (City2RoadNode c2RoadNode in tile.Building.roadNodesHelper.Nodes)
        {
            if (c2RoadNode.tileIndex == tile.Index)
            {
                // The Count check guarantees slot 0 exists before it is nulled.
                if (c2RoadNode.type == NodesType.Left_Up && c2RoadNode.ValidNeighborsOutBuilding.Count > 0)
                {
                    if (arrInfo[3] == '1')
                        tile.Building.roadNodesHelper.AddValidNeighborsOutBuilding(c2RoadNode, -1, 0, NodesType.Right_Up);
                    else
                        c2RoadNode.ValidNeighborsOutBuilding[0] = null;
                }
                if (c2RoadNode.type == NodesType.Right_Up && c2RoadNode.ValidNeighborsOutBuilding.Count > 0)
                {
                    if (arrInfo[0] == '1')
                        tile.Building.roadNodesHelper.AddValidNeighborsOutBuilding(c2RoadNode, 0, 1, NodesType.Right_Down);
                    else
                        c2RoadNode.ValidNeighborsOutBuilding[0] = null;
                }
                if (c2RoadNode.type == NodesType.Right_Down && c2RoadNode.ValidNeighborsOutBuilding.Count > 0)
                {
                    if (arrInfo[1] == '1')
                        tile.Building.roadNodesHelper.AddValidNeighborsOutBuilding(c2RoadNode, 1, 0, NodesType.Left_Down);
                    else
                        c2RoadNode.ValidNeighborsOutBuilding[0] = null;
                }
                if (c2RoadNode.type == NodesType.Left_Down && c2RoadNode.ValidNeighborsOutBuilding.Count > 0)
                {
                    if (arrInfo[2] == '1')
                        tile.Building.roadNodesHelper.AddValidNeighborsOutBuilding(c2RoadNode, 0, -1, NodesType.Left_Up);
                    else
                        c2RoadNode.ValidNeighborsOutBuilding[0] = null;
                }
            }
        }
    }

    /// <summary>
    /// The first pass links each corner to the next around the tile; the second unlinks corners
    /// whose side character is '1'. Example: "1000" clears only Left_Up, and the other three keep
    /// their link. Buildings without an edge helper are skipped; info needs four characters or
    /// ToCharArray throws.
    /// </summary>
    private void ResetEdgeNodeNeighboursInTile(City2Tile tile, string info)
    {
        if (tile.Building.edgeNodesHelper == null)
            return;

        int nodesCount = tile.Building.edgeNodesHelper.Nodes.Count;
        char compareChar = '1';
        char[] arrInfo = info.ToCharArray(0, 4);

        for (int i = 0; i < nodesCount; i++)
        {
            tile.Building.edgeNodesHelper.Nodes[i].ValidNeighborsInBuilding.Clear();
            if (tile.Building.edgeNodesHelper.Nodes[i].type == NodesType.Left_Up)
            {
                tile.Building.edgeNodesHelper.Nodes[i].ValidNeighborsInBuilding.Add(tile.Building.edgeNodesHelper.FindCorrectNodeByType(NodesType.Right_Up));
            }
            else if (tile.Building.edgeNodesHelper.Nodes[i].type == NodesType.Right_Up)
            {
                tile.Building.edgeNodesHelper.Nodes[i].ValidNeighborsInBuilding.Add(tile.Building.edgeNodesHelper.FindCorrectNodeByType(NodesType.Right_Down));
            }
            else if (tile.Building.edgeNodesHelper.Nodes[i].type == NodesType.Right_Down)
            {
                tile.Building.edgeNodesHelper.Nodes[i].ValidNeighborsInBuilding.Add(tile.Building.edgeNodesHelper.FindCorrectNodeByType(NodesType.Left_Down));
            }
            else if (tile.Building.edgeNodesHelper.Nodes[i].type == NodesType.Left_Down)
            {
                tile.Building.edgeNodesHelper.Nodes[i].ValidNeighborsInBuilding.Add(tile.Building.edgeNodesHelper.FindCorrectNodeByType(NodesType.Left_Up));
            }
        }
        for (int i = 0; i < nodesCount; i++)
        {
            switch (tile.Building.edgeNodesHelper.Nodes[i].type)
            {
                case NodesType.Left_Up:
                    if (arrInfo[0] == compareChar)
                        tile.Building.edgeNodesHelper.Nodes[i].ValidNeighborsInBuilding.Clear();
                    break;
                case NodesType.Right_Up:
                    if (arrInfo[1] == compareChar)
                        tile.Building.edgeNodesHelper.Nodes[i].ValidNeighborsInBuilding.Clear();
                    break;
                case NodesType.Right_Down:
                    if (arrInfo[2] == compareChar)
                        tile.Building.edgeNodesHelper.Nodes[i].ValidNeighborsInBuilding.Clear();
                    break;
                case NodesType.Left_Down:
                    if (arrInfo[3] == compareChar)
                        tile.Building.edgeNodesHelper.Nodes[i].ValidNeighborsInBuilding.Clear();
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// A building without a crossing helper is skipped; otherwise UpdateZebraHelper runs first.
    /// With hasSubModel true, the current state is re-applied unless all four sides read '1'.
    /// Otherwise Range(0, 10000) % 100 lies in 0 to 99 and is compared with the enable chance. With
    /// chance 25, a draw of 9912 gives 12, turning the crossing on and resetting the shared
    /// CalculatedChance to 0; 9960 gives 60, turning it off and raising the counter by 25.
    /// </summary>
    private void TryUpdateZebraState(City2Building building)
    {
        if (building.zebraHelper == null)
            return;

        //** Part of path logic. Need to update ChildBuildingNodes before next process.
        building.zebraHelper.UpdateZebraHelper();

        if (hasSubModel)
        {
            string info = TileTypeChecker.GetNeighbourInformation(building.Tiles[0].Index, SubType, NeighbourCheckType.FourSides);
            if (string.Compare(info, "1111") != 0)
            {
                building.zebraHelper.UpdateZebraActiveState(building.zebraHelper.IsZebraActived);
            }
        }
        else
        {
            int random100 = UnityEngine.Random.Range(0, 10000) % 100;
            int activeChance = building.zebraHelper.GetActiveZebraEnableChance();
            if (random100 < activeChance)
            {
                building.zebraHelper.UpdateZebraActiveState(true);
                City2TriggerZebra.CalculatedChance = 0;
            }
            else
            {
                building.zebraHelper.UpdateZebraActiveState(false);
                City2TriggerZebra.CalculatedChance += activeChance;
            }
        }
    }

    /// <summary>
    /// Collects distinct buildings of separateBuildType on all four sides of currIndex that report
    /// currIndex as inaccessible, then replaces each with useBuildingType.
    /// </summary>
    protected virtual void SeparateSpecificBuilding(TileIndex currIndex, BuildingType separateBuildType)
    {
        City2Tile[] neighbourNode = TileTypeChecker.GetNeighbourTiles(currIndex, "1111");

        List<City2Building> needSeparateBuilidngs = new List<City2Building>();
        foreach (City2Tile t in neighbourNode)
        {
            City2Building building = t.Building;
            if (building != null &&
                building.Type == separateBuildType &&
                needSeparateBuilidngs.Contains(building) == false &&
                IsInaccessibleNeighboringIndex(currIndex, building))
            {
                needSeparateBuilidngs.Add(building);
            }
        }

        for (int i = 0, max = needSeparateBuilidngs.Count; i < max; i++)
        {
            if (creater == null)
                creater = new BuildingModelCreater();
            creater.ReplaceBuildings(needSeparateBuilidngs[i], useBuildingType);
        }
    }

    /// <summary>
    /// True only when separateBuilding is a ChangeModelGoldenBridge whose
    /// InaccessableNeighborIndexsArray contains currIndex; the scan stops at the first match.
    /// </summary>
    protected virtual bool IsInaccessibleNeighboringIndex(TileIndex currIndex, City2Building separateBuilding)
    {
        bool isInaccessible = false;

        ChangeModelGoldenBridge goldenBridge = separateBuilding as ChangeModelGoldenBridge;
        if (goldenBridge != null)
        {
            for (int i = 0; i < goldenBridge.InaccessableNeighborIndexsArray.Length; i++)
            {
                if (goldenBridge.InaccessableNeighborIndexsArray[i] == currIndex)
                {
                    isInaccessible = true;
                    break;
                }
            }
        }

        return isInaccessible;
    }
}
