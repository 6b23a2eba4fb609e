/*
 * State 1026, in which an animal rides inside its bound bus. On entry it resets a station counter
 * and subscribes to the bus's OnArrivedDiffStation event, which increments the counter. While
 * riding, the animal is held at zero scale every frame. Once the counter reaches
 * travelStationMaxCount and the bus is driving from a bus-stop tile, the bus is set to TrafficIdle
 * and the animal goes to get-off state 1025. A missing or inactive bus sends it to 1010.
 */
using UnityEngine;

public class FSMStateAnimal_BusIn : FSMState
{
    private City2Animal animal;

    private int currTravelStationCount;
    private int travelStationMaxCount = 1;

    public FSMStateAnimal_BusIn(City2Animal animal)
    {
        this.animal = animal;

        this.stateID = 1026;
    }

    public override void DoBeforeEntering()
    {
        currTravelStationCount = 0;

        if (animal.BoundCharactor != null && animal.BoundCharactor.gameObject.activeSelf)
        {
            (animal.BoundCharactor as City2Traffic).TransformHelper.OnArrivedDiffStation += CalculateArrivedDiffStationCount;
        }
        else
        {
            animal.BoundCharactor = null;
        }

        animal.DisableTrigger();
        animal.ToggleCollider(false);
    }

    public override void DoBeforeLeaving()
    {
        // Unsubscribes the handler added on entry, but only while the bus is still active.
        if (animal.BoundCharactor != null && animal.BoundCharactor.gameObject.activeSelf)
        {
            (animal.BoundCharactor as City2Traffic).TransformHelper.OnArrivedDiffStation -= CalculateArrivedDiffStationCount;
        }
        else
        {
            animal.BoundCharactor = null;
        }
    }

    public override void Reason(GameObject npc)
    {
    }

    public override void Execute(GameObject npc)
    {
        if (animal.BoundCharactor != null && animal.BoundCharactor.gameObject.activeSelf)
        {
            // Zero scale is reapplied every frame while riding.
            animal.transform.localScale = Vector3.zero;

            City2Tile busStopTile;
            // Example: the counter starts at 0, and one station arrival makes it 1. The next frame
            // where the bus is in Drive and its previous road node's tile holds a bus stop
            // triggers the drop-off. The tile lookup runs only after the count and state checks
            // pass.
            if (currTravelStationCount >= travelStationMaxCount && (animal.BoundCharactor as City2Traffic).TrafficFSMHelper.FsmSystem.CurrentStateID == CharactorState.Drive
             && City2GridManager.TryGetTile((animal.BoundCharactor as City2Traffic).TransformHelper.PreviousRoadNode.tileIndex, out busStopTile)
             && busStopTile.Building.Type == BuildingType.BusStop)
            {
                // The counter is reset so a later ride counts stations from zero again.
                currTravelStationCount = 0;
                (animal.BoundCharactor as City2Traffic).TrafficFSMHelper.SetTransitionStateID(CharactorState.TrafficIdle);
                animal.AnimalFSMHelper.SetTransitionStateID(1025);
            }
        }
        else
        {
            animal.AnimalFSMHelper.SetTransitionStateID(1010);
        }
    }

    void CalculateArrivedDiffStationCount()
    {
        currTravelStationCount++;
    }
}
