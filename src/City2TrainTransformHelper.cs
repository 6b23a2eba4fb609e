/*
 * Drives a train along rail nodes using two transforms. This one turns and steps toward
 * TargetRailNode, while the carriage is placed on the anchor after every move and eases its yaw
 * after this one. TryMoveToNextRoadNode steps toward the target and reports arrival, and
 * FindNextNode picks the following node, alternating at switches under run caps. The remaining
 * methods pick railroads, rail tunnels or connected rails to target, or re-attach the train to a
 * node ahead of it.
 */
using System.Collections.Generic;
using UnityEngine;

public class City2TrainTransformHelper : MonoBehaviour
{
    [HideInInspector]
    public City2RailNode TargetRailNode;
    [HideInInspector]
    public City2RailNode PreviousRoadNode;
    public System.Action OnArrivedDiffTile;
    public System.Action OnArrivedDiffStation;
    /// <summary>
    /// Turned and placed separately from this transform; every move and reset writes to it, so it
    /// must be assigned.
    /// </summary>
    [SerializeField]
    private Transform carriageTrans;
    [SerializeField]
    private Transform anchorTrans;

    protected NodesType targetType;

    /// <summary>
    /// Compared with the squared distance to the target, so 0.5 means arrival within about 0.71
    /// units; it also divides the turn rate.
    /// </summary>
    [SerializeField]
    protected float MinMoveGap = 0.5f;
    public float TrafficMoveSpeed = 3.0f;
    private float offsetToAnchor = 2.0f;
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

    public Transform CarriageTrans { get { return carriageTrans; } }
    public Transform AnchorTrans { get { return anchorTrans; } }

    void Start()
    {
        // Scales the speed once by a random factor in [0.8, 1.2], so a speed of 3 becomes a value
        // from 2.4 to 3.6.
        TrafficMoveSpeed *= Random.Range(0.8f, 1.2f);
    }
    public void SetTrafficMoveMaxCount(int maxCountSameTile, int maxCountDiffTile)
    {
        this.maxCountSameTile = maxCountSameTile;
        this.maxCountDiffTile = maxCountDiffTile;
    }


    /// <summary>
    /// Snaps onto TargetRailNode facing the node that would follow it, out-of-building first, and
    /// gives the carriage the same heading and the anchor's position; does nothing without a
    /// target.
    /// </summary>
    public void ResetTrafficPosition()
    {
        City2RailNode nextNode;
        Vector3 dir = Vector3.zero;
        if (TargetRailNode != null)
        {
            nextNode = FindNextNode(TargetRailNode, true);
            if (nextNode != null)
            {
                dir = nextNode.transform.position - TargetRailNode.transform.position;
                if (dir != Vector3.zero)
                {
                    Quaternion targetRotation = Quaternion.LookRotation(dir);
                    var deltaAngle = Quaternion.Angle(this.transform.rotation, targetRotation);
                    this.transform.eulerAngles = targetRotation.eulerAngles;
                    carriageTrans.eulerAngles = this.transform.eulerAngles;
                }
            }
            this.transform.position = TargetRailNode.transform.position;
            carriageTrans.position = anchorTrans.position;
        }
    }

    /// <summary>
    /// Uses the same choice rules as the road helper. Without a switch, or with isOutPriority set,
    /// it takes the first out-of-building neighbour, or else a random in-building one. At a switch,
    /// the flipped bSWitchOn picks the kind, and the other kind is used when the pick is null or
    /// breaks a run cap.
    /// </summary>
    public City2RailNode FindNextNode(City2RailNode oldRailNode, bool isOutPriority)
    {
        City2RailNode nextNode = null;
        City2RailNode switchedNode = null;
        City2RailNode candidateNode = null;
        if (oldRailNode.HasSwitch && !isOutPriority)
        {
            // The flag lives on the shared node, so the next switch-mode pick at this node by any
            // caller goes the opposite way.
            oldRailNode.bSWitchOn = !oldRailNode.bSWitchOn;
            switchedNode = oldRailNode.bSWitchOn ? GetNextTargetNode_In(oldRailNode) : GetNextTargetNode_Out(oldRailNode);

            if (switchedNode != null)
            {
                // With maxCountSameTile 2, the third consecutive same-tile switch pick exceeds the
                // cap and is swapped for the other kind, if one exists.
                if (hasExceedMaxCountOnSameWay(oldRailNode, switchedNode))
                {
                    candidateNode = oldRailNode.bSWitchOn ? GetNextTargetNode_Out(oldRailNode) : GetNextTargetNode_In(oldRailNode);
                    if (candidateNode != null)
                    {
                        switchedNode = candidateNode;
                    }
                }
                nextNode = switchedNode;
            }
            else
            {
                nextNode = oldRailNode.bSWitchOn ? GetNextTargetNode_Out(oldRailNode) : GetNextTargetNode_In(oldRailNode);
            }
        }
        else
        {
            nextNode = GetNextTargetNode_Out(oldRailNode);
            if (nextNode == null)
            {
                nextNode = GetNextTargetNode_In(oldRailNode);
            }
        }
        return nextNode;
    }

