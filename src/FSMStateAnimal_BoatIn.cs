/*
 * State 1029, in which an animal rides a boat across water nodes. On entry it clears path state,
 * attaches and enlarges the boat, and starts a random phase: for randomPathDuration seconds of
 * real time it keeps picking random water targets and moving to them. It then switches to a target
 * phase that plans a cheapest water path to an active harbour, falling back to the bound building.
 * The boat follows that path node by node until it reaches the end tile and goes to state 1019;
 * finding no path sends the animal to 1010. TransformHelper.TargetWaterNode carries the current
 * target between frames, and null means a new one must be chosen.
 */
using System.Collections.Generic;
using UnityEngine;

public class FSMStateAnimal_BoatIn : FSMState
{
    private enum BoatingState
    {
        RandomBoating,
        TargetBoating
    }

    private BoatingState boatState;
    private City2Animal animal;
    private City2Node newNode;
    private TileIndex currTileIndex;
    private TileIndex endTileIndex;
    private List<City2Building> buildingsList;
    private float randomPathBeginTime;
    /// <summary>
    /// Measured against Time.realtimeSinceStartup, so the 8 seconds ignore Time.timeScale.
    /// </summary>
    private float randomPathDuration = 8f;

    public FSMStateAnimal_BoatIn(City2Animal animal)
    {
        this.animal = animal;
        this.buildingsList = new List<City2Building>();

        this.stateID = 1029;
    }

    public override void DoBeforeEntering()
    {
        // Clears any target left over from a previous ride, so both phases start by choosing a
        // fresh one.
        animal.TransformHelper.TargetWaterNode = null;
        currTileIndex = null;
        endTileIndex = null;
        newNode = null;
        buildingsList.Clear();

        animal.AnimalBoatPathFindingHelper.Initialize();
        boatState = BoatingState.RandomBoating;

        animal.HideItemsInHand();
        animal.AttachAnimalBoatObject();

        if(animal.AnimalBoatObjectHelper != null)
        {
            animal.AnimalBoatObjectHelper.LargerAttachableBoat();
        }

        animal.AnimationPlayer.Play(AnimalAnimationEnum.SitIdle);

        randomPathBeginTime = Time.realtimeSinceStartup;
    }

    /// <summary>
    /// Only shrinks the boat; this state does not detach it.
    /// </summary>
    public override void DoBeforeLeaving()
    {
        if (animal.AnimalBoatObjectHelper != null)
        {
            animal.AnimalBoatObjectHelper.SmallerAttachableBoat();
        }
    }

    public override void Reason(GameObject npc)
    {
    }

    public override void Execute(GameObject npc)
    {
        switch (boatState)
        {
            case BoatingState.RandomBoating:
                BoatingRandom();
                break;
            case BoatingState.TargetBoating:
                BoatingTarget();
                break;
        }
    }

