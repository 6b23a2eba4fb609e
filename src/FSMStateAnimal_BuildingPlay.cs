/*
 * State 1020, held while a building interaction runs. It does nothing per frame; the interaction's
 * callback moves the animal on, and losing the bound building sends it to 1010.
 */
using UnityEngine;

public class FSMStateAnimal_BuildingPlay : FSMState
{
    private City2Animal animal;

    public FSMStateAnimal_BuildingPlay(City2Animal animal)
    {
        this.animal = animal;

        this.stateID = 1020;
    }

    public override void DoBeforeEntering()
    {
    }

    public override void DoBeforeLeaving()
    {
    }

    public override void Reason(GameObject npc)
    {
        if (animal.BoundBuilding == null)
        {
            animal.AnimalFSMHelper.SetTransitionStateID(1010);
        }
    }

    public override void Execute(GameObject npc)
    {
    }
}
