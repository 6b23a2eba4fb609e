/*
 * Keeps a golden bridge's rail sub-model and its rail node links in step with the tiles around it.
 * An update attaches a model to the bridge and records each bridge tile's neighbour pattern in
 * tilesToUpdateNode. It then refreshes same-type sub-models on the accessible neighbour tiles,
 * queueing directional ones in directionalSubModels, and may swap qualifying neighbouring
 * buildings for another type. UpdateEdgeNodesForAllUpdatingTiles then adds the neighbours each
 * pattern marks, rewires edge and rail nodes for all of these tiles, and empties
 * tilesToUpdateNode, so it has to run after the tiles are recorded.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RailGoldenBridgeSubModel : BuildingSubModel, IDirectionalSubModel
{
    /// <summary>
    /// Set in the inspector: neighbours of separateBuildingType that qualify in
    /// SeparateSpecificBuilding are swapped for replaceBuildingType.
    /// </summary>
    [SerializeField]
    private BuildingType separateBuildingType;
    [SerializeField]
    private BuildingType replaceBuildingType;

    private bool hasSubModel = false;
    /// <summary>
    /// Rebuilt on every rewiring pass: each tile to rewire, with the neighbour pattern used for it.
    /// </summary>
    private Dictionary<City2Tile, string> railDictionary = new Dictionary<City2Tile, string>();

    private BuildingModelCreater creater;

    void IDirectionalSubModel.UpdateDirectionalNeighboringSubModel(BuildingType type, City2Tile tile)
    {
        // Both work sets are cleared first, so entries left over from an earlier update are not
        // processed again.
        tilesToUpdateNode.Clear();
        directionalSubModels.Clear();    
        string nbInfo = UpdateBuildingTile(tile.Building as ChangeModelBuilding);
        nbInfo = TileTypeChecker.GetNeighbourInformation(tile.Index, this.SubType, this.checkType);
        UpdateNeighboringTiles(tile.Building as ChangeModelBuilding, true);
        UpdateEdgeNodesForAllUpdatingTiles();
    }

    /// <summary>
    /// The bridge's own model is rebuilt only when isInitializingSubModel is true, and the same
    /// flag gates the neighbour replacement. Queued directional neighbours go through the inherited
    /// UpdateDirectionalSubModels before node links are rewired.
    /// </summary>
    public override void UpdateBuildingAndNeighbours(ChangeModelBuilding building, bool isInitializingSubModel = true)
    {   
        tilesToUpdateNode.Clear();
        directionalSubModels.Clear();
        if(isInitializingSubModel)
            UpdateBuildingTile(building);
        UpdateNeighboringTiles(building, isInitializingSubModel);
        UpdateDirectionalSubModels();
        UpdateEdgeNodesForAllUpdatingTiles();
    }
    
    /// <summary>
    /// Does nothing unless the building is a ChangeModelGoldenBridge. Only accessible neighbour
    /// indexes are visited, and an index with no tile is skipped.
    /// </summary>
    protected void UpdateNeighboringTiles(ChangeModelBuilding building, bool canDoSpecialLogic)
    {
        ChangeModelGoldenBridge goldenBridge = building as ChangeModelGoldenBridge;
        City2Tile tile = null;
        if(goldenBridge != null)
        {
            for(int i = 0; i < goldenBridge.AccessableNeighborIndexsArray.Length; i++)
            {
                tile = null;
                if(City2GridManager.TryGetTile(goldenBridge.AccessableNeighborIndexsArray[i], out tile))
                {
                    ChangeModelBuilding nbBuilding = tile.Building as ChangeModelBuilding;
                    List<BuildingSubModel> nbSubModel;
                    if(nbBuilding != null && nbBuilding.TryGetSubModel(this.SubType, out nbSubModel))
                    {
                        // Non-directional sub-models are refreshed and rewired at once.
                        // Directional ones are only queued, and the first tile seen for a
                        // sub-model is the one kept.
                        for(int j = 0; j < nbSubModel.Count; j++)
                        {
                            //do specific model update
                            IDirectionalSubModel directional = nbSubModel[j] as IDirectionalSubModel;
                            //Rail doesn't have directional
                            if(directional == null)
                            {
                                nbSubModel[j].UpdateBuildingTile(nbBuilding);
                                nbSubModel[j].UpdateEdgeNodesForAllUpdatingTiles();
                            }
                            else if(directionalSubModels.ContainsKey(nbSubModel[j]) == false)
                                directionalSubModels.Add(nbSubModel[j], tile);
                        }
                    }
                }
            }
            //remove corresponding building, replace inaccessable neighbor directional models
            if(canDoSpecialLogic == true)
                SeparateSpecificBuilding(goldenBridge, separateBuildingType);
        }
    }

    private void SeparateSpecificBuilding(ChangeModelGoldenBridge goldenBridge, BuildingType separateBuildType)
    {
        // Both accessible and inaccessible neighbours are scanned here, unlike in the refresh
        // above.
        List<TileIndex> totalNeighbour = new List<TileIndex>();
        totalNeighbour.AddRange(new List<TileIndex>(goldenBridge.AccessableNeighborIndexsArray));
        totalNeighbour.AddRange(new List<TileIndex>(goldenBridge.InaccessableNeighborIndexsArray));

        City2Building nbBuilding;
        City2Tile nbTile;
        List<City2Building> removedBuilding = new List<City2Building>();
        foreach(TileIndex index in totalNeighbour)
        {
            if(City2GridManager.TryGetTile(index, out nbTile)) 
            {
                nbBuilding = nbTile.Building;
                // The building must have the separate type and not be listed yet, since a
                // multi-tile building can sit under several indexes. It must also be a golden
                // bridge that names one of this bridge's tiles as inaccessible.
                if(nbBuilding != null &&
                nbBuilding.Type == separateBuildType && 
                removedBuilding.Contains(nbBuilding) == false &&
                IsInaccessibleNeighboringIndex(goldenBridge, nbBuilding))
                {
                    removedBuilding.Add(nbBuilding);
                }
            }
        }

        // Replacement waits until the scan ends, so the scan sees each tile's building as it was
        // before any swap.
        for(int i = 0; i < removedBuilding.Count; i++)
        {
            if(creater == null)
                creater = new BuildingModelCreater();
            creater.ReplaceBuildings(removedBuilding[i], replaceBuildingType);
        }
    }

    /// <summary>
    /// Gives true only for another ChangeModelGoldenBridge whose inaccessible neighbour indexes
    /// include the index of one of currGoldenBridge's tiles. The break leaves only the inner loop,
    /// but once the flag is true it stays true.
    /// </summary>
    private bool IsInaccessibleNeighboringIndex(ChangeModelGoldenBridge currGoldenBridge, City2Building separateBuilding)
    {
        bool isInaccessable = false;
        ChangeModelGoldenBridge otherGoldenBridge = separateBuilding as ChangeModelGoldenBridge; 
        if(otherGoldenBridge != null)
        {
            for(int i = 0; i < otherGoldenBridge.InaccessableNeighborIndexsArray.Length; i++)
            {
                for(int j = 0; j < currGoldenBridge.Tiles.Length; j++)
                {
                    if(otherGoldenBridge.InaccessableNeighborIndexsArray[i] == currGoldenBridge.Tiles[j].Index)
                    {
                        isInaccessable = true;
                        break;
                    }
                }
            }
        }

        return isInaccessable;
    }

    /// <summary>
    /// The model is updated once, from the first tile, so Tiles must not be empty. Every tile's
    /// pattern is then recorded, and an entry that already exists is kept. The method always
    /// returns an empty string.
    /// </summary>
    public override string UpdateBuildingTile(ChangeModelBuilding building)
    {
        string info = string.Empty;
        UpdateModel(string.Empty, building, building.Tiles[0]);

        for(int i = 0; i < building.Tiles.Length; i++)
        {
            info = TileTypeChecker.GetNeighbourInformation(building.Tiles[i].Index, this.SubType, this.checkType);
            if(!tilesToUpdateNode.ContainsKey(building.Tiles[i]))
                tilesToUpdateNode.Add(building.Tiles[i], info);
        }
        return string.Empty;
    }

    protected override void UpdateModel(string info, City2Building building, City2Tile tile)
    {
        SubModel subModel;
        // Without a rail node helper, no sub-model is made or attached and no nodes are rebuilt.
        if(building.railNodesHelper != null && TryGetSubModelByInfo(tile, out subModel))
        {
            // Once the model is attached, rail nodes are gathered from its children and reset to
            // its rotation.
            hasSubModel = (building as ChangeModelBuilding).UpdateSubModel(this, subModel, true);
            building.railNodesHelper.GetNodesInChildren(subModel.Model.transform);
            building.railNodesHelper.ResetBuildingNodes(subModel.EularAngle);
        }    
    }

    /// <summary>
    /// The tile's pattern plays no part: each call clones the model stored under the fixed "0000"
    /// key, which has to exist, and takes the rotation of the tile's building. The result is always
    /// a new object, so the method returns true.
    /// </summary>
    protected bool TryGetSubModelByInfo(City2Tile tile, out SubModel model)
    {
        TryInitializeSubModelDictionary();
        model = null;
        model = new SubModel(UnityEngine.Object.Instantiate(subModelDictionary["0000"].Model), tile.Building.transform.eulerAngles, tile);
        return model != null;
    }

    /// <summary>
    /// The first loop gathers the recorded tiles plus every tile their patterns mark, and the
    /// second loop rewires each of them. A tile keeps the first pattern stored for it. Example: a
    /// bridge tile whose pattern marks its left and up sides pulls both of those tiles in, so their
    /// links back to the bridge are rebuilt too.
    /// </summary>
    public override void UpdateEdgeNodesForAllUpdatingTiles()
    {
        railDictionary.Clear();
        foreach(KeyValuePair<City2Tile, string> entry in tilesToUpdateNode)
        {
            if(!railDictionary.ContainsKey(entry.Key))
                railDictionary.Add(entry.Key, entry.Value);
            AddNeighborNeighborRail(entry.Key.Index, entry.Value);
        }

        foreach(KeyValuePair<City2Tile, string> entry in railDictionary)
        {
            ResetEdgeNodeNeighboursInTile(entry.Key, entry.Value);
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
    /// A corner node is linked to the matching corner of the adjacent tile when that side's flag is
    /// '1'; otherwise its slot 0 is set to null. Left_Up uses Left and (-1, 0) to reach Right_Up;
    /// Right_Up uses Up and (0, 1) to reach Right_Down; Right_Down uses Right and (1, 0) to reach
    /// Left_Down; Left_Down uses Down and (0, -1) to reach Left_Up.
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
            // Only nodes on this tile are touched, since a building can span several tiles. The
            // Count check also keeps the write to slot 0 in range.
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

    /// <summary>
    /// info needs at least four characters, or ToCharArray(0, 4) throws.
    /// </summary>
    private void ResetEdgeNodeNeighboursInTile(City2Tile tile, string info)
    {
        if(tile.Building.edgeNodesHelper == null)
            return;

        int count = tile.Building.edgeNodesHelper.Nodes.Count;
        char target = '1';
        char[] characters = info.ToCharArray(0, 4);
        // First every node is relinked in a ring: Left_Up to Right_Up, then Right_Down, then
        // Left_Down, then back to Left_Up.
        for(int i = 0; i < count; i++)
        {
            tile.Building.edgeNodesHelper.Nodes[i].ValidNeighborsInBuilding.Clear();
            if(tile.Building.edgeNodesHelper.Nodes[i].type == NodesType.Left_Up)
                tile.Building.edgeNodesHelper.Nodes[i].ValidNeighborsInBuilding.Add(tile.Building.edgeNodesHelper.FindCorrectNodeByType(NodesType.Right_Up));
            else if(tile.Building.edgeNodesHelper.Nodes[i].type == NodesType.Right_Up)
                tile.Building.edgeNodesHelper.Nodes[i].ValidNeighborsInBuilding.Add(tile.Building.edgeNodesHelper.FindCorrectNodeByType(NodesType.Right_Down));
            else if(tile.Building.edgeNodesHelper.Nodes[i].type == NodesType.Right_Down)
                tile.Building.edgeNodesHelper.Nodes[i].ValidNeighborsInBuilding.Add(tile.Building.edgeNodesHelper.FindCorrectNodeByType(NodesType.Left_Down));
            else if(tile.Building.edgeNodesHelper.Nodes[i].type == NodesType.Left_Down)
                tile.Building.edgeNodesHelper.Nodes[i].ValidNeighborsInBuilding.Add(tile.Building.edgeNodesHelper.FindCorrectNodeByType(NodesType.Left_Up));
        }

        // Then each corner whose flag is '1' loses its link, with positions 0 to 3 read as
        // Left_Up, Right_Up, Right_Down and Left_Down. This has to come after the ring, which
        // would otherwise put the links back. Example: info starting "1010" leaves only Right_Up
        // and Left_Down linked.
        for(int i = 0; i < count; i++)
        {
            switch(tile.Building.edgeNodesHelper.Nodes[i].type)
            {
                case NodesType.Left_Up:
                    if(characters[0] == target)
                        tile.Building.edgeNodesHelper.Nodes[i].ValidNeighborsInBuilding.Clear();
                    break;
                case NodesType.Right_Up:
                    if(characters[1] == target)
                        tile.Building.edgeNodesHelper.Nodes[i].ValidNeighborsInBuilding.Clear();
                    break;
                case NodesType.Right_Down:
                    if(characters[2] == target)
                        tile.Building.edgeNodesHelper.Nodes[i].ValidNeighborsInBuilding.Clear();
                    break;
                case NodesType.Left_Down:
                    if(characters[3] == target)
                        tile.Building.edgeNodesHelper.Nodes[i].ValidNeighborsInBuilding.Clear();
                    break;
            } 
        }
    }
}
