/*
 * Moves a road vehicle from node to node across city tiles and chooses its next node.
 * TryMoveToNextRoadNode turns the transform and steps it toward the target on each call, and
 * returns true on arrival. FindNextNode then picks a following node from the reached node's
 * neighbours. At switch nodes it alternates direction, under run caps set by
 * SetTrafficMoveMaxCount. The remaining methods place or redirect the vehicle by picking road
 * nodes, roads and tunnels at random.
 */
using System.Collections.Generic;
using UnityEngine;

public class City2TrafficTransformHelper : MonoBehaviour
{
    [HideInInspector]
    public City2RoadNode TargetRoadNode;
    [HideInInspector]
    public City2RoadNode PreviousRoadNode;
    /// <summary>
    /// Raised when a reached node's tileIndex differs from that of the node reached before it; may
    /// be left null.
    /// </summary>
    public System.Action OnArrivedDiffTile;
    public System.Action OnArrivedDiffStation;
    protected NodesType targetType;

    /// <summary>
    /// Compared with the squared distance to the target, so at 0.5 a node counts as reached within
    /// about 0.71 units; it also divides the turn rate.
    /// </summary>
    [SerializeField]
    protected float MinMoveGap = 0.5f;
    public float TrafficMoveSpeed = 3.0f;
    /// <summary>
    /// Caps and running counts for consecutive switch picks on the same tile or across tiles, read
    /// by hasExceedMaxCountOnSameWay.
    /// </summary>
    protected int maxCountSameTile;
    protected int maxCountDiffTile;
    protected int currCountOnSameTile;
    protected int currCountOnDifferentTile;
    /// <summary>
    /// Called without a null check when TryMoveToNextRoadNode gets a null target, so it needs a
    /// handler before then.
    /// </summary>
    public System.Action OnCannotFindRoadNode;

    [HideInInspector]
    public City2Traffic city2Traffic;

    void Start()
    {
        
    }
    public void SetTrafficMoveMaxCount(int maxCountSameTile, int maxCountDiffTile)
    {
        this.maxCountSameTile = maxCountSameTile;
        this.maxCountDiffTile = maxCountDiffTile;
    }

    private void UpdateTrafficTransform(City2RoadNode targetNode, Vector3 moveDir, float intervalTime)
    {
        if (moveDir != Vector3.zero)
        {
            Quaternion targetRotation = Quaternion.LookRotation(moveDir);
            var deltaAngle = Quaternion.Angle(this.transform.rotation, targetRotation);
            // Beyond 120 degrees the turn completes at once, since a 360-degree step covers any
            // angle between two rotations.
            if (deltaAngle > 120)
            {
                //NOTE: quickly turn around to face the next roadNode direction.
                this.transform.rotation = Quaternion.RotateTowards(this.transform.rotation, targetRotation, 360);
            }
            else
            {
                // The turn rate is TrafficMoveSpeed * 0.27 / MinMoveGap radians per unit of
                // intervalTime: a speed of 3 and a gap of 0.5 give 1.62, about 92.8 degrees.
                this.transform.rotation = Quaternion.RotateTowards(this.transform.rotation, targetRotation, intervalTime * (TrafficMoveSpeed * 0.27f / MinMoveGap) * Mathf.Rad2Deg);
            }
        }
        this.transform.position = Vector3.MoveTowards(this.transform.position, targetNode.transform.position, TrafficMoveSpeed * intervalTime);
    }

    /// <summary>
    /// Returns true only on the call that starts within the arrival threshold; that call still
    /// moves, closing the remaining gap.
    /// </summary>
    public virtual bool TryMoveToNextRoadNode(City2RoadNode targetNode, float movespeed, BuildingType validBuildingType, float intervalTime)
    {
        if (targetNode == null)
        {
            OnCannotFindRoadNode();
            return false;
        }
        targetType = targetNode.type;
        Vector3 moveDir = targetNode.transform.position - this.transform.position;
        // With MinMoveGap 0.5, a node 0.6 units away gives 0.36 and counts as reached.
        var isArrived = moveDir.sqrMagnitude <= MinMoveGap;
        if (!isArrived)
        {
            UpdateTrafficTransform(targetNode, moveDir, intervalTime);
        }
        else
        {
            AssignPreviousRoadNode(targetNode);
            UpdateTrafficTransform(targetNode, moveDir, intervalTime);
            return true;
        }
        return false;
    }

