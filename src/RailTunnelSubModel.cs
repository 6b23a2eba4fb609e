/*
 * Rebuilds a rail tunnel piece and the pathing links around it, and, as a directional submodel,
 * refreshes its own surroundings. UpdateDirectionalNeighboringSubModel empties the pending queues,
 * refreshes its own tile, updates every same-SubType submodel on the neighbouring tiles at once,
 * and flushes node links. UpdateModel swaps in the matching prefab and re-orients its rail nodes.
 * UpdateEdgeNodesForAllUpdatingTiles drains tilesToUpdateNode plus one ring of neighbours and
 * rebuilds edge and rail links for them.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class RailTunnelSubModel : BuildingSubModel, IDirectionalSubModel
{
    private bool hasSubModel = false;

    private Dictionary<City2Tile, string> railDictionary = new Dictionary<City2Tile, string>();

    #region IDirectionalSubModel
    /// <summary>
    /// Both queues are emptied first so leftovers from earlier passes are not processed; then the
    /// tile is refreshed, its neighbour info is read with the base checkType, the neighbours are
    /// updated, and the queued node work is flushed.
    /// </summary>
    void IDirectionalSubModel.UpdateDirectionalNeighboringSubModel(BuildingType type, City2Tile tile)
    {
        tilesToUpdateNode.Clear();
        directionalSubModels.Clear();

        string info = UpdateBuildingTile((ChangeModelBuilding)tile.Building);
        info = TileTypeChecker.GetNeighbourInformation(tile.Index, SubType, checkType);
        UpdateNeighbourTiles(tile.Index, info, true);

        // Flushes this submodel's tilesToUpdateNode, which was emptied at the start of this
        // method.
        UpdateEdgeNodesForAllUpdatingTiles();
    }
    #endregion

    /// <summary>
    /// Refreshes every same-SubType submodel on the selected neighbour tiles immediately,
    /// directional or not, with no queueing; canDoSpecialLogic is not read, so no separation
    /// happens here.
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
                        subModels[i].UpdateBuildingTile(building);
                        subModels[i].UpdateEdgeNodesForAllUpdatingTiles();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Nodes are gathered from the new model, then re-oriented by its rotation; there is no
    /// crossing step. Nothing changes if no prefab matches.
    /// </summary>
    protected override void UpdateModel(string info, City2Building building, City2Tile tile)
    {
        SubModel baseModel;
        if (TryGetSubModelByInfo(GetPrefabIDByInfo(info), tile, out baseModel))
        {
            hasSubModel = ((ChangeModelBuilding)building).UpdateSubModel(this, baseModel, false);

            building.railNodesHelper.GetNodesInChildren(baseModel.Model.transform);
            building.railNodesHelper.ResetBuildingNodes(baseModel.EularAngle);
        }
    }

    /// <summary>
    /// Builds railDictionary from the queued tiles plus each one's info-selected neighbours, first
    /// info per tile winning. It rebuilds edge and rail links for all of them, then empties the
    /// queue. Example: queued tile T with neighbours U and V gives three tiles to relink.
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
        tilesToUpdateNode.Clear();
    }

    /// <summary>
    /// Adds unseen neighbours selected by nbInfo, each with fresh four-side info.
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
    /// For nodes on this tile with an outside-neighbour slot, a '1' in the side character passes
    /// the node to AddValidNeighborsOutBuilding with a one-tile offset and partner corner;
    /// otherwise slot 0 is nulled, keeping the list length. The helper is re-initialized first, and
    /// tiles without one are skipped. Example: Left_Down with "0010" gets offset (0, -1) and
    /// partner Left_Up.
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
    /// Links the four edge corners in a ring (Left_Up, Right_Up, Right_Down, Left_Down, back to
    /// Left_Up), then clears the links of each corner whose info character is '1'. Example: "1111"
    /// leaves no corner linked, while "0000" keeps the whole ring. info needs at least four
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
}