    protected City2RailNode GetNextTargetNode_In(City2RailNode oldRailNode)
    {
        if (oldRailNode.ValidNeighborsInBuilding.Count > 0)
        {
            int index = Random.Range(0, 1000) % oldRailNode.ValidNeighborsInBuilding.Count;
            return oldRailNode.ValidNeighborsInBuilding[index] as City2RailNode;
        }
        return null;
    }
    protected City2RailNode GetNextTargetNode_Out(City2RailNode oldRailNode)
    {
        if (oldRailNode.ValidNeighborsOutBuilding.Count > 0)
        {
            return oldRailNode.ValidNeighborsOutBuilding[0] as City2RailNode;
        }
        return null;
    }

    /// <summary>
    /// Each call extends one run and resets the other, and returns true once the extended run
    /// passes its cap.
    /// </summary>
    protected bool hasExceedMaxCountOnSameWay(City2RailNode oldNode, City2RailNode candidate)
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
    /// Turns toward moveDir and steps toward the node by at most TrafficMoveSpeed * intervalTime
    /// without overshooting, then places the carriage on the anchor.
    /// </summary>
    private void UpdateTrainTransform(City2RailNode targetNode, Vector3 moveDir, float intervalTime)
    {
        if (moveDir != Vector3.zero)
        {
            Quaternion targetRotation = Quaternion.LookRotation(moveDir);
            var deltaAngle = Quaternion.Angle(this.transform.rotation, targetRotation);
            // At 135 degrees or more, as on a reversal, both transforms take the target heading at
            // once and this one jumps 2 * offsetToAnchor along moveDir, which is 4 units at the
            // default.
            if (deltaAngle >= 135)
            {
                if (deltaAngle > 270)
                {
                    deltaAngle = 0;
                }
                this.transform.eulerAngles = targetRotation.eulerAngles;
                carriageTrans.eulerAngles = this.transform.eulerAngles;
                this.transform.position += moveDir.normalized * offsetToAnchor * 2;
            }
            else
            {
                // The turn rate is TrafficMoveSpeed * 0.1 / MinMoveGap radians per unit of
                // intervalTime: a speed of 3 and a gap of 0.5 give 0.6, about 34.4 degrees.
                this.transform.rotation = Quaternion.RotateTowards(this.transform.rotation, targetRotation, intervalTime * (TrafficMoveSpeed * 0.1f / MinMoveGap) * Mathf.Rad2Deg);

                // The lerp factor grows with intervalTime squared: a speed of 3 and an
                // intervalTime of 0.02 give 20 * 3 * 0.0004 = 0.024, closing 2.4% of the yaw gap
                // on this step.
                float toTargetAngle = Mathf.LerpAngle(carriageTrans.eulerAngles.y, this.transform.eulerAngles.y, 20 * TrafficMoveSpeed * intervalTime * intervalTime);
                // Only yaw lags; pitch and roll are copied from this transform.
                carriageTrans.eulerAngles = new Vector3(this.transform.eulerAngles.x, toTargetAngle, this.transform.eulerAngles.z);

            }
        }
        this.transform.position = Vector3.MoveTowards(this.transform.position, targetNode.transform.position, TrafficMoveSpeed * intervalTime);

        carriageTrans.position = anchorTrans.position;

    }

