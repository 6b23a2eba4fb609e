// It's used to change the animal built by UI animal into scene animal and vice versa
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// Moves, turns and scales one animal. Scale follows the camera's distance to the ground between
/// MinDistance and MaxDistance. Movement steps toward an edge node or point on each call.
/// FindNextNode picks the next edge node by weight, with limits on runs of same-tile or cross-tile
/// draws. Camera-based scaling and camera moves do nothing until Initialzie supplies the camera.
/// </summary>
public class City2AnimalTransformHelper : MonoBehaviour
{
    /// <summary>
    /// Scale change per unit of camera distance. SetScaleFactor recomputes it before each use; with
    /// the defaults it is (5 - 1) / (150 - 45) = 4 / 105, about 0.038.
    /// </summary>
    private float scaleFactor;
    
    [HideInInspector]
    public City2EdgeNode TargetEdgeNode;
    [HideInInspector]
    public City2WaterNode TargetWaterNode;
    [HideInInspector]
    public Transform EnterTrans;
    [HideInInspector]
    public Transform ExitTrans;
    [HideInInspector]
    public GameObject TargetGameObject;
    /// <summary>
    /// Set only by Initialzie; AdjustAnimalScale leaves the scale alone while this is null.
    /// </summary>
    private City2Animal animal;

    // max count for same direction on same tile
    private int maxCountSameTile;
    // max count for total direction on same tile
    private int maxCountDiffTile;
    /// <summary>
    /// Lengths of the current runs of draws that stayed on the old node's tile or left it. Each run
    /// resets the other, and hasExceedMaxCountOnSameWay compares them with the limits from
    /// SetAnimalMoveMaxCount. They count draws, not completed moves.
    /// </summary>
    private int currCountOnSameTile;
    private int currCountOnDifferentTile;

    public float MinDistance = 45f;
    public float MaxDistance = 150f;
    public float MinScale = 1f;
    public float MaxScale = 5f;
    /// <summary>
    /// Compared against a squared distance, so the animal counts as arrived within about 0.55
    /// units. It also sets the turn rate in both move methods.
    /// </summary>
    private float MinMoveGap = 0.3f;
    public float MoveSpeed = 3f;

    /// <summary>
    /// Working list reused by FindNextNode: refilled from the old node, sorted by weight on every
    /// draw, and shrunk as candidates are refused.
    /// </summary>
    private List<City2EdgeNode> validNeighborNodes = new List<City2EdgeNode>();
    
    /// <summary>
    /// Last distance accepted by AdjustAnimalScale. It starts at 10, below the default MinDistance,
    /// so AnimalScaleByCameraDistance gives MinScale until a real distance is recorded.
    /// </summary>
    private float currentCameraDistance = 10f;
    private City2CameraController camera;

    #region Base Function
    public City2CameraController GetCamera
    {
        get { return camera; }
    }
    public void Initialzie(City2CameraController camera, City2Animal animal)
    {
        this.camera = camera;
        this.animal = animal;
    }

    void Start()
    {
        currCountOnSameTile = currCountOnDifferentTile = 0;
        InitializeAnimalTransformHelper();

        // Randomises each instance's speed once, e.g. the default 3 becomes something between 1.5
        // and 4.5.
        MoveSpeed *= Random.Range(0.5f, 1.5f);
    }

    void OnDestroy()
    {
        // Stops any DOScale tweens still targeting this transform, so they don't act on it after
        // it is destroyed.
        DOTween.Kill(transform);
    }

    #endregion

    #region For UI Animal Drag Drop

    /// <summary>
    /// Initializes the animal transform helper.
    /// Reset the all configuration while transform from UIAnimal To SceneAnimal and SceneAnimal To UIAnimal
    /// </summary>
    public void InitializeAnimalTransformHelper()
    {
        // Clears the route state for a fresh start; TargetWaterNode and TargetGameObject are left
        // as they are.
        TargetEdgeNode = null;
        EnterTrans = null;
        ExitTrans = null;

        validNeighborNodes.Clear();

        ScaleAnimalByCameraDistance();
    }

    /// <summary>
    /// Limits read by hasExceedMaxCountOnSameWay. Both are 0 until this is called, and then the
    /// first draw of either kind already exceeds them, so every draw is refused.
    /// </summary>
    public void SetAnimalMoveMaxCount(int maxCountSameTile, int maxCountDiffTile)
    {
        this.maxCountSameTile = maxCountSameTile;
        this.maxCountDiffTile = maxCountDiffTile;
    }

