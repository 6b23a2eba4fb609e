/*
 * Rebuilds the rail part of a rail-road crossing and rewires its rail node links with the tiles
 * around it. The entry point records the building's tiles through the inherited UpdateBuildingTile
 * and at once refreshes every same-type sub-model on the tiles its pattern marks. It then calls
 * UpdateEdgeNodesForAllUpdatingTiles, which adds the neighbours each recorded pattern marks,
 * relinks each tile's rail nodes and empties tilesToUpdateNode.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RailRoadCrossingRailSubModel : BuildingSubModel, IDirectionalSubModel
{
    private bool hasSubModel = false;
    /// <summary>
    /// Rebuilt on every rewiring pass; each tile keeps the first pattern stored for it.
    /// </summary>
    private Dictionary<City2Tile, string> railDictionary = new Dictionary<City2Tile, string>();
    
    void IDirectionalSubModel.UpdateDirectionalNeighboringSubModel(BuildingType type, City2Tile tile)
    {
        // Clearing first keeps tiles from an earlier update out of this pass.
        tilesToUpdateNode.Clear();
        directionalSubModels.Clear();

        string nbInfo = UpdateBuildingTile(tile.Building as ChangeModelBuilding);
        nbInfo = TileTypeChecker.GetNeighbourInformation(tile.Index, this.SubType, this.checkType);
        UpdateNeighbourTiles(tile.Index, nbInfo, true);
        UpdateEdgeNodesForAllUpdatingTiles();
    }

    /// <summary>
    /// Every same-type sub-model on a marked neighbour is updated and rewired at once; directional
    /// ones are not queued.
    /// </summary>
    protected override void UpdateNeighbourTiles(TileIndex index, string info, bool canDoSpecialLogic)
    {
        City2Tile[] neighbours = TileTypeChecker.GetNeighbourTiles(index, info);
        ChangeModelBuilding nbBuilding;
        List<BuildingSubModel> nbSubModel;

        foreach(City2Tile tile in neighbours)
        {
            nbBuilding = tile.Building as ChangeModelBuilding;
            if(nbBuilding != null && nbBuilding.TryGetSubModel(this.SubType, out nbSubModel))
            {
                for(int i = 0; i < nbSubModel.Count; i++)
                {
                    nbSubModel[i].UpdateBuildingTile(nbBuilding);
                    nbSubModel[i].UpdateEdgeNodesForAllUpdatingTiles(); 
                }
            }
        }
    }

    protected override void UpdateModel(string info, City2Building building, City2Tile tile)
    {
        SubModel subModel;
        //Load rail model
        if(TryGetSubModelByInfo(GetPrefabIDByInfo(info), tile, out subModel))
        {
            // Rail nodes are reset only when a rail node helper exists. The crossing helper is
            // refreshed after that, and only if there is one.
            hasSubModel = (building as ChangeModelBuilding).UpdateSubModel(this, subModel, false);
            if(building.railNodesHelper != null)
            {
                building.railNodesHelper.GetNodesInChildren(subModel.Model.transform);
                building.railNodesHelper.ResetBuildingNodes(subModel.EularAngle);
            }
            if(building.railRoadCrossingHelper != null)
                building.railRoadCrossingHelper.UpdateRailRoadCrossingHelper();
        }
    }

    public override void UpdateEdgeNodesForAllUpdatingTiles()
    {
        // Only rail node links are rebuilt here; edge nodes are left as they are. Example: a
        // crossing tile whose pattern marks its up side pulls the tile above in, with that tile's
        // own four-sides pattern.
        railDictionary.Clear();
        foreach(KeyValuePair<City2Tile, string> entry in tilesToUpdateNode)
        {
            if(!railDictionary.ContainsKey(entry.Key))
                railDictionary.Add(entry.Key, entry.Value);
            AddNeighborNeighborRail(entry.Key.Index, entry.Value);
        }

        foreach(KeyValuePair<City2Tile, string> entry in railDictionary)
        {
            ResetRailNodesNeighbours(entry.Key, entry.Value);
        }

        tilesToUpdateNode.Clear();
    }

    /// <summary>
    /// New tiles get a four-sides pattern for this type, whatever checkType is set to.
    /// </summary>
    private void AddNeighborNeighborRail(TileIndex nbIndex, string nbInfo)
    {
        City2Tile[] nbNeighborTiles = TileTypeChecker.GetNeighbourTiles(nbIndex, nbInfo);
        foreach(City2Tile nbNeighborTile in nbNeighborTiles)
        {
            if(!railDictionary.ContainsKey(nbNeighborTile))
            {
                string info = TileTypeChecker.GetNeighbourInformation(nbNeighborTile.Index, this.SubType, NeighbourCheckType.FourSides);
                railDictionary.Add(nbNeighborTile, info);
            }
        }
    }

    /// <summary>
    /// A corner node with an outside slot links to the adjacent tile's matching corner when that
    /// side's flag is '1'; otherwise slot 0 is set to null. For example, Left_Up reads the Left
    /// flag and links to Right_Up at (-1, 0). Buildings with no rail node helper are skipped.
    /// </summary>
    private void ResetRailNodesNeighbours(City2Tile tile, string info)
    {
        char[] characters = info.ToCharArray();

        if(tile.Building.railNodesHelper != null)
            tile.Building.railNodesHelper.Initialize();
        else
            return;

        foreach(City2RailNode node in tile.Building.railNodesHelper.Nodes)
        {
            // Only nodes on this tile are touched, because a building may span several tiles.
            if(node.tileIndex == tile.Index)
            {
                if(node.type == NodesType.Left_Up && node.ValidNeighborsOutBuilding.Count > 0)
                {
                    if(characters[(int)NeighbourCoord.Left] == '1')
                        tile.Building.railNodesHelper.AddValidNeighborsOutBuilding(node, -1, 0, NodesType.Right_Up);
                    else
                        node.ValidNeighborsOutBuilding[0] = null;
                }

                if(node.type == NodesType.Right_Up && node.ValidNeighborsOutBuilding.Count > 0)
                {
                    if(characters[(int)NeighbourCoord.Up] == '1')
                        tile.Building.railNodesHelper.AddValidNeighborsOutBuilding(node, 0, 1, NodesType.Right_Down);
                    else
                        node.ValidNeighborsOutBuilding[0] = null;
                }

                if(node.type == NodesType.Right_Down && node.ValidNeighborsOutBuilding.Count > 0)
                {
                    if(characters[(int)NeighbourCoord.Right] == '1')
                        tile.Building.railNodesHelper.AddValidNeighborsOutBuilding(node, 1, 0, NodesType.Left_Down);
                    else
                        node.ValidNeighborsOutBuilding[0] = null;
                }

                if(node.type == NodesType.Left_Down && node.ValidNeighborsOutBuilding.Count > 0)
                {
                    if(characters[(int)NeighbourCoord.Down] == '1')
                        tile.Building.railNodesHelper.AddValidNeighborsOutBuilding(node, 0, -1, NodesType.Left_Up);
                    else
                        node.ValidNeighborsOutBuilding[0] = null;
                }
            }
        }
        return;
    }
}
