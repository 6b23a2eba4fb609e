/*
 * Keeps a rail piece and its pathing nodes matched to the tiles around it. A tile change reaches
 * UpdateNeighbourTiles, which refreshes same-SubType submodels on neighbouring tiles, defers
 * directional ones into directionalSubModels and, when allowed, replaces blocking neighbour
 * buildings. UpdateModel swaps in the prefab chosen from the neighbour info, then gathers rail
 * nodes, sets the crossing state and re-orients the nodes, in that order.
 * UpdateEdgeNodesForAllUpdatingTiles drains tilesToUpdateNode, widens it by one ring of neighbours
 * in railDictionary, and rebuilds edge-node and rail-node links for every tile in that set.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class RailSubModel : BuildingSubModel
{
    /// <summary>
    /// Neighbour building type that SeparateSpecificBuilding looks for; serialized so it can be set
    /// in the Unity inspector.
    /// </summary>
    [SerializeField]
    protected BuildingType separateBuildingType;
    /// <summary>
    /// Building type that each matching neighbour is replaced with.
    /// </summary>
    [SerializeField]
    protected BuildingType useBuildingType;
    protected BuildingModelCreater creater;
    /// <summary>
    /// Result of the last UpdateSubModel call in UpdateModel; TryUpdateZebraState reads it to
    /// choose between re-applying and rolling the crossing state.
    /// </summary>
    private bool hasSubModel = false;

    /// <summary>
    /// Scratch map from tile to its side info, rebuilt on each UpdateEdgeNodesForAllUpdatingTiles
    /// call.
    /// </summary>
    private Dictionary<City2Tile, string> railDictionary = new Dictionary<City2Tile, string>();

    /// <summary>
    /// Walks the tiles that info selects around index and refreshes every submodel of this SubType
    /// on them. Non-directional ones are updated and flushed at once; directional ones are only
    /// recorded with their tile, once each.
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
        // Runs only after the neighbour loop, so that loop works on the buildings as they were
        // before any replacement.
        if (canDoSpecialLogic)
        {
            SeparateSpecificBuilding(index, separateBuildingType);
        }
    }

    /// <summary>
    /// If no prefab matches info on this tile, nothing changes and hasSubModel keeps its old value.
    /// </summary>
    protected override void UpdateModel(string info, City2Building building, City2Tile tile)
    {
        SubModel baseModel;
        if (TryGetSubModelByInfo(GetPrefabIDByInfo(info), tile, out baseModel))
        {
            // Written before TryUpdateZebraState below, which reads it.
            hasSubModel = ((ChangeModelBuilding)building).UpdateSubModel(this, baseModel, false);

            // Nodes are gathered from the new model before ResetBuildingNodes re-orients them by
            // the model's rotation.
            building.railNodesHelper.GetNodesInChildren(baseModel.Model.transform);

            TryUpdateZebraState(building);

            building.railNodesHelper.ResetBuildingNodes(baseModel.EularAngle);
        }
    }

    /// <summary>
    /// Each queued tile enters railDictionary with its queued info, then its neighbours with
    /// freshly read four-side info; a tile already present keeps its first info. Example: queue
    /// {A}, A's neighbours B and C, so links are rebuilt for A, B and C.
    /// </summary>
    public override void UpdateEdgeNodesForAllUpdatingTiles()
    {
        railDictionary.Clear();
        foreach (KeyValuePair<City2Tile, string> tile in tilesToUpdateNode)
        {
            if (railDictionary.ContainsKey(tile.Key) == false)
                railDictionary.Add(tile.Key, tile.Value);
            AddNeighborNeighborRail(tile.Key.Index, tile.Value);
        }
        foreach (KeyValuePair<City2Tile, string> tile in railDictionary)
        {
            ResetEdgeNodeNeighboursInTile(tile.Key, tile.Value);
            ResetRailNodesNeighbours(tile.Key, tile.Value);
        }
        // Emptying the queue keeps the next call from rebuilding the same tiles again.
        tilesToUpdateNode.Clear();
    }

    /// <summary>
    /// Adds each tile that nbInfo selects around nbIndex, unless already present, with info read
    /// from all four sides.
    /// </summary>
    private void AddNeighborNeighborRail(TileIndex nbIndex, string nbInfo)
    {
        City2Tile[] nbNeighborTiles = TileTypeChecker.GetNeighbourTiles(nbIndex, nbInfo);
        foreach (City2Tile tile in nbNeighborTiles)
        {
            if (railDictionary.ContainsKey(tile) == false)
            {
                string info = TileTypeChecker.GetNeighbourInformation(tile.Index, SubType, NeighbourCheckType.FourSides);
                railDictionary.Add(tile, info);
            }
        }
    }

    /// <summary>
    /// Re-initializes the tile's rail nodes, then for each node on this tile that has an
    /// outside-neighbour slot, a '1' in its side character passes it to
    /// AddValidNeighborsOutBuilding with a one-tile offset and partner corner; otherwise slot 0 is
    /// set to null, keeping the list length. Example: Right_Up with info "1000" gets offset (0, 1)
    /// and partner Right_Down.
    /// </summary>
    private void ResetRailNodesNeighbours(City2Tile tile, string info)
    {
        char[] arrInfo = info.ToCharArray();
        if (tile.Building.railNodesHelper != null)
            tile.Building.railNodesHelper.Initialize();
        else
            return;
        foreach (City2RailNode c2RailNode in tile.Building.railNodesHelper.Nodes)
        {
            // Only nodes on this tile are touched; other nodes of a multi-tile building are
            // handled when their own tile is in the set.
            if (c2RailNode.tileIndex == tile.Index)
            {
                if (c2RailNode.type == NodesType.Left_Up && c2RailNode.ValidNeighborsOutBuilding.Count > 0)
                {
                    if (arrInfo[3] == '1')
                        tile.Building.railNodesHelper.AddValidNeighborsOutBuilding(c2RailNode, -1, 0, NodesType.Right_Up);
                    else
                        c2RailNode.ValidNeighborsOutBuilding[0] = null;
                }
                if (c2RailNode.type == NodesType.Right_Up && c2RailNode.ValidNeighborsOutBuilding.Count > 0)
                {
                    if (arrInfo[0] == '1')
                        tile.Building.railNodesHelper.AddValidNeighborsOutBuilding(c2RailNode, 0, 1, NodesType.Right_Down);
                    else
                        c2RailNode.ValidNeighborsOutBuilding[0] = null;
                }
                if (c2RailNode.type == NodesType.Right_Down && c2RailNode.ValidNeighborsOutBuilding.Count > 0)
                {
                    if (arrInfo[1] == '1')
                        tile.Building.railNodesHelper.AddValidNeighborsOutBuilding(c2RailNode, 1, 0, NodesType.Left_Down);
                    else
                        c2RailNode.ValidNeighborsOutBuilding[0] = null;
                }
                if (c2RailNode.type == NodesType.Left_Down && c2RailNode.ValidNeighborsOutBuilding.Count > 0)
                {
                    if (arrInfo[2] == '1')
                        tile.Building.railNodesHelper.AddValidNeighborsOutBuilding(c2RailNode, 0, -1, NodesType.Left_Up);
                    else
                        c2RailNode.ValidNeighborsOutBuilding[0] = null;
                }
            }
        }
    }

    /// <summary>
    /// The first pass links each corner to the next in the ring Left_Up, Right_Up, Right_Down,
    /// Left_Down, back to Left_Up; the second clears a corner's links when its info character is
    /// '1'. Example: "0110" leaves only Left_Up and Left_Down linked. info needs at least four
    /// characters.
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
            // Clearing first keeps links from earlier calls from piling up.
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
    /// If UpdateSubModel returned true, the current state is re-applied unless all four sides read
    /// '1'. Otherwise Range(0, 10000) % 100 gives 0 to 99: with enable chance 30, a draw of 4217
    /// gives 17, turning the crossing on and resetting the shared CalculatedChance to 0; 4250 gives
    /// 50, turning it off and adding 30 to that counter.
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
            int random100 = Random.Range(0, 10000) % 100;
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
    /// Finds distinct buildings of separateBuildType on the four sides that list currIndex as
    /// inaccessible and replaces each with useBuildingType; the replacer is created only when there
    /// is something to replace.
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
    /// Only a ChangeModelGoldenBridge holding currIndex in its InaccessableNeighborIndexsArray
    /// gives true; any other building gives false.
    /// </summary>
    protected virtual bool IsInaccessibleNeighboringIndex(TileIndex currIndex, City2Building separateBuilding)
    {
        bool isInaccessible = false;

        ChangeModelGoldenBridge goldenBridge = separateBuilding as ChangeModelGoldenBridge;
        if(goldenBridge != null)
        {
            for(int i = 0; i < goldenBridge.InaccessableNeighborIndexsArray.Length; i++)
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