    //Try move the camera when UI drag
    public void TryMoveCamera(Vector2 dir)
    {
        if (camera != null)
        {
            // Maps the 2D drag onto the ground plane at a third of its size, e.g. (9, 6) becomes
            // (3, 0, 2).
            camera.MoveCamera(new Vector3(dir.x, 0, dir.y) / 3);
        }
    }

    //Recalculate: DOTween Smaller and Larger Animal handle the scale of the animal
    private void SetScaleFactor()
    {
        // Flooring at 0 turns an inverted scale range into a zero factor, so the scale stays at
        // MinScale.
        float gapScale = Mathf.Max(MaxScale - MinScale, 0f);
        float gapDistance = Mathf.Max(MaxDistance - MinDistance, 0.01f);// 防止除0

        scaleFactor = gapScale / gapDistance;
    }

    // It's used to change the scale  when camera is close or away after touch up
    public void AdjustAnimalScale(float cameraDistance)
    {
        // UI copies, animals flagged to ignore scaling and disabled animals keep their current
        // scale, and the stored distance is not updated for them.
        if (animal == null || animal.IsUICopy || animal.IgnoreCameraDistanceScaling || !animal.enabled) return;

        SetScaleFactor();
        currentCameraDistance = cameraDistance;
        // Example with the defaults: distance 100 gives gap 55 and scale 1 + 55 × 0.038, about
        // 3.10; 45 or less gives 1, and 150 or more gives 5.
        if (cameraDistance <= MinDistance)
        {
            transform.localScale = new Vector3(MinScale, MinScale, MinScale);
        }
        else if (cameraDistance > MinDistance && cameraDistance < MaxDistance)
        {
            float gap = cameraDistance - MinDistance;
            float scale = Mathf.Clamp(MinScale + gap * scaleFactor, MinScale, MaxScale);

            transform.localScale = new Vector3(scale, scale, scale);
        }
        else
        {
            transform.localScale = new Vector3(MaxScale, MaxScale, MaxScale);
        }
    }

    // Get the scale of the animal per frame when drag the UIAnimal
    public Vector3 AnimalScaleByCameraDistance()
    {
        // Applies the same mapping as AdjustAnimalScale to the stored distance, but returns it
        // instead of applying it and skips the animal checks, so it also works for UI copies.
        Vector3 scale = Vector3.one;

        // Calcuate the new scale of the animal according to current camera distance
        SetScaleFactor();

        if (currentCameraDistance <= MinDistance)
        {
            scale = new Vector3(MinScale, MinScale, MinScale);
        }
        else if (currentCameraDistance > MinDistance && currentCameraDistance < MaxDistance)
        {
            float gap = currentCameraDistance - MinDistance;
            float curScale = Mathf.Clamp(MinScale + gap * scaleFactor, MinScale, MaxScale);

            scale = new Vector3(curScale, curScale, curScale);
        }
        else
        {
            scale = new Vector3(MaxScale, MaxScale, MaxScale);
        }

        return scale;
    }

    public void ScaleAnimalByCameraDistance()
    {
        if (camera != null)
        {
            // Uses the live camera height, and through AdjustAnimalScale stores it for later
            // AnimalScaleByCameraDistance calls.
            AdjustAnimalScale(camera.GetDistanceFromCameraToGround());
        }
    }

    // It's used in processing animal transform from UI to scene or vice versa: smaller effect
    public void SmallerAnimalByDoTween(TweenCallback callback)
    {
        // The target is still a zero vector, so the animal shrinks to nothing over one second
        // before the callback runs.
        transform.DOScale(Vector3.zero * 0.1f, 1.0f).OnComplete(callback);
    }

    // It's used in processing animal transform from UI to scene or vice versa: larger effect
    public void LargerAnimalByDoTween()
    {
        Vector3 scale = AnimalScaleByCameraDistance();
        // Snaps to zero first, so the 0.8 second tween always grows from nothing to the scale for
        // the stored camera distance.
        transform.localScale = Vector3.zero;
        transform.DOScale(scale, 0.8f);
    }