    /// <summary>
    /// Both outcomes move the transform; the return value only reports whether this call started
    /// within the arrival threshold.
    /// </summary>
    public bool TryMoveToNextRoadNode(City2RailNode targetNode, float movespeed, BuildingType validBuildingType, float intervalTime)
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
            UpdateTrainTransform(targetNode, moveDir, intervalTime);
        }
        else
        {
            UpdateTrainTransform(targetNode, moveDir, intervalTime);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Draws random active rail tunnels until one is a ChangeModelTunnel other than the train's
    /// bound building, then falls back to the bound building when it is a tunnel.
    /// </summary>
    public bool TryFindValidTunnel(City2Train train, out ChangeModelTunnel tunnel)
    {
        tunnel = null;
        List<City2Building> validTunnels;
        if (City2DataManager.BuildingRecorder.TryGetActiveBuilding(BuildingType.RailTunnel, out validTunnels))
        {
            while (validTunnels.Count > 0)
            {
                // Random.Range(0, 1000) gives 0 to 999, folded onto the count: with 3 tunnels, a
                // draw of 500 gives index 2.
                var index = Random.Range(0, 1000) % validTunnels.Count;
                if (validTunnels[index] != null
                    && validTunnels[index] != train.BoundBuilding)
                {
                    tunnel = validTunnels[index] as ChangeModelTunnel;
                    if (tunnel != null)
                    {
                        return true;
                    }
                }
                // Removing failed picks ensures the loop ends; the list is the recorder's copy.
                validTunnels.RemoveAt(index);
            }
            if (tunnel == null)
            {
                tunnel = train.BoundBuilding as ChangeModelTunnel;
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
    public bool TryFindExitNodeInTunnel(ChangeModelTunnel tunnel, out City2TunnelRailNode tunnelRailNode)
    {
        tunnelRailNode = null;
        for (int i = 0; i < tunnel.railNodesHelper.Nodes.Count; i++)
        {
            if (tunnel.railNodesHelper.Nodes[i] != null)
            {
                tunnelRailNode = tunnel.railNodesHelper.Nodes[i] as City2TunnelRailNode;
                if (tunnelRailNode != null && tunnelRailNode.IsExitTunnelNode)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Makes one random draw among active railroads and fails, without retrying, when the drawn one
    /// is null, the bound building, or not a ChangeModelBuilding.
    /// </summary>
    public bool TryFindValidRoad(City2Train train, out ChangeModelBuilding building)
    {
        building = null;
        List<City2Building> validBuildings;
        if (City2DataManager.BuildingRecorder.TryGetActiveBuilding(BuildingType.Railroad, out validBuildings))
        {
            int validbuildingCount = validBuildings.Count; ;
            if (validbuildingCount > 0)
            {
                var index = Random.Range(0, 1000) % validBuildings.Count;
                if (validBuildings[index] != null
                    && validBuildings[index] != train.BoundBuilding)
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

    public bool TryFindNodeInRoad(ChangeModelBuilding building, out City2RailNode railNode)
    {
        railNode = null;
        for (int i = 0; i < building.railNodesHelper.Nodes.Count; i++)
        {
            if (building.railNodesHelper.Nodes[i] != null)
            {
                railNode = building.railNodesHelper.Nodes[i] as City2RailNode;
                if (railNode != null)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Targets the first rail node of the given building, or, when none is given, of one random
    /// rail from all connected bundles. A given building without rail nodes falls through to the
    /// random pick, while one whose first node is not a City2RailNode returns false.
    /// </summary>
    public bool TryFindNewRailTargetNode(City2Building targetBuilding=null)
    {
        if (targetBuilding != null 
            && targetBuilding.railNodesHelper != null
            && targetBuilding.railNodesHelper.Nodes.Count > 0)
        {
            TargetRailNode = targetBuilding.railNodesHelper.Nodes[0] as City2RailNode;
            if (TargetRailNode != null)
            {
                return true;
            }
        }
        else
        {
            // Flattening all connected bundles into one list gives each rail about the same
            // chance, whatever the size of its bundle.
            var connectedRailBoundleList = City2DataManager.BuildingRecorder.RailRecorderHelper.GetConnectedRailBoundleList(City2DataManager.BuildingRecorder.EnabledBuildingsDictionary);
            List<City2Building> validBuildings = new List<City2Building>();
            for (int i = 0; i < connectedRailBoundleList.Count; i++)
            {
                validBuildings.AddRange(connectedRailBoundleList[i].railsList);
            }

            if (validBuildings.Count > 0)
            {
                int index = Random.Range(0, 1000) % validBuildings.Count;
                if (validBuildings[index] != null 
                    && validBuildings[index].railNodesHelper != null
                    && validBuildings[index].railNodesHelper.Nodes.Count > 0)
                {
                    TargetRailNode = validBuildings[index].railNodesHelper.Nodes[0] as City2RailNode;
                    if (TargetRailNode != null)
                    {
                        return true;
                    }
                }
            }

        }
        return false;
    }

    /// <summary>
    /// Sets heading and position directly; the carriage copies the heading, then takes the anchor's
    /// position once this transform has moved.
    /// </summary>
    public void ResetCarriagePosition(Vector3 position, Vector3 rotation)
    {
        this.transform.eulerAngles = rotation;
        carriageTrans.eulerAngles = rotation;
        this.transform.position = position;
        carriageTrans.position = anchorTrans.position;
    }

    /// <summary>
    /// Tries nodes on the current tile from closest to position, keeping the first whose node two
    /// steps on lies ahead of the train; nodes that fail are removed until none are left.
    /// </summary>
    public bool SetCurrentNodeFromPosition(Vector3 position )
    {
        City2RailNode nextNode = null;
        // The tile comes from this transform's position, while the distances and the ahead test
        // use the position argument.
        var foundIt = City2GridManager.TryGetTileByPosition(this.transform.position, out City2Tile tile);
        if (foundIt)
        {
            if (tile.Building.railNodesHelper != null
            && tile.Building.railNodesHelper.Nodes.Count > 0)
            {
                // A copy, so removing rejected nodes leaves the helper's own list intact.
                List<City2Node> validNodes = new List<City2Node>(tile.Building.railNodesHelper.Nodes);
                bool keepChecking = true;
                while (keepChecking)
                {
                    if (validNodes.Count > 0)
                    {
                        City2Node closestNode = null;
                        CheckNodeDistance(validNodes, position, out closestNode);
                        if (closestNode != null)
                        {
                            City2RailNode midNode = FindNextNode(closestNode as City2RailNode, true);
                            if (midNode != null)
                            {
                                City2RailNode candidate = FindNextNode(midNode, true);
                                if (candidate != null)
                                {
                                    // The node two steps on must lie ahead of the train, in
                                    // the way it faces.
                                    Vector3 candidateDir = (candidate.transform.position - position).normalized;
                                    float forwardDot = Vector3.Dot(candidateDir, this.transform.forward);
                                    // A positive dot means the candidate lies within 90 degrees of
                                    // this transform's forward direction.
                                    if (forwardDot > 0)
                                    {
                                        // The target is the node one step on, while both
                                        // transforms face the node beyond it.
                                        nextNode = midNode;
                                        this.transform.LookAt(candidate.transform);
                                        carriageTrans.LookAt(candidate.transform);
                                        keepChecking = false;
                                        break;
                                    }
                                    else
                                    {
                                        validNodes.Remove(closestNode);
                                    }
                                }
                                else
                                {
                                    validNodes.Remove(closestNode);
                                }
                            }
                            else
                            {
                                validNodes.Remove(closestNode);
                            }
                        }
                    }
                    // Stops once every node has been rejected, leaving the target null.
                    if (validNodes.Count <= 0) keepChecking = false;
                }
            }
        }
        TargetRailNode = nextNode;
        return TargetRailNode != null;
    }

    /// <summary>
    /// A linear scan for the smallest distance; ties keep the earlier node, and an empty list gives
    /// null.
    /// </summary>
    private void CheckNodeDistance(List<City2Node> nodes, Vector3 position, out City2Node closestNode)
    {
        float closest = Mathf.Infinity;
        City2Node theClosestNode = null;
        foreach (var node in nodes)
        {
            var newDistance = Vector3.Distance(position, node.transform.position);
            if (newDistance < closest)
            {
                theClosestNode = node;
                closest = newDistance;
            }
        }
        closestNode = theClosestNode;
    }
}
