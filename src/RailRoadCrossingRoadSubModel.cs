/*
 * Rebuilds the road part of a rail-road crossing, choosing its model from the rail pattern around
 * each tile, and rewires road node links with the tiles around it. UpdateBuildingTile records each
 * tile's road pattern in tilesToUpdateNode, and the neighbours that pattern marks are refreshed at
 * once. UpdateEdgeNodesForAllUpdatingTiles then adds the neighbours each recorded pattern marks,
 * clears their edge node links, relinks road nodes and empties tilesToUpdateNode.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RailRoadCrossingRoadSubModel : BuildingSubModel, IDirectionalSubModel
{
    public Action OnFinishUpdateRoadNodes;

    private bool hasSubModel = false;
    /// <summary>
    /// Working set of each rewiring pass, mapping each tile to the road pattern used for it; the
    /// first pattern stored for a tile is kept.
    /// </summary>
    private Dictionary<City2Tile, string> roadDictionary = new Dictionary<City2Tile, string>();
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

    /// <summary>
    /// Each tile gets two patterns. The rail pattern (Railroad, four sides) picks the model, and
    /// the road pattern (this type, checkType) is recorded for node rewiring; a tile already
    /// recorded keeps its entry. The method returns the last tile's road pattern, or an empty
    /// string when there are no tiles.
    /// </summary>
    public override string UpdateBuildingTile(ChangeModelBuilding building)
    {
        string roadInfo = string.Empty;
        string railInfo = string.Empty;

        for(int i = 0; i < building.Tiles.Length; i++)
        {
            roadInfo = TileTypeChecker.GetNeighbourInformation(building.Tiles[i].Index, this.SubType, this.checkType);
            railInfo = TileTypeChecker.GetNeighbourInformation(building.Tiles[i].Index, BuildingType.Railroad, NeighbourCheckType.FourSides);
            UpdateModel(GetPrefabIDByInfo(railInfo), building, building.Tiles[i]);
            if(!tilesToUpdateNode.ContainsKey(building.Tiles[i]))
                tilesToUpdateNode.Add(building.Tiles[i], roadInfo);
        }
        return roadInfo;
    }

    protected override void UpdateModel(string info, City2Building building, City2Tile tile)
    {
        SubModel subModel;
        if(TryGetSubModelByInfo(GetPrefabIDByInfo(info), tile, out subModel))
        {
            // Road nodes are gathered from the new model and reset to its rotation only when a
            // road node helper exists.
            hasSubModel = (building as ChangeModelBuilding).UpdateSubModel(this, subModel, false);
            if(building.roadNodesHelper != null)
            {
                building.roadNodesHelper.GetNodesInChildren(subModel.Model.transform);
                building.roadNodesHelper.ResetBuildingNodes(subModel.EularAngle);
            }
        }
    }

    /// <summary>
    /// Edge nodes of every gathered tile are cleared before its road nodes are relinked. Example: a
    /// tile whose road pattern marks its right side pulls the tile to the right in.
    /// </summary>
    public override void UpdateEdgeNodesForAllUpdatingTiles()
    {
        roadDictionary.Clear();
        foreach(KeyValuePair<City2Tile, string> entry in tilesToUpdateNode)
        {
            if(!roadDictionary.ContainsKey(entry.Key))
                roadDictionary.Add(entry.Key, entry.Value);
            AddNeighborNeighborRoad(entry.Key.Index, entry.Value);
        }

        foreach(KeyValuePair<City2Tile, string> entry in roadDictionary)
        {
            ResetEdgeNodeNeighboursInTile(entry.Key, entry.Value);
            ResetRoadNodesNeighbours(entry.Key, entry.Value);
        }
        
        tilesToUpdateNode.Clear();
    }

    /// <summary>
    /// New tiles get a four-sides pattern for this type, whatever checkType is set to.
    /// </summary>
    private void AddNeighborNeighborRoad(TileIndex nbIndex, string nbInfo)
    {
        City2Tile[] nbNeighborTiles = TileTypeChecker.GetNeighbourTiles(nbIndex, nbInfo);
        foreach(City2Tile nbNeighborTile in nbNeighborTiles)
        {
            if(!roadDictionary.ContainsKey(nbNeighborTile))
            {
                string info = TileTypeChecker.GetNeighbourInformation(nbNeighborTile.Index, this.SubType, NeighbourCheckType.FourSides);
                roadDictionary.Add(nbNeighborTile, info);
            }
                
        }
    }

    /// <summary>
    /// A corner node with an outside slot links to the adjacent tile's matching corner when that
    /// side's flag is '1'; otherwise slot 0 is set to null. For example, Right_Down reads the Right
    /// flag and links to Left_Down at (1, 0). Buildings with no road node helper are skipped.
    /// </summary>
    private void ResetRoadNodesNeighbours(City2Tile tile, string info)
    {
        char[] characters = info.ToCharArray();

        if(tile.Building.roadNodesHelper != null)
            tile.Building.roadNodesHelper.Initialize();
        else
            return;

        foreach(City2RoadNode node in tile.Building.roadNodesHelper.Nodes)
        {
            // Only nodes on this tile are touched, because a building may span several tiles.
            if(node.tileIndex == tile.Index)
            {
                if(node.type == NodesType.Left_Up && node.ValidNeighborsOutBuilding.Count > 0)
                {
                    if(characters[(int)NeighbourCoord.Left] == '1')
                        tile.Building.roadNodesHelper.AddValidNeighborsOutBuilding(node, -1, 0, NodesType.Right_Up);
                    else
                        node.ValidNeighborsOutBuilding[0] = null;
                }

                if(node.type == NodesType.Right_Up && node.ValidNeighborsOutBuilding.Count > 0)
                {
                    if(characters[(int)NeighbourCoord.Up] == '1')
                        tile.Building.roadNodesHelper.AddValidNeighborsOutBuilding(node, 0, 1, NodesType.Right_Down);
                    else
                        node.ValidNeighborsOutBuilding[0] = null;
                }

                if(node.type == NodesType.Right_Down && node.ValidNeighborsOutBuilding.Count > 0)
                {
                    if(characters[(int)NeighbourCoord.Right] == '1')
                        tile.Building.roadNodesHelper.AddValidNeighborsOutBuilding(node, 1, 0, NodesType.Left_Down);
                    else
                        node.ValidNeighborsOutBuilding[0] = null;
                }

                if(node.type == NodesType.Left_Down && node.ValidNeighborsOutBuilding.Count > 0)
                {
                    if(characters[(int)NeighbourCoord.Down] == '1')
                        tile.Building.roadNodesHelper.AddValidNeighborsOutBuilding(node, 0, -1, NodesType.Left_Up);
                    else
                        node.ValidNeighborsOutBuilding[0] = null;
                }
            }
        }
        return;
    }

    /// <summary>
    /// Only removes the in-building links of every edge node. info is not read, and unlike in
    /// RailGoldenBridgeSubModel no ring is rebuilt.
    /// </summary>
    private void ResetEdgeNodeNeighboursInTile(City2Tile tile, string info)
    {
        if(tile.Building.edgeNodesHelper == null)
            return;

        int count = tile.Building.edgeNodesHelper.Nodes.Count;
        for(int i = 0; i < count; i++)
        {
            tile.Building.edgeNodesHelper.Nodes[i].ValidNeighborsInBuilding.Clear();
        }
    }
}