    /// <summary>
    /// Tries to move to the next node.
    /// Processing the scene animal flow: while arriving the target node, try to roam next memony node
    /// </summary>
    /// <returns><c>true</c>, if successfully to the next node, <c>false</c> otherwise.</returns>
    /// <param name="targetNode">Target node.</param>
    /// <param name="intervalTime">Interval time.</param>
    public bool TryMoveToNextNode(City2EdgeNode targetNode, float intervalTime)
    {
        if (targetNode == null)
        {
            // With no target, stores the nearest usable edge node on the current tile in
            // TargetEdgeNode; false tells the caller it has not arrived.
            ResetAnimalPosition();
            return false;
        }

        Vector3 vecDistance = targetNode.transform.position - transform.position;
        // Each call takes one step and returns false; true comes only once the squared distance is
        // within MinMoveGap.
        if (vecDistance.sqrMagnitude > MinMoveGap)
        {
            if (vecDistance != Vector3.zero) //Prevent error log
            {
                Quaternion tarRotation = Quaternion.LookRotation(vecDistance);
                // The turn per call is intervalTime × (MoveSpeed × 0.5 / 0.3) radians, converted
                // to degrees. With speed 3 and a 0.02 interval that is about 5.7 degrees.
                transform.rotation = Quaternion.RotateTowards(transform.rotation, tarRotation, intervalTime * (MoveSpeed * 0.5f / MinMoveGap) * Mathf.Rad2Deg);
            }

                
            if(animal.FastMoveInVisible)
            {
                // The step limit equals the full distance, so the animal lands on the node at
                // once; this call still returns false, and the next one returns true.
                transform.position = Vector3.MoveTowards(transform.position, targetNode.transform.position, Vector3.Distance(transform.position, targetNode.transform.position));
            }
            else
            {
                // Normal step, e.g. 3 × 0.02 = 0.06 units per call.
                transform.position = Vector3.MoveTowards(transform.position, targetNode.transform.position, MoveSpeed * intervalTime);
            }
            return false;
        }

        return true;
    }

    /// <summary>
    /// Same stepping and turning as TryMoveToNextNode, but for a fixed point, with no null handling
    /// and no fast move.
    /// </summary>
    public bool TryMoveToPoint(Vector3 targetPos, float intervalTime)
    {
        Vector3 vecDistance = targetPos - transform.position;
        if (vecDistance.sqrMagnitude > MinMoveGap)
        {
            if (vecDistance != Vector3.zero) //Prevent error log
            {
                Quaternion tarRotation = Quaternion.LookRotation(vecDistance);
                transform.rotation = Quaternion.RotateTowards(transform.rotation, tarRotation, intervalTime * (MoveSpeed * 0.5f / MinMoveGap) * Mathf.Rad2Deg);
            }
            transform.position = Vector3.MoveTowards(transform.position, targetPos, MoveSpeed * intervalTime);
            return false;
        }

        return true;
    }

    public void ResetAnimalPosition()
    {
        TargetEdgeNode = FindAvailableEdgeNode(transform.position);
    }

    /// <summary>
    /// Finds the available edge node which is the closest node to the current postion.
    /// </summary>
    /// <returns>The available edge node.</returns>
    public City2EdgeNode FindAvailableEdgeNode(Vector3 position)
    {
        City2Tile tile;
        City2EdgeNode node = null;

        float nearestSqrDistance = float.PositiveInfinity;

        // The tile comes from the position argument, while the distances below are measured from
        // this transform's position.
        if (City2GridManager.TryGetTileByPosition(position, out tile))
        {
            City2Building building = tile.Building;

            if (building != null && building.edgeNodesHelper != null && building.edgeNodesHelper.Nodes.Count > 0)
            {
                for (int i = 0; i < building.edgeNodesHelper.Nodes.Count; i++)
                {
                    // Nodes with no valid neighbours inside or outside the building are skipped,
                    // since FindNextNode would find nothing to move to from them.
                    if (building.edgeNodesHelper.Nodes[i].ValidNeighborsInBuilding.Count > 0 || building.edgeNodesHelper.Nodes[i].ValidNeighborsOutBuilding.Count > 0)
                    {
                        float sqrDistance = (building.edgeNodesHelper.Nodes[i].transform.position - transform.position).sqrMagnitude;
                        if (sqrDistance < nearestSqrDistance)
                        {
                            nearestSqrDistance = sqrDistance;
                            node = building.edgeNodesHelper.Nodes[i];
                        }
                    }
                }
            }
        }

        // Null when no tile is found there, the tile has no building or node helper, or no node
        // qualifies.
        return node;
    }


