/*
 * State 1019, which walks an animal out to TransformHelper.ExitTrans with trigger and collider
 * off, then hands it to CharactorState.Move. With no exit point it moves on at once. Leaving the
 * state removes the animal from the building, unbinds it and clears the exit point. It also stamps
 * EnterBuildingLastTime and re-enables camera-distance scaling.
 */
using UnityEngine;

public class FSMStateAnimal_BuildingExit : FSMState
{
    private City2Animal animal;

    public FSMStateAnimal_BuildingExit(City2Animal animal)
    {
        this.animal = animal;

        this.stateID = 1019;
    }

    public override void DoBeforeEntering()
    {
        animal.DisableTrigger();
        animal.ToggleCollider(false);
        animal.AnimationPlayer.Play(AnimalAnimationEnum.Walk01);
    }

    public override void DoBeforeLeaving()
    {
        if (animal.BoundBuilding != null)
        {
            animal.BoundBuilding.TryRemoveAnimalInBuilding(animal);
            animal.BoundBuilding = null;
        }

        animal.TransformHelper.ExitTrans = null;
        animal.AnimalFSMHelper.EnterBuildingLastTime = Time.realtimeSinceStartup;
        animal.IgnoreCameraDistanceScaling = false;
    }

    public override void Reason(GameObject npc)
    {
        // If the building binding is lost mid-exit, the animal falls back to state 1010.
        if (animal.BoundBuilding == null)
        {
            animal.AnimalFSMHelper.SetTransitionStateID(1010);
        }
    }

    public override void Execute(GameObject npc)
    {
        if (animal.TransformHelper.ExitTrans == null)
        {
            animal.AnimalFSMHelper.SetTransitionStateID(CharactorState.Move);
        }
        else
        {
            if (animal.TransformHelper.TryMoveToPoint(animal.TransformHelper.ExitTrans.position, Time.deltaTime))
            {
                animal.AnimalFSMHelper.SetTransitionStateID(CharactorState.Move);
            }
        }
    }
}
