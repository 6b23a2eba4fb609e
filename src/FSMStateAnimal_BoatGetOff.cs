using UnityEngine;

/// <summary>
/// The state for leaving a boat; it does nothing in any step.
/// </summary>
public class FSMStateAnimal_BoatGetOff : FSMState
{
    private City2Animal animal;
    private int currTravelStationCount;
    private int travelStationMaxCount = 3;

    public FSMStateAnimal_BoatGetOff(City2Animal animal)
    {
        this.animal = animal;

        this.stateID = 1028;
    }

    public override void DoBeforeEntering()
    {
    }

    public override void DoBeforeLeaving()
    {
    }

    public override void Reason(GameObject npc)
    {
    }

    public override void Execute(GameObject npc)
    {
    }
}