    //Try find further node for animal in different different circulmtances
    /// <summary>
    /// Finds the next node.
    /// </summary>
    /// <returns>The next node.</returns>
    /// <param name="oldNode">Old node.</param>
    public City2EdgeNode FindNextNode(City2EdgeNode oldNode)
    {
        int drawnIndex = -1;
        City2EdgeNode node = null, candidate = null;

        CollectAllValidNeighborNodes(oldNode);

        // Each pass draws an index, by weight when the weights total more than 0 and uniformly
        // otherwise. A draw over the run limit is removed and remembered as a fallback. For the
        // four corner types, a draw is accepted only if its type is one of the two allowed for
        // oldNode; other types are removed. Indexes refer to the list as just sorted by weight.
        while (node == null && validNeighborNodes.Count > 0)
        {
            if (!TryGetRandomIndexByWeight(out drawnIndex))
            {
                // Uniform fallback, e.g. with 3 neighbours it yields 0, 1 or 2.
                drawnIndex = Random.Range(0, 1000) % validNeighborNodes.Count;
            }

            City2EdgeNode refused;
            if (hasExceedMaxCountOnSameWay(oldNode, drawnIndex, out refused))
            {
                candidate = refused;
                continue;
            }

            if (oldNode.type == NodesType.Left_Up)
            {
                // From Left_Up, only Left_Down or Right_Up neighbours are accepted.
                if (validNeighborNodes[drawnIndex].type == NodesType.Left_Down || validNeighborNodes[drawnIndex].type == NodesType.Right_Up)
                {
                    node = validNeighborNodes[drawnIndex];
                }
                else
                {
                    validNeighborNodes.RemoveAt(drawnIndex);
                    continue;
                }
            }

            if (oldNode.type == NodesType.Right_Up)
            {
                if (validNeighborNodes[drawnIndex].type == NodesType.Left_Up || validNeighborNodes[drawnIndex].type == NodesType.Right_Down)
                {
                    node = validNeighborNodes[drawnIndex];
                }
                else
                {
                    validNeighborNodes.RemoveAt(drawnIndex);
                    continue;
                }
            }

            if (oldNode.type == NodesType.Right_Down)
            {
                if (validNeighborNodes[drawnIndex].type == NodesType.Right_Up || validNeighborNodes[drawnIndex].type == NodesType.Left_Down)
                {
                    node = validNeighborNodes[drawnIndex];
                }
                else
                {
                    validNeighborNodes.RemoveAt(drawnIndex);
                    continue;
                }
            }

            if (oldNode.type == NodesType.Left_Down)
            {
                if (validNeighborNodes[drawnIndex].type == NodesType.Right_Down || validNeighborNodes[drawnIndex].type == NodesType.Left_Up)
                {
                    node = validNeighborNodes[drawnIndex];
                }
                else
                {
                    validNeighborNodes.RemoveAt(drawnIndex);
                    continue;
                }
            }
        }

        if (node == null)
        { 
            // When every neighbour was removed, this returns the last node refused for the run
            // limit without checking its type; it is null if none was refused.
            node = candidate; 
        }

        return node;
    }

    /// <summary>
    /// Adds out-of-building neighbours first, then in-building ones, skipping nulls; duplicates are
    /// kept, which gives a node listed twice two chances.
    /// </summary>
    private void CollectAllValidNeighborNodes(City2EdgeNode oldNode)
    {
        validNeighborNodes.Clear();
        for (int i = 0; i < oldNode.ValidNeighborsOutBuilding.Count; i++)
        {
            if (oldNode.ValidNeighborsOutBuilding[i] != null)
            {
                validNeighborNodes.Add(oldNode.ValidNeighborsOutBuilding[i]);
            }
        }

        for (int i = 0; i < oldNode.ValidNeighborsInBuilding.Count; i++)
        {
            if (oldNode.ValidNeighborsInBuilding[i] != null)
            {
                validNeighborNodes.Add(oldNode.ValidNeighborsInBuilding[i]);
            }
        }
    }