    /// <summary>
    /// Picks a random harbour from the active ones, with the index taken as Random.Range(0, 1000) %
    /// count; for example, 3 harbours and a roll of 500 give index 2. A candidate with no path from
    /// the animal's tile is removed and another is tried. When no harbour works, the bound
    /// building's first tile is used as the goal.
    /// </summary>
    private bool TryFindPathToHarbor()
    {
        currTileIndex = null;
        endTileIndex = null;

        buildingsList.Clear();
        animal.TransformHelper.TargetWaterNode = null;

        if (City2DataManager.BuildingRecorder.TryGetActiveBuilding(BuildingType.Harbour, out buildingsList))
        {
            while (buildingsList.Count > 0)
            {
                int index = Random.Range(0, 1000) % buildingsList.Count;

                endTileIndex = buildingsList[index].Tiles[0].Index;

                // The animal's own bound harbour is rerolled, not removed, while other candidates
                // remain; once it is the only one left, it is tried.
                if (buildingsList.Count > 1 && buildingsList[index].Tiles[0].Index == animal.BoundBuilding.Tiles[0].Index)
                {
                    continue;
                }

                if (City2GridManager.TryGetTileIndexByPosition(animal.transform.position, out currTileIndex)
                  && animal.AnimalBoatPathFindingHelper.TrySetCheapestPath(currTileIndex, endTileIndex))
                {
                    return true;
                }

                buildingsList.RemoveAt(index);
            }
        }

        if (animal.BoundBuilding != null)
        {
            endTileIndex = animal.BoundBuilding.Tiles[0].Index;
            if (City2GridManager.TryGetTileIndexByPosition(animal.transform.position, out currTileIndex)
             && animal.AnimalBoatPathFindingHelper.TrySetCheapestPath(currTileIndex, animal.BoundBuilding.Tiles[0].Index))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// With no target, this plans a path and takes its first node. With a target, it moves toward
    /// it and, on arrival, either finishes or advances to the next node. A null next node leaves
    /// the target empty, so the next frame replans from the current position.
    /// </summary>
    private void BoatingTarget()
    {
        if (animal.TransformHelper.TargetWaterNode == null)
        {
            //找不到水路 重置狀態
            if (!TryFindPathToHarbor())
            {
                // No reachable harbour or bound building: the animal returns to state 1010.
                animal.AnimalFSMHelper.SetTransitionStateID(1010);
            }
            else
            {
                City2Node waterNode = animal.AnimalBoatPathFindingHelper.GetNextTargetInPath();

                if (waterNode != null)
                {
                    animal.TransformHelper.TargetWaterNode = waterNode as City2WaterNode;
                }
                else
                {
                    animal.TransformHelper.TargetWaterNode = null;
                }
            }
        }
        else
        {
            if (animal.TransformHelper.TryMoveToPoint(animal.TransformHelper.TargetWaterNode.transform.position, Time.deltaTime))
            {
                // Reaching the node on the destination tile ends the ride. ExitTrans is cleared
                // and the visit time stamped before the exit state.
                if (animal.TransformHelper.TargetWaterNode.tileIndex == endTileIndex)
                {
                    animal.TransformHelper.ExitTrans = null;
                    animal.AnimalFSMHelper.EnterBuildingLastTime = Time.realtimeSinceStartup;
                    animal.AnimalFSMHelper.SetTransitionStateID(1019);
                }
                else
                {
                    City2Node waterNode = animal.AnimalBoatPathFindingHelper.GetNextTargetInPath();

                    if (waterNode != null)
                    {
                        animal.TransformHelper.TargetWaterNode = waterNode as City2WaterNode;
                    }
                    else
                    {
                        animal.TransformHelper.TargetWaterNode = null;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns false when no random path exists or the node is not a City2WaterNode, because the
    /// cast yields null. The callers ignore the result; an empty target makes the next frame retry.
    /// </summary>
    private bool TryFindNewWaterTargetRandomly()
    {
        if (animal.AnimalBoatPathFindingHelper.TryFindPathRandomly(out newNode))
        {
            animal.TransformHelper.TargetWaterNode = newNode as City2WaterNode;

            if (animal.TransformHelper.TargetWaterNode != null)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// For example, entering at t = 100 means wandering until t = 108, with 108 itself included.
    /// After that the target is cleared so the target phase plans from scratch.
    /// </summary>
    private void BoatingRandom()
    {
        if (Time.realtimeSinceStartup - randomPathBeginTime <= randomPathDuration)
        {
            if (animal.TransformHelper.TargetWaterNode == null)
            {
                TryFindNewWaterTargetRandomly();
            }
            else
            {
                if (animal.TransformHelper.TryMoveToPoint(animal.TransformHelper.TargetWaterNode.transform.position, Time.deltaTime))
                {
                    TryFindNewWaterTargetRandomly();
                }
            }
        }
        else
        {
            animal.TransformHelper.TargetWaterNode = null;
            boatState = BoatingState.TargetBoating;
        }
    }
}