    protected City2RoadNode FindAvailableRoadNode()
    {
        var foundIt = City2GridManager.TryGetTileByPosition(this.transform.position, out City2Tile tile);
        int index = -1;
        if (foundIt
            && tile.Building.roadNodesHelper != null
            && tile.Building.roadNodesHelper.Nodes.Count > 0)
        {
            // Random.Range excludes 10000, and the modulo folds the draw onto the node count: a
            // draw of 9999 with 7 nodes gives index 3.
            index = Random.Range(0, 10000) % tile.Building.roadNodesHelper.Nodes.Count;
            return tile.Building.roadNodesHelper.Nodes[index] as City2RoadNode;    
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Teleports onto a random node of the current tile and targets it; when none is found, the
    /// target is cleared and the position is kept.
    /// </summary>
    public void ResetTrafficPosition()
    {
        TargetRoadNode = FindAvailableRoadNode();
        if (TargetRoadNode != null)
        {
            this.transform.position = TargetRoadNode.transform.position;
        }
    }

    /// <summary>
    /// Targets the node that follows the one nearest the vehicle on its tile, trying
    /// out-of-building neighbours first; with no tile or no nodes, the target is cleared.
    /// </summary>
    public void SetCurrentNodeFromPosition()
    {
        City2RoadNode nearestNode = null;
        City2RoadNode nextNode = null;
        var foundIt = City2GridManager.TryGetTileByPosition(this.transform.position, out City2Tile tile);
        if (foundIt
            && tile.Building.roadNodesHelper != null
            && tile.Building.roadNodesHelper.Nodes.Count > 0)
        {
            float minDistance = 1000f;
            foreach (var node in tile.Building.roadNodesHelper.Nodes)
            {
                var newDistance =Vector3.Distance(this.transform.position, node.transform.position);
                if (newDistance < minDistance)
                {
                    nearestNode = node as City2RoadNode;
                    minDistance = newDistance;
                }
            }
            nextNode = FindNextNode(nearestNode, true);
        }
        TargetRoadNode = nextNode;
    }
    /// <summary>
    /// Without a switch, or with isOutPriority set, returns the first out-of-building neighbour, or
    /// else a random in-building one. At a switch it flips bSWitchOn, then picks in-building when
    /// on and out-of-building when off. It swaps to the other kind when the pick is null, or when
    /// the pick breaks a run cap and the other kind exists.
    /// </summary>
    public City2RoadNode FindNextNode(City2RoadNode oldRoadNode, bool isOutPriority)
    {
        City2RoadNode nextNode = null;
        City2RoadNode switchedNode = null;
        City2RoadNode candidateNode = null;
        if (oldRoadNode.HasSwitch && !isOutPriority)
        {
            // The flag lives on the shared node, so the next switch-mode pick at this node by any
            // caller goes the opposite way.
            oldRoadNode.bSWitchOn = !oldRoadNode.bSWitchOn;
            switchedNode = oldRoadNode.bSWitchOn ? GetNextTargetNode_In(oldRoadNode) : GetNextTargetNode_Out(oldRoadNode);

            if (switchedNode != null)
            {
                // With maxCountSameTile 2, the third consecutive same-tile switch pick exceeds the
                // cap and is swapped for the other kind, if one exists.
                if (hasExceedMaxCountOnSameWay(oldRoadNode, switchedNode))
                {
                    candidateNode = oldRoadNode.bSWitchOn ? GetNextTargetNode_Out(oldRoadNode) : GetNextTargetNode_In(oldRoadNode);
                    if (candidateNode != null)
                    {
                        switchedNode = candidateNode;
                    }
                }
                nextNode = switchedNode;
            }
            else
            {
                nextNode = oldRoadNode.bSWitchOn ? GetNextTargetNode_Out(oldRoadNode) : GetNextTargetNode_In(oldRoadNode);
            }
        } 
        else
        {
            nextNode = GetNextTargetNode_Out(oldRoadNode);
            if (nextNode == null)
            {
                nextNode = GetNextTargetNode_In(oldRoadNode);
            }
        }
        return nextNode;
    }
    protected City2RoadNode GetNextTargetNode_In(City2RoadNode oldRoadNode)
    {
        if (oldRoadNode.ValidNeighborsInBuilding.Count > 0)
        {
            int index = Random.Range(0, 1000) % oldRoadNode.ValidNeighborsInBuilding.Count;
            return oldRoadNode.ValidNeighborsInBuilding[index] as City2RoadNode;
        }
        return null;
    }
    protected City2RoadNode GetNextTargetNode_Out(City2RoadNode oldRoadNode)
    {
        if (oldRoadNode.ValidNeighborsOutBuilding.Count > 0)
        {
            return oldRoadNode.ValidNeighborsOutBuilding[0] as City2RoadNode;
        }
        return null;
    }

    /// <summary>
    /// Each call extends one run and resets the other, and returns true once the extended run
    /// passes its cap.
    /// </summary>
    protected bool hasExceedMaxCountOnSameWay(City2RoadNode oldNode, City2RoadNode candidate)
    {
        if (candidate.tileIndex == oldNode.tileIndex)
        {//on same tile, vertical or horizontal road combination.
            currCountOnDifferentTile = 0;
            currCountOnSameTile++;
            if (currCountOnSameTile > maxCountSameTile)
            {
                return true;
            }
        }
        else
        {//on diff tile, vertical then turn horizontal, or reverse direction
            currCountOnSameTile = 0;
            currCountOnDifferentTile++;
            if (currCountOnDifferentTile > maxCountDiffTile)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Raises OnArrivedDiffTile only when a previous node exists on another tile, so the first
    /// arrival never raises it.
    /// </summary>
    protected void AssignPreviousRoadNode(City2RoadNode targetNode)
    {
        if (PreviousRoadNode != null 
            && PreviousRoadNode.tileIndex != targetNode.tileIndex
            && OnArrivedDiffTile!=null) {
            OnArrivedDiffTile();
        }
        PreviousRoadNode = targetNode;
    }

    /// <summary>
    /// Draws random active tunnels, discarding each one that is null, the traffic's bound building,
    /// or not a ChangeModelTunnel, until one passes. If none does, the bound building is used when
    /// it is a tunnel.
    /// </summary>
    public virtual bool TryFindValidTunnel(City2Traffic traffic, out ChangeModelTunnel tunnel)
    {
        tunnel = null;
        List<City2Building> validTunnels;
        if (City2DataManager.BuildingRecorder.TryGetActiveBuilding(BuildingType.Tunnel, out validTunnels))
        {
            while (validTunnels.Count > 0)
            {
                var index = Random.Range(0, 1000) % validTunnels.Count;
                if (validTunnels[index] != null
                    && validTunnels[index] != traffic.BoundBuilding)
                {
                    tunnel = validTunnels[index] as ChangeModelTunnel;
                    if (tunnel != null)
                    {
                        return true;
                    }
                }
                // Each failed draw shrinks the list, so the loop ends after at most its starting
                // count of draws.
                validTunnels.RemoveAt(index);
            }
            if (tunnel == null)
            {
                tunnel = traffic.BoundBuilding as ChangeModelTunnel;
                if (tunnel != null)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Returns the first node flagged as a tunnel exit; on false, the out value can still hold the
    /// last tunnel node checked.
    /// </summary>
    public virtual bool TryFindExitNodeInTunnel(ChangeModelTunnel tunnel, out City2TunnelRoadNode tunnelRoadNode)
    {
        tunnelRoadNode = null;
        for (int i = 0; i < tunnel.roadNodesHelper.Nodes.Count; i++)
        {
            if (tunnel.roadNodesHelper.Nodes[i] != null)
            {
                tunnelRoadNode = tunnel.roadNodesHelper.Nodes[i] as City2TunnelRoadNode;
                if (tunnelRoadNode != null && tunnelRoadNode.IsExitTunnelNode)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Makes one random draw among active roads and fails, without retrying, when the drawn one is
    /// null, the bound building, or not a ChangeModelBuilding.
    /// </summary>
    public virtual bool TryFindValidRoad(City2Traffic traffic, out ChangeModelBuilding building)
    {
        building = null;
        List<City2Building> validBuildings;
        if (City2DataManager.BuildingRecorder.TryGetActiveBuilding(BuildingType.Road, out validBuildings))
        {
            int validbuildingCount = validBuildings.Count; ;
            if (validbuildingCount > 0)
            {
                var index = Random.Range(0, 1000) % validBuildings.Count;
                if (validBuildings[index] != null 
                    && validBuildings[index] != traffic.BoundBuilding)
                {
                    building = validBuildings[index] as ChangeModelBuilding;
                    if (building != null)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    public virtual bool TryFindNodeInRoad(ChangeModelBuilding building, out City2RoadNode roadNode)
    {
        roadNode = null;
        for (int i = 0; i < building.roadNodesHelper.Nodes.Count; i++)
        {
            if (building.roadNodesHelper.Nodes[i] != null)
            {
                roadNode = building.roadNodesHelper.Nodes[i] as City2RoadNode;
                if (roadNode != null)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Targets the first node of one random road from the character manager's list; the target
    /// stays unchanged when the list is empty or the drawn road has no nodes.
    /// </summary>
    public bool TryFindNewRoadTargetNode()
    {
        var validBuildings = City2CharacterManager.Instance.RoadVehicleHelper.GetAllRoadsList();
        if (validBuildings.Count>0)
        {
            int index = Random.Range(0, 1000) % validBuildings.Count;
            if (validBuildings[index] != null 
                && validBuildings[index].roadNodesHelper!=null
                && validBuildings[index].roadNodesHelper.Nodes.Count>0)
            {
                TargetRoadNode = validBuildings[index].roadNodesHelper.Nodes[0] as City2RoadNode;
                if (TargetRoadNode != null)
                {
                    return true;
                }
            }
        }
        return false;
    }
}