    //Are you in danger zone?
    private bool hasExceedMaxCountOnSameWay(City2EdgeNode oldNode, int drawnIndex, out City2EdgeNode candidate)
    {
        // Example with maxCountSameTile 2: the third consecutive same-tile draw is refused and
        // removed. Any cross-tile draw resets the same-tile run.
        if (validNeighborNodes[drawnIndex].tileIndex == oldNode.tileIndex)
        {
            currCountOnDifferentTile = 0;
            currCountOnSameTile++;
            if (currCountOnSameTile > maxCountSameTile)
            {
                candidate = validNeighborNodes[drawnIndex];
                validNeighborNodes.RemoveAt(drawnIndex);
                return true;
            }
        }
        else
        {
            currCountOnSameTile = 0;
            currCountOnDifferentTile += 1;
            if (currCountOnDifferentTile > maxCountDiffTile)
            {
                candidate = validNeighborNodes[drawnIndex];
                validNeighborNodes.RemoveAt(drawnIndex);
                return true;
            }
        }

        candidate = null;
        return false;
    }

    /// <summary>
    /// Finds the next water node.
    /// </summary>
    /// <returns>The next water node.</returns>
    /// <param name="oldWaterNode">Old water node.</param>
    /// <param name="hasSwimmingTarget">If set to <c>true</c> has swimming target.</param>
    public City2WaterNode TryFindNextWaterNode(City2WaterNode oldWaterNode, bool hasSwimmingTarget)
    {
        int drawnIndex = -1;
        City2WaterNode waterNode = null;

        // The flag chooses which fill method populates oldWaterNode's neighbour list before the
        // draw.
        if (hasSwimmingTarget)
        {
            oldWaterNode.AddValidNeighboringWaterNodesToBeach();
        }
        else
        {
            oldWaterNode.AddValidNeighboringWaterNodes();
        }

        // Draws uniformly and removes each drawn entry from oldWaterNode's own list, stopping at
        // the first non-null node. It returns null once the list is empty.
        while (waterNode == null && oldWaterNode.ValidNeighboringNodes.Count > 0)
        {
            drawnIndex = Random.Range(0, 1000) % oldWaterNode.ValidNeighboringNodes.Count;
            waterNode = (City2WaterNode)oldWaterNode.ValidNeighboringNodes[drawnIndex];
            oldWaterNode.ValidNeighboringNodes.RemoveAt(drawnIndex);
        }

        return waterNode;
    }

    /// <summary>
    /// Bubble sort into ascending weight; nodes with equal weight keep their order.
    /// </summary>
    private void SortNeighbouringNodesByWeight()
    {
        City2EdgeNode temp = null;
        for (int i = 0; i < validNeighborNodes.Count - 1; i++)
        {
            for (int j = 0; j < validNeighborNodes.Count - 1 - i; j++)
            {
                if (validNeighborNodes[j].weight > validNeighborNodes[j + 1].weight)
                {
                    temp = validNeighborNodes[j];
                    validNeighborNodes[j] = validNeighborNodes[j + 1];
                    validNeighborNodes[j + 1] = temp;
                }
            }
        }
    }

    /// <summary>
    /// Weighted draw over the sorted neighbours. It is called only while the list is non-empty,
    /// since the last running total is read without a check.
    /// </summary>
    private bool TryGetRandomIndexByWeight(out int idx)
    {
        List<int> totals = new List<int>();
        idx = -1;

        SortNeighbouringNodesByWeight();
        for (int i = 0; i < validNeighborNodes.Count; i++)
        {
            if (i == 0)
            {
                // Running totals, e.g. sorted weights [1, 2, 5] give [1, 3, 8]. A draw of 0 picks
                // index 0, 1 or 2 pick index 1, and 3 to 7 pick index 2, roughly in proportion to
                // weight.
                totals.Add(validNeighborNodes[i].weight);
            }
            else
            {
                totals.Add(totals[totals.Count - 1] + validNeighborNodes[i].weight);
            }
        }

        int totalWeight = totals[totals.Count - 1];
        if (totalWeight > 0)
        {
            // Random.Range's upper bound is exclusive, so draw lies between 0 and the total weight
            // minus one.
            int draw = Random.Range(0, 10000) % totalWeight;

            for (int i = 0; i < totals.Count; i++)
            {
                if (totals[i] > draw)
                {
                    idx = i;
                    return true;
                }
            }
        }

        // False when the total weight is 0 or less; FindNextNode then falls back to a uniform
        // draw.
        return false;
    }

    #endregion
}
